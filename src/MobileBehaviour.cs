using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base for behaviours that answer the phone's back key (Escape) and focus changes.
/// </summary>
public abstract class MobileBehaviour : MonoBehaviour
{
	/// <summary>
	/// The instance of each concrete type that last handled the back key, and the frame it did so
	/// in, so that several enabled instances of one type answer a press once.
	/// </summary>
	static Dictionary<Type, MobileBehaviour> handlers = new Dictionary<Type, MobileBehaviour>();

	int handledFrame = -1;

	protected virtual void Update()
	{
		MobileBehaviour handler;
		if (Input.GetKeyDown(KeyCode.Escape) && !(handlers.TryGetValue(GetType(), out handler) && handler && handler.handledFrame == Time.frameCount)) {
			handlers[GetType()] = this;
			handledFrame = Time.frameCount;
			OnBackPressed();
		}
	}

	protected virtual void OnBackPressed()
	{
	}

	protected virtual void OnApplicationFocus(bool focused)
	{
	}
}
