/*
 * Drains a car's fuel while its engine runs under control, and kills or restarts the engine around
 * GASOLINE_TRESHOLD. The level is loaded in OnEnable and saved in OnDisable and in Refuel under a
 * PlayerPrefs key hashed from carId, so carId must be set before enabling.
 */
using UnityEngine;
using System;
using UnityEngine.Events;

public class Gasoline : MonoBehaviour
{
	public const float GASOLINE_TRESHOLD = 0.01f;

	[Space]
	public FloatEvent onGasolineUpdate;

	[HideInInspector]
	public string carId;

	[Header("Pistol")]
	public Transform pistolPosition;

	[Range(0, 1)]
	public float defaultValue = 1;
	[Space]
	public float useSpeed = 0.0001f;
	[Header("Gasoline")]
	[Range(0, 1)]
	public float gasoline = 1;

	private RCC_CarControllerV3 car;
	private RCC_EnterExitCar enterExit;

	private bool engineRunning;

	private void Awake()
	{
		car = GetComponent<RCC_CarControllerV3>();
		enterExit = GetComponent<RCC_EnterExitCar>();

		engineRunning = car && car.engineRunning && car.canControl;
	}

	private void OnEnable()
	{
		gasoline = PlayerPrefs.GetFloat($"{carId}_gasoline".GetHashCode().ToString(), defaultValue);
	}

	private void OnDisable()
	{
		Save();
	}

	private void LateUpdate()
	{
		if (car && car.canControl) {
			if (car.engineRunning) {
				// Example: useSpeed 0.0001 drains 0.006 per minute of running, so a full tank of 1
				// lasts about 167 minutes.
				gasoline = Mathf.Clamp01(gasoline - Time.deltaTime * useSpeed);
				onGasolineUpdate.Invoke(gasoline);
			}
			RefreshEngineState();
		}
	}

	private void RefreshEngineState()
	{
		if (gasoline < GASOLINE_TRESHOLD) {
			if (car.engineRunning) {
				car.KillEngine();
				engineRunning = false;
			}
		}
		else if (!car.engineRunning && !engineRunning) {
			engineRunning = true;
			car.StartEngine();
		}
	}

	public void Refuel(float value = 1)
	{
		// Not clamped here; the next frame with a running engine clamps it to 0–1.
		gasoline += value;
		Save();
	}

	public void Save()
	{
		PlayerPrefs.SetFloat($"{carId}_gasoline".GetHashCode().ToString(), gasoline);
	}

	[Serializable]
	public class FloatEvent : UnityEvent<float>
	{
	}
}
