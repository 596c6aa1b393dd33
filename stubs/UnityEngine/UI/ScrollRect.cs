// Stand-in for UnityEngine.UI.ScrollRect (engine UI): scrolls its content when drag events reach it.
// A drag moves the content by the pointer delta (taken into the viewport's space) on the enabled axes,
// kept within the content's overflow over the viewport unless its movement type is Unrestricted (Elastic acts as
// Clamped: no overscroll, no spring, no inertia). As in the engine, content smaller than the viewport counts
// as viewport-sized, and the normalized positions are 0 at the left/bottom and 1 at the right/top. When the
// content's place or either rect changes (after a move, or found at the end of a frame), the vertical
// scrollbar follows and onValueChanged fires with the normalized position.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		public enum MovementType
		{
			Unrestricted,
			Elastic,
			Clamped
		}

		public enum ScrollbarVisibility
		{
			Permanent,
			AutoHide,
			AutoHideAndExpandViewport
		}

		[Serializable]
		public class ScrollRectEvent : UnityEvent<Vector2> { }

		[SerializeField]
		private RectTransform m_Content;
		[SerializeField]
		private bool m_Horizontal = true;
		[SerializeField]
		private bool m_Vertical = true;
		[SerializeField]
		private MovementType m_MovementType = MovementType.Elastic;
		[SerializeField]
		private RectTransform m_Viewport;
		[SerializeField]
		private Scrollbar m_VerticalScrollbar;
		[SerializeField]
		private ScrollbarVisibility m_VerticalScrollbarVisibility;
		[SerializeField]
		private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

		private bool m_Dragging;
		private bool m_ScrollbarHooked;
		private bool m_UpdatingScrollbars;

		// Bounds in the viewport's local space (lower-left corner and size), and their values at the last
		// onValueChanged.
		private Vector2 m_ViewMin, m_ViewSize, m_ContentMin, m_ContentSize;
		private Vector2 m_PrevViewMin, m_PrevViewSize, m_PrevContentMin, m_PrevContentSize, m_PrevPosition;

		public RectTransform content
		{
			get { return m_Content; }
			set { m_Content = value; }
		}

		public bool horizontal
		{
			get { return m_Horizontal; }
			set { m_Horizontal = value; }
		}

		public bool vertical
		{
			get { return m_Vertical; }
			set { m_Vertical = value; }
		}

		public Scrollbar verticalScrollbar
		{
			get { return m_VerticalScrollbar; }
			set
			{
				if (m_ScrollbarHooked && m_VerticalScrollbar != null)
					m_VerticalScrollbar.onValueChanged.RemoveListener(SetVerticalNormalizedPosition);
				m_VerticalScrollbar = value;
				if (m_ScrollbarHooked && m_VerticalScrollbar != null)
					m_VerticalScrollbar.onValueChanged.AddListener(SetVerticalNormalizedPosition);
			}
		}

		public ScrollbarVisibility verticalScrollbarVisibility
		{
			get { return m_VerticalScrollbarVisibility; }
			set { m_VerticalScrollbarVisibility = value; }
		}

		public ScrollRectEvent onValueChanged
		{
			get { return m_OnValueChanged; }
			set { m_OnValueChanged = value; }
		}

		protected RectTransform viewRect
		{
			get { return m_Viewport != null ? m_Viewport : transform as RectTransform; }
		}

		public float verticalNormalizedPosition
		{
			get
			{
				UpdateBounds();
				return NormalizedOnAxis(1);
			}
			set { SetNormalizedPosition(value, 1); }
		}

		private void SetVerticalNormalizedPosition(float value)
		{
			if (m_UpdatingScrollbars) return;
			SetNormalizedPosition(value, 1);
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			if (m_VerticalScrollbar != null)
				m_VerticalScrollbar.onValueChanged.AddListener(SetVerticalNormalizedPosition);
			m_ScrollbarHooked = true;
		}

		protected override void OnDisable()
		{
			if (m_VerticalScrollbar != null)
				m_VerticalScrollbar.onValueChanged.RemoveListener(SetVerticalNormalizedPosition);
			m_ScrollbarHooked = false;
			m_Dragging = false;
			base.OnDisable();
		}

		public virtual void OnBeginDrag(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left || !IsActive()) return;
			UpdateBounds();
			m_Dragging = true;
		}

		public virtual void OnDrag(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left || !IsActive()) return;
			ScrollBy(ScreenToView(eventData.delta));
		}

		public virtual void OnEndDrag(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left) return;
			m_Dragging = false;
		}

		protected virtual void LateUpdate()
		{
			if (m_Content == null) return;
			UpdateBounds();
			if (!m_Dragging && m_MovementType != MovementType.Unrestricted)
			{
				Vector2 back = ClampDelta(Vector2.zero);
				if (back.x != 0 || back.y != 0)
				{
					MoveContent(back);
					UpdateBounds();
				}
			}
			NotifyIfChanged();
		}

		private void ScrollBy(Vector2 delta)
		{
			if (m_Content == null) return;
			UpdateBounds();
			if (!m_Horizontal) delta.x = 0;
			if (!m_Vertical) delta.y = 0;
			if (m_MovementType != MovementType.Unrestricted) delta = ClampDelta(delta);
			MoveContent(delta);
			UpdateBounds();
			NotifyIfChanged();
		}

		private void SetNormalizedPosition(float value, int axis)
		{
			if (m_Content == null) return;
			UpdateBounds();
			float hidden = Axis(m_ContentSize, axis) - Axis(m_ViewSize, axis);
			float offset = Axis(m_ViewMin, axis) - value * hidden - Axis(m_ContentMin, axis);
			if (Math.Abs(offset) <= 0.01f) return;
			MoveContent(axis == 0 ? new Vector2(offset, 0) : new Vector2(0, offset));
			UpdateBounds();
			NotifyIfChanged();
		}

		// The part of delta (in viewport space) that keeps the content covering the viewport on the enabled
		// axes: the content's lower edge no higher than the viewport's and its upper edge no lower.
		private Vector2 ClampDelta(Vector2 delta)
		{
			if (m_Horizontal) delta.x = ClampOnAxis(delta.x, 0);
			if (m_Vertical) delta.y = ClampOnAxis(delta.y, 1);
			return delta;
		}

		private float ClampOnAxis(float delta, int axis)
		{
			float viewMin = Axis(m_ViewMin, axis), contentMin = Axis(m_ContentMin, axis);
			float low = viewMin + Axis(m_ViewSize, axis) - (contentMin + Axis(m_ContentSize, axis));
			float high = viewMin - contentMin;
			if (delta < low) delta = low;
			if (delta > high) delta = high;
			return delta;
		}

		private float NormalizedOnAxis(int axis)
		{
			float viewMin = Axis(m_ViewMin, axis), viewSize = Axis(m_ViewSize, axis);
			float contentMin = Axis(m_ContentMin, axis), contentSize = Axis(m_ContentSize, axis);
			if (contentSize <= viewSize + 0.01f)
				return viewMin > contentMin + 0.01f ? 1 : 0;
			// Within 0.01 of an end counts as the end, so a list scrolled to its top reads exactly 1.
			if (Math.Abs(viewMin - contentMin) <= 0.01f) return 0;
			if (Math.Abs(viewMin + viewSize - (contentMin + contentSize)) <= 0.01f) return 1;
			return (viewMin - contentMin) / (contentSize - viewSize);
		}

		private void NotifyIfChanged()
		{
			if (m_Content == null) return;
			Vector2 position = m_Content.anchoredPosition;
			if (m_ViewMin == m_PrevViewMin && m_ViewSize == m_PrevViewSize && m_ContentMin == m_PrevContentMin
				&& m_ContentSize == m_PrevContentSize && position == m_PrevPosition)
				return;
			m_PrevViewMin = m_ViewMin;
			m_PrevViewSize = m_ViewSize;
			m_PrevContentMin = m_ContentMin;
			m_PrevContentSize = m_ContentSize;
			m_PrevPosition = position;
			Vector2 normalized = new Vector2(NormalizedOnAxis(0), NormalizedOnAxis(1));
			UpdateScrollbars(normalized.y);
			m_OnValueChanged.Invoke(normalized);
		}

		private void UpdateScrollbars(float verticalValue)
		{
			if (m_VerticalScrollbar == null) return;
			m_UpdatingScrollbars = true;
			try
			{
				m_VerticalScrollbar.size = m_ContentSize.y > 0 ? Mathf.Clamp01(m_ViewSize.y / m_ContentSize.y) : 1f;
				m_VerticalScrollbar.value = verticalValue;
			}
			finally
			{
				m_UpdatingScrollbars = false;
			}
			if (m_VerticalScrollbarVisibility != ScrollbarVisibility.Permanent)
			{
				bool needed = m_ContentSize.y > m_ViewSize.y + 0.01f;
				if (m_VerticalScrollbar.gameObject.activeSelf != needed)
					m_VerticalScrollbar.gameObject.SetActive(needed);
			}
		}

		// The viewport's rect, and the content's rect taken into the viewport's space and grown to at least
		// the viewport's size, the extra going on the side away from the content's pivot.
		private void UpdateBounds()
		{
			RectTransform view = viewRect;
			Rect viewLocal = view.rect;
			m_ViewMin = viewLocal.position;
			m_ViewSize = viewLocal.size;
			if (m_Content == null)
			{
				m_ContentMin = Vector2.zero;
				m_ContentSize = Vector2.zero;
				return;
			}
			Rect r = m_Content.rect;
			Vector2 a = ToView(view, new Vector2(r.xMin, r.yMin));
			Vector2 b = ToView(view, new Vector2(r.xMax, r.yMax));
			Vector2 c = ToView(view, new Vector2(r.xMin, r.yMax));
			Vector2 d = ToView(view, new Vector2(r.xMax, r.yMin));
			Vector2 min = new Vector2(Math.Min(Math.Min(a.x, b.x), Math.Min(c.x, d.x)), Math.Min(Math.Min(a.y, b.y), Math.Min(c.y, d.y)));
			Vector2 max = new Vector2(Math.Max(Math.Max(a.x, b.x), Math.Max(c.x, d.x)), Math.Max(Math.Max(a.y, b.y), Math.Max(c.y, d.y)));
			Vector2 size = max - min;
			Vector2 excess = m_ViewSize - size;
			Vector2 pivot = m_Content.pivot;
			if (excess.x > 0)
			{
				min.x -= excess.x * pivot.x;
				size.x = m_ViewSize.x;
			}
			if (excess.y > 0)
			{
				min.y -= excess.y * pivot.y;
				size.y = m_ViewSize.y;
			}
			m_ContentMin = min;
			m_ContentSize = size;
		}

		private Vector2 ToView(RectTransform view, Vector2 contentLocal)
		{
			return view.InverseTransformPoint(m_Content.TransformPoint(contentLocal));
		}

		// A pointer delta in screen space (the overlay canvas's world space) as a delta in the viewport's space.
		private Vector2 ScreenToView(Vector2 screenDelta)
		{
			RectTransform view = viewRect;
			return (Vector2)view.InverseTransformPoint(screenDelta) - (Vector2)view.InverseTransformPoint(Vector3.zero);
		}

		// Moves the content by a delta given in the viewport's space.
		private void MoveContent(Vector2 viewDelta)
		{
			if (viewDelta.x == 0 && viewDelta.y == 0) return;
			RectTransform view = viewRect;
			Vector3 w0 = view.TransformPoint(Vector3.zero);
			Vector3 w1 = view.TransformPoint(viewDelta);
			Transform parent = m_Content.parent;
			Vector2 p0 = parent == null ? w0 : parent.InverseTransformPoint(w0);
			Vector2 p1 = parent == null ? w1 : parent.InverseTransformPoint(w1);
			m_Content.anchoredPosition += p1 - p0;
		}

		private static float Axis(Vector2 v, int axis)
		{
			return axis == 0 ? v.x : v.y;
		}
	}
}
