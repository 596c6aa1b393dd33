// Stand-in for UnityEngine (gradients): Gradient with its colour and alpha keys, kept as set.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time)
        {
            color = col;
            this.time = time;
        }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }

    [Serializable]
    public class Gradient
    {
        /// <summary>
        /// A new gradient here starts with no colour or alpha keys, unlike Unity, where it starts
        /// with white, fully opaque keys at times 0 and 1.
        /// </summary>
        [SerializeField] private GradientColorKey[] m_ColorKeys = new GradientColorKey[0];
        [SerializeField] private GradientAlphaKey[] m_AlphaKeys = new GradientAlphaKey[0];

        public GradientColorKey[] colorKeys
        {
            get { return (GradientColorKey[])m_ColorKeys.Clone(); }
            set { m_ColorKeys = value == null ? new GradientColorKey[0] : (GradientColorKey[])value.Clone(); }
        }

        public GradientAlphaKey[] alphaKeys
        {
            get { return (GradientAlphaKey[])m_AlphaKeys.Clone(); }
            set { m_AlphaKeys = value == null ? new GradientAlphaKey[0] : (GradientAlphaKey[])value.Clone(); }
        }

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys;
            this.alphaKeys = alphaKeys;
        }
    }
}
