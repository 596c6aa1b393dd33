/*
 * Abstract base of the normal and editable tile states. Each subclass implements every pointer,
 * drag and editing hook, and shares the cell reference, the press position and the last computed
 * final position held here.
 */
using System;
using Altetia.Util;
using DRAVAVAN.Frontpage.UI.Cells.Home;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace DRAVAVAN.Frontpage.UI.State
{
    public abstract class CategoryTileState
    {
        /// <summary>
        /// Maximum pointer travel, in screen pixels, between press and release for the gesture to
        /// count as a tap; both subclasses compare the straight-line distance against it.
        /// </summary>
        protected const float DISTANCE_THRESHOLD = 50f;

        protected CatagoryTileHomeCell m_context;
        /// <summary>
        /// Press position, set by OnPointerDown and compared on release.
        /// </summary>
        protected Vector2 m_vDeltaPos;
        /// <summary>
        /// Target world position for the tile: zero until a subclass sets it, and updated by the
        /// editable state on drop and during Reposition.
        /// </summary>
        protected Vector3 m_finalPosition;

        public Vector3 FinalPosition
        {
            get { return m_finalPosition; }
        }        
        
        public abstract void LongPress();
        public abstract void Click(PointerEventData eventData, Action<string, string, int> clickHandler);
        public abstract void Reposition(int to);
        public abstract void RemoveTile();

        public abstract void OnBeginDrag(PointerEventData eventData, ScrollRect scrollRect);
        public abstract void OnDrag(PointerEventData eventData, ScrollRect scrollRect);
        public abstract void OnEndDrag(PointerEventData eventData, ScrollRect scrollRect);
        public abstract void OnPointerEnter(PointerEventData eventData);
        public abstract void OnPointerDown(PointerEventData eventData);
        public abstract void OnPointerUp(PointerEventData eventData);
        public abstract void OnEnterEditState();
        
        protected CategoryTileState(CatagoryTileHomeCell context)
        {
            m_context = context;
            m_finalPosition = Vector3.zero;
            m_vDeltaPos = Vector2.zero;
        }
    }
}
