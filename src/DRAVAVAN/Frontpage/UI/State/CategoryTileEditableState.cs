/*
 * Editing behaviour for a category tile. Dragging lifts the tile out of its layout parent and
 * leaves an empty placeholder of the same layout size in its slot, so the grid keeps its shape.
 * Hovering the dragged tile over another tile schedules, after a short delay, a call asking the
 * dragged cell to move to that tile's sibling index. Reposition animates the neighbouring tiles
 * one slot toward the placeholder and then fixes the sibling order. Releasing tweens the tile onto
 * the placeholder and restores it to its parent. A static flag shared by all tiles blocks new
 * moves while one is running.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Altetia.Util;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.UI.Cells.Home;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace DRAVAVAN.Frontpage.UI.State
{
    public class CategoryTileEditableState : CategoryTileState
    {
        /// <summary>
        /// Tween length in seconds for each tile slide and for the drop.
        /// </summary>
        private const float MOVE_DURATION = 0.1f;
        /// <summary>
        /// Wait in seconds before a hover triggers a move; a new hover before it expires cancels
        /// the wait and starts it again.
        /// </summary>
        private const float DELAY_MOVEMENT_TIME = 0.05f;
        
        /// <summary>
        /// Static, so it is shared by every editable tile. Once a move starts, hovers on any tile
        /// are ignored until a shuffle, a drop or OnEnterEditState clears the flag.
        /// </summary>
        private static bool m_sIsMoving = false;
        
        private Transform m_contextOriginalParent;
        private GameObject m_tilePlaceHolder;
        /// <summary>
        /// Cached from the tile so CreatePlaceholder can copy its sizes.
        /// </summary>
        private readonly LayoutElement m_layoutElement;

        public CategoryTileEditableState(CatagoryTileHomeCell context) : base(context)
        {
            m_layoutElement = context.GetComponent<LayoutElement>();
            // FinalPosition starts as the tile's current world position.
            m_finalPosition = context.transform.position;
        }

        /// <summary>
        /// Id of the pending delayed move, shared across tiles so only one move is scheduled at a
        /// time; 0 means none is pending.
        /// </summary>
        private static uint m_sCallbackUID = 0;

        public override void LongPress()
        {
           
        }
        
        public override void Click(PointerEventData eventData, Action<string, string, int> clickHandler)
        {
            
        }
        
        public override void OnBeginDrag(PointerEventData eventData, ScrollRect scrollRect)
        {           
            // Raycasts pass through the dragged tile so pointer-enter events reach the tiles
            // underneath it.
            m_context.GetComponent<CanvasGroup>().blocksRaycasts  = false;
            
            // The placeholder must be created before reparenting, because it copies the tile's
            // current parent and sibling index.
            CreatePlaceholder();
            
            m_contextOriginalParent = m_context.transform.parent;
            // Moves the tile to its fourth ancestor, so its original layout parent no longer
            // positions it while it follows the pointer.
            m_context.transform.SetParent(m_context.transform.parent.parent.parent.parent);
        }
        
        public override void OnDrag(PointerEventData eventData, ScrollRect scrollRect)
        {
            if (m_tilePlaceHolder == null)
            {
                return;
            }
            
            // Converts the pointer's screen position to world space through the UI camera; z is
            // zeroed so the tile stays in the UI plane.
            var worldPos = AppContent.Instance.Camera2DUI.ScreenToWorldPoint(eventData.position);
            worldPos.z = 0;
            m_context.transform.position = worldPos;
        }

        public override void OnEndDrag(PointerEventData eventData, ScrollRect scrollRect)
        {
           
        }

        public override void OnPointerEnter (PointerEventData eventData)
        {
            if (m_sIsMoving)
            {
	            return;
            }
            
            // Only hovers that happen during a drag count.
            if (eventData.pointerDrag == null)
            {
                return;
            }
            
            // Any pending move is cancelled, so only the most recently hovered tile acts once the
            // delay ends.
            UpdateUtil.CancelCall(m_sCallbackUID);
            m_sCallbackUID = 0;
            
            var cell = eventData.pointerDrag.GetComponent<CatagoryTileHomeCell>();
            
            if (cell != null)
            {
	            m_sCallbackUID = UpdateUtil.CallLaterSeconds(DELAY_MOVEMENT_TIME, () =>
	            {
		            // The flag is set before the move call, so further hovers are ignored until
		            // the shuffle completes.
		            m_sIsMoving = true;
		            m_sCallbackUID = 0;
		            cell.MoveTileToNewPosition(m_context.transform.GetSiblingIndex());
	            });
            }

        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            // The press position is recorded for the tap-versus-drag test on release.
            m_vDeltaPos = eventData.position;
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            // No placeholder means no drag began. A release that moved (30,30) from the press is
            // about 42.4 pixels, below 50, so the tile leaves edit mode.
            if (m_tilePlaceHolder == null)
            {
                var tmpDeltaPos = eventData.position - m_vDeltaPos;
                var distance = Mathf.Sqrt(Mathf.Pow(tmpDeltaPos.x, 2) + Mathf.Pow(tmpDeltaPos.y, 2));
				
                if (distance < DISTANCE_THRESHOLD)
                {
                    m_context.SwitchToNormalState();
                }
                
                m_vDeltaPos = Vector2.zero;
                return;
            }

            // On a drop, the tile tweens to the placeholder's position, and ResetPlaceholder then
            // returns it to its parent.
            var finalPosition = m_tilePlaceHolder.transform.position;
            
            m_finalPosition = finalPosition;
                
            m_context.transform
                .DOMove(finalPosition, MOVE_DURATION)
                .OnComplete(ResetPlaceholder);
            
            // Raycasts are restored so the tile receives pointer events again.
            m_context.GetComponent<CanvasGroup>().blocksRaycasts  = true;
        }
        
        public override void OnEnterEditState()
        {
	        // Clears the shared flag on entering edit mode, in case an earlier move left it set.
	        m_sIsMoving = false;
        }

        public override void Reposition(int to)
        {
            // Only the tile being dragged has a placeholder, so only that tile handles Reposition.
            if (m_tilePlaceHolder == null)
            {
                return;
            }
		    
            // The starting index is the placeholder's current sibling index.
            Reposition(m_tilePlaceHolder.transform.GetSiblingIndex(), to);
        }

        private void Reposition(int from, int to)
        {
            // The first target is the placeholder's position, and child from is the placeholder
            // itself. For example, from 5 to 2 builds [P, P, c4, c3, c2]. The placeholder stays
            // put, child 4 slides onto P, child 3 onto child 4's spot and child 2 onto child 3's,
            // which frees slot 2.
            var finalPositions = new List<Vector3>();
			finalPositions.Add(m_tilePlaceHolder.transform.position);
			
			if (from > to)
			{
				for (var i = from; i >= to; i--)
				{
					finalPositions.Add(m_contextOriginalParent.GetChild(i).transform.position);
				}
			}
			else
			{
				for (var i = from; i < to; i++)
				{
					finalPositions.Add(m_contextOriginalParent.GetChild(i).transform.position);
				}
			}

			var finalPositionEnumerator = finalPositions.GetEnumerator();

			if (from > to)
			{
				for (var i = from; i >= to; i--)
				{
					if (!finalPositionEnumerator.MoveNext())
					{
						continue;
					}
					
					m_finalPosition = finalPositionEnumerator.Current;
					
					// Only the tween of the tile at index to gets a completion callback, so the
					// sibling reorder runs once, after all the equal-length tweens finish.
					if (i > to)
					{
						m_contextOriginalParent.GetChild(i).transform
						                       .DOMove(m_finalPosition, MOVE_DURATION);
					}
					else
					{
						m_contextOriginalParent.GetChild(i).transform
						                       .DOMove(m_finalPosition, MOVE_DURATION)
						                       .OnComplete(() =>
						                       {
							                       // Shifts sibling indices across the range down by
							                       // one, then places the placeholder at index to and
							                       // clears the shared flag.
							                       for (var j = from; j >= to; j--)
							                       {
								                       m_contextOriginalParent.GetChild(j).SetSiblingIndex(j - 1);
							                       }

							                       m_tilePlaceHolder.transform.SetSiblingIndex(to);
							                       
							                       m_sIsMoving = false;
						                       });
					}
				}
			}
			else
			{
				for (var i = from; i <= to; i++)
				{
					if (!finalPositionEnumerator.MoveNext())
					{
						continue;
					}
					
					m_finalPosition = finalPositionEnumerator.Current;
					
					// Forward case: from 2 to 5, child 3 slides onto the placeholder, child 4 onto
					// child 3's spot and child 5 onto child 4's.
					if (i < to)
					{
						m_contextOriginalParent.GetChild(i).transform
						                       .DOMove(m_finalPosition, MOVE_DURATION);
					}
					else
					{
						m_contextOriginalParent.GetChild(i).transform
						                       .DOMove(m_finalPosition, MOVE_DURATION)
						                       .OnComplete(() =>
						                       {
							                       for (var j = from; j >= to; j--)
							                       {
								                       m_contextOriginalParent.GetChild(j).SetSiblingIndex(j + 1);
							                       }
						                           
							                       m_tilePlaceHolder.transform.SetSiblingIndex(to);
							                       
							                       m_sIsMoving = false;
						                       });
					}
				}
			}
        }

        public override void RemoveTile()
        {
            // Only hides the tile; it stays in the hierarchy.
            m_context.gameObject.SetActive(false);
        }
		
        private void CreatePlaceholder()
        {
            // An empty GameObject that holds the tile's gap in the layout.
            m_tilePlaceHolder = new GameObject("TILE_PLACEHOLDER");

            var layoutElement = m_tilePlaceHolder.AddComponent<LayoutElement>();
            // Copies the preferred and flexible sizes so the layout reserves exactly the space the
            // tile occupied.
            layoutElement.preferredWidth = m_layoutElement.preferredWidth;
            layoutElement.preferredHeight = m_layoutElement.preferredHeight;
            layoutElement.flexibleWidth = m_layoutElement.flexibleWidth;
            layoutElement.flexibleHeight = m_layoutElement.flexibleHeight;

            m_tilePlaceHolder.transform.SetParent(m_context.transform.parent);
            m_tilePlaceHolder.transform.SetSiblingIndex(m_context.transform.GetSiblingIndex());
        }

        private void ResetPlaceholder()
        {
            // The tile is reinserted at the placeholder's current index, which Reposition may have
            // changed, before the placeholder is destroyed.
            m_context.transform.SetParent(m_contextOriginalParent);
            m_context.transform.SetSiblingIndex(m_tilePlaceHolder.transform.GetSiblingIndex());

            UnityEngine.Object.Destroy(m_tilePlaceHolder);
            m_tilePlaceHolder = null;
            
            m_sIsMoving = false;
        }
    }
}
