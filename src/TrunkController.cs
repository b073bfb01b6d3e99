/*
 * PutNext fills the first empty slot among active children. GetCargo takes cargo only from an
 * active, enabled, occupied slot. Both return null otherwise.
 */
using UnityEngine;

public class TrunkController : MonoBehaviour
{
	public TrunkItem[] Items => GetComponentsInChildren<TrunkItem>();
	public TrunkItem[] AllItems => GetComponentsInChildren<TrunkItem>(true);

	public TrunkItem PutNext(GameObject cargoObject)
	{
		foreach (var item in Items) {
			if (item.Empty) {
				return item.Put(cargoObject);
			}
		}
		return null;
	}

	public GameObject GetCargo(TrunkItem from, Transform to)
	{
		if (from.isActiveAndEnabled && !from.Empty) {
			return from.Get(to);
		}
		return null;
	}
}
