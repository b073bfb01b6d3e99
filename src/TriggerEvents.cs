/*
 * Raises enter, stay and exit UnityEvents for trigger contacts, but only for colliders whose layer
 * is in mask. It can optionally log both object names.
 */
using UnityEngine;
using UnityEngine.Events;

public class TriggerEvents : MonoBehaviour
{
	public LayerMask mask;

	[Space]
	public UnityEvent enter;

	public UnityEvent stay;

	public UnityEvent exit;

	[Space]
	public bool logCollisions;

	private void OnTriggerEnter(Collider c)
	{
		// IsMaskContainsLayer tests whether the layer's bit is already set in the mask, so layer 3
		// passes a mask of 8.
		if (Utilities.IsMaskContainsLayer(mask, c.gameObject.layer))
		{
			enter.Invoke();
			if (logCollisions)
			{
				Debug.LogFormat("ENTER. self: {0} collision {1}", gameObject.name, c.gameObject.name);
			}
		}
	}

	private void OnTriggerStay(Collider c)
	{
		// Fires on every physics step while the collider stays inside.
		if (Utilities.IsMaskContainsLayer(mask, c.gameObject.layer))
		{
			stay.Invoke();
			if (logCollisions)
			{
				Debug.LogFormat("STAY. self: {0} collision {1}", gameObject.name, c.gameObject.name);
			}
		}
	}

	private void OnTriggerExit(Collider c)
	{
		if (Utilities.IsMaskContainsLayer(mask, c.gameObject.layer))
		{
			exit.Invoke();
			if (logCollisions)
			{
				Debug.LogFormat("EXIT. self: {0} collision {1}", gameObject.name, c.gameObject.name);
			}
		}
	}
}
