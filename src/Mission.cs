using UnityEngine;

/// <summary>
/// A mission, known to analytics by its id.
/// </summary>
public class Mission : MonoBehaviour
{
	public string missionID;
}
