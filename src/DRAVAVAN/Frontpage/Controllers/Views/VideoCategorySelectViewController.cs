/*
 * Runs the video category screen. Once the view prefab has loaded, it marks the video HUD tab,
 * keeps a typed reference to the view and hides the global loader. When the view starts playing
 * in, it opens the categories panel and requests the categories from a REST service. A successful
 * reply becomes category cells and the UI animates in. A failed reply shows a fatal error whose
 * only button leads home. Either way the handler unhooks itself from the service and then disposes
 * it. Clicking a category hides the panel, opens a video list for that category and clears this
 * controller.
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

    public class VideoCategorySelectViewController : ArticleSelectViewController
    {
        /// <summary>
        /// Null until a category is clicked. Set to the clicked category in HandleCategoryOnClick
        /// and reset to null in CleanupController.
        /// </summary>
        public VideoCategoryDataVO CategoryDataVO { get; private set; }

        private ViewVideoCategorySelect m_ViewVideoCategorySelect;
        private GetVideoCategoriesService m_GetVideoCategoriesService;
        private List<VideoCategoryItemDataVO> 			m_VideoCategoryItemDataVOs;

        public VideoCategorySelectViewController(bool _shouldForceVideos)
            : base(_shouldForceVideos)
        {
            m_strCategoryName = AppContent.LocaleManagerInstance.GetCopy("CP_HUD_VIDEOS");
            AppContent.Instance.TrackingManager.TrackEvent("VIDEOLOBBY_VIEW", null);
        }

        #region Display
        public override void Show()
        {
            Show("ViewVideoCategorySelect.prefab", null, new[] { "LibraryAudio", "LibraryCommonUIAssets" });
        }

        protected override void HandleViewOnComplete(object sender, UILoaderEventArgs<AbstractView> e)
        {
            base.HandleViewOnComplete(sender, e);

            HUDBottom.DispatchHUDVideoSelected();
            HUDBottom.DispatchResetMenu();

            // The loaded view must be a ViewVideoCategorySelect, or this cast throws.
            // HandleOnPlayInStart and HandleCategoryOnClick dereference this field, so they rely
            // on it having been set here.
            m_ViewVideoCategorySelect = (ViewVideoCategorySelect) m_abstractView;

            AppContent.Instance.GlobalLoader.Hide();
        }
        #endregion

        #region Initialization
        protected override void HandleOnPlayInStart(object sender, UIEventArgs e)
        {
            m_ViewVideoCategorySelect.ShowCategoriesPanel(true);
            GetVideoCategories();
        }

        private void GetVideoCategories()
        {
            // A new service object is made on every fetch. The field keeps it so the handlers can
            // read its result and URL, and so the cleanup methods can unhook and dispose it.
            m_GetVideoCategoriesService = new GetVideoCategoriesService();
            m_GetVideoCategoriesService.OnSuccess += HandleGetVideoCategoriesOnSuccess;
            m_GetVideoCategoriesService.OnFailure += HandleGetVideoCategoriesOnFailure;

            CallService(m_GetVideoCategoriesService, true, false);
        }

        private void HandleGetVideoCategoriesOnSuccess(object sender, RESTServiceEventArgs e)
        {
            // Unhooking first stops this handler from running again for the same service instance
            // before that instance is disposed below.
            RemoveGetVideoCategoriesServiceListeners();
            AppContent.Instance.GlobalLoader.Hide();

            		// The list is the cached reply's own, so cleanup only lets go of it; the view
            		// only receives an enumerator over it.
            		m_VideoCategoryItemDataVOs = m_GetVideoCategoriesService.CategoriesDataVO.Items;
            // The items are read while the service still exists, because
            // CleanupGetVideoCategoriesService at the end of this handler disposes it and nulls
            // the field.
            m_ViewVideoCategorySelect.CreateVideoCategoryCells(m_VideoCategoryItemDataVOs.GetEnumerator());

            m_abstractView.AnimateUIIn();

            CleanupGetVideoCategoriesService();
        }

        private void HandleGetVideoCategoriesOnFailure(object sender, RESTServiceEventArgs e)
        {
            RemoveGetVideoCategoriesServiceListeners();
            AppContent.Instance.GlobalLoader.Hide();

            // show error
            GenericErrorDataVO errorData = GenericErrorDataVO.Create()
                .AddHeader("CP_GET_VIDEOS_ERROR_HEADER", true)
                .AddMessage("CP_GET_VIDEOS_ERROR_BODY", true)
                .AddButton("CP_BTN_OK", () => AppContent.UIFactory.GoBackToHome(), true)
                .AddErrorDetails("Failed to get video category data.")
                .AddErrorURL(m_GetVideoCategoriesService.URL);
            AppContent.UIFactory.ShowFatalError(errorData);

            CleanupGetVideoCategoriesService();
        }
        #endregion

        #region Actions
        public void HandleCategoryOnClick(VideoCategoryDataVO data)
        {
            m_ViewVideoCategorySelect.ShowCategoriesPanel(false);

            CategoryDataVO = data;
            // Passing true forces videos in the new list controller. The category ID selects which
            // videos it fetches, and the title becomes its header instead of the localized
            // default.
            AppContent.UIFactory.Create(new VideoSelectViewController(true, data.ID, data.Title));
            // This controller clears itself after the next screen is created, so navigating back
            // from the video list does not land here.
            ClearSelf();
        }

        public void RegisterBackBtnOnClicked()
        {
            AppContent.UIFactory.Clear(this);
            AppContent.UIFactory.GoBackToHome();
        }
        #endregion

        #region Cleanup
        /// <summary>
        /// Because of the null check, a second call does nothing. That matters because
        /// CleanupController calls this again after a success or failure handler has already
        /// disposed the service.
        /// </summary>
        private void CleanupGetVideoCategoriesService()
        {
            if (m_GetVideoCategoriesService != null)
            {
                m_GetVideoCategoriesService.Dispose();
                m_GetVideoCategoriesService = null;
            }
        }

        /// <summary>
        /// Also a no-op once the field is null, so it can run from the handlers and from
        /// CleanupController in any order.
        /// </summary>
        private void RemoveGetVideoCategoriesServiceListeners()
        {
            if (m_GetVideoCategoriesService != null)
            {
                m_GetVideoCategoriesService.OnSuccess -= HandleGetVideoCategoriesOnSuccess;
                m_GetVideoCategoriesService.OnFailure -= HandleGetVideoCategoriesOnFailure;
            }
        }

        protected override void CleanupController()
        {
            HUDBottom.DispatchHUDVideoClosed();
            // Listeners are removed before the service is disposed, in the same order the handlers
            // use, so a still-pending request cannot call back into a torn-down controller.
            RemoveGetVideoCategoriesServiceListeners();
            CleanupGetVideoCategoriesService();
            m_ViewVideoCategorySelect = null;
            CategoryDataVO = null;

            m_VideoCategoryItemDataVOs = null;

            // The base cleanup runs last, after this class has released its own service, view and
            // data references.
            base.CleanupController();
        }
        #endregion
    }
}
