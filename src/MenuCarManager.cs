/*
 * Runs the garage scene. Start instantiates one hidden garage model per configured car under
 * carPlace, loads its tuning and selects the saved default car. SelectCar shows one model by index
 * and asks MainMenuUI to redraw, and MarkCarAsDefault saves the selected car as the player's car.
 * Child i of carPlace is used as car i, which holds while the models are its only children.
 */
using UnityEngine;

public class MenuCarManager : MonoBehaviour {
  public Transform carPlace;

  public int SelectedCar { get; set; }
  public int PlayerCar { get; set; }

  CarSettings settings;
  MainMenuUI ui;

  void Start() {
    settings = CarSettings.Instance;
    ui = FindObjectOfType<MainMenuUI>();

    // With no saved car, the first configured car becomes the default.
    if (string.IsNullOrEmpty(GameState.DefaultCar) && settings.cars.Count > 0) {
      GameState.DefaultCar = settings.cars[0].id;
    }

    for (int i = 0; i < settings.cars.Count; i++) {
      if (settings.cars[i].id.Equals(GameState.DefaultCar)) {
        // If the saved id matches no car, both indices stay at 0.
        SelectedCar = PlayerCar = i;
      }
      GameObject carObject = settings.cars[i].InstantiateGarageModel(carPlace.position, carPlace.rotation, carPlace);

      TuningController tuningController = carObject.GetComponent<TuningController>();
      tuningController.Initialize();
      tuningController.Load();

      carObject.SetActive(false);
    }

    SelectCar(SelectedCar);
  }

  public void SelectCar(int index) {
    for (int i = 0; i < carPlace.childCount; i++) {
      carPlace.GetChild(i).gameObject.SetActive(i == index);
    }

    // A newly selected car is moved back onto carPlace and its engine stopped; reselecting the
    // current car leaves it as it is.
    if (SelectedCar != index) {
      carPlace.GetChild(index).position = carPlace.position;
      carPlace.GetChild(index).GetComponent<RCC_CarControllerV3>().KillEngine();
    }

    SelectedCar = index;

    ui.UpdateUI();
  }

  public void MarkCarAsDefault() {
    PlayerCar = SelectedCar;
    GameState.DefaultCar = settings.cars[PlayerCar].id;

    ui.UpdateUI();
  }
}
