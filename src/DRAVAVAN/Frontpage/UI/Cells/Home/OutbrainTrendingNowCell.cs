/*
 * Shows one sponsored recommendation as a tappable tile with its headline, thumbnail URL, source
 * and localized ad labels, and a separate privacy-policy button. Init must run before any tap or
 * drag, because it stores the recommendation and the scroll and pull-to-refresh targets that the
 * handlers use. The drag methods record where a drag starts and ends and pass each drag phase on
 * to the surrounding scroll view and pull-to-refresh behaviour. Both click handlers read those
 * positions to ignore a tap that came from a drag. Taps are also ignored until the user may act,
 * and an allowed tap either tracks and reports an ad click or opens the policy URL.
 */
using System;
using Altetia.UGUI.Controls;
using DRAVAVAN.Frontpage.UI.Controls;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.UI;
using Outbrain;

namespace DRAVAVAN.Frontpage.UI.Cells.Home
{
    public class OutbrainTrendingNowCell : TexturedCell
    {
        #region Assets
        
        /// <summary>
        /// Reference to TMPro TextMeshProUGUI Object.
        /// </summary>
        [SerializeField]
        [Header("TextMeshProUGUIs:")]
        private TextMeshProUGUI m_lblTileHeader;
        
        /// <summary>
        /// Filled in Init with the localized text for the sponsored-content key.
        /// </summary>
        [SerializeField]
        private TextMeshProUGUI lblSponsoredContent;

        /// <summary>
        /// Filled in Init with the localized text for the ads-by key.
        /// </summary>
        [SerializeField]
        private TextMeshProUGUI lblAdsBy;

        /// <summary>
        /// Shows the Source of the recommendation passed to Init.
        /// </summary>
        [SerializeField]
        private TextMeshProUGUI lblSource;

        /// <summary>
        /// Reference to FPButton Object.
        /// </summary>
        [SerializeField]
        [Header("FPButtons:")]
        private FPButton m_btnTile;

        /// <summary>
        /// Opens the configured privacy-policy URL, behind the same tap checks as the tile.
        /// </summary>
        [SerializeField]
        private FPButton btnPrivacyPolicy;
        #endregion
        
        

        #region Members

        /// <summary>
        /// Receives relayed drag events so the list still scrolls when the drag starts on this
        /// tile. A null value skips the relay.
        /// </summary>
        private ScrollRect scrollRect;
        private PullToRefreshBehaviour pullToRefreshBehaviour;
        /// <summary>
        /// Latches to true once pull-to-refresh reports active during a drag, and stays true until
        /// OnEndDrag.
        /// </summary>
        private bool pullToRefreshActivated = false;

        /// <summary>
        /// Kept from Init so a tile tap can hand the same object to ClickAd.
        /// </summary>
        private Outbrain.OutbrainRecommendation recommendation;
        
        /// <summary>
        /// Pointer positions at drag start and at the latest drag or end event. The click handlers
        /// compare them to tell a tap from a drag.
        /// </summary>
        private Vector2 startDragPos = Vector2.zero;
        private Vector2 endDragPos = Vector2.zero;
        #endregion
        
        
        
        
        #region Gameobject methods

        public OutbrainTrendingNowCell() : base() {}

        public override void Awake()
        {
            base.Awake();
        }

        #endregion

        #region Utility methods

        /// <summary>
        /// Set internal references and variables.
        /// </summary>
        public void Init(Outbrain.OutbrainRecommendation rec, ScrollRect sr, PullToRefreshBehaviour refreshBehaviour)
        {
            // The thumbnail URL goes into the base class's image field. The two ad labels come
            // from the locale manager rather than from the recommendation.
            m_lblTileHeader.text = rec.Content;
            m_ImageURL = rec.ThumbnailUrl;
            this.lblSource.text = rec.Source;
            lblAdsBy.text = AppContent.LocaleManagerInstance.GetCopy("CP_OUTBRAIN_ADS_BY");
            lblSponsoredContent.text = AppContent.LocaleManagerInstance.GetCopy("CP_OUTBRAIN_SPONSORED_CONTENT");
            scrollRect = sr;
            pullToRefreshBehaviour = refreshBehaviour;
            // Clears any latch left from an earlier drag, so the first drag after Init reaches the
            // scroll view.
            pullToRefreshActivated = false;
            recommendation = rec;
        }

