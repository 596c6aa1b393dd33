/*
 * Shows one row of a daily checklist: number, action text, completion message, and the complete or
 * incomplete state. RefreshCell chooses the action text (for readable-content rows, a variant that
 * depends on Leanplum), toggles the states and keeps a click subscription only while the row is
 * incomplete. A click clears the modal stack, selects home in the top HUD, closes the checklist
 * menu through the stored callback and opens a view chosen by the row type. Two request paths, for
 * articles and for videos, show the global loader, call a REST service, then open a viewer or an
 * error and dispose the service.
 */
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.UI.Controls;
using Altetia.UGUI.Controls;
using DRAVAVAN.Frontpage.Controllers.Modals;
using DRAVAVAN.Frontpage.Controllers.Views;
using DRAVAVAN.Frontpage.Net;
using DRAVAVAN.Frontpage.UI.HUD;
using TMPro;
using UnityEngine;
using Altetia.NetworkREST;
using System.Collections.Generic;
using LocaleCopy = DRAVAVAN.Frontpage.Data.Constants.CopyConstants;

namespace DRAVAVAN.Frontpage.UI.Cells.DailyChecklist
{
    public class DailyChecklistCell : Cell
    {
		[SerializeField]
        [Header("TextMeshProUGUIs:")]
        private TextMeshProUGUI m_lblCellNumber;

        [SerializeField]
        private TextMeshProUGUI m_lblCellTask;

        [SerializeField]
        private TextMeshProUGUI m_lblCellAction;

        [SerializeField]
        private TextMeshProUGUI m_lblCellCompleteMessage;

        [SerializeField]
        [Header("GameObjects:")]
        private GameObject m_goIncomplete;

        [SerializeField]
        private GameObject m_goComplete;

        [Header("Buttons:")]
        [SerializeField]
        private FPButton m_CellBtn;

        private GetVideosService m_GetVideoService;
		private GetStoryPreviewService m_GetArticleService;
        private System.Action m_closeDailyChecklistMenuRight;
        private int m_CellType;

        public override void Awake()
        {
            base.Awake();
        }

        public void RefreshCell(int cellNumber , string action, string completeMessage, bool isComplete, int itemType, System.Action closeDailyChecklistMenuRight = null)
        {
            // Stored so the click handler can choose which view to open.
            m_CellType = itemType;

            // Read/view anything case.
            bool bCheckIsReadContentReward = m_CellType == DailyChecklistItemDataVO.TYPE_READABLE_CONTENT;
            // The passed action text stays unless this is a readable-content row. For that row the
            // checks run in order: both panels first, then guided search, then rewards. If none of
            // them is true, the passed text is kept.
            string finalActionMessage = action;
            if (bCheckIsReadContentReward)
            {
                if (AppContent.Instance.LeanplumManager.ShouldShowBothRewardPanels())
                {
                    finalActionMessage = AppContent.LocaleManagerInstance.GetCopy(LocaleCopy.CP_DAILY_MISSION_GS_CR);
                }
                else if (AppContent.Instance.LeanplumManager.ShouldShowGuidedSearchPanel())
                {
                    finalActionMessage = AppContent.LocaleManagerInstance.GetCopy(LocaleCopy.CP_DAILY_MISSION_GS);
                }
                else if (AppContent.Instance.LeanplumManager.ShouldShowRewardsPanel())
                {
                    finalActionMessage = AppContent.LocaleManagerInstance.GetCopy(LocaleCopy.CP_DAILY_MISSION_CR);
                }
            }

            m_lblCellAction.text = finalActionMessage;
            m_lblCellNumber.text = cellNumber.ToString();
            m_lblCellCompleteMessage.text = completeMessage;

            m_goComplete.SetActive(isComplete);
            m_goIncomplete.SetActive(!isComplete);
            // Completed rows hide their button as well as unsubscribing from it.
            m_CellBtn.gameObject.SetActive(!isComplete);

            // Replaced on every refresh and may be null; CloseMenu checks before invoking it.
            m_closeDailyChecklistMenuRight = closeDailyChecklistMenuRight;

            // A row that becomes complete on refresh stops responding to clicks.
            if (isComplete)
            {
                RemoveListeners();
            }
            else
            {
                // Add is guarded, so refreshing an incomplete row repeatedly keeps a single click
                // subscription.
                AddListeners();
            }
        }

