/*
 * Wraps the required sibling AudioSource, cached in Awake, with play, stop and one-shot calls that
 * do nothing if the source is missing.
 */
using UnityEngine;

[RequireComponent (typeof(AudioSource))]
public class Horn : MonoBehaviour
{

	public AudioSource source { get; private set; }

	void Awake ()
	{
		source = GetComponent<AudioSource> ();
	}

	public void Play ()
	{
		if (source) {
			source.Play ();
		}
	}

	public void Stop ()
	{
		if (source) {
			source.Stop ();
		}
	}

	public void PlayOnShot ()
	{
		if (source) {
			source.PlayOneShot (source.clip);
		}
	}
}
