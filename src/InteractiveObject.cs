/*
 * Runs a fixed interaction sequence in a coroutine: StartInteraction raises
 * onInteractionStateChanged(true), then onInteract fires, the subclass's InteractionProcess runs,
 * and FinishInteraction raises it with false. Disabling stops all coroutines, so an interrupted
 * interaction never reports its finish. The class also keeps a duplicate-free thumb list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class InteractiveObject : MonoBehaviour
{
	[Space]
	public UnityEvent onInteract;

	public float time = 1;

	protected List<InteractiveThumb> attachedThumbs = new List<InteractiveThumb>();

	public event InteractionStateDelegate onInteractionStateChanged;

	protected virtual void OnEnable()
	{
	}

	protected virtual void OnDisable()
	{
		StopAllCoroutines();
	}

	public virtual void Interact()
	{
		DoInteraction();
	}

	/// <summary>
	/// Each call starts its own coroutine, so calls made in quick succession run at the same time.
	/// </summary>
	public void DoInteraction()
	{
		StartCoroutine(InteractionCoroutine());
	}

	private IEnumerator InteractionCoroutine()
	{
		StartInteraction();
		onInteract.Invoke();
		yield return InteractionProcess();
		FinishInteraction();
	}

	protected virtual IEnumerator InteractionProcess()
	{
		yield return null;
	}

	public virtual void StartInteraction()
	{
		onInteractionStateChanged?.Invoke(true);
	}

	public virtual void FinishInteraction()
	{
		onInteractionStateChanged?.Invoke(false);
	}

	public bool AttachThumb(InteractiveThumb thumb)
	{
		bool contained = attachedThumbs.Contains(thumb);
		if (!contained) {
			attachedThumbs.Add(thumb);
		}
		// Returns true only when the thumb was newly added.
		return !contained;
	}

	public bool DetachThumb(InteractiveThumb thumb)
	{
		return attachedThumbs.Remove(thumb);
	}

	public virtual bool IsAvailable()
	{
		return true;
	}

	public delegate void InteractionStateDelegate(bool isOnInteraction);
}
