// Stand-in for Unity's audio: an AudioSource plays its clip for the clip's length as frames pass; no sound is made.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        AudioClip()
        {
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }

    public class AudioSource : Behaviour
    {
        AudioClip m_Clip;
        bool playing, paused;
        float position;
        List<float> shots = new List<float>();

        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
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
                }
                m_Clip = value;
            }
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

        public void Stop()
        {
            playing = paused = false;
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
            float step = Time.unscaledDeltaTime;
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
            // Playing implies a clip: Play needs one and a new clip stops the voice.
            position += step;
            if (position >= m_Clip.length)
            {
                if (loop && m_Clip.length > 0f)
                {
                    position %= m_Clip.length;
                }
                else
                {
                    playing = false;
                }
            }
        }
    }
}
