using UnityEngine;

/// <summary>
/// Something a weapon can hit.
/// </summary>
public interface Hittable
{
	void Hit(Weapon weapon, GameObject hitter);
}
