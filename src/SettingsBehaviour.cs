using UnityEngine;

/// <summary>
/// Common base that lets GameSettings apply every stored setting at startup.
/// </summary>
public abstract class SettingsBehaviour : MonoBehaviour
{
	public abstract void ApplySettings();
}
