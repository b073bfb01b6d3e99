/*
 * Exposes the component's enable and disable callbacks as inspector-wired UnityEvents, invoked on
 * every toggle.
 */
using UnityEngine;
using UnityEngine.Events;

public class ObjectEvents : MonoBehaviour
{
	public UnityEvent onEnabled;

	public UnityEvent onDisabled;

	private void OnEnable()
	{
		onEnabled.Invoke();
	}

	private void OnDisable()
	{
		onDisabled.Invoke();
	}
}
