/*
 * Fades a CanvasGroup in, holds it for durationSeconds, fades it out and then hides the object,
 * restarting on every enable. Subclasses can hook OnPopupShow and override OnPopupHide.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class TimedPopup : MonoBehaviour
{
	[Range(0.1f, 60f)]
	public float durationSeconds = 60f;

	[Space]
	[Range(0f, 60f)]
	public float fadeInTime = 1f;

	[Range(0f, 60f)]
	public float fadeOutTime = 1f;

	protected float timer;

	private CanvasGroup group;

	private void OnEnable()
	{
		group = GetComponent<CanvasGroup>();
		StartCoroutine(ProcessPopup());
	}

	private void OnDisable()
	{
		StopAllCoroutines();
	}

	protected virtual void OnPopupShow()
	{
	}

	protected virtual void OnPopupHide()
	{
		gameObject.SetActive(false);
	}

	protected IEnumerator ProcessPopup()
	{
		group.alpha = 0f;
		timer = 0f;
		OnPopupShow();
		yield return null;
		// Fades step by fixedDeltaTime once per physics step. fadeInTime 1 with 0.02 steps takes
		// about 50 steps, and Lerp clamps t so alpha stops at 1.
		while (timer <= fadeInTime)
		{
			timer += Time.fixedDeltaTime;
			group.alpha = Mathf.Lerp(0f, 1f, timer / fadeInTime);
			yield return new WaitForFixedUpdate();
		}
		yield return new WaitForSeconds(durationSeconds);
		timer = fadeOutTime;
		while (timer >= 0f)
		{
			timer -= Time.fixedDeltaTime;
			// Alpha falls as timer counts down from fadeOutTime and reaches 0 once timer goes
			// negative.
			group.alpha = Mathf.Lerp(0f, 1f, timer / fadeOutTime);
			yield return new WaitForFixedUpdate();
		}
		OnPopupHide();
	}
}
