/*
 * Drives the in-car HUD. It mirrors the current car's speed, odometer, indicators, high beams,
 * open doors and siren into UI widgets, and forwards button and toggle presses to GameController.
 * OnEnable reads the current car's state once and subscribes to its indicator and car-part events,
 * and OnDisable removes those handlers, so the HUD reacts to car events only while it is enabled.
 * OnGUI polls the rest every GUI event: exit button visibility, siren visibility, speed and
 * distance. The odometer reference is refreshed whenever the global player-in-car event reports an
 * entry.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CarCanvas : MonoBehaviour
{
	public RCC_Camera camera;

	public Image touchImage;

	[Space]
	public Button carExitButton;

	[Space]
	public Text speedText;

	public Text odometerText;

	[Space]
	public Toggle lightsToggle;

	public Toggle leftToggle;

	public Toggle rightToggle;

	[Space]
	public GUIGroup openedDoorIndicator;

	public GUIGroup sirenButton;

	[Space]
	public Image steeringWheelImage;

	private GameController gameController;

	private bool AnyDoorOpened;

	/// <summary>
	/// Last seen siren visibility. OnGUI compares it with IsSirenActive so the siren button and
	/// toggle are touched only when it changes.
	/// </summary>
	private bool isSirenActive;

	private Odometer odometer;

	private Toggle sirenToggle;

	private void Awake()
	{
		gameController = Object.FindObjectOfType<GameController>();
		if (sirenButton)
		{
			// The search includes inactive children, so the toggle is found even while the siren
			// group is hidden.
			sirenToggle = sirenButton.GetComponentInChildren<Toggle>(includeInactive: true);
		}
	}

	private void Start()
	{
		if (camera == null)
		{
			camera = Object.FindObjectOfType<RCC_Camera>();
		}
	}

	private void OnEnable()
	{
		touchImage.enabled = true;
		// With no current car nothing is read or subscribed, and only the global event is hooked.
		if (gameController.CurrentCar != null)
		{
			odometer = gameController.CurrentCar.controller.GetComponent<Odometer>();
			gameController.CurrentCar.controller.onIndicatorsChanged += GameController_CurrentCar_controller_onIndicatorsChanged;
			gameController.CurrentCar.behaviour.onCarPartStateChanged += GameController_CurrentCar_behaviour_onCarPartStateChanged;
			lightsToggle.isOn = gameController.CurrentCar.controller.highBeamHeadLightsOn;
			AnyDoorOpened = IsAnyDoorOpened();
			isSirenActive = IsSirenActive();
			if (sirenToggle)
			{
				sirenToggle.isOn = gameController.CurrentCar.siren != null && gameController.CurrentCar.siren.Active;
			}
			UpdateOpenedDoorIndicator();
			if (sirenButton)
			{
				sirenButton.SetVisible(isSirenActive);
			}
		}
		GlobalEvents.onPlayerInCarStateChanged += GlobalEvents_onPlayerInCarStateChanged;
	}

	private void OnDisable()
	{
		touchImage.enabled = false;
		// Handlers are removed from whichever car is current now, so this must be the same car
		// OnEnable subscribed to.
		if (gameController.CurrentCar != null)
		{
			gameController.CurrentCar.controller.onIndicatorsChanged -= GameController_CurrentCar_controller_onIndicatorsChanged;
			gameController.CurrentCar.behaviour.onCarPartStateChanged -= GameController_CurrentCar_behaviour_onCarPartStateChanged;
		}
		GlobalEvents.onPlayerInCarStateChanged -= GlobalEvents_onPlayerInCarStateChanged;
	}

	private void GlobalEvents_onPlayerInCarStateChanged(bool isPlayerIn, RCC_EnterExitCar car)
	{
		// Only an entry with a non-null car replaces the odometer; an exit keeps the old
		// reference.
		if (isPlayerIn && car != null)
		{
			odometer = car.GetComponent<Odometer>();
		}
	}

	private void GameController_CurrentCar_behaviour_onCarPartStateChanged(CarPart part, bool isOpened)
	{
		UpdateOpenedDoorIndicator();
	}

	private void GameController_CurrentCar_controller_onIndicatorsChanged(RCC_CarControllerV3.IndicatorsOn indicators)
	{
		// At most one toggle ends up on, and any value other than Left or Right clears both.
		leftToggle.isOn = indicators == RCC_CarControllerV3.IndicatorsOn.Left;
		rightToggle.isOn = indicators == RCC_CarControllerV3.IndicatorsOn.Right;
	}

	public void OnExitCarButtonPressed()
	{
		if (gameController.CurrentCar.enterExit.isPlayerIn)
		{
			GlobalEvents.OnPlayerInCarStateChanged(isPlayerIn: false, gameController.CurrentCar.enterExit);
		}
	}

	public void OnChangeCameraButtonPressed()
	{
		gameController.carCamera.NextCameraMode();
	}

	public void OnDrag(BaseEventData data)
	{
		if (camera)
		{
			camera.OnDrag(data);
		}
	}

	private void OnGUI()
	{
		// The exit button shows only while the front-left door is open. SetActive is called only
		// when the state differs, since OnGUI can run several times per frame.
		bool showExitButton = gameController.CurrentCar.behaviour != null && gameController.CurrentCar.controller != null && gameController.CurrentCar.behaviour.IsCarPartOpened(CarPartType.DOOR_FL);
		if (carExitButton && carExitButton.isActiveAndEnabled != showExitButton)
		{
			carExitButton.gameObject.SetActive(showExitButton);
		}
		if (isSirenActive != IsSirenActive())
		{
			isSirenActive = IsSirenActive();
			if (sirenButton)
			{
				sirenButton.SetVisible(isSirenActive);
				sirenToggle.isOn = gameController.CurrentCar.siren != null && gameController.CurrentCar.siren.Active;
			}
		}
		speedText.text = ((int)gameController.CurrentCar.controller.speed).ToString();
		// Distance is truncated to an int and zero-padded to six digits, so 1234.7 shows as
		// 001234. With no odometer the text is 000000.
		odometerText.text = $"{(odometer != null ? (int)odometer.PassedDistance : 0):000000}";
	}

	private bool IsAnyDoorOpened()
	{
		CarPart[] parts = gameController.CurrentCar.behaviour.parts;
		foreach (CarPart carPart in parts)
		{
			// Returns on the first open part of the four door types. An empty parts array gives
			// false.
			if (carPart.IsOpened && (carPart.type == CarPartType.DOOR_FL || carPart.type == CarPartType.DOOR_FR || carPart.type == CarPartType.DOOR_RL || carPart.type == CarPartType.DOOR_RR))
			{
				return true;
			}
		}
		return false;
	}

	private bool IsSirenActive()
	{
		// Button visibility follows whether the siren's GameObject is active, while the toggle
		// follows siren.Active.
		return gameController.CurrentCar.siren != null && gameController.CurrentCar.siren.gameObject.activeSelf;
	}

	private void UpdateOpenedDoorIndicator()
	{
		openedDoorIndicator.SetVisible(IsAnyDoorOpened());
	}

	/// <summary>
	/// These toggle handlers only pass the value on to GameController.
	/// </summary>
	public void OnRightBlinkerEnabled(bool enabled)
	{
		gameController.OnRightBlinkerEnabled(enabled);
	}

	public void OnLeftBlinkerEnabled(bool enabled)
	{
		gameController.OnLeftBlinkerEnabled(enabled);
	}

	public void OnLightsEnabled(bool enabled)
	{
		gameController.OnLightsEnabled(enabled);
	}

	public void OnEmergencyEnabled(bool enabled)
	{
		gameController.OnEmergencyEnabled(enabled);
	}

	public void OnHornEnabled(bool enabled)
	{
		gameController.OnHornEnabled(enabled);
	}

	public void OnSirenEnabled(bool enabled)
	{
		gameController.OnSirenEnabled(enabled);
	}
}