        private void CloseMenu()
        {
            if (m_closeDailyChecklistMenuRight != null)
            {
                m_closeDailyChecklistMenuRight();
            }
        }


        /// <summary>
        /// Unsubscribes first, so a second tap does nothing until RefreshCell subscribes the row
        /// again.
        /// </summary>
        private void HandleCellBtnOnClick(object _sender, UGUIInteractionEventArgs _args)
        {
            RemoveListeners();

            // Clear current modal stack
            AppContent.UIFactory.ClearModalStack();

            HUDTop.DispatchTopHUDHomeSelected();

            // Close the daily checklist menu
            CloseMenu();

            // Open the relevant view for each row item
            if (m_CellType == DailyChecklistItemDataVO.TYPE_READ_ARTICLE || m_CellType == DailyChecklistItemDataVO.TYPE_READABLE_CONTENT || m_CellType == DailyChecklistItemDataVO.TYPE_CLAIM_ANYTHING)
            {
                // Three row types share the article-select view. A type with no branch here opens
                // nothing, although the modal stack, HUD and menu steps above have already run.
                AppContent.UIFactory.Create(new ArticleSelectViewController(true, 0, AppContent.LocaleManagerInstance.GetCopy(LocaleCopy.CP_HUD_MY_FEED), true));
            }
            else if (m_CellType == DailyChecklistItemDataVO.TYPE_SEARCH)
            {
                AppContent.UIFactory.Create(new SearchModalController());
            }
            else if (m_CellType == DailyChecklistItemDataVO.TYPE_WATCH_VIDEO)
            {
                AppContent.UIFactory.Create(new VideoCategorySelectViewController(false));
            }
            else if(m_CellType == DailyChecklistItemDataVO.TYPE_READ_HOROSCOPE)
            {
                AppContent.UIFactory.Create(new HoroscopeViewController());
            }
            else if (m_CellType == DailyChecklistItemDataVO.TYPE_CHECK_WEATHER)
            {
                AppContent.UIFactory.Create(new WeatherViewController());
            }
            else if (m_CellType == DailyChecklistItemDataVO.TYPE_CHECK_ACCOUNT)
            {
                AppContent.UIFactory.Create(new UserProfileViewController());
            }
            else if (m_CellType == DailyChecklistItemDataVO.TYPE_CHECK_LOTTERY)
            {
                AppContent.UIFactory.Create(new LotteryResultsViewController());
            }
        }

		/// <summary>
		/// Shows the global loader and requests story previews, ignoring cached responses. The
		/// success and failure handlers both hide the loader, unsubscribe and dispose the service.
		/// </summary>
		private void HandleTypeArticle()
        {
			AppContent.Instance.GlobalLoader.Show();

            m_GetArticleService = new GetStoryPreviewService(false, 0, true, 0, 5);
			m_GetArticleService.OnSuccess += HandleGetArticlesOnSuccess;
            m_GetArticleService.OnFailure += HandleGetArticlesOnFailure;
            m_GetArticleService.CallService(GetStoryPreviewService.IGNORE_CACHE_RESPONSE);
        }

		private void HandleGetArticlesOnSuccess(object sender, RESTServiceEventArgs e)
		{
			RemoveServiceListeners();
			AppContent.Instance.GlobalLoader.Hide();

			List<StoryPreviewItemsDataVO> articles = m_GetArticleService.StoryPreviewItemsDataVOs;
			// Opens the article viewer at the first returned preview, index 0, and passes the
			// whole list.
			AppContent.UIFactory.Create(new ArticleViewController(false, AppContent.LocaleManagerInstance.GetCopy(LocaleCopy.CP_HUD_MY_FEED), articles[0].Id, articles[0].CategoryId, false, articles, 0));
            CloseMenu();
            // Disposal comes last because the article list above is read from the service.
            CleanServices();
        }

		private void HandleGetArticlesOnFailure(object sender, RESTServiceEventArgs e)
        {
			RemoveServiceListeners();
			AppContent.Instance.GlobalLoader.Hide();

            // Notify user of failure
            AppContent.UIFactory.ShowInfoError(GenericErrorDataVO.Create()
                .AddHeader(LocaleCopy.CP_OOPS, true)
                .AddMessage(LocaleCopy.CP_STORIES_NOT_AVAILABLE, true)
                .AddButton(LocaleCopy.CP_BTN_OK, () =>
                {
                    // OK steps back one screen and then closes the checklist menu.
                    AppContent.UIFactory.GoBack();
                    CloseMenu();
                }, true));
            CleanServices();
        }

