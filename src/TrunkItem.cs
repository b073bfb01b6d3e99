/*
 * A single cargo slot: Put parents an object at the slot's pose and disables all of its colliders,
 * inactive ones included. Get moves the object to a target, turns its colliders back on and
 * empties the slot.
 */
using UnityEngine;

public class TrunkItem : MonoBehaviour
{
	private GameObject item;

	public bool Empty => item == null;

	public GameObject Get(Transform to)
	{
		if (item != null) {
			item.transform.SetPositionAndRotation(to.position, to.rotation);
			item.transform.SetParent(to);
			foreach (var col in item.GetComponentsInChildren<Collider>(true)) {
				col.enabled = true;
			}
			var obj = item;
			item = null;
			return obj;
		}
		return null;
	}

	/// <summary>
	/// Put does not check Empty; TrunkController.PutNext checks it first.
	/// </summary>
	public TrunkItem Put(GameObject item)
	{
		item.transform.SetPositionAndRotation(transform.position, transform.rotation);
		item.transform.SetParent(transform);
		this.item = item;
		foreach (var col in item.GetComponentsInChildren<Collider>(true)) {
			col.enabled = false;
		}
		return this;
	}
}
