/*
 * Mirrors the open state of the InteractiveCarPart on the same object. It copies IsOpened and
 * raises onOpenStateChanged only when an interaction reports false, so listeners hear of a change
 * once the part's animation ends, not at its start.
 */
using UnityEngine;

[RequireComponent(typeof(InteractiveCarPart))]
public class CarPart : MonoBehaviour
{
	public CarPartType type;

	public event StateDelegate onOpenStateChanged;

	public bool IsOpened { get; protected set; }

	private InteractiveCarPart interactive;

	private void Awake()
	{
		interactive = GetComponent<InteractiveCarPart>();
	}

	private void OnEnable()
	{
		interactive.onInteractionStateChanged += Interactive_onInteractionStateChanged;
	}

	private void OnDisable()
	{
		interactive.onInteractionStateChanged -= Interactive_onInteractionStateChanged;
	}

	private void Interactive_onInteractionStateChanged(bool isOnInteraction)
	{
		if (!isOnInteraction) {
			IsOpened = interactive.IsOpened;
			if (onOpenStateChanged != null) {
				onOpenStateChanged.Invoke(this, IsOpened);
			}
		}
	}

	public delegate void StateDelegate(CarPart part, bool isOpened);
}
