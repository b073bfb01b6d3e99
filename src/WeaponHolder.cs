using UnityEngine;

/// <summary>
/// Holds the player's weapon; reports a change of weapon (null when unarmed).
/// </summary>
public class WeaponHolder : MonoBehaviour
{
	public static event System.Action<Weapon> onWeaponChanged;
}
