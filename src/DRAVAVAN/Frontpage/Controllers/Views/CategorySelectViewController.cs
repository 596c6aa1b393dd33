/*
 * Runs a headline-category picker screen. Once the view loads, it clears the HUD layers, passes
 * the startup flag to the view, fills the list from the cached headline data, and waits for
 * play-in before animating the UI. Pressing Done takes the first selected cell, stores its title
 * as the preferred category, fires a settings save, updates the selection flags in the cached
 * headlines and posts the choice through SetHeadlinesService. On success it clears the relevant
 * caches and goes either to the returning-user flow or home. On failure it shows a
 * minimum-categories dialog or a fatal restart error.
 */
using UnityEngine;
using Altetia.Events;
using DRAVAVAN.Frontpage.UI;
using DRAVAVAN.Frontpage.UI.HUD;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Net;
using Altetia.NetworkREST;
using DRAVAVAN.Frontpage.UI.Cells;
using DRAVAVAN.Frontpage.UI.Cells.CategorySelect;

namespace DRAVAVAN.Frontpage.Controllers.Views
{
    /// <summary>
    /// Lets the user pick a preferred headline category, either from the frontpage menu or during the registration flow.
    /// </summary>
    public class CategorySelectViewController : AbstractViewController
    {
        /// <summary>
        /// Set from the constructor and handed to the view through SetStartupMode when loading
        /// completes.
        /// </summary>
        private bool m_IsStartUp;
        /// <summary>
        /// Starts empty and is updated only when Done finds a selected cell; the success handler
        /// reads it for analytics.
        /// </summary>
        private string userPreferedCategory;
        /// <summary>
        /// The headlines request in flight, or null when none; it is disposed and cleared in both
        /// result handlers.
        /// </summary>
        private SetHeadlinesService m_setHeadlinesService;

        public CategorySelectViewController(bool _isStartUp = false)
        {
            m_IsStartUp = _isStartUp;
            userPreferedCategory = string.Empty;
        }

        protected override void HandleViewOnComplete(object sender, UILoaderEventArgs<AbstractView> e)
        {
            base.HandleViewOnComplete(sender, e);

            AppContent.Instance.UIManager.ClearLayer("HUD");
            AppContent.Instance.UIManager.ClearLayer("HUDBottom");

            (m_abstractView as ViewCategorySelect).SetStartupMode(m_IsStartUp);
            (m_abstractView as ViewCategorySelect).RefreshHeadlineListPanel(AppContent.Instance.MemCacheManager.HeadlineDataVOIterator);
            // Subscribed once per load; the handler unsubscribes itself, so AnimateUIIn runs once.
            m_abstractView.OnPlayInComplete += HandleOnPlayInComplete;
            AppContent.Instance.GlobalLoader.Hide();

        }

        private void HandleOnPlayInComplete(object sender, UIEventArgs e)
        {
            // Unsubscribing first means a later play-in event does not animate the UI again.
            m_abstractView.OnPlayInComplete -= HandleOnPlayInComplete;

            AppContent.Instance.GlobalLoader.Hide();
            (m_abstractView as ViewCategorySelect).AnimateUIIn();
        }

        protected override void HandleOnPlayOutComplete(object sender, UIEventArgs e)
        {
            base.HandleOnPlayOutComplete(sender, e);

            // Restores the three HUD panels that were cleared when this view loaded.
            AppContent.Instance.UIManager.Show<HUDTop>("HUDTop.prefab", null, false, null, new string[]{"LibraryAudio", "LibraryCommonUIAssets", "LibraryUserProfileUIAssets", "LibrarySearchUIAssets"});
            AppContent.Instance.UIManager.Show<HUDReward>("HUDReward.prefab", null, false, null, new string[]{"LibraryCommonUIAssets", "LibraryUserProfileUIAssets"});
            AppContent.Instance.UIManager.Show<HUDBottom>("HUDBottom.prefab", null, false, null, new string[]{"LibraryCommonUIAssets"});
        }

