/*
 * Maps two stored 0–1 fractions onto real ranges: first-person look 1.0–2.2, and car button/gyro
 * sensitivity 0.4–1.6. Each fraction is both the slider's normalizedValue and the Lerp factor, so
 * the sliders' 1–10 display range never changes the applied value. Slider changes apply and save
 * at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class SentsivitySettings : SettingsBehaviour
{
	private const float FPS_SENTS_MIN = 1.0f;
	private const float FPS_SENTS_MAX = 2.2f;

	private const float CAR_SENTS_MIN = 0.4f;
	private const float CAR_SENTS_MAX = 1.6f;

	private const float CAR_SENTS_DEF = 1.0f;
	private const float FPS_SENTS_DEF = 1.6f;

	public Slider fpsLook;
	public Slider carControls;

	private RCC_Settings settings;

	public static float FpsSentsivity
	{
		// The default fraction is (1.6 − 1.0) / (2.2 − 1.0) = 0.5, which Lerp maps back to 1.6.
		get { return PlayerPrefs.GetFloat("player_look_sentsivity", Mathf.InverseLerp(FPS_SENTS_MIN, FPS_SENTS_MAX, FPS_SENTS_DEF)); }
		set { PlayerPrefs.SetFloat("player_look_sentsivity", value); }
	}

	public static float CarSentsivity
	{
		// The default fraction is (1.0 − 0.4) / (1.6 − 0.4) = 0.5, which maps back to 1.0.
		get { return PlayerPrefs.GetFloat("player_car_sentsivity", Mathf.InverseLerp(CAR_SENTS_MIN, CAR_SENTS_MAX, CAR_SENTS_DEF)); }
		set { PlayerPrefs.SetFloat("player_car_sentsivity", value); }
	}

	private void Awake()
	{
		settings = RCC_Settings.Instance;
		FPSController.AimSenstivity = Mathf.Lerp(FPS_SENTS_MIN, FPS_SENTS_MAX, FpsSentsivity);
		settings.UIButtonSensitivity = settings.gyroSensitivity = Mathf.Lerp(CAR_SENTS_MIN, CAR_SENTS_MAX, CarSentsivity);
		fpsLook.maxValue = carControls.maxValue = 10;
		fpsLook.minValue = carControls.minValue = 1;
		// Awake runs before OnEnable adds the listeners, so setting the sliders here neither saves
		// nor applies anything.
		fpsLook.normalizedValue = FpsSentsivity;
		carControls.normalizedValue = CarSentsivity;
	}

	private void OnEnable()
	{
		fpsLook.onValueChanged.AddListener(OnFpsSentsivityChanged);
		carControls.onValueChanged.AddListener(OnCarSentsivityChanged);
	}

	private void OnDisable()
	{
		fpsLook.onValueChanged.RemoveListener(OnFpsSentsivityChanged);
		carControls.onValueChanged.RemoveListener(OnCarSentsivityChanged);
	}

	private void OnFpsSentsivityChanged(float sentsivity)
	{
		FPSController.AimSenstivity = Mathf.Lerp(FPS_SENTS_MIN, FPS_SENTS_MAX, fpsLook.normalizedValue);
		FpsSentsivity = fpsLook.normalizedValue;
	}

	private void OnCarSentsivityChanged(float sentsivity)
	{
		// Example: a slider at three quarters of its range gives 0.4 + 0.75 × 1.2 = 1.3 for both
		// the button and gyro sensitivity.
		settings.UIButtonSensitivity = settings.gyroSensitivity = Mathf.Lerp(CAR_SENTS_MIN, CAR_SENTS_MAX, carControls.normalizedValue);
		CarSentsivity = carControls.normalizedValue;
	}

	/// <summary>
	/// Uses RCC_Settings.Instance directly, not the field set in Awake, so it still works when
	/// GameSettings calls it on an inactive child whose Awake has not run.
	/// </summary>
	public override void ApplySettings()
	{
		FPSController.AimSenstivity = Mathf.Lerp(FPS_SENTS_MIN, FPS_SENTS_MAX, FpsSentsivity);
		RCC_Settings.Instance.UIButtonSensitivity = RCC_Settings.Instance.gyroSensitivity = Mathf.Lerp(CAR_SENTS_MIN, CAR_SENTS_MAX, CarSentsivity);
	}
}
