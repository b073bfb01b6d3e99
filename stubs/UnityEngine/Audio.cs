// Stand-in for Unity's audio: an AudioSource plays its clip for the clip's length as frames pass; no sound is made.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public int samples { get; private set; }
        public int frequency { get; private set; }
        public int channels { get; private set; }
        public float length => frequency > 0 ? (float)samples / frequency : 0f;

        // Blank placeholder (Resources): one second long.
        internal AudioClip() : this(44100, 1, 44100)
        {
        }

        AudioClip(int samples, int channels, int frequency)
        {
            this.samples = samples;
            this.channels = channels;
            this.frequency = frequency;
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip(lengthSamples, channels, frequency) { name = name };
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    public class AudioSource : Behaviour
    {
        AudioClip m_Clip;
        bool playing, paused;
        float position;
        List<float> shots = new List<float>();

        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool mute { get; set; }
        public bool bypassEffects { get; set; }
        public bool bypassListenerEffects { get; set; }
        public bool bypassReverbZones { get; set; }

        public AudioClip clip
        {
            get => m_Clip;
            set
            {
                // A new clip stops the main voice.
                if (value != m_Clip)
                {
                    playing = paused = false;
                    position = 0f;
                }
                m_Clip = value;
            }
        }

        public float time
        {
            get => position;
            set => position = Mathf.Clamp(value, 0f, m_Clip != null ? m_Clip.length : 0f);
        }

        public bool isPlaying => (playing && !paused) || shots.Count > 0;

        // From the start, except after Pause(), when it resumes where it paused.
        // Logs what it plays, so that what a player would hear shows in the output.
        public void Play()
        {
            bool resume = playing && paused;
            if (!resume)
            {
                position = 0f;
            }
            playing = m_Clip != null;
            paused = false;
            if (playing)
            {
                Debug.Log($"Audio: {name} {(resume ? "resumes" : "plays")} {m_Clip.name}");
            }
        }

        public void Pause()
        {
            paused = playing;
        }

        public void UnPause()
        {
            paused = false;
        }

        public void Stop()
        {
            playing = paused = false;
            position = 0f;
            shots.Clear();
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null)
            {
                shots.Add(clip.length);
                Debug.Log($"Audio: {name} plays {clip.name} once");
            }
        }

        void OnEnable()
        {
            if (playOnAwake && m_Clip != null)
            {
                Play();
            }
        }

        void OnDisable()
        {
            Stop();
        }

        void Update()
        {
            if (AudioListener.pause)
            {
                return;
            }
            float step = Time.unscaledDeltaTime * Mathf.Abs(pitch);
            for (int i = shots.Count - 1; i >= 0; i--)
            {
                if ((shots[i] -= step) <= 0f)
                {
                    shots.RemoveAt(i);
                }
            }
            if (!playing || paused)
            {
                return;
            }
            position += step;
            if (m_Clip == null || position >= m_Clip.length)
            {
                if (loop && m_Clip != null && m_Clip.length > 0f)
                {
                    position %= m_Clip.length;
                }
                else
                {
                    playing = false;
                    position = 0f;
                }
            }
        }
    }
}
