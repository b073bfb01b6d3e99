using System.Collections;
using UnityEngine;

/// <summary>
/// Small coroutine helpers.
/// </summary>
public static class CoroutineUtility
{
	/// <summary>
	/// Runs action after delay seconds (scaled time), as a coroutine on owner.
	/// </summary>
	public static void Do(MonoBehaviour owner, System.Action action, float delay)
	{
		owner.StartCoroutine(DoCoroutine(action, delay));
	}

	static IEnumerator DoCoroutine(System.Action action, float delay)
	{
		yield return new WaitForSeconds(delay);
		action();
	}
}