        /// <summary>
        /// Shows the global loader and fetches video data. The handlers below unsubscribe and
        /// dispose the service when the request finishes.
        /// </summary>
        private void HandleTypeWatchVideo()
        {
            AppContent.Instance.GlobalLoader.Show();

            // Call GetVideosService
            m_GetVideoService = new GetVideosService(true);
            m_GetVideoService.OnSuccess += HandleGetVideosOnSuccess;
            m_GetVideoService.OnFailure += HandleGetVideosOnFailure;
            m_GetVideoService.CallService(true);
        }

        private void HandleGetVideosOnSuccess(object sender, RESTServiceEventArgs e)
        {
            RemoveServiceListeners();

            // Starts at the first video not yet redeemed. For example, redeemed flags [true, true,
            // false] give index 2. If every video is redeemed, the index stays at 0.
            int nextVideoIndex = 0;
            for (int i = 0; i < m_GetVideoService.VideoData.Videos.Count; i++)
            {
                if (!m_GetVideoService.VideoData.Videos[i].RewardData.Redeemed)
                {
                    nextVideoIndex = i;
                    break;
                }
            }

            AppContent.UIFactory.Create(new VideoViewController(nextVideoIndex, m_GetVideoService.VideoData.Videos, string.Empty));
            CloseMenu();

            CleanServices();
        }

        private void HandleGetVideosOnFailure(object sender, RESTServiceEventArgs e)
        {
            RemoveServiceListeners();

            AppContent.Instance.GlobalLoader.Hide();

            // Notify user of failure
            AppContent.UIFactory.ShowFatalError(GenericErrorDataVO.Create()
                .AddHeader(LocaleCopy.CP_GET_VIDEOS_ERROR_HEADER, true)
                .AddMessage(LocaleCopy.CP_GET_VIDEOS_ERROR_BODY, true)
                .AddButton(LocaleCopy.CP_BTN_OK, () =>
                {
                    // OK returns to the home screen and then closes the checklist menu.
                    AppContent.UIFactory.GoBackToHome();
                    CloseMenu();
                }, true)
                .AddErrorDetails("Failed to get video data.")
                .AddErrorURL(m_GetVideoService.URL));

            // Disposal comes after the error is built, because building it reads the service's
            // URL.
            CleanServices();
        }

        /// <summary>
        /// Each service is checked for null, so this works whether one, both or neither service
        /// exists.
        /// </summary>
        private void RemoveServiceListeners()
        {
            if (m_GetVideoService != null)
            {
                m_GetVideoService.OnSuccess -= HandleGetVideosOnSuccess;
                m_GetVideoService.OnFailure -= HandleGetVideosOnFailure;
            }

			if (m_GetArticleService != null)
            {
				m_GetArticleService.OnSuccess -= HandleGetArticlesOnSuccess;
				m_GetArticleService.OnFailure -= HandleGetArticlesOnFailure;
            }
        }

        private void CleanServices()
        {
            if (m_GetVideoService != null)
            {
                m_GetVideoService.Dispose();
                m_GetVideoService = null;
            }

			if (m_GetArticleService != null)
            {
				m_GetArticleService.Dispose();
				m_GetArticleService = null;
            }
        }

        /// <summary>
        /// The listener is removed and then added again, so there is never more than one
        /// subscription.
        /// </summary>
        private void AddListeners()
        {
            m_CellBtn.OnClick -= HandleCellBtnOnClick;
            m_CellBtn.OnClick += HandleCellBtnOnClick;
        }

        private void RemoveListeners()
        {
            m_CellBtn.OnClick -= HandleCellBtnOnClick;
        }

        /// <summary>
        /// Unsubscribes the button and both services, disposes the services and drops the menu
        /// callback, so the cell no longer holds a reference to the menu.
        /// </summary>
        protected override void DisposeSelf()
        {
            RemoveListeners();
            RemoveServiceListeners();
            CleanServices();
            m_closeDailyChecklistMenuRight = null;
        }
    }
}
