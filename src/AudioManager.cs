/*
 * Reports through onPlayerInCar whether the player is in a car while the car camera is in
 * first-person mode. Start sends the first value, and after that each camera-mode change and each
 * enter/exit event sends it again. The camera is taken from this object, or else from whichever
 * camera first raises a mode change.
 */
using UnityEngine;

[RequireComponent(typeof(RCC_Camera))]
public class AudioManager : MonoBehaviour
{
	public BoolEvent onPlayerInCar;

	private RCC_Camera carCamera;
	private GameController gameController;

	private void Awake()
	{
		carCamera = GetComponent<RCC_Camera>();
		gameController = FindObjectOfType<GameController>();
	}

	private void OnEnable()
	{
		// Both events are static, so OnDisable must unsubscribe or a disabled component would keep
		// receiving calls.
		RCC_Camera.onCameraChanged += RCC_Camera_onCameraChanged;
		GlobalEvents.onPlayerInCarStateChanged += GlobalEvents_onPlayerInCarStateChanged;
	}

	private void Start()
	{
		if (carCamera) {
			onPlayerInCar.Invoke(gameController.IsPlayerInCar && carCamera.cameraMode == RCC_Camera.CameraMode.FPS);
		}
	}

	private void OnDisable()
	{
		RCC_Camera.onCameraChanged -= RCC_Camera_onCameraChanged;
		GlobalEvents.onPlayerInCarStateChanged -= GlobalEvents_onPlayerInCarStateChanged;
	}

	private void RCC_Camera_onCameraChanged(RCC_Camera camera, RCC_Camera.CameraMode mode)
	{
		if (carCamera == null) {
			carCamera = camera;
		}
		// A mode change reports FPS mode alone, without checking the player's car state.
		onPlayerInCar.Invoke(mode == RCC_Camera.CameraMode.FPS);
	}

	private void GlobalEvents_onPlayerInCarStateChanged(bool isPlayerIn, RCC_EnterExitCar car)
	{
		onPlayerInCar.Invoke(isPlayerIn && carCamera.cameraMode == RCC_Camera.CameraMode.FPS);
	}
}
