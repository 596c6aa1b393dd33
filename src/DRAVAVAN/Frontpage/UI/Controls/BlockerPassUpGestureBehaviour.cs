/*
 * Forwards drags that start on a blocking element to a PassUpVerticalScrollBehaviour. Before each
 * step it turns vertical scrolling off, so a drag on this element does not scroll vertically. Each
 * of begin, drag and end calls the same target directly through ExecuteEvents, without bubbling up
 * the hierarchy. With no target assigned, or after dispose, drags are ignored.
 */
using System;
using Altetia.Core;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace DRAVAVAN.Frontpage.UI.Controls
{
    public class BlockerPassUpGestureBehaviour : KMonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [SerializeField]
        private PassUpVerticalScrollBehaviour m_passUpVerticalScrollBehaviour;
        /// <summary>
        /// Public swipe handlers for owners to subscribe to.
        /// </summary>
        public EventHandler<EventArgs> OnSwipeLeft;
        public EventHandler<EventArgs> OnSwipeRight;

        public override void Awake()
        {
            base.Awake();
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            if(IsDisposed)
                return;
                
            // Vertical scroll is disabled before every forwarded step, not just at the start, so
            // it stays off for the whole drag.
            if(m_passUpVerticalScrollBehaviour != null)
            {
                m_passUpVerticalScrollBehaviour.DisableVerticalScroll();
                // The delegate is invoked directly on the target component, so the same event data
                // reaches it as if the drag had begun there.
                ExecuteEvents.beginDragHandler(m_passUpVerticalScrollBehaviour, eventData);
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if(IsDisposed)
                return;
                
            if(m_passUpVerticalScrollBehaviour != null)
            {
                m_passUpVerticalScrollBehaviour.DisableVerticalScroll();
                ExecuteEvents.endDragHandler(m_passUpVerticalScrollBehaviour, eventData);
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            if(IsDisposed)
                return;
                
            if(m_passUpVerticalScrollBehaviour != null)
            {
                m_passUpVerticalScrollBehaviour.DisableVerticalScroll();
                ExecuteEvents.dragHandler(m_passUpVerticalScrollBehaviour, eventData);
            }
        }

        protected override void DisposeSelf()
        {
            // Dropping the reference lets later drag callbacks skip forwarding through the null
            // check.
            m_passUpVerticalScrollBehaviour = null;
            base.DisposeSelf();
        }
    }
}
