/*
 * Runs a search screen whose embedded web view loads either a given URL or a search page built
 * from the typed topic. Show loads the prefab. InitAfterPrefabLoaded then receives the content,
 * parks it off screen and calls PlayIn. When the slide-in finishes, PlayInComplete wires the
 * buttons and opens the web view. Closing the web view, cancelling it or pressing the close button
 * all go through Clear. Clear slides the screen out, and the base class then calls
 * CleanupController, which raises OnClosed and releases the content. The shared
 * AppContent.Instance.UniWebViewManager is subscribed and unsubscribed around each launch.
 */
using System;
using UnityEngine;
using DG.Tweening;
using Altetia.Events;
using Altetia.UGUI.Controls;
using Altetia.Util;
using DRAVAVAN.Frontpage.Controllers.WebViews;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.UI;

namespace DRAVAVAN.Frontpage.Controllers.Modals
{
    public class SearchWebViewController : AbstractWebViewController
    {
        /// <summary>
        /// Loaded prefab content, set in InitAfterPrefabLoaded and nulled in CleanupController. Its
        /// null check makes a second cleanup skip the teardown.
        /// </summary>
        private SearchWebViewContent m_Content;

        /// <summary>
        /// Topic for the next search. It is never cleared, so a later call to ShowUniWebView
        /// reloads the same search unless the input text replaces it.
        /// </summary>
        private string m_PendingSearch;
        /// <summary>
        /// A direct URL launches only once: ShowUniWebView nulls it right after the launch, so
        /// later opens use the search topic.
        /// </summary>
        private string m_PendingURL;

        /// <summary>
        /// Set true when the manager reports the web view shown, and false whenever ClearUniWebView
        /// closes it.
        /// </summary>
        private bool m_IsWebViewOpen;

        private WebViewDataVO m_DataVO;

        /// <summary>
        /// Constructor of Search WebView
        /// </summary>
        /// <param name="vo">if URL is provided, the web view will go to that URL.
        /// else if Topic is provided, the web view will go to search URL with topic query param.
        /// else just show the search web view
        /// </param>
        public SearchWebViewController(WebViewDataVO vo)
            : base()
        {
            m_DataVO = vo;

            // A URL takes priority over a topic. If the data object has neither, both pending
            // fields stay null and only the search UI appears until the user searches.
            if (m_DataVO.IsURL)
            {
                m_PendingURL = m_DataVO.URL;
            }
            else if (m_DataVO.IsSearchTopic == true)
            {
                m_PendingSearch = m_DataVO.SearchTopic;
            }
        }

        public event EventHandler OnClosed;

        public override void Show()
        {
            Show("SearchWebView.prefab", "WEBVIEW", new string[]
                {
                    "LibraryAudio", 
                    "LibrarySearchUIAssets"
                }
            );
        }

        #region View Hooks

        /// <summary>
        /// Receives the loaded content object. The order here matters: the visuals must be stored
        /// in m_Visuals before PlayIn, because PlayIn only tweens when m_Visuals is set.
        /// </summary>
        public void InitAfterPrefabLoaded(object _data)
        {
            m_Content = (SearchWebViewContent)_data;
            // Starts 800 units to the right, the same X that PlayOut slides back to, so PlayIn
            // moves it from there to 0.
            m_Content.Visuals.anchoredPosition = new Vector2(800, 0);
            m_Visuals = m_Content.Visuals;

            if (!string.IsNullOrEmpty(m_PendingSearch))
            {
                m_Content.SearchInputField.Input.text = m_PendingSearch;
            }

            // The shared loader shown by the base Show is hidden here, and the screen's own
            // spinner takes over until the web view appears.
            AppContent.Instance.GlobalLoader.Hide();
            ShowLoader(true);

            PlayIn();
        }

        /// <summary>
        /// Buttons are only wired after the slide-in completes, so clicks during the animation do
        /// nothing.
        /// </summary>
        public override void PlayInComplete()
        {
            //start listening to inputs
            AddListeners();

            //show webview
            ShowUniWebView();
        }

        #endregion

        #region Private Methods

