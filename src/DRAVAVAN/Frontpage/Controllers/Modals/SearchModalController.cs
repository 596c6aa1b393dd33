/*
 * Modal controller for guided search. After the view loads, it fetches search topics from a REST
 * service and fills the view with a header image and topic cells. It also listens to the top HUD
 * home event and the bottom HUD option event so that either one closes it. Picking a topic opens a
 * web view straight away if one is already open; otherwise it first goes through a user gate whose
 * callback opens it. Opening builds a search URL, fits the web view between the HUD anchors and
 * shows global catch buttons; ClearViewWeb undoes these steps. Cleanup saves user data, resets the
 * HUD, and tears down the web view, its listeners and the service.
 */
using UnityEngine;
using System;

using Altetia.EventDispatch;
using Altetia.Events;
using Altetia.NetworkREST;
using Altetia.UGUI.Controls;
using Altetia.Util;

using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.UI;
using DRAVAVAN.Frontpage.UI.HUD;
using DRAVAVAN.Frontpage.Net;

using Debug = UnityEngine.Debug;



namespace DRAVAVAN.Frontpage.Controllers.Modals
{
	/// <summary>
	/// Search modal controller
	/// </summary>
	public class SearchModalController : AbstractModalController
	{
        #region Properties

        /// <summary>
        /// Exists only while topics are being fetched; it is disposed and set to null after success
        /// or failure.
        /// </summary>
        private GetSearchService m_getSearchService;
        /// <summary>
        /// Set when the first web view opens and never reset in this class. While true, every
        /// ClearViewWeb refreshes the user's tokens and daily checklist.
        /// </summary>
        private bool             m_bHasSearched;
        /// <summary>
        /// Holds the most recent tap and is read only when the gate calls back, so a later tap
        /// replaces a topic still waiting on the gate.
        /// </summary>
        private string m_PendingTopic;
        /// <summary>
        /// True from launch until ClearViewWeb. While true, a topic tap skips the user gate.
        /// </summary>
        private bool m_IsWebViewOpen;
        #endregion

        #region Events

        /// <summary>
        /// Raised with a null sender, and only by RegisterCloseBtnClicked.
        /// </summary>
        public event EventHandler OnSearchModalClosed;

        #endregion

        #region Initialization

        /// <summary>
        /// Initializes a new instance of the <see cref="DRAVAVAN.Frontpage.Controllers.Modals.SearchModalController"/> class.
        /// </summary>
        public SearchModalController()
		{
            m_bHasSearched = false;
        }


        #endregion

        public override void Show()
        {
            // The search UI needs the search asset library as well as the audio library.
            Show("ModalSearch.prefab", null, new string[] { "LibraryAudio", "LibrarySearchUIAssets" });
        }

        protected override void HandleViewOnComplete(object sender, UILoaderEventArgs<AbstractModal> e)
        {
            // Runs first so m_abstractModal is set before the topic fetch fills it.
            base.HandleViewOnComplete(sender, e);

            GetSearchTopics();

            // Both HUD events go to one handler, so tapping the top Home or any bottom option
            // clears this controller.
            HUDTop.HandleTopHUDHomeSelected += HandleBottomHUDOptionSelected;
            HUDBottom.HandleBottomHUDOptionSelected += HandleBottomHUDOptionSelected;

            AppContent.Instance.GlobalLoader.Hide();
        }

        void HandleBottomHUDOptionSelected(object sender, EventArgs e)
        {
            // Detaches from both HUD events before clearing. Unlike RegisterCloseBtnClicked, this
            // path neither clears the modal stack nor raises OnSearchModalClosed.
            HUDBottom.HandleBottomHUDOptionSelected -= HandleBottomHUDOptionSelected;
            HUDTop.HandleTopHUDHomeSelected -= HandleBottomHUDOptionSelected;

            AppContent.UIFactory.Clear(this);
        }

        #region Get Search Services Methods

        private void GetSearchTopics()
        {
            // A new service instance is made for each fetch, and its handlers are attached before
            // the call starts.
            m_getSearchService = new GetSearchService();
            m_getSearchService.OnSuccess += HandleSearchServiceOnSuccess;
            m_getSearchService.OnFailure += HandleSearchServiceOnFailure;
            m_getSearchService.CallService(false);
        }

