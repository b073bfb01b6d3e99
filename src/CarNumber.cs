using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Forwards a number string passed to UpdateNumber to the listeners wired to onNumberUpdate in the
/// editor.
/// </summary>
public class CarNumber : MonoBehaviour
{
	#region EDITOR DATA
	public StringEvent onNumberUpdate;
	#endregion

	#region EVents
	[Serializable]
	public class StringEvent : UnityEvent<string>
	{
	}
	#endregion


	#region INTERFACE
	public void UpdateNumber (string number)
	{
		onNumberUpdate.Invoke (number);
	}
	#endregion
}
