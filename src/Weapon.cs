using UnityEngine;

/// <summary>
/// A weapon, known to analytics by its id.
/// </summary>
public class Weapon : MonoBehaviour
{
	public string id;
}
