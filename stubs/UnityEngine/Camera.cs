// Stand-in for UnityEngine (cameras): Camera with a plain orthographic mapping between world and
// screen points (the camera's rotation is not applied). Render draws nothing.
using System;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        [SerializeField] private float m_OrthographicSize = 5f;
        [SerializeField] private float m_Aspect = -1f;
        // Not serialized: a blank placeholder camera must render to the screen, not to a blank texture.
        private RenderTexture m_TargetTexture;

        public float orthographicSize
        {
            get { return m_OrthographicSize; }
            set { m_OrthographicSize = value; }
        }

        /// <summary>Width over height; from the pixel size unless set.</summary>
        public float aspect
        {
            get { return m_Aspect > 0f ? m_Aspect : (pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f); }
            set { m_Aspect = value; }
        }

        public RenderTexture targetTexture
        {
            get { return m_TargetTexture; }
            set { m_TargetTexture = value; }
        }

        /// <summary>Size of the target texture, else of the screen.</summary>
        public int pixelWidth
        {
            get { return m_TargetTexture != null ? m_TargetTexture.width : Screen.width; }
        }

        public int pixelHeight
        {
            get { return m_TargetTexture != null ? m_TargetTexture.height : Screen.height; }
        }

        public void Render()
        {
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 origin = transform != null ? transform.position : Vector3.zero;
            float halfHeight = m_OrthographicSize;
            float halfWidth = halfHeight * aspect;
            float sx = halfWidth != 0f ? ((position.x - origin.x) / halfWidth + 1f) * 0.5f * pixelWidth : 0f;
            float sy = halfHeight != 0f ? ((position.y - origin.y) / halfHeight + 1f) * 0.5f * pixelHeight : 0f;
            return new Vector3(sx, sy, position.z - origin.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 origin = transform != null ? transform.position : Vector3.zero;
            float halfHeight = m_OrthographicSize;
            float halfWidth = halfHeight * aspect;
            float wx = pixelWidth > 0 ? origin.x + (position.x / pixelWidth * 2f - 1f) * halfWidth : origin.x;
            float wy = pixelHeight > 0 ? origin.y + (position.y / pixelHeight * 2f - 1f) * halfHeight : origin.y;
            return new Vector3(wx, wy, origin.z + position.z);
        }
    }
}
