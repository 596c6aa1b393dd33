/*
 * Shows one story preview as a tappable tile with a header and an image URL taken from the story's
 * content items. Init must run first: it stores the story id, category id, list position and click
 * callback, plus the scroll view and pull-to-refresh targets. The drag methods track pointer
 * positions and pass drag phases on to those targets. The tap handler uses the positions to ignore
 * drags and applies the same user-state checks as the other home cells. An allowed tap removes the
 * listeners and passes the stored ids and position to the callback.
 */
using System;
using Altetia.UGUI.Controls;
using DRAVAVAN.Frontpage.UI.Controls;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;

namespace DRAVAVAN.Frontpage.UI.Cells.Home
{
    public class TrendingNowCell : TexturedCell
    {
        #region Assets

        /// <summary>
        /// Reference to TMPro TextMeshProUGUI Object.
        /// </summary>
        [SerializeField]
        [Header("TextMeshProUGUIs:")]
        private TextMeshProUGUI m_lblTileHeader;

        /// <summary>
        /// Reference to FPButton Object.
        /// </summary>
        [SerializeField]
        [Header("FPButtons:")]
        private FPButton m_btnTile;

        #endregion
        
        #region Members

        /// <summary>
        /// Story id from Init, passed to the click callback as its first argument.
        /// </summary>
        private int m_nId;
        /// <summary>
        /// Category id from Init, passed to the click callback as its second argument.
        /// </summary>
        private int m_nCategoryId;
        /// <summary>
        /// List position from Init, passed to the click callback as its third argument.
        /// </summary>
        private int m_articlePosition;
        private ScrollRect scrollRect;
        private PullToRefreshBehaviour pullToRefreshBehaviour;
        /// <summary>
        /// Set once pull-to-refresh reports active during a drag. It blocks scroll relaying until
        /// OnEndDrag.
        /// </summary>
        private bool pullToRefreshActivated = false;
        
        /// <summary>
        /// Drag start and latest drag or end positions. The tap handler compares them to spot
        /// drags.
        /// </summary>
        private Vector2 startDragPos = Vector2.zero;
        private Vector2 endDragPos = Vector2.zero;
        
        /// <summary>
        /// Takes the story id, category id and position, in that order. It is invoked without a
        /// null check, so Init must supply it before a tap.
        /// </summary>
        private Action<int, int, int> m_handleFeatureTileOnClick;

        #endregion

        #region Gameobject methods

        public override void Awake()
        {
            base.Awake();
        }

        #endregion

        #region Utility methods

        /// <summary>
        /// Set internal references and variables.
        /// </summary>
        public void Init(StoryPreviewItemsDataVO storyData, int articlePositon, Action<int, int, int> handleFeatureTileOnClick, ScrollRect sr, PullToRefreshBehaviour refreshBehaviour)
        {
			m_articlePosition = articlePositon;

            // Cache references
            m_handleFeatureTileOnClick = handleFeatureTileOnClick;

			m_nId = storyData.Id;
			
			m_nCategoryId = storyData.CategoryId;
			
			// Both start empty, so a story with no header or gallery item gives a blank label and
			// an empty image URL.
			string strHeader = String.Empty;
			string strImage = String.Empty;

            foreach (var storyContentDataVO in storyData.StoryPreviewContentDataVOs)
            {
                // Equals is case-sensitive and is called on Type, so an item with a null Type
                // throws here.
                if (storyContentDataVO.Type.Equals("gallery"))
                {
                    foreach (var contentGalleryDataVO in storyContentDataVO.GalleryContent)
                    {
                        // Only the first link of each gallery is used, but a later gallery item
                        // overwrites it. For example, items [header "A", gallery [L1, L2], header
                        // "B"] give header "B" and image L1.
                        strImage = contentGalleryDataVO.Link;
                        break;
                    }
                }
				else if (storyContentDataVO.Type.Equals("header"))
				{
					// The last header item wins when there are several.
					strHeader = storyContentDataVO.Text;
				}
			}

            m_lblTileHeader.text = strHeader;
            m_ImageURL = strImage;
            scrollRect = sr;
            pullToRefreshBehaviour = refreshBehaviour;
            // Clears any latch from an earlier drag so scrolling works on the next one.
            pullToRefreshActivated = false;
        }

        private void HandleTileBtnOnClick(object sender, UGUIInteractionEventArgs e)
        {
            // A gap over 1 unit means a drag, not a tap. For example, (0,0) to (2,0) gives 2. The
            // positions reset only on this path.
            if(Math.Abs((startDragPos-endDragPos).magnitude) > 1)
            {
                startDragPos = Vector2.zero;
                endDragPos = Vector2.zero;
                return;
            }
            
            // Signed-in users with a pending daily bonus cannot open a story. Guests are not
            // affected.
            if(AppContent.Instance.UserData.UserType != Data.Constants.ServerConstants.USER_TYPE_GUEST && AppContent.Instance.UserData.DailyBonus.IsBonusAvailable)
            {
                return;
            }

            if(!AppContent.Instance.RemoteUserDataVO.TutorialDataVO.IsTutorialComplete)
                return;
            
            // Removing the listeners before the callback stops further taps from opening the story
            // again. This class does not add them back itself.
            RemoveListeners();
            m_handleFeatureTileOnClick(m_nId, m_nCategoryId, m_articlePosition);
        }

        /// <summary>
        /// Add button click events.
        /// </summary>
        protected override void AddListeners()
        {
            base.AddListeners();

            // Each AddListeners call adds one tile subscription, and RemoveListeners takes one
            // away.
            m_btnTile.OnClick += HandleTileBtnOnClick;
        }

        /// <summary>
        /// Remove button click events.
        /// </summary>
        protected override void RemoveListeners()
        {
            base.RemoveListeners();

            m_btnTile.OnClick -= HandleTileBtnOnClick;
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            // The drag origin is recorded first, so the later tap check has a start point.
            startDragPos = eventData.position;
            if (scrollRect != null)
            {
                ExecuteEvents.beginDragHandler(scrollRect, eventData);
            }
            if (pullToRefreshBehaviour != null)
            {
                ExecuteEvents.beginDragHandler(pullToRefreshBehaviour, eventData);
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (pullToRefreshBehaviour != null)
            {
                // One active report latches the flag for the rest of this drag.
                pullToRefreshActivated |= pullToRefreshBehaviour.IsActive();
            }
            endDragPos = eventData.position;
            if (scrollRect != null)
            {
                // While pull-to-refresh is engaged, only it gets drag updates, so the list does
                // not scroll with it.
                if(!pullToRefreshActivated)
                    ExecuteEvents.dragHandler(scrollRect, eventData);
            }
            if (pullToRefreshBehaviour != null)
            {
                ExecuteEvents.dragHandler(pullToRefreshBehaviour, eventData);
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            // Clears the latch so the next drag scrolls. The end event still reaches both targets.
            pullToRefreshActivated = false;
            endDragPos = eventData.position;
            if (scrollRect != null)
            {
                ExecuteEvents.endDragHandler(scrollRect, eventData);
            }
            if (pullToRefreshBehaviour != null)
            {
                ExecuteEvents.endDragHandler(pullToRefreshBehaviour, eventData);
            }
        }
        #endregion

        /// <summary>
        /// Dispose internal references and memory.
        /// </summary>
        protected override void DisposeSelf()
        {
            base.DisposeSelf();
        }
    }
}
