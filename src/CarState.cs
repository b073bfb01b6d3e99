/*
 * Describes one car: display data, the prefabs for game, garage and AI views, lock and price,
 * stats and tuning options. The local Instantiate methods clone the matching prefab, disable any
 * PhotonView and attach a CarStateHolder pointing back to this object, so a spawned model can find
 * its definition. The Photon paths create networked instances by prefab name. Clone copies the
 * definition through a JSON round trip.
 */
using UnityEngine;

[System.Serializable]
public class CarState
{
	public string name;
	public bool localized;
	public Sprite icon;
	public string localizedId;
	public string id;

	[Space]
	public GameObject gameModel;
	public string prefabName;

	[Space]
	public GameObject garageModel;
	public GameObject aiModel;

	[Space]
	public LockType lockType;

	[Header ("Default")]
	public int cost;

	[Header ("Donate")]
	public string productId;

	public bool unlockByTime;

	public Sprite steeringWheelSprite;

	[Header ("Stats")]
	public string engineType;
	public int enginePower;
	public int maxSpeed;

	[Space]
	public float deliverMinutes = 30;
	public float lockHours = 24;

	public TuningConfig tuning = new TuningConfig ();

	public GameObject InstantiateMultiplayerModel (Vector3 localPosition, Quaternion localRotation, byte group = 0)
	{
		GameObject model = PhotonNetwork.Instantiate (prefabName, localPosition, localRotation, group);
		var holder = model.AddComponent<CarStateHolder> ();
		holder.state = this;

		return model;
	}

	public GameObject InstantiateGameModel (Vector3 position, Quaternion rotation, Transform parent = null, bool photon = false)
	{
		if (photon) {
			GameObject model = PhotonNetwork.Instantiate (prefabName, position, rotation, 0);
			model.transform.parent = parent;

			return model;
		}

		return InstantiateModel (gameModel, position, rotation, parent);
	}

	public GameObject InstantiateAIModel (Vector3 position, Quaternion rotation, Transform parent = null)
	{
		return InstantiateModel (aiModel, position, rotation, parent);
	}

	public GameObject InstantiateGarageModel (Vector3 position, Quaternion rotation, Transform parent = null)
	{
		return InstantiateModel (garageModel, position, rotation, parent);
	}

	GameObject InstantiateModel (GameObject original, Vector3 position, Quaternion rotation, Transform parent = null)
	{
		GameObject clone = GameObject.Instantiate (original, position, rotation);
		// Passing true keeps the world position and rotation given to Instantiate; a null parent
		// leaves the clone at the scene root.
		clone.transform.SetParent (parent, true);

		if (clone.GetComponent<PhotonView> ()) {
			clone.GetComponent<PhotonView> ().enabled = false;
		}

		CarStateHolder holder = clone.GetComponent<CarStateHolder> ();

		if (!holder) {
			holder = clone.AddComponent<CarStateHolder> ();
		}

		holder.state = this;

		return clone;
	}

	public bool Available {
		get {
			// TimeSinceFirstLaunch is divided by ticks per hour, so it is read as ticks. With
			// lockHours 24, the car opens once more than 24 hours have passed.
			bool necessaryTimePassed = unlockByTime && GameTimer.TimeSinceFirstLaunch / (float)System.TimeSpan.TicksPerHour > lockHours;
			bool displayLock = Build.IsMasterVersion || necessaryTimePassed;

			switch (lockType) {
			case LockType.MONEY:
			case LockType.DONATE:
			case LockType.AD:
				// Locked types need the stored flag 1 or displayLock. The setter stores -1 for
				// false, and -1 is also the default when no key exists.
				return PlayerPrefs.GetInt (UniquePrefsTag, -1) == 1 || displayLock;
			default:
				return true;
			}
		}
		set {
			PlayerPrefs.SetInt (UniquePrefsTag, value ? 1 : -1);
		}
	}

	string UniquePrefsTag { get { return string.Format ("car_available_{0}", id).GetHashCode ().ToString (); } }

	public CarState Clone ()
	{
		string json = JsonUtility.ToJson (this);
		CarState clone = JsonUtility.FromJson<CarState> (json);

		return clone;
	}
}
