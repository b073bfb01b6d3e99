/*
 * Keeps a single music player alive across scene loads and plays clips from musicLoop. Awake
 * enforces one instance. A later copy either destroys the old instance first (destroyInstance) or
 * destroys itself, optionally handing its playlist and playOnAwake to the survivor. Start and
 * Reset begin the current clip. Update moves to the next clip whenever the source is not playing,
 * unless Stop or Pause was called.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class StaticSoundManager : MonoBehaviour
{
	private static StaticSoundManager instance;

	public bool playOnAwake = true;

	public bool overrideLoop;

	public bool destroyInstance;

	[Space]
	public AudioClip[] musicLoop = new AudioClip[0];

	public bool stopSound;

	private int currentSoundIndex;

	private bool stopped;

	public static StaticSoundManager Instance => instance;

	[HideInInspector]
	public AudioSource Audio { get; set; }

	private void Awake()
	{
		Audio = GetComponent<AudioSource>();
		// With destroyInstance set, the old instance is removed, and this object becomes the
		// instance below.
		if (instance != null && destroyInstance)
		{
			Object.Destroy(instance.gameObject);
			instance = null;
		}
		if (instance != null && instance != this)
		{
			if (overrideLoop)
			{
				Instance.musicLoop = musicLoop;
				Instance.playOnAwake = playOnAwake;
				Instance.Reset();
			}
			Object.Destroy(gameObject);
			return;
		}
		instance = this;
		Object.DontDestroyOnLoad(gameObject);
		// Runs only when an inspector clip is assigned. At this point Instance is this object, so
		// the volume is copied onto itself.
		if (Instance && Audio && Audio.clip)
		{
			Instance.Audio.volume = Audio.volume;
			if (stopSound)
			{
				Stop();
			}
			else
			{
				Play();
			}
		}
	}

	private void Start()
	{
		Audio.loop = Audio.bypassReverbZones = Audio.bypassListenerEffects = Audio.bypassEffects = true;
		if (Audio.clip != null || musicLoop.Length != 0)
		{
			if (playOnAwake && !stopSound)
			{
				PlayCurrent();
			}
		}
	}

	public void Reset()
	{
		currentSoundIndex = 0;
		if (playOnAwake)
		{
			PlayCurrent();
		}
	}

	private void Update()
	{
		// A track that ends advances to the next on the next frame; `Stop` and `Pause` hold it until
		// a play.
		if (!stopped && !Audio.isPlaying && Audio.clip != null)
		{
			PlayNext();
		}
	}

	public void PlayCurrent()
	{
		// An index of -1, set by PlayNext on an empty list, or an index past the end plays
		// nothing.
		if (currentSoundIndex != -1 && currentSoundIndex < musicLoop.Length)
		{
			Audio.clip = musicLoop[currentSoundIndex];
			stopped = false;
			Audio.Play();
		}
	}

	public void PlayNext()
	{
		// Wraps around, so with 3 clips index 2 goes to 0.
		currentSoundIndex = musicLoop.Length > 0 ? (currentSoundIndex + 1) % musicLoop.Length : -1;
		PlayCurrent();
	}

	public void Stop()
	{
		// stopped keeps Update from restarting playback.
		stopped = true;
		Audio.Stop();
	}

	public void Pause()
	{
		stopped = true;
		Audio.Pause();
	}

	public void Play()
	{
		stopped = false;
		Audio.Play();
	}
}
