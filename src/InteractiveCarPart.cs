/*
 * Moves and/or rotates a part between its initial local pose and a target pose over time seconds.
 * StartInteraction flips IsOpened first, so InteractionProcess reads the new state to choose its
 * start and end poses. FinishInteraction then shows or hides the dependent thumbs to match. Each
 * motion runs only when its flag is set.
 */
using System.Collections;
using UnityEngine;

public class InteractiveCarPart : DependableInteractiveObject
{
	[Space]
	public bool moveOnInteract;
	[Space]
	public bool rotateOnInteract;

	public bool IsOpened { get; internal set; }

	private Quaternion initialRotation;
	private Vector3 initialPosition;

	public Vector3 targetLocalPosition = Vector3.zero;
	public Vector3 targetLocalRotation = Vector3.zero;

	public override bool IsAvailable()
	{
		return true;
	}

	private void Awake()
	{
		initialPosition = transform.localPosition;
		initialRotation = transform.localRotation;
		IsOpened = false;
	}

	/// <summary>
	/// Snaps back to the initial pose without raising interaction events.
	/// </summary>
	public void Reset()
	{
		transform.localPosition = initialPosition;
		transform.localRotation = initialRotation;
		IsOpened = false;
	}

	public override bool AttachDependedThumb(DependedInteractiveThumb thumb)
	{
		bool attached = base.AttachDependedThumb(thumb);
		// A newly attached thumb is visible only if the part is already open.
		thumb.SetVisible(IsOpened);
		return attached;
	}

	public override void StartInteraction()
	{
		base.StartInteraction();
		IsOpened = !IsOpened;
	}

	public override void FinishInteraction()
	{
		base.FinishInteraction();
		foreach (var obj in dependedObjects) {
			obj.SetVisible(IsOpened);
		}
	}

	protected override IEnumerator InteractionProcess()
	{
		Quaternion targetRotation = IsOpened ? Quaternion.Euler(targetLocalRotation) : initialRotation;
		Vector3 targetPosition  = IsOpened ? targetLocalPosition : initialPosition;
		Quaternion initRotation = IsOpened ? initialRotation : Quaternion.Euler(targetLocalRotation);
		Vector3 initPosition = IsOpened ? initialPosition : targetLocalPosition;
		// The first yield delays the animation by one frame.
		yield return null;

		float timer = 0;
		// Example: with time 1 and 0.02 s frames it takes about 50 steps. On the last step timer /
		// time can exceed 1, and Lerp clamps that to the target pose.
		while (timer <= time) {
			timer += Time.deltaTime;
			if (rotateOnInteract) {
				transform.localRotation = Quaternion.Lerp(initRotation, targetRotation, timer / time);
			}
			if (moveOnInteract) {
				transform.localPosition = Vector3.Lerp(initPosition, targetPosition, timer / time);
			}
			yield return new WaitForSeconds(Time.deltaTime);
		}
		yield return null;
	}
}
