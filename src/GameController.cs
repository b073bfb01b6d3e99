/*
 * Coordinates a driving scene. On load it restores whether the player was last in a car and
 * gathers scene components, and in Start it shows either the car camera and canvas or the on-foot
 * player and canvas. It listens to GlobalEvents for entering and leaving cars, restart, scene
 * switching and pickups. In response it keeps CurrentCar, the map targets, the canvases and the
 * saved in-car flag in step. Dashboard toggles call the public On...Enabled methods, which act on
 * CurrentCar's controller, horn and siren. Start relies on the components Awake found.
 */
using System;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;
using RALNEDEX;

public class GameController : MonoBehaviour {
  /// <summary>
  /// Read by the dashboard handlers and by GasStation; replaced with a new CarManager.Car whenever
  /// the player enters a car.
  /// </summary>
  public CarManager.Car CurrentCar;

  /// <summary>
  /// If this is left empty in the Inspector, Awake fills it with every InteractiveMap in the scene.
  /// </summary>
  public InteractiveMap[] maps = new InteractiveMap[0];

  public RCC_Camera carCamera { get; internal set; }
  public CharacterMotor player { get; internal set; }
  public FPSInputController fpsInput { get; internal set; }

  public FPSCanvas fpsCanvas { get; private set; }
  public CarCanvas carCanvas { get; private set; }
  public GasolineUI gasolineUI { get; private set; }

  public GameSettings gameSettings { get; private set; }

  /// <summary>
  /// Stored as 1 or 0 under player_in_car; a missing key reads as false, so a first run starts on
  /// foot.
  /// </summary>
  static bool PlayerInCarSaved {
    get {
      return PlayerPrefs.GetInt("player_in_car", 0) == 1;
    }
    set {
      PlayerPrefs.SetInt("player_in_car", value ? 1 : 0);
    }
  }

  public bool IsPlayerInCar { get; private set; }

  void Awake() {
    RCC_Settings.Instance.controllerType = RCC_Settings.ControllerType.Mobile;

    if (maps.Length == 0) {
      maps = FindObjectsOfType<InteractiveMap>();
    }

    // Restores the state saved by the in-car handler, so a reloaded scene resumes in or out of the
    // car.
    IsPlayerInCar = PlayerInCarSaved;

    carCamera = FindObjectOfType<RCC_Camera>();
    player = FindObjectOfType<CharacterMotor>();
    fpsInput = FindObjectOfType<FPSInputController>();
    fpsCanvas = FindObjectOfType<FPSCanvas>();
    carCanvas = FindObjectOfType<CarCanvas>();
    gasolineUI = FindObjectOfType<GasolineUI>();

    // Both canvases start hidden; Start enables the one matching IsPlayerInCar.
    carCanvas.gameObject.SetActive(false);
    fpsCanvas.gameObject.SetActive(false);

    gameSettings = GameSettings.Instance;
  }

  void Start() {
    // Announces the restored state for CurrentCar's enter/exit point, so CurrentCar must already
    // be set when Start runs.
    GlobalEvents.OnPlayerInCarStateChanged(IsPlayerInCar, CurrentCar.enterExit);

    foreach (InteractiveMap map in maps)
      map.target = IsPlayerInCar ? carCamera.transform : fpsInput.FPSmotor.FPSmain;

    carCamera.gameObject.SetActive(IsPlayerInCar);
    player.gameObject.SetActive(!IsPlayerInCar);

    fpsCanvas.gameObject.SetActive(!IsPlayerInCar);
    carCanvas.gameObject.SetActive(IsPlayerInCar);

    // Places the player 1.5 units behind and 2 units left of the car's get-out point; a point at
    // (0,0,0) facing +Z with right +X gives (-2,0,-1.5).
    player.transform.position = CurrentCar.enterExit.getOutPosition.position - CurrentCar.enterExit.getOutPosition.forward * 1.5f - CurrentCar.enterExit.getOutPosition.right * 2f;
    // Faces the get-out point's heading turned 50 degrees about the vertical axis.
    player.transform.rotation = Quaternion.Euler(CurrentCar.enterExit.getOutPosition.rotation.eulerAngles + new Vector3(0, 50f));
  }

  void OnEnable() {
    GlobalEvents.onCarHorn += GlobalEvents_onCarHorn;
    GlobalEvents.onPlayerInCarStateChanged += GlobalEvents_onPlayerInCarStateChanged;

    GlobalEvents.onRestartPressed += GlobalEvents_onRestartPressed;

    GlobalEvents.onIntentToSwitchScene += GlobalEvents_onIntentToSwitchScene;

    GlobalEvents.onWorldItemPickedUp += GlobalEvents_onWorldItemPickedUp;
  }

  void OnDisable() {
    GlobalEvents.onCarHorn -= GlobalEvents_onCarHorn;
    GlobalEvents.onPlayerInCarStateChanged -= GlobalEvents_onPlayerInCarStateChanged;

    GlobalEvents.onRestartPressed -= GlobalEvents_onRestartPressed;

    GlobalEvents.onIntentToSwitchScene -= GlobalEvents_onIntentToSwitchScene;
    GlobalEvents.onWorldItemPickedUp -= GlobalEvents_onWorldItemPickedUp;
}