        private void HandleSearchServiceOnSuccess(object sender, RESTServiceEventArgs e)
        {
            // Listeners come off first. The service's data is read below and the service is
            // disposed only afterwards, so CleanupGetSearchSerive must stay last.
            RemoveGetSearchServiceListeners();
            AppContent.Instance.GlobalLoader.Hide();
            (m_abstractModal as ModalSearch).ShowHeaderImg(m_getSearchService.SearchNetDataVO.GuidedSearchData.SearchContest.ImageURL);
            (m_abstractModal as ModalSearch).AddSearchTopicCells(m_getSearchService.SearchNetDataVO.GuidedSearchData.SearchItems.GetEnumerator());
            (m_abstractModal as ModalSearch).AnimateUIIn();
            CleanupGetSearchSerive();

        }

        private void HandleSearchServiceOnFailure(object sender, RESTServiceEventArgs e)
        {
            RemoveGetSearchServiceListeners();
            AppContent.Instance.GlobalLoader.Hide();

            // A failed fetch is fatal: the error screen's button restarts the application. The
            // service URL is read into the error details before the service is disposed below.
            GenericErrorDataVO genericErrorVO = GenericErrorDataVO.Create()
                .AddHeader("CP_SEARCH_ERROR_HEADER", true)
                .AddMessage("CP_SEARCH_ERROR_BODY", true)
                .AddButton("CP_BTN_RESTART", () =>
                {
                    AppContent.Instance.RestartApplication();
                }, true)
                .AddErrorDetails("Failed to get search by topic data.")
                .AddErrorURL(m_getSearchService.URL);

            AppContent.UIFactory.ShowFatalError(genericErrorVO);
            CleanupGetSearchSerive();
        }

        private void RemoveGetSearchServiceListeners()
        {
            // Guarded because cleanup can run after the service has already been disposed and set
            // to null.
            if (m_getSearchService != null)
            {
                m_getSearchService.OnSuccess -= HandleSearchServiceOnSuccess;
                m_getSearchService.OnFailure -= HandleSearchServiceOnFailure;
            }
        }

        /// <summary>
        /// Removal of listeners happens separately in RemoveGetSearchServiceListeners; every caller
        /// runs that first.
        /// </summary>
        private void CleanupGetSearchSerive()
        {
            if (m_getSearchService != null)
            {
                m_getSearchService.Dispose();
                m_getSearchService = null;
            }
        }

        #endregion
        #region WebView Methods

        private void OpenWebView(string searchTopic)
        {
            // A null or empty topic does nothing: no timestamp is saved and no web view opens.
            if (string.IsNullOrEmpty(searchTopic))
            {
                return;
            }
            // Persist last search date
            SaveUserLastSearchTimestamp();

            // The URL is built before ClearViewWeb, which closes any web view already open, so a
            // tap while one is open replaces it.
            string url = GenerateURL(searchTopic);

            // Clear existing webview
            ClearViewWeb();

            // Display on the modal
            (m_abstractModal as ModalSearch).ShowWebViewLoader();
            (m_abstractModal as ModalSearch).ShowTopSearchBar();

            // Open the webview
            AppContent.Instance.UniWebViewManager.OnUniWebViewClosed += HandleOnUniWebViewClosed;
            // These subscriptions follow ClearViewWeb, which removes them, so each open leaves one
            // subscription per event rather than stacking duplicates.
            AppContent.Instance.UniWebViewManager.OnUniWebViewCancelled += HandleOnUniWebViewCancelled;
            AppContent.Instance.UniWebViewManager.OnUniWebViewBeingShown += HandleOnUniWebViewBeingShown;

            // The flag only ever moves from false to true.
            if (!m_bHasSearched)
            {
                m_bHasSearched = true;
            }
            // A tap on a catch button closes the web view. This subscription is removed again in
            // ClearViewWeb.
            Subscriber.Instance.Subscribe("GLOBAL_CATCH_BUTTON_CLICKED", HandleGlobalCatchButtonClicked);
            Subscriber.Instance.Issue("SHOW_GLOBAL_HUD_CATCH_BUTTONS");

            // The top and bottom margins are recomputed on each launch from the current HUD anchor
            // positions.
            AppContent.Instance.UniWebViewManager.LaunchWebView(url, CalculateTopWebViewMargin(), 0, CalculateBottomWebViewMargin(), 0, true);
            // Set right away; HandleOnUniWebViewBeingShown sets it again when the view reports
            // that it is shown.
            m_IsWebViewOpen = true;
        }

