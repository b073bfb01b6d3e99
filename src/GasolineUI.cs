/*
 * Drives the fuel HUD. Each OnGUI pass reports the level, or 1 when no enabled Gasoline is
 * assigned. Below the threshold, the indicator pulses between its original scale and maxScale. A
 * rewarded ad adds 0.2 fuel and raises a global refuel event.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class GasolineUI : MonoBehaviour
{
	public RectTransform indicator;

	[Space]
	public FloatEvent onGasolineChanged;

	private float timer;

	public float maxScale = 1.2f;
	private Vector3 originalScale = Vector3.zero;
	public Gasoline gasoline { get; set; }

	private bool forwardTimer = true;

	private void Awake()
	{
		originalScale = indicator.localScale;
	}

	private void OnGUI()
	{
		onGasolineChanged.Invoke(gasoline && gasoline.enabled ? gasoline.gasoline : 1);
	}

	private void Update()
	{
		// timer swings between about 0 and 1, one second each way, and is the Lerp factor for the
		// pulse.
		timer += forwardTimer ? Time.deltaTime : -Time.deltaTime;

		if (timer > 1) {
			forwardTimer = false;
		}

		if (timer < 0) {
			forwardTimer = true;
		}

		if (gasoline && indicator) {
			indicator.localScale = gasoline.gasoline > Gasoline.GASOLINE_TRESHOLD ? originalScale : Vector3.Lerp(originalScale, originalScale * maxScale, timer);
		}
	}

	public void OnRefuelButtonClick()
	{
		AdsShower.ShowRewardedAd(AdsType.USE_ORDER, () =>
		{
			RefuelByAdReward();
		});
	}

	private void RefuelByAdReward()
	{
		if (gasoline) {
			gasoline.gasoline += 0.2f;
		}
		GlobalEvents.OnWatchedRefuelReward();
	}

	[Serializable]
	public class FloatEvent : UnityEvent<float>
	{
	}
}
