/*
 * Owns the settings panel and keeps a static Instance set only while enabled, so ShowSettings
 * works from anywhere. Awake applies every SettingsBehaviour beneath it, including inactive ones.
 * OnEnable hides the panel and opens it once on first launch if showInFirstLaunch is set. Hide
 * raises both the inspector event and the static onSettingsClosed.
 */
using UnityEngine;
using UnityEngine.Events;

public class GameSettings : MonoBehaviour
{
	public GUIGroup ui;

	[Space]
	public SettingsToggle damage;
	public SettingsToggle transmission;
	public SettingsToggle inverse;

	[Space]
	public UnityEvent onClose;

	[Space]
	public bool showInFirstLaunch;

	public static GameSettings Instance { get; private set; }

	public static event SettingsDelegate onSettingsClosed;

	public bool DamageEnabled => damage.Enabled;
	public bool ManualTransmission => transmission.Enabled;
	public bool InverseControl => inverse.Enabled;

	public bool IsSettingsShown
	{
		// A missing key reads as 0, so a fresh install counts as not yet shown.
		get { return PlayerPrefs.GetInt("settings_shown") == 1; }
		set { PlayerPrefs.SetInt("settings_shown", value ? 1 : 0); }
	}

	private void Awake()
	{
		var settings = GetComponentsInChildren<SettingsBehaviour>(true);
		foreach (var setting in settings) {
			setting.ApplySettings();
		}
	}

	private void OnEnable()
	{
		Instance = this;

		ui.gameObject.SetActive(false);
		if (!IsSettingsShown && showInFirstLaunch) {
			Show();
		}
	}

	private void OnDisable()
	{
		Instance = null;
	}

	public void Show()
	{
		IsSettingsShown = true;
		if (ui) {
			ui.Show();
		}
	}

	public void Hide()
	{
		if (ui) {
			ui.Hide();
		}
		onClose.Invoke();
		onSettingsClosed?.Invoke();
	}

	public static void ShowSettings()
	{
		if (Instance) {
			Instance.Show();
		}
	}

	public delegate void SettingsDelegate();
}