        private void ShowUniWebView()
        {
            // With nothing pending there is no page to load; for example, pressing search with an
            // empty input returns here without closing any open web view.
            if (string.IsNullOrEmpty(m_PendingSearch) && string.IsNullOrEmpty(m_PendingURL))
            {
                return;
            }

            // Detaches this controller's handlers and closes any current web view first, so
            // repeated searches don't stack duplicate subscriptions or web views.
            ClearUniWebView();

            if (!string.IsNullOrEmpty(m_PendingURL))
            {
                // The top and bottom margins are measured from the prefab's anchor pairs, so the
                // native web view fits between the header and footer areas.
                AppContent.Instance.UniWebViewManager.LaunchWebView(m_PendingURL, CalculateTopWebViewMargin(), 0, CalculateBottomWebViewMargin(), 0, true);
                AppContent.Instance.UniWebViewManager.OnUniWebViewBeingShown += HandleOnUniWebViewBeingShown;
                AppContent.Instance.UniWebViewManager.OnUniWebViewClosed += HandleOnUniWebViewClosed;
                AppContent.Instance.UniWebViewManager.OnUniWebViewCancelled += HandleOnUniWebViewCancelled;
                m_PendingURL = null;
            }
            else
            {
                AppContent.Instance.UniWebViewManager.LaunchWebView(GenerateURL(m_PendingSearch), CalculateTopWebViewMargin(), 0, CalculateBottomWebViewMargin(), 0, true);
                AppContent.Instance.UniWebViewManager.OnUniWebViewBeingShown += HandleOnUniWebViewBeingShown;
                AppContent.Instance.UniWebViewManager.OnUniWebViewClosed += HandleOnUniWebViewClosed;
                AppContent.Instance.UniWebViewManager.OnUniWebViewCancelled += HandleOnUniWebViewCancelled;
            }
        }

        private void ClearUniWebView()
        {
            if (AppContent.Instance.GlobalLoader != null)
            {
                AppContent.Instance.GlobalLoader.Hide();
            }

            if (AppContent.Instance.UniWebViewManager != null)
            {
                AppContent.Instance.UniWebViewManager.OnUniWebViewClosed -= HandleOnUniWebViewClosed;
                AppContent.Instance.UniWebViewManager.OnUniWebViewCancelled -= HandleOnUniWebViewCancelled;
                AppContent.Instance.UniWebViewManager.OnUniWebViewBeingShown -= HandleOnUniWebViewBeingShown;
                AppContent.Instance.UniWebViewManager.CloseWebView();
            }

            m_IsWebViewOpen = false;
        }

        /// <summary>
        /// Builds the search URL: environment + /app/app-search?q=topic, followed by the user's query params.
        /// </summary>
        /// <param name="searchTopic"></param>
        private string GenerateURL(string searchTopic)
        {
            // For topic "red car", the result is Environment + "/app/app-search?q=red%20car",
            // followed by "&name=value" for each non-empty user value in the order below. Only the
            // topic is escaped here.
            string url = AppContent.Instance.Environment + "/app/app-search";

            searchTopic = Uri.EscapeDataString(searchTopic);

            url = url + "?q=" + searchTopic;

            var userData = AppContent.Instance.UserData;

            //Single Platform Variables
            AddSearchQueryParam(ref url, "cat", userData.SP_Category);
            AddSearchQueryParam(ref url, "edid", userData.SP_EDialogID);
            AddSearchQueryParam(ref url, "tp", userData.SP_ExperianTrackingParam);
            AddSearchQueryParam(ref url, "nfsp", userData.SP_InfoSpaceAccessID);
            AddSearchQueryParam(ref url, "segid", userData.SP_OpenXSegID);
            AddSearchQueryParam(ref url, "tsrc", userData.SP_TSource);
            AddSearchQueryParam(ref url, "tsrc2", userData.SP_TSource2);

            AddSearchQueryParam(ref url, "uid", userData.UID);

            AddSearchQueryParam(ref url, "appinfo", AppContent.Instance.AppStatsHex);
            

            return url;
        }

        private void AddSearchQueryParam(ref string _url, string _param, string _value)
        {
            // A null or empty value adds nothing at all, not even the parameter name.
            if (!string.IsNullOrEmpty(_value))
            {
                _url = _url + "&" + _param + "=" + _value;
            }
        }

        /// <summary>
        /// calculate the webview top margin to screen coordinates (in pixels).
        /// That's why the web view is being aligned to varying screen sizes and scale settings.
        /// </summary>
        /// <returns></returns>
        private int CalculateTopWebViewMargin()
        {
            Vector3 maxPos = AppContent.Instance.Camera2DUI.WorldToScreenPoint(m_Content.TopAnchorMax.position);
            Vector3 minPos = AppContent.Instance.Camera2DUI.WorldToScreenPoint(m_Content.TopAnchorMin.position);

            // Converts the anchors' on-screen pixel gap into web view units by ratio. For example,
            // a gap of 150 px on a 1000 px camera with WebViewScreenHeight 2000 gives 2000 * 0.15
            // = 300, and the int cast truncates any fraction.
            float measuredDist_Perim = maxPos.y - minPos.y;
            return (int)(AppContent.Instance.UniWebViewManager.WebViewScreenHeight * (measuredDist_Perim / AppContent.Instance.Camera2DUI.pixelHeight));
        }

