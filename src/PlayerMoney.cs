/*
 * Keeps the player's money balance in PlayerPrefs as a Base64 string of the int's bytes, under a
 * key derived from a string hash. Changes are reported through UnityEvents, with an optional
 * sound. Money reads or writes the prefs on every access, so each add or spend goes straight to
 * storage. OnEnable builds the Base64 default, which the getter falls back to when no key exists,
 * before calling LoadMoney.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(AudioSource))]
public class PlayerMoney : MonoBehaviour
{
	[Serializable]
	public class StringEvent : UnityEvent<string>
	{
	}

	[Serializable]
	public class IntEvent : UnityEvent<int>
	{
	}

	public int defaultMoney;

	[Space]
	public StringEvent onMoneyUpdate;

	public IntEvent onMoneyChanged;

	[Space]
	public bool logs;

	private string mDefaultMoney;

	private string mMoney;

	private AudioSource source;

	[Space]
	public bool withSound = true;

	public static bool Infinite => false;

	private string PREFS_TAG => "player_money".GetHashCode().ToString();

	public int Money
	{
		get
		{
			mMoney = PlayerPrefs.GetString(PREFS_TAG, mDefaultMoney);
			byte[] bytes = Convert.FromBase64String(mMoney);
			// Reads the first four bytes in the machine's byte order, matching GetBytes in the
			// setter.
			return BitConverter.ToInt32(bytes, 0);
		}
		internal set
		{
			byte[] bytes = BitConverter.GetBytes(value);
			mMoney = Convert.ToBase64String(bytes);
			PlayerPrefs.SetString(PREFS_TAG, mMoney);
		}
	}

	private void OnEnable()
	{
		mDefaultMoney = Convert.ToBase64String(BitConverter.GetBytes(defaultMoney));
		source = GetComponent<AudioSource>();
		if (withSound && !source)
		{
			source = gameObject.AddComponent<AudioSource>();
			source.playOnAwake = false;
		}
		LoadMoney();
	}

	private void LoadMoney()
	{
		mMoney = PlayerPrefs.GetString(PREFS_TAG, mDefaultMoney);
		if (PlayerPrefs.HasKey(PREFS_TAG))
		{
			// Re-saves the stored value through the setter. A missing key stays unwritten, so the
			// default applies until the first change.
			Money = Money;
		}
		UpdateMoney();
	}

	private bool TryToGetMoney(int value)
	{
		if (logs)
		{
			Debug.LogFormat("Try to get money {0}", value);
		}
		// Infinite is always false here, so this is a plain balance check.
		return Infinite || Money >= value;
	}

	public bool GetMoney(int value)
	{
		bool paid = TryToGetMoney(value);
		if (paid)
		{
			// Spending goes through AddMoney with a negative amount, so it fires both events and
			// plays the sound.
			AddMoney(-value);
		}
		return paid;
	}

	public void GetAll()
	{
		if (!Infinite)
		{
			AddMoney(-Money, sound: false);
		}
	}

	public void AddMoney(int value)
	{
		AddMoney(value, sound: true);
	}

	public void AddMoney(int _money, bool sound)
	{
		if (logs)
		{
			Debug.LogFormat("Add money {0}", _money);
		}
		// A zero amount changes nothing and raises no event or sound.
		if (_money != 0)
		{
			if (!Infinite)
			{
				Money += _money;
			}
			UpdateMoney();
			// onMoneyChanged receives the delta, such as -50 for a spend, while onMoneyUpdate
			// receives the new total as text.
			onMoneyChanged.Invoke(_money);
			if (withSound && sound)
			{
				source.Play();
			}
		}
	}

	private void UpdateMoney()
	{
		if (logs)
		{
			Debug.LogFormat("Update money {0}", Money);
		}
		onMoneyUpdate.Invoke(Infinite ? "INF" : Money.ToString());
	}
}