        private void HandleTileBtnOnClick(object sender, UGUIInteractionEventArgs e)
        {
            // A gap over 1 unit counts as a drag and swallows the click. For example, start
            // (100,200) and end (100,203) give a magnitude of 3. Both positions are reset only on
            // this path.
            if(Math.Abs((startDragPos-endDragPos).magnitude) > 1)
            {
                startDragPos = Vector2.zero;
                endDragPos = Vector2.zero;
                return;
            }
            
            // Signed-in users with a daily bonus still pending cannot open the ad. Guests skip
            // this check.
            if(AppContent.Instance.UserData.UserType != Data.Constants.ServerConstants.USER_TYPE_GUEST && AppContent.Instance.UserData.DailyBonus.IsBonusAvailable)
            {
                return;
            }
                

            // No ad interaction is allowed before the tutorial is finished.
            if(!AppContent.Instance.RemoteUserDataVO.TutorialDataVO.IsTutorialComplete)
                return;
            
            var eventdata = new Dictionary<string, string>();
            
            eventdata.Add("Source", "Lobby");
            // The tap is tracked before ClickAd, so the event is recorded with Source set to Lobby
            // even if the SDK call then fails.
            AppContent.Instance.TrackingManager.TrackEvent("OUTBRAIN_PROMOTED_TAP", eventdata);
            
            AppContent.Instance.OutbrainSDK.ClickAd(recommendation);
        }
        
        private void HandlePrivacyPolicyOnClick(object sender, UGUIInteractionEventArgs e)
        {
            // Same tap-versus-drag test as the tile, so a drag that ends on the policy link does
            // not open it.
            if(Math.Abs((startDragPos-endDragPos).magnitude) > 1)
            {
                startDragPos = Vector2.zero;
                endDragPos = Vector2.zero;
                return;
            }
            
            if(AppContent.Instance.UserData.UserType != Data.Constants.ServerConstants.USER_TYPE_GUEST && AppContent.Instance.UserData.DailyBonus.IsBonusAvailable)
            {
                return;
            }

            if(!AppContent.Instance.RemoteUserDataVO.TutorialDataVO.IsTutorialComplete)
                return;
            // The URL comes from the app config rather than from the recommendation.
            AppContent.Instance.OpenExternalURL(AppContent.Instance.AppData.Config.OutbrainPrivacyPolicyURL);
        }

        /// <summary>
        /// Add button click events.
        /// </summary>
        protected override void AddListeners()
        {
            base.AddListeners();

            // Each AddListeners call adds one subscription per button, and RemoveListeners takes
            // one away.
            m_btnTile.OnClick += HandleTileBtnOnClick;
            btnPrivacyPolicy.OnClick += HandlePrivacyPolicyOnClick;
        }

        /// <summary>
        /// Remove button click events.
        /// </summary>
        protected override void RemoveListeners()
        {
            base.RemoveListeners();

            m_btnTile.OnClick -= HandleTileBtnOnClick;
            btnPrivacyPolicy.OnClick -= HandlePrivacyPolicyOnClick;
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            // The start point is recorded before relaying, so the later tap check has a reference
            // point.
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
                // With |=, one active report during a drag is enough to stop scroll relaying for
                // the rest of that drag.
                pullToRefreshActivated |= pullToRefreshBehaviour.IsActive();
            }
            endDragPos = eventData.position;
            if (scrollRect != null)
            {
                // While pull-to-refresh is engaged, only it gets drag updates, so the list does
                // not scroll at the same time.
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
            // Clearing the latch here lets the next drag scroll normally. The end event is still
            // relayed to both targets, so each can finish its gesture.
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