        /// <summary>
        /// calculate the webview bottom margin to screen coordinates (in pixels).
        /// That's why the web view is being aligned to varying screen sizes and scale settings.
        /// </summary>
        /// <returns></returns>
        private int CalculateBottomWebViewMargin()
        {
            Vector3 maxPos = AppContent.Instance.Camera2DUI.WorldToScreenPoint(m_Content.BottomAnchorMax.position);
            Vector3 minPos = AppContent.Instance.Camera2DUI.WorldToScreenPoint(m_Content.BottomAnchorMin.position);

            float measuredDist_Perim = maxPos.y - minPos.y;
            return (int)(AppContent.Instance.UniWebViewManager.WebViewScreenHeight * (measuredDist_Perim / AppContent.Instance.Camera2DUI.pixelHeight));
        }

        private void ShowLoader(bool shouldShowLoader)
        {
            m_Content.LoaderContainer.SetActive(shouldShowLoader);

            if (shouldShowLoader)
            {
                UpdateUtil.OnUpdate += this.HandleWebViewLoaderSpinnerUpdate;
            }
            else
            {
                UpdateUtil.OnUpdate -= this.HandleWebViewLoaderSpinnerUpdate;
            }
        }

        private void HandleWebViewLoaderSpinnerUpdate(object _sender, UpdateEventArgs _args)
        {
            // Turns the spinner at 75 degrees per second about Z. Scaling by deltaTime keeps the
            // speed the same at any frame rate.
            m_Content.Loader.transform.Rotate(new Vector3(0, 0, -75 * Time.deltaTime));
        }

        #endregion

        #region Handlers

        private void HandleOnUniWebViewBeingShown(object sender, EventArgs e)
        {
            m_IsWebViewOpen = true;
        }

        private void HandleOnUniWebViewClosed(object sender, EventArgs e)
        {
            // Closing the native web view also closes this whole screen, not just the web view.
            Clear();
        }

        private void HandleOnUniWebViewCancelled(object sender, EventArgs e)
        {
            Clear();
        }

        private void HandleSearchBtnOnClick(object sender, UGUIInteractionEventArgs e)
        {
            // Reads the current input text at click time, so editing the field without pressing
            // search doesn't change what loads.
            m_PendingSearch = m_Content.SearchInputField.Input.text;
            ShowUniWebView();
        }
       
        private void HandleCloseBtnOnClick(object sender, UGUIInteractionEventArgs e)
        {
            Clear();
        }

        #endregion

        /// <summary>
        /// Shared exit path for the close button and web view close or cancel. ClearSelf starts the
        /// slide-out, and the base class runs CleanupController when it finishes.
        /// </summary>
        private void Clear()
        {
            ClearUniWebView();
            // Keeps the loader container visible but hides the spinner object itself during the
            // slide-out.
            m_Content.LoaderContainer.SetActive(true);
            m_Content.Loader.gameObject.SetActive(false);
            ClearSelf();
        }

        #region Listeners

        private void AddListeners()
        {
            m_Content.SearchBtn.OnClick += this.HandleSearchBtnOnClick;            

            m_Content.CloseBtn.OnClick += this.HandleCloseBtnOnClick;
        }

        private void RemoveListeners()
        {
            m_Content.SearchBtn.OnClick -= this.HandleSearchBtnOnClick;

            m_Content.CloseBtn.OnClick -= this.HandleCloseBtnOnClick;

            UpdateUtil.OnUpdate -= this.HandleWebViewLoaderSpinnerUpdate;
        }

        #endregion

        #region Cleanup

        protected override void CleanupController()
        {
            if(m_Content != null)
            {
                // OnClosed is raised before the listeners and content are torn down, so
                // subscribers still see the controller intact.
                EventUtil.NotifyEvent(OnClosed, this);

                RemoveListeners();
                ClearUniWebView();
                m_DataVO = null;
                // Kills any running slide tween on the visuals before the content reference is
                // dropped.
                m_Visuals.DOKill();
                m_Content = null;
            }

            base.CleanupController();
        }

        #endregion
    }
}
