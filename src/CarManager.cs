using System;
using UnityEngine;

/// <summary>
/// Holds the parts of a car that the scene controller drives.
/// </summary>
public static class CarManager
{
	/// <summary>
	/// Not serializable on purpose, so GameController.CurrentCar stays null until a car is set.
	/// </summary>
	public class Car
	{
		public RCC_CarControllerV3 controller;
		public CarBehaviour behaviour;
		public RCC_EnterExitCar enterExit;
		public Siren siren;
		public Horn horn;

		public Car(GameObject model)
		{
			controller = model.GetComponent<RCC_CarControllerV3>();
			behaviour = model.GetComponent<CarBehaviour>();
			enterExit = model.GetComponent<RCC_EnterExitCar>();
			siren = model.GetComponentInChildren<Siren>(true);

			// The car's own horn is the first one that is not part of the siren.
			Horn[] sirenHorns = siren ? siren.GetComponentsInChildren<Horn>(true) : new Horn[0];
			foreach (Horn h in model.GetComponentsInChildren<Horn>(true)) {
				if (Array.IndexOf(sirenHorns, h) < 0) {
					horn = h;
					break;
				}
			}
		}
	}
}