  void GlobalEvents_onWorldItemPickedUp(WorldPickupItem item) {
    // The siren swap needs both parts; a car without either, or whose horn already plays the
    // siren, ignores the pickup.
    if (item is PoliceBlinkerPickup && CurrentCar.siren != null && CurrentCar.horn != null && CurrentCar.horn.source.clip != CurrentCar.siren.hornClip) {
      // Captured before the swap so the delayed callback restores the car's own clip.
      AudioClip prevClip = CurrentCar.horn.source.clip;

      CurrentCar.siren.gameObject.SetActive(true);
      CurrentCar.horn.source.clip = CurrentCar.siren.hornClip;

      // Scheduled with Siren.LIFE_TIME, the callback hides the siren object and puts the old horn
      // clip back.
      CoroutineUtility.Do(this, () => {
        CurrentCar.siren.gameObject.SetActive(false);
        CurrentCar.horn.source.clip = prevClip;
      }, Siren.LIFE_TIME);
    }
  }

  public void OnUpdateGameSettings() {
    // Automatic reverse is on exactly when manual transmission is off.
    RCC_Settings.Instance.autoReverse = !gameSettings.ManualTransmission;

    // Only cars present in the scene at call time get the damage setting.
    foreach (RCC_CarControllerV3 car in FindObjectsOfType<RCC_CarControllerV3>()) {
      car.useDamage = gameSettings.DamageEnabled;
    }
  }

  void GlobalEvents_onRestartPressed() {
    // Reloads the active scene by its build index in single mode.
    SceneLoader.LoadScene(SceneManager.GetActiveScene().buildIndex, true, true, LoadSceneMode.Single);
  }

  void GlobalEvents_onIntentToSwitchScene(int buildIndex) {
    SceneLoader.LoadScene(buildIndex, true, true, LoadSceneMode.Single);
  }

  /// <summary>
  /// isPlayerIn true asks to enter; otherwise a car the player is in is exited.
  /// </summary>
  void GlobalEvents_onPlayerInCarStateChanged(bool isPlayerIn, RCC_EnterExitCar car) {
    // Enters only a car that isn't already occupied; a repeated enter request goes straight to the
    // canvas and map updates.
    if (isPlayerIn && !car.isPlayerIn) {
      car.Enter(player.gameObject);

      // The fuel UI reads the Gasoline found on the car or one of its parents.
      gasolineUI.gasoline = car.GetComponentInParent<Gasoline>();

      CurrentCar = new CarManager.Car(car.gameObject);

      CarStateHolder carStateHolder = car.GetComponent<CarStateHolder>();

      // Without a CarStateHolder that has a state, the entered car isn't saved as the default and
      // the steering-wheel sprite stays unchanged.
      if (carStateHolder && carStateHolder.state != null) {
        GameState.DefaultCar = carStateHolder.state.id;

        if (carCanvas.steeringWheelImage) {
          carCanvas.steeringWheelImage.sprite = carStateHolder.state.steeringWheelSprite;
        }
      }
    } else if (car.isPlayerIn) {
      car.Exit();
    }

    // Uses the car's state after Enter or Exit: the car canvas shows only when the car reports the
    // player inside and entering was requested.
    fpsCanvas.gameObject.SetActive(!(car.isPlayerIn && isPlayerIn));
    carCanvas.gameObject.SetActive(car.isPlayerIn && isPlayerIn);

    foreach (InteractiveMap map in maps)
      map.target = car.isPlayerIn ? car.transform : fpsInput.FPSmotor.FPSmain;

    // The requested state is kept and persisted, and Awake reads it back on the next load.
    IsPlayerInCar = isPlayerIn;
    PlayerInCarSaved = isPlayerIn;
  }

  void GlobalEvents_onCarHorn(RCC_CarControllerV3 car) {

  }

  public void OnRightBlinkerEnabled(bool enabled) {
    // Only its own indicator is turned off: the toggle also goes off when the car switches to another state.
    if (enabled || CurrentCar.controller.indicatorsOn == RCC_CarControllerV3.IndicatorsOn.Right) {
      CurrentCar.controller.indicatorsOn = enabled ? RCC_CarControllerV3.IndicatorsOn.Right : RCC_CarControllerV3.IndicatorsOn.Off;
    }
  }

  public void OnLeftBlinkerEnabled(bool enabled) {
    // Only its own indicator is turned off: the toggle also goes off when the car switches to another state.
    if (enabled || CurrentCar.controller.indicatorsOn == RCC_CarControllerV3.IndicatorsOn.Left) {
      CurrentCar.controller.indicatorsOn = enabled ? RCC_CarControllerV3.IndicatorsOn.Left : RCC_CarControllerV3.IndicatorsOn.Off;
    }
  }

  public void OnLightsEnabled(bool enabled) {
    // One switch drives both low and high beams together.
    CurrentCar.controller.highBeamHeadLightsOn = CurrentCar.controller.lowBeamHeadLightsOn = enabled;
  }

  public void OnEmergencyEnabled(bool enabled) {
    // Hazard lights replace any single blinker, and turning them off clears every indicator.
    CurrentCar.controller.indicatorsOn = enabled ? RCC_CarControllerV3.IndicatorsOn.All : RCC_CarControllerV3.IndicatorsOn.Off;
  }

  public void OnSirenEnabled(bool enabled) {
    if (CurrentCar.siren) {
      CurrentCar.siren.SetActive(enabled);
    }
  }

  public void OnHornEnabled(bool enabled) {
    if (CurrentCar.horn) {
      if (enabled) {
        // Only when the car has a horn: the event goes out before the sound starts, and releasing
        // the button only stops the sound.
        GlobalEvents.OnCarHorn(CurrentCar.controller);
        CurrentCar.horn.Play();
      } else {
        CurrentCar.horn.Stop();
      }
    }
  }
}
