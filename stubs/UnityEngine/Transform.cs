// Stand-in for UnityEngine (engine core): Transform and RectTransform. The hierarchy (parent,
// ordered children), local position/rotation/scale, and world values composed through the
// parents (scale, then rotation, then translation). RectTransform is a plain rect model: its
// local position follows from anchors, pivot and anchoredPosition inside the parent's rect, and
// rect size = sizeDelta + parent rect size * (anchorMax - anchorMin).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        private Vector3 m_LocalPosition = Vector3.zero;
        private Quaternion m_LocalRotation = Quaternion.identity;
        private Vector3 m_LocalScale = Vector3.one;

        internal Transform()
        {
        }

        internal virtual Vector3 LocalPositionValue
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Vector3 localPosition
        {
            get { return LocalPositionValue; }
            set { LocalPositionValue = value; }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = value; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return m_LocalRotation.eulerAngles; }
            set { m_LocalRotation = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get
            {
                if (ReferenceEquals(m_Parent, null))
                {
                    return localPosition;
                }
                return m_Parent.TransformPoint(localPosition);
            }
            set
            {
                localPosition = ReferenceEquals(m_Parent, null) ? value : m_Parent.InverseTransformPoint(value);
            }
        }

        public Quaternion rotation
        {
            get
            {
                return ReferenceEquals(m_Parent, null) ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
            }
            set
            {
                m_LocalRotation = ReferenceEquals(m_Parent, null) ? value : Quaternion.Inverse(m_Parent.rotation) * value;
            }
        }

        /// <summary>
        /// This is internal in the stub, while Unity's lossyScale is public.
        /// </summary>
        internal Vector3 lossyScale
        {
            get
            {
                return ReferenceEquals(m_Parent, null) ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);
            }
        }

        internal Vector3 TransformPoint(Vector3 local)
        {
            return position + rotation * Vector3.Scale(lossyScale, local);
        }

        internal Vector3 InverseTransformPoint(Vector3 world)
        {
            Vector3 v = Quaternion.Inverse(rotation) * (world - position);
            Vector3 s = lossyScale;
            return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
        }

        private static float Div(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        public void Rotate(Vector3 eulers)
        {
            m_LocalRotation = m_LocalRotation * Quaternion.Euler(eulers);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            Rotate(new Vector3(xAngle, yAngle, zAngle));
        }

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        /// <summary>
        /// Unlike Unity, which refuses to make a transform the child of itself or of one of its own
        /// children, this stub does not check for that.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, m_Parent))
            {
                return;
            }
            Vector3 worldPos = position;
            Quaternion worldRot = rotation;
            Vector3 worldScale = lossyScale;
            if (!ReferenceEquals(m_Parent, null))
            {
                m_Parent.m_Children.Remove(this);
            }
            m_Parent = parent;
            if (!ReferenceEquals(parent, null))
            {
                parent.m_Children.Add(this);
            }
            if (worldPositionStays)
            {
                rotation = worldRot;
                Vector3 ps = ReferenceEquals(parent, null) ? Vector3.one : parent.lossyScale;
                m_LocalScale = new Vector3(Div(worldScale.x, ps.x), Div(worldScale.y, ps.y), Div(worldScale.z, ps.z));
                position = worldPos;
            }
            if (m_GameObject != null)
            {
                Engine.RefreshActivation(m_GameObject);
            }
        }

        public int childCount
        {
            get { return m_Children.Count; }
        }

        /// <summary>
        /// An index out of range throws the list's ArgumentOutOfRangeException here, whereas Unity
        /// throws a UnityException.
        /// </summary>
        public Transform GetChild(int index)
        {
            return m_Children[index];
        }

        /// <summary>
        /// A root transform reports 0 here, and SetSiblingIndex ignores it, whereas Unity keeps and
        /// changes the order of root objects within their scene.
        /// </summary>
        public int GetSiblingIndex()
        {
            return ReferenceEquals(m_Parent, null) ? 0 : m_Parent.m_Children.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            if (ReferenceEquals(m_Parent, null))
            {
                return;
            }
            List<Transform> siblings = m_Parent.m_Children;
            siblings.Remove(this);
            if (index < 0)
            {
                index = 0;
            }
            if (index > siblings.Count)
            {
                index = siblings.Count;
            }
            siblings.Insert(index, this);
        }

        /// <summary>
        /// This enumerates a copy taken now, so children added or removed during a foreach are not
        /// seen; Unity's enumerator reads the live child list by index.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(m_Children).GetEnumerator();
        }

        // Moves this transform's place in the hierarchy and its local values onto a replacement
        // (AddComponent<RectTransform> on a plain GameObject).
        internal void TakeOver(Transform old)
        {
            m_Parent = old.m_Parent;
            if (!ReferenceEquals(m_Parent, null))
            {
                int i = m_Parent.m_Children.IndexOf(old);
                m_Parent.m_Children[i] = this;
            }
            foreach (Transform child in old.m_Children)
            {
                child.m_Parent = this;
                m_Children.Add(child);
            }
            old.m_Children.Clear();
            m_LocalRotation = old.m_LocalRotation;
            m_LocalScale = old.m_LocalScale;
            localPosition = old.localPosition;
        }

        // Copies the local values (not the hierarchy) for Instantiate.
        internal virtual void CopyValuesFrom(Transform source)
        {
            m_LocalPosition = source.m_LocalPosition;
            m_LocalRotation = source.m_LocalRotation;
            m_LocalScale = source.m_LocalScale;
        }
    }

    public sealed class RectTransform : Transform
    {
        private Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        private Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        private Vector2 m_AnchoredPosition = Vector2.zero;
        private Vector2 m_SizeDelta = new Vector2(100f, 100f);
        private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
        private float m_LocalZ;

        internal RectTransform()
        {
        }

        public Vector2 anchorMin
        {
            get { return m_AnchorMin; }
            set { m_AnchorMin = value; }
        }

        public Vector2 anchorMax
        {
            get { return m_AnchorMax; }
            set { m_AnchorMax = value; }
        }

        public Vector2 anchoredPosition
        {
            get { return m_AnchoredPosition; }
            set { m_AnchoredPosition = value; }
        }

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { m_SizeDelta = value; }
        }

        public Vector2 pivot
        {
            get { return m_Pivot; }
            set { m_Pivot = value; }
        }

        public Vector2 offsetMin
        {
            get
            {
                return new Vector2(m_AnchoredPosition.x - m_SizeDelta.x * m_Pivot.x, m_AnchoredPosition.y - m_SizeDelta.y * m_Pivot.y);
            }
            set
            {
                Vector2 offset = value - offsetMin;
                m_SizeDelta -= offset;
                m_AnchoredPosition += new Vector2(offset.x * (1f - m_Pivot.x), offset.y * (1f - m_Pivot.y));
            }
        }

        public Vector2 offsetMax
        {
            get
            {
                return new Vector2(m_AnchoredPosition.x + m_SizeDelta.x * (1f - m_Pivot.x), m_AnchoredPosition.y + m_SizeDelta.y * (1f - m_Pivot.y));
            }
            set
            {
                Vector2 offset = value - offsetMax;
                m_SizeDelta += offset;
                m_AnchoredPosition += new Vector2(offset.x * m_Pivot.x, offset.y * m_Pivot.y);
            }
        }

        public Rect rect
        {
            get
            {
                Vector2 parentSize = ParentRect().size;
                float w = m_SizeDelta.x + parentSize.x * (m_AnchorMax.x - m_AnchorMin.x);
                float h = m_SizeDelta.y + parentSize.y * (m_AnchorMax.y - m_AnchorMin.y);
                return new Rect(-m_Pivot.x * w, -m_Pivot.y * h, w, h);
            }
        }

        private Rect ParentRect()
        {
            RectTransform p = m_Parent as RectTransform;
            return ReferenceEquals(p, null) ? new Rect(0f, 0f, 0f, 0f) : p.rect;
        }

        // The point in the parent's space that anchoredPosition is measured from.
        private Vector2 AnchorReference()
        {
            Rect pr = ParentRect();
            float ax = m_AnchorMin.x + (m_AnchorMax.x - m_AnchorMin.x) * m_Pivot.x;
            float ay = m_AnchorMin.y + (m_AnchorMax.y - m_AnchorMin.y) * m_Pivot.y;
            return new Vector2(pr.x + pr.width * ax, pr.y + pr.height * ay);
        }

        internal override Vector3 LocalPositionValue
        {
            get
            {
                Vector2 r = AnchorReference();
                return new Vector3(r.x + m_AnchoredPosition.x, r.y + m_AnchoredPosition.y, m_LocalZ);
            }
            set
            {
                Vector2 r = AnchorReference();
                m_AnchoredPosition = new Vector2(value.x - r.x, value.y - r.y);
                m_LocalZ = value.z;
            }
        }

        internal override void CopyValuesFrom(Transform source)
        {
            base.CopyValuesFrom(source);
            RectTransform rt = source as RectTransform;
            if (!ReferenceEquals(rt, null))
            {
                m_AnchorMin = rt.m_AnchorMin;
                m_AnchorMax = rt.m_AnchorMax;
                m_AnchoredPosition = rt.m_AnchoredPosition;
                m_SizeDelta = rt.m_SizeDelta;
                m_Pivot = rt.m_Pivot;
                m_LocalZ = rt.m_LocalZ;
            }
        }
    }
}
