/*
 * Exposes the part type of the sibling CarPart and the sibling InteractiveCarPart, both looked up
 * again on every access.
 */
using UnityEngine;

[RequireComponent (typeof (CarPart))]
public class CarDoorHolder : MonoBehaviour
{
	public CarPartType type { get { return GetComponent<CarPart> ().type; } }

	public InteractiveCarPart door { get { return GetComponent<InteractiveCarPart> (); } }
}
