// Stand-in for the Unity engine: AudioClip, AudioSource and AudioListener (play state kept over clip length; no sound).
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        private float[] m_Data = new float[0];

        public AudioClip() { }

        public int samples { get; private set; }
        public int channels { get; private set; } = 1;
        public int frequency { get; private set; } = 44100;
        public float length => frequency > 0 ? (float)samples / frequency : 0f;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            var clip = new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
            clip.m_Data = new float[lengthSamples * channels];
            return clip;
        }
    }

    public sealed class AudioListener : Behaviour
    {
    }

    public sealed class AudioSource : Behaviour
    {
        private bool m_Playing;
        private bool m_Paused;
        private float m_StartTime;
        private float m_PausedAt;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;

        private float Elapsed => (m_Paused ? m_PausedAt : Time.time) - m_StartTime;

        // Playing until the clip's length has passed (a looping source plays until stopped).
        public bool isPlaying
        {
            get
            {
                if (!m_Playing || m_Paused || clip == null)
                {
                    return false;
                }
                return loop || Elapsed * Math.Abs(pitch) < clip.length;
            }
        }

        public float time
        {
            get
            {
                if (!m_Playing || clip == null || clip.length <= 0f)
                {
                    return 0f;
                }
                float t = Elapsed * Math.Abs(pitch);
                return loop ? t % clip.length : Math.Min(t, clip.length);
            }
            set => m_StartTime = (m_Paused ? m_PausedAt : Time.time) - (pitch != 0f ? value / Math.Abs(pitch) : 0f);
        }

        public int timeSamples
        {
            get => clip != null ? (int)(time * clip.frequency) : 0;
            set => time = clip != null && clip.frequency > 0 ? (float)value / clip.frequency : 0f;
        }

        public void Play()
        {
            m_Playing = true;
            m_Paused = false;
            m_StartTime = Time.time;
        }

        /// <summary>
        /// The delay in samples is ignored and playback starts at once, unlike Unity, which waits
        /// that many samples first.
        /// </summary>
        public void Play(ulong delay) => Play();

        /// <summary>
        /// Does nothing and changes no play state here; Unity plays the clip once on this source,
        /// scaled by volumeScale.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) { }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
        }
    }
}
