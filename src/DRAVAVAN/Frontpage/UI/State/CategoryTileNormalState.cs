/*
 * Default tile behaviour outside edit mode. A long press switches the cell to editing, and drag
 * events are forwarded to the scroll view so the list scrolls normally. A short tap opens the
 * category unless the user's state blocks it. Pointer-enter, pointer-up and the editing operations
 * do nothing here.
 */
using System;
using Altetia.Util;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.UI.Cells.Home;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace DRAVAVAN.Frontpage.UI.State
{
    public class CategoryTileNormalState : CategoryTileState
    {
        public CategoryTileNormalState(CatagoryTileHomeCell context) : base(context)
        {
            
        }
        public override void LongPress()
        {
            m_context.SwitchToEditingState();
        }

        public override void Click(PointerEventData eventData, Action<string, string, int> clickHandler)
        {
            // Taps are ignored for a non-zero user type while a daily bonus is available, and at
            // all times until the tutorial is complete.
            if (AppContent.Instance.UserData.UserType != 0 && AppContent.Instance.UserData.DailyBonus.IsBonusAvailable)
            {
                return;
            }

            if (!AppContent.Instance.RemoteUserDataVO.TutorialDataVO.IsTutorialComplete)
            {
                return;
            }
        
            // Short movement counts as a tap. A press at (100,100) released at (130,140) is
            // exactly 50 away, not below the threshold, so nothing happens; a release at (120,120)
            // is about 28.3 away and passes the action, name and id to the handler.
            var tmpDeltaPos = eventData.position - m_vDeltaPos;
            var distance = Mathf.Sqrt(Mathf.Pow(tmpDeltaPos.x, 2) + Mathf.Pow(tmpDeltaPos.y, 2));
				
            if (distance < DISTANCE_THRESHOLD)
            {
                clickHandler(m_context.Action, m_context.CategoryName, m_context.CategoryId);
            }
        }

        public override void OnBeginDrag(PointerEventData eventData, ScrollRect scrollRect)
        {
            // ExecuteEvents hands the drag to the ScrollRect, so the list still scrolls when the
            // drag starts on a tile.
            ExecuteEvents.beginDragHandler(scrollRect, eventData);
        }

        public override void OnDrag(PointerEventData eventData, ScrollRect scrollRect)
        {
            ExecuteEvents.dragHandler(scrollRect, eventData);
        }

        public override void OnEndDrag(PointerEventData eventData, ScrollRect scrollRect)
        {
            ExecuteEvents.endDragHandler(scrollRect, eventData);
        }

        public override void OnPointerEnter(PointerEventData eventData)
        {
            
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            m_vDeltaPos = eventData.position;
        }
        public override void OnPointerUp(PointerEventData eventData)
        {
            
        }

        public override void Reposition(int to)
        {
        }

        public override void RemoveTile()
        {
        }
        
        public override void OnEnterEditState()
        {
        }
    }
}
