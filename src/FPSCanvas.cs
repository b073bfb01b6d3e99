/*
 * Connects the on-foot HUD to the first-person controller. Drag and move input go to the
 * FPSInputController found in Awake, and the enter-car button raises the global player-in-car
 * event for the nearby car. OnGUI shows that button only while a nearby car is unoccupied and its
 * front-left door is open, and calls SetActive only when the state changes.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class FPSCanvas : MonoBehaviour
{
	public Button carEnterButton;

	private FPSInputController fpsInput;

	private PlayerBehaviour player;

	private GameController gameController;

	private void Awake()
	{
		fpsInput = Object.FindObjectOfType<FPSInputController>();
		// PlayerBehaviour is taken from the same object as FPSInputController.
		player = fpsInput.GetComponent<PlayerBehaviour>();
		gameController = Object.FindObjectOfType<GameController>();
	}

	public void OnDrag(BaseEventData data)
	{
		if (fpsInput)
		{
			fpsInput.OnDrag(data);
		}
	}

	public void OnMove(Vector3 direction)
	{
		if (fpsInput)
		{
			fpsInput.OnMove(direction);
		}
	}

	public void OnEnterCarButtonPressed()
	{
		if (player.CarNear && !player.CarNear.isPlayerIn)
		{
			GlobalEvents.OnPlayerInCarStateChanged(isPlayerIn: true, player.CarNear);
		}
	}

	private void OnGUI()
	{
		bool showEnterButton = player.CarNear != null && player.CarBehaviourNear != null && !player.CarNear.isPlayerIn && player.CarBehaviourNear.IsCarPartOpened(CarPartType.DOOR_FL);
		if (carEnterButton && carEnterButton.isActiveAndEnabled != showEnterButton)
		{
			carEnterButton.gameObject.SetActive(showEnterButton);
		}
	}
}
