/*
 * Adds up the distance a car covers while the player is inside. It loads the stored total on
 * enable and writes it back on disable, under a PlayerPrefs key hashed from carId.
 */
using UnityEngine;

[RequireComponent(typeof(RCC_CarControllerV3))]
[RequireComponent(typeof(RCC_EnterExitCar))]
public class Odometer : MonoBehaviour
{
	private RCC_CarControllerV3 car;
	private RCC_EnterExitCar enterExit;

	public string carId;

	private float TotalPassedDistance
	{
		get { return PlayerPrefs.GetFloat($"{carId}_passed_distance".GetHashCode().ToString(), 0.0f); }
		set { PlayerPrefs.SetFloat($"{carId}_passed_distance".GetHashCode().ToString(), value); }
	}

	public float PassedDistance { get; private set; }

	private void Awake()
	{
		car = GetComponent<RCC_CarControllerV3>();
		enterExit = GetComponent<RCC_EnterExitCar>();
	}

	private void OnEnable()
	{
		PassedDistance = TotalPassedDistance;
	}

	private void OnDisable()
	{
		TotalPassedDistance = PassedDistance;
	}

	private void Update()
	{
		if (enterExit.isPlayerIn) {
			// Dividing by 3600 turns a per-hour speed into a per-second step; for example, 72 per
			// hour over a 0.5 s frame adds 0.01.
			PassedDistance += car.speed * Time.deltaTime / 3600.0f;
		}
	}
}
