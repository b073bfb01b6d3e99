/*
 * Collects a car's parts, nav-mesh obstacles and controller in Awake and passes each part's
 * open/close change on as onCarPartStateChanged. Every physics step, the obstacles carve the nav
 * mesh only while the car is slower than 10. A car without a controller never carves.
 */
using UnityEngine;
using UnityEngine.AI;

public class CarBehaviour : MonoBehaviour
{
	internal RCC_CarControllerV3 controller;

	internal CarPart[] parts = new CarPart[0];
	internal NavMeshObstacle[] obstacles = new NavMeshObstacle[0];

	public event CarPart.StateDelegate onCarPartStateChanged;


	/// <summary>
	/// Linear search that returns the first part of the given type, or null when no part matches.
	/// </summary>
	public CarPart Get(CarPartType type)
	{
		foreach (var part in parts) {
			if (part.type == type) {
				return part;
			}
		}
		return null;
	}

	public bool IsCarPartOpened(CarPartType type)
	{
		var part = Get(type);
		return part != null && part.IsOpened;
	}

	private void Awake()
	{
		// Passing true includes inactive children, so parts that start hidden are still subscribed
		// in OnEnable.
		parts = GetComponentsInChildren<CarPart>(true);
		obstacles = GetComponentsInChildren<NavMeshObstacle>(true);
		controller = GetComponent<RCC_CarControllerV3>();
	}

	private void OnEnable()
	{
		foreach (var part in parts) {
			part.onOpenStateChanged += OnOpenStateChanged;
		}
	}

	private void OnDisable()
	{
		foreach (var part in parts) {
			part.onOpenStateChanged -= OnOpenStateChanged;
		}
	}

	private void OnOpenStateChanged(CarPart part, bool isOpened)
	{
		if (onCarPartStateChanged != null) {
			onCarPartStateChanged.Invoke(part, isOpened);
		}
	}

	private void FixedUpdate()
	{
		foreach (var obstacle in obstacles) {
			obstacle.carving = controller && controller.speed < 10;
		}
	}
}
