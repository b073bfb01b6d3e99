using UnityEngine;

/// <summary>
/// The walking player: finds the car within reach.
/// </summary>
public class PlayerBehaviour : MonoBehaviour
{
	public float reach = 5f;

	/// <summary>
	/// The nearest car within reach, or null.
	/// </summary>
	public RCC_EnterExitCar CarNear
	{
		get
		{
			RCC_EnterExitCar nearest = null;
			float nearestDistance = reach;
			foreach (RCC_EnterExitCar car in FindObjectsOfType<RCC_EnterExitCar>()) {
				float distance = Utilities.Distance(transform.position, car.transform.position);
				if (distance <= nearestDistance) {
					nearest = car;
					nearestDistance = distance;
				}
			}
			return nearest;
		}
	}

	public CarBehaviour CarBehaviourNear
	{
		get
		{
			RCC_EnterExitCar car = CarNear;
			return car ? car.GetComponent<CarBehaviour>() : null;
		}
	}
}
