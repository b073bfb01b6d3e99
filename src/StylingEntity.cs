/*
 * Tags an object with one of the five styling part kinds in the enum.
 */
using UnityEngine;

public class StylingEntity : MonoBehaviour
{
	[System.Serializable]
	public enum Type
	{
		SPOILER,
		FRONT_BAMPER,
		REAR_BAMPER,
		UBKA,
		TUBE
	}

	public Type type;
}