        /// <summary>
        /// Save the user's last search time. If the time is expired, update it to current time.
        /// </summary>
        private void SaveUserLastSearchTimestamp()
        {
            // Overwritten only when the stored time has expired, so within the window the earlier
            // timestamp is kept. The value is the number of milliseconds since the Unix epoch in
            // UTC, truncated to a long.
            if (AppContent.Instance.HasSearchTimestampExpired())
            {
                AppContent.Instance.UserData.LastSearchTimestamp = (long)DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
            }
        }

        /// <summary>
        /// Generates the Search URL
        /// </summary>
        /// <returns>The URL.</returns>
        /// <param name="searchTopic">Search topic.</param>
        private string GenerateURL(string searchTopic)
        {
            // Topic "hot dogs" gives <Environment>/app/app-search?q=hot%20dogs followed by any
            // non-empty user values. Only the topic goes through Uri.EscapeDataString.
            string url = AppContent.Instance.Environment + "/app/app-search";
            searchTopic = Uri.EscapeDataString(searchTopic);
            url += "?q=" + searchTopic;
            UserDataVO userData = AppContent.Instance.UserData;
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

        /// <summary>
        /// Because q always comes first, every added pair can start with "&amp;".
        /// </summary>
        private void AddSearchQueryParam(ref string _url, string _param, string _value)
        {
            // A null or empty value leaves out the whole pair; for example, uid appears only when
            // UID is set.
            if (!string.IsNullOrEmpty(_value))
                _url += "&" + _param + "=" + _value;
        }


        /// <summary>
        /// Calculates the Web view top margin, based on the current 3d scene's anchor positions
        /// </summary>
        /// <returns>The top margin.</returns>
        private int CalculateTopWebViewMargin()
        {
            // Both anchors are projected to screen pixels by the UI camera, and their vertical
            // distance is scaled from camera pixels to web view pixels. With projected y values of
            // 1800 and 1650, the height is 150. With pixelHeight 1920 and WebViewScreenHeight
            // 2400, the result is 2400 × 150 / 1920 = 187.5, truncated to 187.
            Vector3 unity2DWVTExtentPointMax = AppContent.Instance.Camera2DUI.WorldToScreenPoint((m_abstractModal as ModalSearch).HUDTopAnchorMax);
            Vector3 unity2DWVTExtentPointMin = AppContent.Instance.Camera2DUI.WorldToScreenPoint((m_abstractModal as ModalSearch).HUDTopAnchorMin);
            float unity2DWVTHeight = unity2DWVTExtentPointMax.y - unity2DWVTExtentPointMin.y;
            return (int)(AppContent.Instance.UniWebViewManager.WebViewScreenHeight * (unity2DWVTHeight / AppContent.Instance.Camera2DUI.pixelHeight));
        }

        /// <summary>
        /// Calculates the Web view bottom margin, based on the current 3d scene's anchor positions
        /// </summary>
        /// <returns>The bottom margin.</returns>
        private int CalculateBottomWebViewMargin()
        {
            // Same calculation as the top margin, using the bottom HUD anchors.
            Vector3 unity2DWVBExtentPointMax = AppContent.Instance.Camera2DUI.WorldToScreenPoint((m_abstractModal as ModalSearch).HUDBottomAnchorMax);
            Vector3 unity2DWVBExtentPointMin = AppContent.Instance.Camera2DUI.WorldToScreenPoint((m_abstractModal as ModalSearch).HUDBottomAnchorMin);
            float unity2DWVBHeight = unity2DWVBExtentPointMax.y - unity2DWVBExtentPointMin.y;
            return (int)(AppContent.Instance.UniWebViewManager.WebViewScreenHeight * (unity2DWVBHeight / AppContent.Instance.Camera2DUI.pixelHeight));
        }

        /// <summary>
		/// Handles on uni web view being shown.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">E.</param>
        void HandleOnUniWebViewBeingShown(object sender, EventArgs e)
        {
            m_IsWebViewOpen = true;
        }

        void HandleGlobalCatchButtonClicked()
        {
            ClearViewWeb();
        }

        private void HandleOnUniWebViewClosed(object sender, EventArgs e)
        {

            ClearViewWeb();
        }

        private void HandleOnUniWebViewCancelled(object sender, EventArgs e)
        {
            ClearViewWeb();
        }

        void HandleCloseBtnOnClick(object sender, UGUIInteractionEventArgs e)
        {

            ClearViewWeb();
        }


        /// <summary>
        /// Each step is guarded by a null check or does nothing when there is nothing to undo.
        /// Closes, cancels, catch buttons, the close buttons and cleanup all call it, including
        /// when no web view is open.
        /// </summary>
        private void ClearViewWeb()
        {

            if (AppContent.Instance.GlobalLoader != null)
                AppContent.Instance.GlobalLoader.Hide();

            if (m_abstractModal != null)
            {
                (m_abstractModal as ModalSearch).HideTopSearchBar();
                (m_abstractModal as ModalSearch).HideWebViewLoader();
            }

            if (AppContent.Instance.UniWebViewManager != null)
            {
                AppContent.Instance.UniWebViewManager.OnUniWebViewClosed -= HandleOnUniWebViewClosed;
                AppContent.Instance.UniWebViewManager.OnUniWebViewCancelled -= HandleOnUniWebViewCancelled;
                AppContent.Instance.UniWebViewManager.OnUniWebViewBeingShown -= HandleOnUniWebViewBeingShown;
                AppContent.Instance.UniWebViewManager.CloseWebView();
            }
            m_IsWebViewOpen = false;
            // Once any search has opened a web view, every later close refreshes the tokens and
            // checklist, not only the first close.
            if (m_bHasSearched && AppContent.Instance.UserUtil != null)
            {
                AppContent.Instance.UserUtil.RefreshUserTokens();
                AppContent.Instance.UserUtil.RefreshDailyChecklist(false);
            }
            if (Subscriber.Instance != null)
            {
				// Ends the catch-button subscription made in OpenWebView and hides the global
				// catch buttons.
				Subscriber.Instance.Unsubscribe("GLOBAL_CATCH_BUTTON_CLICKED", HandleGlobalCatchButtonClicked);
                Subscriber.Instance.Issue("HIDE_GLOBAL_HUD_CATCH_BUTTONS");
            }
        }
        #endregion

        #region Control Methods

        public void HandleSearchTopicCellOnClick(string topic)
        {
            m_PendingTopic = topic;

            // With a web view already open, the gate is skipped and OpenWebView replaces the
            // current page with the new topic.
            if (m_IsWebViewOpen)
            {
                HandleShouldRegisterReturn();
            }
            else
            {
                // Without an open web view, the topic opens only when the gate invokes
                // HandleShouldRegisterReturn.
                AppContent.Instance.UserUtil.ShowUserGate(HandleShouldRegisterReturn, 1, true, "CP_SHOULD_REGISTER_HEADER", "CP_SHOULD_REGISTER_BODY", 0, null, null);
            }
        }

        /// <summary>
		/// Handles the should register return.
		/// </summary>
		private void HandleShouldRegisterReturn()
        {
            OpenWebView(m_PendingTopic);
        }

        public void RegisterCloseBtnClicked()
        {
            // Resets the HUD and notifies listeners before the web view closes and this controller
            // is cleared.
            HUDBottom.DispatchResetMenu();
            EventUtil.NotifyEvent(OnSearchModalClosed, null);
            ClearViewWeb();
            AppContent.UIFactory.ClearModalStack();
            AppContent.UIFactory.Clear(this);
        }

        public void RegisterCloseWebviewBtnClicked()
        {
            ClearViewWeb();
        }
        #endregion

        #region Clean up methods
        protected override void CleanupController()
        {

            // User data is saved first, before HUD, web view and service teardown.
            AppContent.SaveUserData();

            HUDBottom.DispatchBottomHUDOptionSearchClosed();
            HUDBottom.DispatchResetMenu();
            HUDBottom.HandleBottomHUDOptionSelected -= HandleBottomHUDOptionSelected;
            HUDTop.HandleTopHUDHomeSelected -= HandleBottomHUDOptionSelected;
			Subscriber.Instance.Unsubscribe("GLOBAL_CATCH_BUTTON_CLICKED", HandleGlobalCatchButtonClicked);
            Subscriber.Instance.Issue("HIDE_GLOBAL_HUD_CATCH_BUTTONS");
            ClearViewWeb();
            if (AppContent.Instance.UniWebViewManager != null)
            {
                AppContent.Instance.UniWebViewManager.OnUniWebViewClosed -= HandleOnUniWebViewClosed;
                AppContent.Instance.UniWebViewManager.OnUniWebViewCancelled -= HandleOnUniWebViewCancelled;
                AppContent.Instance.UniWebViewManager.OnUniWebViewBeingShown -= HandleOnUniWebViewBeingShown;
            }

            // Covers cleanup while the topic fetch is still running, so its callbacks are detached
            // and cannot fill a cleared view.
            RemoveGetSearchServiceListeners();

            CleanupGetSearchSerive();

            // The base removes the loader handler last.
            base.CleanupController();
        }

        #endregion
    }
}
