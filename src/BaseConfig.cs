/*
 * Shared data for one purchasable tuning option. Unlocked is true when lockType is NONE, or when
 * PlayerPrefs stores 1 under this option's ID.
 */
using System;
using UnityEngine;

[Serializable]
public abstract class BaseConfig
{
	public string ID;

	public bool localized;
	public string name;
	public LockType lockType;
	public string productId;

	public Sprite icon;
	public int price = 1000;

	public Color iconColor = Color.white;

	public bool Unlocked {
		get { return lockType == LockType.NONE || PlayerPrefs.GetInt (ID, 0) == 1; }
		set { PlayerPrefs.SetInt (ID, value ? 1 : 0); }
	}
}
