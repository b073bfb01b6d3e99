/*
 * Lets a spawned car model point back to the CarState it was created from.
 */
using UnityEngine;

public class CarStateHolder : MonoBehaviour
{
	public CarState state;
}
