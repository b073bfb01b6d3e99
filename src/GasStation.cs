using System.Collections;
using UnityEngine;

/// <summary>
/// Refuels the current car while it stands in the station area.
/// </summary>
public class GasStation : MonoBehaviour {
  const float REFUEL_UPDATE_TIME = 0.3f;

  public bool CarInPlace { get; private set; }
  public BoolEvent onRefuellingStateChanged;

  GameController gameController;

  Gasoline currentCarGasoline;

  [Space]
  public float refuelSpeed = 1f;

  void Awake() {
    gameController = FindObjectOfType<GameController>();
  }

  /// <summary>
  /// Repeated calls with the same value do nothing, so refuelling does not restart.
  /// </summary>
  public void OnCarInPlace(bool inPlace) {
    if (inPlace != CarInPlace) {
      CarInPlace = inPlace;
      currentCarGasoline = CarInPlace ? gameController.CurrentCar.controller.GetComponent<Gasoline>() : null;

      if (CarInPlace) {
        StartCoroutine(Refuel());
      } else {
        // Stopping all coroutines ends the refuel loop when the car leaves.
        StopAllCoroutines();
      }

      onRefuellingStateChanged.Invoke(CarInPlace);
    }
  }

  IEnumerator Refuel() {
    // Waits one frame before the loop starts.
    yield return null;

    // Up to the 0.98 that counts as full: a running engine keeps the clamped fuel just under 1.
    while (currentCarGasoline && currentCarGasoline.gasoline < 0.98f) {
      // Adds REFUEL_UPDATE_TIME * refuelSpeed every 0.3 s, so 0.3 per step at speed 1, up to a
      // full tank of 1.
      currentCarGasoline.gasoline = Mathf.Min(1f, currentCarGasoline.gasoline + REFUEL_UPDATE_TIME * refuelSpeed);
      yield return new WaitForSeconds(REFUEL_UPDATE_TIME);
    }

    // Reaching 0.98 or more counts as a full refuel.
    if (currentCarGasoline && currentCarGasoline.gasoline >= 0.98f) {
      GlobalEvents.OnRefuelCarInGasStation();
    }
  }
}
