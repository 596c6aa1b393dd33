/*
 * Shows one trending search term as a button, with an optional dot marker. A tap that is not a
 * drag opens an in-app web view on a popular-search URL built from the term. Because the class
 * implements the begin, drag and end drag interfaces, the event system gives it drags that start
 * on the cell. It records their positions and passes them on to the scroll view and
 * pull-to-refresh behaviour set in Init. While the web view is open, the button's click handler is
 * unsubscribed, which blocks a second one. Closing the view clears it, refreshes user tokens and
 * the daily checklist, and subscribes the handler again.
 */
using System;
using System.Collections.Generic;
using DRAVAVAN.Frontpage.Controllers;
using DRAVAVAN.Frontpage.Controllers.Modals;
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
    public class SearchTermCell : Cell, IBeginDragHandler,IDragHandler, IEndDragHandler
    {
        #region Assets

        /// <summary>
        /// Reference to FPButton Object.
        /// </summary>
        [SerializeField]
        [Header("FPButtons:")]
        private FPButton m_btn;

        /// <summary>
        /// Reference to TMPro TextMeshProUGUI Object.
        /// </summary>
        [SerializeField]
        [Header("TextMeshProUGUI:")]
        private TextMeshProUGUI m_lblSearchTerm;
        #endregion
        
        /// <summary>
        /// Marker that ShowDot and HideDot turn on and off.
        /// </summary>
        [SerializeField]
        [Header("GameObjects:")]
        private GameObject m_dot;

        #region Members
        /// <summary>
        /// Stored by Init and cleared in DisposeSelf. The tap handler here does not call it.
        /// </summary>
        private Action m_handleBtnOnClick;
        /// <summary>
        /// Set only while a search web view is open. The close handler uses it to unsubscribe and
        /// clear that view.
        /// </summary>
        private SearchWebViewController m_SearchWebViewController;
        private ScrollRect scrollRect;
        private PullToRefreshBehaviour pullToRefreshBehaviour;
        private bool pullToRefreshActivated = false;

        /// <summary>
        /// Pointer positions at drag start and at the latest drag or end event. The click handler
        /// uses them to tell a tap from a drag.
        /// </summary>
        private Vector2 startDragPos = Vector2.zero;
        private Vector2 endDragPos = Vector2.zero;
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
        public void Init(string searchTerm, Action handleBtnOnClick, ScrollRect sr, PullToRefreshBehaviour refreshBehaviour)
        {
            // Cache references
            m_handleBtnOnClick = handleBtnOnClick;

            // Button events
            m_btn.OnClick += HandleBtnOnClick;

            // update data
            m_lblSearchTerm.text = searchTerm;
            // A null scroll view or pull-to-refresh behaviour just skips that relay in the drag
            // methods.
            scrollRect = sr;
            pullToRefreshBehaviour = refreshBehaviour;
            pullToRefreshActivated = false;
        }

        private void HandleBtnOnClick(object sender, UGUIInteractionEventArgs e)
        {
            // A distance over 1 unit means the finger moved, so the click is dropped. For example,
            // (50,50) to (50,58) gives 8. Both positions reset only here.
            if(Math.Abs((startDragPos-endDragPos).magnitude) > 1)
            {
                startDragPos = Vector2.zero;
                endDragPos = Vector2.zero;
                return;
            }
                
            // Signed-in users with an unclaimed daily bonus cannot start a search. Guests are not
            // held back by this check.
            if(AppContent.Instance.UserData.UserType != Data.Constants.ServerConstants.USER_TYPE_GUEST && AppContent.Instance.UserData.DailyBonus.IsBonusAvailable)
                return;

            if(!AppContent.Instance.RemoteUserDataVO.TutorialDataVO.IsTutorialComplete)
                return;
            
            var eventdata = new Dictionary<string, string>();
            
            eventdata.Add("Location", "Trending Search");
            // Tracked before the web view opens, with Location set to Trending Search.
            AppContent.Instance.TrackingManager.TrackEvent("SEARCH_CATCHALL", eventdata);
            
            // Unsubscribing first keeps a second tap from opening another web view.
            // HandleSearchWebViewOnClose subscribes the handler again.
            m_btn.OnClick -= HandleBtnOnClick;
            
            // The label text is the search term used for both the URL and the web view's search
            // topic.
            string searchUrl = GenerateURL(m_lblSearchTerm.text);
            
            FPLogger.Log("Popular search url: " + searchUrl, "#0080ff");
            m_SearchWebViewController = new SearchWebViewController(WebViewDataVO.Create().AddURL(searchUrl).AddSearchTopic(m_lblSearchTerm.text));
            // Subscribed before Create, so the close event is caught no matter how quickly the
            // view closes.
            m_SearchWebViewController.OnClosed += HandleSearchWebViewOnClose;
            
            AppContent.UIFactory.Create(m_SearchWebViewController);
        }

        private void HandleSearchWebViewOnClose(object sender, EventArgs e)
        {
            // The guard avoids a second Clear if the close event arrives after the field was
            // already reset.
            if (m_SearchWebViewController != null)
            {
                m_SearchWebViewController.OnClosed -= HandleSearchWebViewOnClose;
                AppContent.UIFactory.Clear(m_SearchWebViewController);
                m_SearchWebViewController = null;
            }

            if (AppContent.Instance.UserUtil != null)
            {
                // Tokens and the daily checklist are refreshed after each search view closes.
                AppContent.Instance.UserUtil.RefreshUserTokens();
                AppContent.Instance.UserUtil.RefreshDailyChecklist(false);
            }
            
            // Restores the click subscription removed when the view was opened.
            m_btn.OnClick += HandleBtnOnClick;
        }
        
        private string GenerateURL(string searchTopic)
        {
            // Builds the Environment base, plus the popular-search path, plus the escaped term as
            // q. For example, "red shoes" becomes ?q=red%20shoes, and if only SP_Category is
            // "news" the result ends with ?q=red%20shoes&cat=news.
            string url = AppContent.Instance.Environment + "/app/app-popular-search";
            searchTopic = Uri.EscapeDataString(searchTopic);

            url += "?q=" + searchTopic;
            
            var udvo = AppContent.Instance.UserData;
            
            // Parameters are appended in this fixed order, and each one appears only when its
            // value is non-empty.
            AddSearchQueryParam(ref url, "cat", udvo.SP_Category);            
            AddSearchQueryParam(ref url, "edid", udvo.SP_EDialogID);            
            AddSearchQueryParam(ref url, "tp", udvo.SP_ExperianTrackingParam);            
            AddSearchQueryParam(ref url, "nfsp", udvo.SP_InfoSpaceAccessID);            
            AddSearchQueryParam(ref url, "segid", udvo.SP_OpenXSegID);            
            AddSearchQueryParam(ref url, "tsrc", udvo.SP_TSource); 
            AddSearchQueryParam(ref url, "tsrc2", udvo.SP_TSource2);
            AddSearchQueryParam(ref url, "uid", udvo.UID);            
            AddSearchQueryParam(ref url, "appinfo", AppContent.Instance.AppStatsHex);

            return url;
        }

        public void HideDot()
        {
            m_dot.SetActive(false);
        }

        public void ShowDot()
        {
            m_dot.SetActive(true);
        }
        
        private void AddSearchQueryParam(ref string _url, string _param, string _value)
        {
            // Logs every parameter, including empty ones that are not added.
            FPLogger.Log("AddSearchQueryParam _param: " + _param + " _value: " + _value, "#0080ff");
            // Null or empty values are skipped, so no empty key=value pairs appear in the URL.
            if(!String.IsNullOrEmpty(_value))
                _url += "&" + _param + "=" + _value;
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            // Records the drag origin before passing the begin event on.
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
                // Once pull-to-refresh reports active, the |= keeps the flag set for the rest of
                // the drag.
                pullToRefreshActivated |= pullToRefreshBehaviour.IsActive();
            }
            
            endDragPos = eventData.position;
            if (scrollRect != null)
            {
                // While refreshing, the scroll view stops receiving drag updates, so the list and
                // the refresh gesture do not move together.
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
            // The end position is stored for the click check, and the end event reaches both
            // targets even if scroll drags were held back.
            endDragPos = eventData.position;
            if (scrollRect != null)
            {
                ExecuteEvents.endDragHandler(scrollRect, eventData);
            }
            if (pullToRefreshBehaviour != null)
            {
                ExecuteEvents.endDragHandler(pullToRefreshBehaviour, eventData);
            }

            // Cleared after relaying, so the next drag begins with scrolling allowed.
            pullToRefreshActivated = false;
        }

        #endregion

        /// <summary>
        /// Dispose internal references and memory.
        /// </summary>
        protected override void DisposeSelf()
        {
            // Removes the subscription added in Init or HandleSearchWebViewOnClose and drops the
            // stored callback.
            m_btn.OnClick -= HandleBtnOnClick;
            m_handleBtnOnClick = null;
            base.DisposeSelf();
        }
    }
}
