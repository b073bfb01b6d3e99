/*
 * Invokes onStart each time the object is enabled and onFinish duration seconds later. Disabling
 * it first stops the pending wait, so onFinish is skipped.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class TimedEvents : MonoBehaviour
{
	public float duration = 1f;

	[Space]
	public UnityEvent onStart;

	public UnityEvent onFinish;

	private void OnEnable()
	{
		StartCoroutine(InvokeEvents());
	}

	private void OnDisable()
	{
		StopAllCoroutines();
	}

	private IEnumerator InvokeEvents()
	{
		onStart.Invoke();
		yield return new WaitForSeconds(duration);
		onFinish.Invoke();
	}
}
