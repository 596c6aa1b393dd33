/*
 * Fetches the videos of one category (category 0 when none is given) and shows them as preview
 * cells. A fetch runs when the view plays in and again on every RefreshView. The refreshStoryData
 * flag chooses the path. On a first load the request goes through the base CallService, cells are
 * built and the UI animates in. On a refresh the request goes straight to the service and the
 * existing cells are refreshed. Any reply, success or failure, sets the flag, so later fetches are
 * refreshes until the next play-in. Clicking a preview opens the player with the fetched list and
 * the clicked index.
 */
namespace DRAVAVAN.Frontpage.Controllers.Views
{
    using Data;
    using Data.Content;
    using global::Altetia.Events;
    using global::Altetia.NetworkREST;
    using Net;
    using System.Collections.Generic;
    using UI;
    using UI.HUD;
    using UnityEngine;

    public class VideoSelectViewController : ArticleSelectViewController
    {
        private ViewVideoSelect m_ViewVideoSelect;
        private GetVideosService m_getVideoService;
        private List<VideoDataVO> m_lstVideoDataVos;
        private bool m_ShouldForceVideos;
        /// <summary>
        /// False means the next reply builds cells; true means it only refreshes them. The flag is
        /// set by every reply and cleared on play-in.
        /// </summary>
        private bool refreshStoryData;
        private int m_CategoryID;

        /// <summary>
        /// With the defaults, category 0 is requested and the empty title falls back to the
        /// localized videos header.
        /// </summary>
        public VideoSelectViewController(bool _shouldForceVideos, int _categoryID = 0, string headerTitle = "")
            : base(_shouldForceVideos)
        {
            refreshStoryData = false;
            m_ShouldForceVideos = _shouldForceVideos;
            m_CategoryID = _categoryID;
            m_strCategoryName = string.IsNullOrEmpty(headerTitle) ? AppContent.LocaleManagerInstance.GetCopy("CP_HUD_VIDEOS") : headerTitle;
        }

        #region Display
        public override void Show()
        {
            Show("ViewVideoSelect.prefab", null, new[] {"LibraryAudio", "LibraryCommonUIAssets", "LibraryCommon2UIAssets"});
        }

        protected override void HandleViewOnComplete(object sender, UILoaderEventArgs<AbstractView> e)
        {
            base.HandleViewOnComplete(sender, e);

            HUDBottom.DispatchHUDVideoSelected();
            HUDBottom.DispatchResetMenu();
            
            m_ViewVideoSelect = (ViewVideoSelect)m_abstractView;

            AppContent.Instance.GlobalLoader.Hide();
        }
        #endregion

        #region Initialization
        protected override void HandleOnPlayInStart(object sender, UIEventArgs e)
        {
            // Clearing the flag here means every play-in rebuilds the cells, even after earlier
            // refreshes have set it.
            refreshStoryData = false;
            GetVideos();
        }

        private void GetVideos()
        {
            m_getVideoService = new GetVideosService(m_ShouldForceVideos, m_CategoryID);
            m_getVideoService.OnSuccess += HandleGetVideosOnSuccess;
            m_getVideoService.OnFailure += HandleGetVideosOnFailure;

            // The first load goes through the base CallService. A refresh calls the service
            // directly, and the success handler only hides the global loader on the first-load
            // path.
            if (!refreshStoryData)
                CallService(m_getVideoService, true, false);
            else
                m_getVideoService.CallService(true);
        }

        private void HandleGetVideosOnSuccess(object sender, RESTServiceEventArgs e)
        {
            RemoveGetVideosServiceListeners();

            if (!refreshStoryData)
                AppContent.Instance.GlobalLoader.Hide();

            // The list is kept past the service's disposal because HandleViewVideoOnClick hands it
            // to the player controller.
            m_lstVideoDataVos = m_getVideoService.VideoData.Videos;
            if (!refreshStoryData)
            {
                m_ViewVideoSelect.CreateVideoPreviewCells(m_getVideoService.VideoData.Videos.GetEnumerator());
                m_abstractView.AnimateUIIn();
            }
            else
                m_ViewVideoSelect.RefreshVideoCells(m_getVideoService.VideoData.Videos.GetEnumerator());

            // For example, play-in clears the flag, this reply creates cells and sets it to true,
            // and a later RefreshView then goes through RefreshVideoCells.
            refreshStoryData = true;

            CleanupGetVideosService();
        }

        private void HandleGetVideosOnFailure(object sender, RESTServiceEventArgs e)
        {
            RemoveGetVideosServiceListeners();
            AppContent.Instance.GlobalLoader.Hide();

            // show error
            GenericErrorDataVO errorData = GenericErrorDataVO.Create()
                .AddHeader("CP_GET_VIDEOS_ERROR_HEADER", true)
                .AddMessage("CP_GET_VIDEOS_ERROR_BODY", true)
                .AddButton("CP_BTN_OK", 
                           () => AppContent.UIFactory.Create(new HomeViewController(false)), true)
                .AddErrorDetails("Failed to get video data.")
                .AddErrorURL(m_getVideoService.URL);
            AppContent.UIFactory.ShowFatalError(errorData);

            // The failure path also sets the flag, so a RefreshView after an error takes the
            // refresh branch rather than creating cells.
            refreshStoryData = true;
            CleanupGetVideosService();
        }
        #endregion

        #region Actions
        public void HandleViewVideoOnClick(int videoPosition)
        {
            // The player receives the whole list reference plus the index, so it can step to
            // neighbouring videos without another fetch.
            AppContent.UIFactory.Create(new VideoViewController(videoPosition, m_lstVideoDataVos, m_strCategoryName));
        }
        #endregion

        #region Cleanup
        private void CleanupGetVideosService()
        {
            if (m_getVideoService != null)
            {
                m_getVideoService.Dispose();
                m_getVideoService = null;
            }
        }

        private void RemoveGetVideosServiceListeners()
        {
            if (m_getVideoService != null)
            {
                m_getVideoService.OnSuccess -= HandleGetVideosOnSuccess;
                m_getVideoService.OnFailure -= HandleGetVideosOnFailure;
            }
        }

        public override void RefreshView()
        {
            // Re-fetches with the current flag. After any reply this means a direct service call
            // followed by RefreshVideoCells.
            GetVideos();
        }

        protected override void CleanupController()
        {
            HUDBottom.DispatchHUDVideoClosed();
            RemoveGetVideosServiceListeners();
            CleanupGetVideosService();
            m_ViewVideoSelect = null;
            base.CleanupController();
        }
        #endregion
    }
}