        public override void Show()
        {
            base.Show("ViewCategorySelect.prefab", null, new string[]{"LibraryAudio", "LibraryCategorySelectUIAssets", "LibraryCommonUIAssets"});
        }

        public void HandleDoneBtnOnClicked()
        {
            AppContent.Instance.AudioManager.Play("positive_click_button_10.wav");

            ViewCategorySelect view = m_abstractView as ViewCategorySelect;

            // Stays 0 if no cell is selected; SetHeadlinesService is then called with 0, and only
            // a cached headline with Id 0 stays selected.
            int result = 0;
            var cells = view.ParentCells;
            while (cells.MoveNext())
            {
                var cell = cells.Current;
                if (cell.IsSelected)
                {
                    result = cell.CategoryId;
                    userPreferedCategory = cell.Title;

                    AppContent.Instance.RemoteUserDataVO.PreferredHeadlineCategory = cell.Title;
                    // Only the first selected cell counts; later cells are not examined.
                    break;
                }
            }

            // The save is started without waiting, before the headlines request is sent.
            SavePreferredHeadlineCategory();

            // Set the current headline selection.
            var iterator = AppContent.Instance.MemCacheManager.HeadlineDataVOIterator;
            while (iterator.MoveNext())
            {
                // For example, with result 3 the entry with Id 3 becomes true and every other
                // entry becomes false.
                iterator.Current.IsSelected = iterator.Current.Id == result;
            }

            SetUserHeadline(result);
        }

        /**
		 * Saves the remote user settings. Fire and forget service.
		 */
        void SavePreferredHeadlineCategory()
        {
            // No listeners are attached, so the outcome of this call is never observed here.
            SetRemoteUserSettingsService setRemoteUserSettingsService = new SetRemoteUserSettingsService();
            setRemoteUserSettingsService.Call();
        }

        /**
         * Handles turning off cells that are not selected.
         */
        public void HandleHeadlineCellSelected(int id)
        {
            ViewCategorySelect view = m_abstractView as ViewCategorySelect;

            var cells = view.ParentCells;
            while (cells.MoveNext())
            {
                // The cell whose CategoryId matches is left as it is; all other cells are turned
                // off.
                if (cells.Current.CategoryId != id)
                {
                    cells.Current.TurnCellOff();
                }
            }
        }

        private void SetUserHeadline(int _selectionID)
        {
            // A new service is created on each Done press and replaces the stored reference.
            m_setHeadlinesService = new SetHeadlinesService(_selectionID);
            AddHeadlinesServiceListeners();
            CallService(m_setHeadlinesService, true, false);
        }

        private void AddHeadlinesServiceListeners()
        {
            // The null guard lets cleanup run safely when no request is pending.
            if (m_setHeadlinesService != null)
            {
                m_setHeadlinesService.OnSuccess += HandleHeadlineServiceOnSuccess;
                m_setHeadlinesService.OnFailure += HandleHeadlineServiceOnFailure;
            }
        }

        private void RemoveHeadlinesServiceListeners()
        {
            if (m_setHeadlinesService != null)
            {
                m_setHeadlinesService.OnSuccess -= HandleHeadlineServiceOnSuccess;
                m_setHeadlinesService.OnFailure -= HandleHeadlineServiceOnFailure;
            }
        }

        private void ShowMinCategoriesError()
        {
            // The OK button re-adds the view's listeners through ResetListeners.
            AppContent.UIFactory.ShowInfoError(GenericErrorDataVO.Create().AddHeader("CP_OOPS")
                .AddMessage("CP_MINIMUM_CATEGORIES")
                .AddButton("CP_BTN_OK", () =>
                {
                    ResetListeners();
                }));

            // Runs as soon as the dialog is shown, not when OK is pressed.
            AppContent.Instance.MemCacheManager.RevertCategorySelection();
        }

