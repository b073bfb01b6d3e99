/*
 * An empty component with no members; its presence on an object is its only data.
 */
using UnityEngine;

public class CarWheel : MonoBehaviour
{
}
