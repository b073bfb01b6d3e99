/*
 * A RendererHolder subtype with no members, found apart from other holders only by its type.
 */
using UnityEngine;

public class CarWheelRenderer : RendererHolder
{
}
