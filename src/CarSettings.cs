/*
 * Holds the list of car definitions as an asset loaded from Resources under SETTINGS_FILE, cached
 * once a load succeeds. Both lookups scan the list in order and return the first match, or null
 * for a null or empty key or when nothing matches. The product lookup only considers cars whose
 * lockType is DONATE.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CarSettings : ScriptableObject
{
	const string FILE_NAME = "Cars";
	const string FOLDER_PATH = "Assets/Resources";
	const string SETTINGS_FILE = "Cars";
	const string SETTINGS_PATH = FOLDER_PATH + "/" + FILE_NAME + ".asset";

	static CarSettings instance;

	public List<CarState> cars = new List<CarState> ();

	public static CarSettings Instance {
		get {
			if (instance == null) {
				instance = Resources.Load (SETTINGS_FILE) as CarSettings;
			}

			return instance;
		}
	}

	public CarState FindCarById (string id)
	{
		if (string.IsNullOrEmpty (id)) {
			return null;
		}

		foreach (var car in cars) {
			if (id.Equals (car.id)) {
				return car;
			}
		}

		return null;
	}

	public CarState FindCarByProductId (string productId)
	{
		if (string.IsNullOrEmpty (productId)) {
			return null;
		}

		foreach (var car in cars) {
			if (car.lockType == LockType.DONATE && productId.Equals (car.productId)) {
				return car;
			}
		}

		return null;
	}
}
