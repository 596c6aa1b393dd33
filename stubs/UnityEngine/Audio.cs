// Stand-in for UnityEngine (audio): AudioClip and AudioSource. Silent, but a source plays and
// stops in simulated time: it is playing from Play until the clip's length has passed in
// Time.time (forever when it loops, until Stop).
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        [SerializeField] private int m_Samples;
        [SerializeField] private int m_Channels = 1;
        [SerializeField] private int m_Frequency = 44100;

        private AudioClip()
        {
        }

        /// <summary>Length in seconds.</summary>
        public float length
        {
            get { return m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f; }
        }

        public int samples
        {
            get { return m_Samples; }
        }

        public int channels
        {
            get { return m_Channels; }
        }

        public int frequency
        {
            get { return m_Frequency; }
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.m_Samples = lengthSamples;
            clip.m_Channels = channels;
            clip.m_Frequency = frequency;
            return clip;
        }
    }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private bool m_Loop;
        [SerializeField] private bool m_Mute;
        [SerializeField] private bool m_PlayOnAwake = true;

        // Play state, in Time.time seconds.
        private bool m_Playing;
        private bool m_Paused;
        private float m_StartTime;
        private float m_PausedAt;
        private float m_OneShotEnd = -1f;

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        public bool mute
        {
            get { return m_Mute; }
            set { m_Mute = value; }
        }

        public bool playOnAwake
        {
            get { return m_PlayOnAwake; }
            set { m_PlayOnAwake = value; }
        }

        public bool isPlaying
        {
            get
            {
                float now = Time.time;
                if (m_OneShotEnd > now)
                {
                    return true;
                }
                if (!m_Playing || m_Paused)
                {
                    return false;
                }
                if (m_Loop || now < m_StartTime)
                {
                    return true;
                }
                if (m_Clip == null || now - m_StartTime >= m_Clip.length)
                {
                    m_Playing = false;
                    return false;
                }
                return true;
            }
        }

        /// <summary>Playback position in seconds within the clip.</summary>
        public float time
        {
            get
            {
                if (!m_Playing || m_Clip == null || m_Clip.length <= 0f)
                {
                    return 0f;
                }
                float elapsed = (m_Paused ? m_PausedAt : Time.time) - m_StartTime;
                if (elapsed < 0f)
                {
                    return 0f;
                }
                return m_Loop ? elapsed % m_Clip.length : Math.Min(elapsed, m_Clip.length);
            }
            set
            {
                m_StartTime = (m_Paused ? m_PausedAt : Time.time) - value;
            }
        }

        public void Play()
        {
            PlayDelayed(0f);
        }

        public void PlayDelayed(float delay)
        {
            m_Playing = true;
            m_Paused = false;
            m_StartTime = Time.time + Math.Max(0f, delay);
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
            m_OneShotEnd = -1f;
        }

        public void Pause()
        {
            if (m_Playing && !m_Paused)
            {
                m_Paused = true;
                m_PausedAt = Time.time;
            }
        }

        public void UnPause()
        {
            if (m_Paused)
            {
                m_Paused = false;
                m_StartTime += Time.time - m_PausedAt;
            }
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        /// <summary>Plays the clip over the source's own without changing clip; counts towards isPlaying.</summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null)
            {
                return;
            }
            m_OneShotEnd = Math.Max(m_OneShotEnd, Time.time + clip.length);
        }
    }
}
