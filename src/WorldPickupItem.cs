using UnityEngine;

/// <summary>
/// An item lying in the world; its trigger's enter calls PickUp.
/// </summary>
public class WorldPickupItem : MonoBehaviour
{
	public void PickUp()
	{
		GlobalEvents.OnWorldItemPickedUp(this);
		gameObject.SetActive(false);
	}
}
