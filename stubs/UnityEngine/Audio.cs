// Stand-in for UnityEngine (audio): AudioClip and AudioSource. Silent, but a source plays and
// stops in simulated time: it is playing from Play until the clip's length has passed in
// Time.time (forever when it loops, until Stop).

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        [SerializeField] private int m_Samples;
        [SerializeField] private int m_Frequency = 44100;

        private AudioClip()
        {
        }

        /// <summary>Length in seconds.</summary>
        public float length
        {
            get { return m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f; }
        }
    }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private bool m_Loop;
        [SerializeField] private bool m_Mute;

        // Play state, in Time.time seconds.
        private bool m_Playing;
        private float m_StartTime;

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

        public bool isPlaying
        {
            get
            {
                if (!m_Playing)
                {
                    return false;
                }
                if (m_Loop)
                {
                    return true;
                }
                if (m_Clip == null || Time.time - m_StartTime >= m_Clip.length)
                {
                    m_Playing = false;
                    return false;
                }
                return true;
            }
        }

        public void Play()
        {
            m_Playing = true;
            m_StartTime = Time.time;
        }

        public void Stop()
        {
            m_Playing = false;
        }
    }
}
