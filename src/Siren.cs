/*
 * Switches the child police blinker and horn together. Enabling the object always resets it to
 * inactive, stopping the horn and disabling the blinker.
 */
using UnityEngine;

public class Siren : MonoBehaviour
{
	public const float LIFE_TIME = 300f;

	public AudioClip hornClip;

	public bool Active { get; private set; }

	PoliceBlinker bliner;
	Horn horn;

	void Awake ()
	{
		horn = GetComponentInChildren<Horn> (true);
		bliner = GetComponentInChildren<PoliceBlinker> (true);
	}

	void OnEnable ()
	{
		SetActive (false);
	}

	public void SetActive (bool active)
	{
		Active = active;

		bliner.enabled = active;

		if (active) {
			horn.Play ();
		} else {
			horn.Stop ();
		}
	}
}
