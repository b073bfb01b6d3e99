/*
 * Deactivates its own GameObject time seconds after each enable. Disabling earlier cancels the
 * countdown.
 */
using System.Collections;
using UnityEngine;

public class TimedObjectDisabler : MonoBehaviour
{
	public float time = 1f;

	private void OnEnable()
	{
		StartCoroutine(DisableAt(time));
	}

	private void OnDisable()
	{
		StopAllCoroutines();
	}

	private IEnumerator DisableAt(float delay)
	{
		yield return new WaitForSeconds(delay);
		gameObject.SetActive(false);
	}
}
