using UnityEngine;

/// <summary>
/// PlayerPrefs for values it has no type for: a long is kept as a string.
/// </summary>
public static class ExtendedPrefs
{
	public static long GetLong(string key, long def)
	{
		long value;
		return long.TryParse(PlayerPrefs.GetString(key, ""), out value) ? value : def;
	}

	public static void SetLong(string key, long value)
	{
		PlayerPrefs.SetString(key, value.ToString());
	}
}