        private void HandleHeadlineServiceOnSuccess(object sender, RESTServiceEventArgs e)
        {
            RemoveHeadlinesServiceListeners();

            // Set all StoryPreview Cells to refetch new URLs on first call
            GetStoryPreviewService.IGNORE_CACHE_RESPONSE = true;
            // These flags make the preview and trending services skip cached responses on their
            // next call.
            GetTrendingNowTileService.IGNORE_CACHE_RESPONSE = true;

            AppContent.Instance.RemoteUserDataVO.HasConfiguredHeadline = true;

            SetRemoteUserSettingsService rus = new SetRemoteUserSettingsService();
            rus.Call();

            // Drops the cached trending-carousel response so the new category takes effect.
            ClearTrendingNowCachedData();

            if (AppContent.Instance.UserData.IsFirstTimeUser)
            {
                AppContent.Instance.TriggerEntryReturningUserFlow();
            }
            else
            {
                AppContent.UIFactory.GoBackToHome();
            }

            // Disposed only after routing, once listeners have already been removed.
            m_setHeadlinesService.Dispose();
            m_setHeadlinesService = null;

            // For example, "WORLD NEWS" becomes "world news" and then "World news"; an empty title
            // stays empty.
            char[] letters = userPreferedCategory.ToLower().ToCharArray();
            if (letters.Length > 0)
            {
                letters[0] = char.ToUpper(letters[0]);
            }
            AppContent.Instance.LeanplumManager.TrackUserAttribute("UFeatureCategory", new string(letters));
            AppContent.Instance.GlobalLoader.Hide();
        }

        private void ClearTrendingNowCachedData()
        {
            // Replaces every "/api/1.0" in the environment string with "/api/1.1", then removes
            // the cache entry keyed by that base plus "/content/trending-carousel".
            string baseUrl = AppContent.Instance.Environment.Replace("/api/1.0", "/api/1.1");
            AppContent.Instance.CachedServerData.Remove(baseUrl + "/content/trending-carousel");
        }

        private void HandleHeadlineServiceOnFailure(object sender, RESTServiceEventArgs e)
        {
            RemoveHeadlinesServiceListeners();

            bool showGeneralError = true;

            // With a null response or no errors, the fatal error is shown.
            if (m_setHeadlinesService.Response != null && m_setHeadlinesService.Response.ErrorCount > 0)
            {
                int l = m_setHeadlinesService.Response.Errors.Count;
                for (int i = 0; i < l; i++)
                {
                    ServerErrorVO errorVO = m_setHeadlinesService.Response.Errors[i];
                    // Any error named "positions" suppresses the fatal dialog and shows the
                    // minimum-categories message instead.
                    if (errorVO.Name == "positions")
                    {
                        showGeneralError = false;
                        ShowMinCategoriesError();
                    }
                }
            }

            if (showGeneralError)
            {
                // The service URL is read here, before the service is disposed below.
                AppContent.UIFactory.ShowFatalError(GenericErrorDataVO.Create().AddHeader("CP_SET_CATEGORIES_ERROR_HEADER")
                    .AddMessage("CP_SET_CATEGORIES_ERROR_BODY")
                    .AddButton("CP_BTN_RESTART", AppContent.Instance.RestartApplication)
                    .AddErrorDetails("Failed to get categories.")
                    .AddErrorURL(m_setHeadlinesService.URL));
            }

            m_setHeadlinesService.Dispose();
            m_setHeadlinesService = null;

            AppContent.Instance.GlobalLoader.Hide();
        }

        /// <summary>
        /// Called after the minimum-categories dialog is dismissed so the view accepts input again.
        /// </summary>
        private void ResetListeners()
        {
            (m_abstractView as ViewCategorySelect).AddListeners();
        }

        public void HandleSkipBtnOnClick()
        {
            // Skip enters the returning-user flow without saving a category or calling the
            // headlines service.
            AppContent.Instance.TriggerEntryReturningUserFlow();
        }

        public void HandleBackBtnOnClick()
        {
            AppContent.UIFactory.GoBack();
        }

        protected override void CleanupController()
        {
            // Detaches the handlers if the controller is torn down while a request is still
            // pending.
            RemoveHeadlinesServiceListeners();

            base.CleanupController();
        }
    }
}
