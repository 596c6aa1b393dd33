/*
 * Forwards each begin-drag, drag and end-drag event to a parent vertical ScrollRect, while a
 * ScrollRect on this same object handles horizontal movement. During a drag, the first axis whose
 * per-event delta reaches the threshold switches off the other scroller. End-drag switches both
 * scrollers back on. Drags with small vertical motion also raise left or right swipe events.
 */
using Altetia.Core;
using Altetia.Events;
using Altetia.Util;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace DRAVAVAN.Frontpage.UI.Controls
{
	/// <summary>
	/// Pass up vertical scroll behaviour.
	/// Attach this component to a UI element which has child scroll rect enabled.
	/// This component will detect horizontal or vertical drag and pass the vertical scrolling to 
	/// parent scroll rect and handle horizontal scrolling internally
	/// </summary>

	public class PassUpVerticalScrollBehaviour : KMonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler,IPointerClickHandler
	{
		[SerializeField]
		private ScrollRect m_parentVerticalScroller;
		[SerializeField]
		private bool m_bIgnoreHorizontalScroller;

		/// <summary>
		/// Compared with each event's pointer delta, not with the total drag distance.
		/// </summary>
		[SerializeField]
		private float SWIPE_DIRECTION_THRESHOLD = 10f;

		public System.EventHandler<System.EventArgs>OnSwipeLeft;
		public System.EventHandler<System.EventArgs>OnSwipeRight;

		private ScrollRect m_nestedHorizontalScroller;
		private bool m_bHasHorizontalScroller;
		private bool m_bIsVerticalScroll;

		public ScrollRect ParentScrollRect { 
			set {
				this.m_parentVerticalScroller = value;
			}
		}

		public override void Awake (){
			base.Awake ();
			m_bIsVerticalScroll = false;
			m_nestedHorizontalScroller = transform.GetComponent<ScrollRect> ();

			// Axis locking is off when there is no ScrollRect on this object or when the ignore
			// flag is set.
			m_bHasHorizontalScroller = m_nestedHorizontalScroller != null && !m_bIgnoreHorizontalScroller;
		}

		public void OnBeginDrag (PointerEventData eventData)
		{
			if (IsDisposed) {
				return;
			}
			if (m_parentVerticalScroller != null) {
				ExecuteEvents.beginDragHandler (m_parentVerticalScroller, eventData);
			}
		}
		public void OnEndDrag (PointerEventData eventData)
		{
			if (IsDisposed) {
				return;
			}
			if (m_bHasHorizontalScroller) {
				m_nestedHorizontalScroller.horizontal = true;
			}
			m_bIsVerticalScroll = false;
			if (m_parentVerticalScroller != null) {
				m_parentVerticalScroller.vertical = true;
				m_parentVerticalScroller.horizontal = false;
				ExecuteEvents.endDragHandler (m_parentVerticalScroller, eventData);
			}
		}

		public void OnDrag (PointerEventData eventData)
		{
			if (IsDisposed) {
				return;
			}
			// With threshold 10, a delta of (12, 3) turns off the parent's vertical scrolling. The
			// check below is then skipped, since it needs the parent to still be vertical.
			if(m_bHasHorizontalScroller && m_parentVerticalScroller != null && m_nestedHorizontalScroller.horizontal)
			{
				if(Mathf.Abs(eventData.delta.x) >= SWIPE_DIRECTION_THRESHOLD)
				{
					m_parentVerticalScroller.vertical = false;
				}
			}
			
			if(m_bHasHorizontalScroller && m_parentVerticalScroller != null && m_parentVerticalScroller.vertical)
			{
				if(Mathf.Abs(eventData.delta.y) >= SWIPE_DIRECTION_THRESHOLD)
				{
					m_nestedHorizontalScroller.horizontal = false;
				}
			}

			// Once any event moves vertically by the threshold or more, swipes stay suppressed
			// until end-drag resets the flag.
			if (Mathf.Abs (eventData.delta.y) >= SWIPE_DIRECTION_THRESHOLD * 1.0f) {
				m_bIsVerticalScroll = true;
			}

			// Fires on every qualifying event, so one drag can raise several swipes. The vertical
			// limit is a fixed 10, not the threshold. A delta of (15, 4) raises OnSwipeRight.
			if ( (OnSwipeRight != null) && (!m_bIsVerticalScroll)) {

				if (eventData.delta.x >= 0.0f) {
					if (Mathf.Abs (eventData.delta.y) < 10.0f) {
						if (Mathf.Abs (eventData.delta.x) >= (SWIPE_DIRECTION_THRESHOLD)) {
							EventUtil.NotifyEvent (OnSwipeRight, this, new System.EventArgs ());
						}
					}
				}
			}

			if ( (OnSwipeLeft != null) && (!m_bIsVerticalScroll)) {
				if (eventData.delta.x < 0.0f) {
					if (Mathf.Abs (eventData.delta.y) < 10.0f) {
						if (Mathf.Abs (eventData.delta.x) >= (SWIPE_DIRECTION_THRESHOLD)) {
							EventUtil.NotifyEvent (OnSwipeLeft, this, new System.EventArgs ());
						}
					}
				}
			}

			// Forwarded even when the parent's vertical scrolling is off, so the parent keeps
			// receiving the drag.
			if (m_parentVerticalScroller != null) {
				ExecuteEvents.dragHandler (m_parentVerticalScroller, eventData);
			}
		}
			
		public void OnPointerClick (PointerEventData eventData)
		{
			
		}
			
		/// <summary>
		/// Needs the parent to be set, since there is no null check here.
		/// </summary>
		public void DisableVerticalScroll(){
			m_parentVerticalScroller.vertical = false;
		}

		/// <summary>
		/// Later drag callbacks return at their IsDisposed checks, so the cleared references are
		/// not read.
		/// </summary>
		protected override void DisposeSelf() {
			m_parentVerticalScroller = null;
			OnSwipeLeft = null;
			OnSwipeRight = null;

			m_nestedHorizontalScroller = null;
			base.DisposeSelf();
		}
	}
}
