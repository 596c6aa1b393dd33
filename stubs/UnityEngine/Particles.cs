// Stand-in for UnityEngine (particles): ParticleSystem with the modules the app sets. Nothing is
// simulated or drawn; the system keeps its values and whether it is playing.
using System;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        [SerializeField] private bool m_EnableEmission = true;
        [SerializeField] private float m_StartDelay;
        [SerializeField] private Color m_StartColor = Color.white;
        [SerializeField] private bool m_ColorOverLifetimeEnabled;
        [SerializeField] private MinMaxGradient m_ColorOverLifetime = new MinMaxGradient(Color.white);
        [SerializeField] private ParticleSystem m_SubEmitterBirth0;
        /// <summary>
        /// This starts false and changes only through Play and Stop. In Unity, play-on-awake, on by
        /// default, starts a system playing without any call.
        /// </summary>
        private bool m_IsPlaying;

        public bool isPlaying
        {
            get { return m_IsPlaying; }
        }

        public bool enableEmission
        {
            get { return m_EnableEmission; }
            set { m_EnableEmission = value; }
        }

        public float startDelay
        {
            get { return m_StartDelay; }
            set { m_StartDelay = value; }
        }

        public Color startColor
        {
            get { return m_StartColor; }
            set { m_StartColor = value; }
        }

        public ColorOverLifetimeModule colorOverLifetime
        {
            get { return new ColorOverLifetimeModule(this); }
        }

        public SubEmittersModule subEmitters
        {
            get { return new SubEmittersModule(this); }
        }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            ForEach(withChildren, ps => ps.m_IsPlaying = true);
        }

        public void Stop()
        {
            Stop(true);
        }

        public void Stop(bool withChildren)
        {
            ForEach(withChildren, ps => ps.m_IsPlaying = false);
        }

        public void Clear()
        {
        }

        // This system, then (withChildren) the systems on the objects below it.
        private void ForEach(bool withChildren, Action<ParticleSystem> action)
        {
            action(this);
            if (withChildren && transform != null)
            {
                ForChildren(transform, action);
            }
        }

        private static void ForChildren(Transform parent, Action<ParticleSystem> action)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform child = parent.GetChild(i);
                ParticleSystem ps = child.gameObject.FindComponent(typeof(ParticleSystem)) as ParticleSystem;
                if (ps != null)
                {
                    action(ps);
                }
                ForChildren(child, action);
            }
        }

        /// <summary>A colour, or a gradient over a particle's lifetime.</summary>
        [Serializable]
        public struct MinMaxGradient
        {
            [SerializeField] private Gradient m_Gradient;
            [SerializeField] private Color m_Color;

            public MinMaxGradient(Gradient gradient)
            {
                m_Gradient = gradient;
                m_Color = Color.white;
            }

            public MinMaxGradient(Color color)
            {
                m_Gradient = null;
                m_Color = color;
            }

            public Gradient gradient
            {
                get { return m_Gradient; }
                set { m_Gradient = value; }
            }

            public Color color
            {
                get { return m_Color; }
                set { m_Color = value; }
            }
        }

        /// <summary>As in Unity, a view onto its system: setting a member changes the system.</summary>
        public struct ColorOverLifetimeModule
        {
            private readonly ParticleSystem m_System;

            internal ColorOverLifetimeModule(ParticleSystem system)
            {
                m_System = system;
            }

            public bool enabled
            {
                get { return m_System.m_ColorOverLifetimeEnabled; }
                set { m_System.m_ColorOverLifetimeEnabled = value; }
            }

            public MinMaxGradient color
            {
                get { return m_System.m_ColorOverLifetime; }
                set { m_System.m_ColorOverLifetime = value; }
            }
        }

        /// <summary>As in Unity, a view onto its system: birth0 is the first birth sub-emitter.</summary>
        public struct SubEmittersModule
        {
            private readonly ParticleSystem m_System;

            internal SubEmittersModule(ParticleSystem system)
            {
                m_System = system;
            }

            public ParticleSystem birth0
            {
                get { return m_System.m_SubEmitterBirth0; }
                set { m_System.m_SubEmitterBirth0 = value; }
            }
        }
    }
}
