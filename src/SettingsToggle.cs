/*
 * Binds a Toggle to a PlayerPrefs flag under prefsTag, defaulting to enabledByDefault. Every
 * change is saved at once. OnEnable loads the stored value and, like Start, invokes onValueChanged
 * again, so every listener gets the current state even when isOn did not change.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class SettingsToggle : SettingsBehaviour
{
	[Space]
	public bool enabledByDefault = false;

	public string prefsTag = "toggle";

	private Toggle toggle;

	public bool Enabled
	{
		get { return PlayerPrefs.GetInt(prefsTag, enabledByDefault ? 1 : 0) == 1; }
		set { PlayerPrefs.SetInt(prefsTag, value ? 1 : 0); }
	}

	private void Awake()
	{
		toggle = GetComponent<Toggle>();
		toggle.onValueChanged.AddListener(OnValueChanged);
	}

	private void OnValueChanged(bool value)
	{
		Enabled = value;
	}

	private void OnEnable()
	{
		toggle.isOn = Enabled;
		toggle.onValueChanged.Invoke(toggle.isOn);
	}

	private void Start()
	{
		toggle.onValueChanged.Invoke(toggle.isOn);
	}

	private void OnDisable()
	{
		Enabled = toggle.isOn;
	}

	public override void ApplySettings()
	{

	}
}
