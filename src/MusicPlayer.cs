/*
 * An in-car music player where each interaction toggles between pause and play. Playback steps
 * through the playlist by chaining coroutines, each of which waits out a clip's length. Play
 * resumes the current clip and schedules the next one after its remaining time, which Update
 * measures by adding frame time while playing. With no clip yet, it starts the playlist at once.
 * Every toggle reports the playing state through GlobalEvents.
 */
using System.Collections;
using UnityEngine;

[RequireComponent (typeof(AudioSource))]
public class MusicPlayer : InteractiveObject
{
	[Space]
	public AudioClip[] playlist = new AudioClip[0];

	public float duration = 0.5f;
	[Space]
	public bool randomize;

	AudioSource source;

	int index;

	float lastChangeTime;
	float playingTime;
	float clipStartedTime;

	public bool IsPlaying {
		get { return source.isPlaying; }
	}

	void Awake ()
	{
		index = -1;
		source = GetComponent<AudioSource> ();

		source.bypassListenerEffects = true;
	}

	public override void StartInteraction ()
	{
		if (IsPlaying) {
			Pause ();
		} else {
			Play ();
		}

		base.StartInteraction ();
	}

	void Play ()
	{
		if (source.clip) {
			source.Play ();
			// A resumed clip plays on for the rest of its length.
			StartCoroutine (PlayNext (source.clip.length - playingTime));
		} else {
			StartCoroutine (PlayNext (0f));
		}

		GlobalEvents.OnCarMusic (this, IsPlaying);
	}

	void Pause ()
	{
		StopAllCoroutines ();
		source.Pause ();
		GlobalEvents.OnCarMusic (this, IsPlaying);
	}

	protected override void OnDisable ()
	{
		base.OnDisable ();
		StopAllCoroutines ();
	}

	void Update ()
	{
		if (IsPlaying) {
			playingTime += Time.deltaTime;
		}
	}

	IEnumerator PlayNext (float delay)
	{
		yield return new WaitForSeconds (delay);

		if (playlist.Length > 0) {
			// Example: with 3 clips in order, index goes -1, 0, 1, 2, 0. Random mode never repeats
			// the current clip when there are at least two.
			index = randomize ? NextRandomIndex (index) : (index + 1) % playlist.Length;

			source.clip = playlist [index];
			source.Play ();

			playingTime = 0f;
			clipStartedTime = Time.realtimeSinceStartup;
			StartCoroutine (PlayNext (source.clip.length));
		}
	}

	int NextRandomIndex (int current)
	{
		if (playlist.Length <= 1) {
			return 0;
		}

		int next = current;

		while (next == current) {
			next = Random.Range (0, playlist.Length);
		}

		return next;
	}

	public override bool IsAvailable ()
	{
		return true;
	}
}
