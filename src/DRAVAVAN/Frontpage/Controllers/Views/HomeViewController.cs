/*
 * Drives the home screen. It loads the home view with its asset libraries, wires tile, weather and
 * search callbacks into it, and fetches feature tiles, trending stories, weather and popular
 * search terms through separate REST services. Each service follows the same cycle: create,
 * subscribe, call, unsubscribe in the success or failure handler, then dispose and null. Four
 * flags act as a gate: the entrance animation starts only after weather, trending, feature tiles
 * and the loader-hidden event have all reported, and a refresh completes once weather and trending
 * have. After the animation a chain runs the daily bonus, then the intro tutorial, then at most
 * one pending server message, and CleanupController detaches the event handlers this controller
 * added.
 */
#region

using System;
using System.Collections.Generic;
using Altetia.Events;
using Altetia.NetworkREST;
using Altetia.Util;
using DRAVAVAN.Frontpage.Controllers.Modals;
using DRAVAVAN.Frontpage.Controllers.Prompts;
using DRAVAVAN.Frontpage.Controllers.Tutorials;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Net;
using DRAVAVAN.Frontpage.UI;
using DRAVAVAN.Frontpage.UI.Cells.Home;
using UnityEngine;

#endregion

namespace DRAVAVAN.Frontpage.Controllers.Views
{
    public class HomeViewController : AbstractViewController
    {
        /// <summary>
        /// Each service field holds a request only while it is in flight; its handlers unsubscribe,
        /// then Dispose and null it, so a null field means no request of that kind is pending.
        /// </summary>
        private GetHomeFeaturesService m_getHomeFeaturesService;
        private GetWeatherService m_getWeatherService;
        private GetCategoriesService m_getCategoryTilesService;
        private SetCategoryTilesService m_setCategoryTileService;
        private GetTrendingNowTileService m_getTrendingNowTileService;
        private LoadDRAVAVANRewardsService m_loadDRAVAVANRewardsService;
        private GetPopularSearchService m_getPopularSearchService;
        
        /// <summary>
        /// Prompt and tutorial controllers are kept so their completion handlers can be detached in
        /// CleanupController if the screen goes away before they finish.
        /// </summary>
        private DailyBonusPromptController m_DailyBonusPromptController;
        private TutorialController m_IntroTutorialController;
        private SearchModalController m_searchModalController;
        
        /// <summary>
        /// Trending stories from the first load, handed to ArticleViewController with the tapped
        /// position; refreshes do not replace this list.
        /// </summary>
        private List<StoryPreviewItemsDataVO> m_cachedStoryPreviewItemsDataVOs;
        
        /// <summary>
        /// While true, the add-category button does nothing; set when tile editing starts and
        /// cleared when editing is finished.
        /// </summary>
        private bool m_bIsEditing;
        /// <summary>
        /// Readiness flags read by StartUIAnimation and HandleRefreshView; each is set by the
        /// matching service's success or failure handler, and m_bHasLoadedHidden by the global
        /// loader's hidden event.
        /// </summary>
        private bool m_bHasWeatherData;
        private bool m_bHasTrendingNowData;
        private bool m_bHasFeatureTileData;
        private bool m_bHasLoadedHidden;
        /// <summary>
        /// Shared by all content callbacks to choose between the initial add-and-animate path and
        /// the refresh path; GetContent sets it before any request starts.
        /// </summary>
        private bool isfirstLoad;
        /// <summary>
        /// Handle of the delayed ShowTutorial call, kept so CleanupController can cancel it.
        /// </summary>
        private uint callLaterId;
        private bool shouldAnimateToSearch;
        /// <summary>
        /// Message currently shown in the info popup; its ID is recorded as seen only when its
        /// button is pressed.
        /// </summary>
        private ServerMessageVO m_ActiveServerMessage;
        
        public HomeViewController(bool animateToSearch = false)
        {
            AppContent.UIFactory.ClearPreviewsViewControllerStack();
            
            m_bIsEditing = false;
            m_bHasWeatherData = false;
            m_bHasTrendingNowData = false;
            m_bHasFeatureTileData = false;
            m_bHasLoadedHidden = false;
            isfirstLoad = true;

            // Stored for HandleViewOnComplete, which asks the loaded view to animate to search.
            shouldAnimateToSearch = animateToSearch;
        }

        public override void Show()
        {
            // Loads the home prefab together with the audio, common, weather, sponsored-content
            // and rewards asset libraries; the second argument is passed as null.
            Show("ViewHome.prefab",
                null,
                new[] {"LibraryAudio",
                       "LibraryCommonUIAssets",
                       "LibraryWeatherUIAssets",
                       "LibraryOutbrainUIAssets",
                       "LibraryDRAVAVANRewardsUIAssets"});
        }
        
        /// <summary>
        /// Runs once the prefab has loaded. The category tile panel gets its click, close, edit,
        /// finish-edit, add and done callbacks, the weather panel gets its tap callback, and then
        /// content requests start.
        /// </summary>
        protected override void HandleViewOnComplete(object sender, UILoaderEventArgs<AbstractView> e)
        {
            base.HandleViewOnComplete(sender, e);
            
            // Subscribed before the loader is hidden below, so the hidden event can set
            // m_bHasLoadedHidden, the fourth condition of the animation gate.
            AppContent.Instance.GlobalLoader.OnLoaderHidden += HandleOnLoaderHidden;
            
            (m_abstractView as ViewHome).AddCatagoryTilePanel(AppContent.Instance.MemCacheManager.CategoryDataVOIterator, 
                					 RegisterCategoryTileBtnOnClick, 
                					 HandleTileCloseBtnOnClick,
                					 HandleTilesEdit, 
                					 HandleTilesFinishedEdit,
                					 HandleAddCategoryOnClick, 
                					 HandleTileEditDoneOnClick);
            
            (m_abstractView as ViewHome).InitWeatherPanel(RegisterWeatherCellBtnOnClick);

            if(shouldAnimateToSearch)
            {
                (m_abstractView as ViewHome).ShouldAnimateToSearch();
            }

            // Requests start only after the panels exist, because the success handlers write into
            // the weather, tile and trending panels of the view.
            GetContent();
            
            AppContent.Instance.GlobalLoader.Hide();
            
            // A headline category change reloads content through RefreshView and does not rebuild
            // the view.
            TutorialSequencer.HeadlineCategoryChanged += HandleHeadlineCategoryChanged;
        }

        private void GetOutbrainSponsoredContent()
        {
            // Sponsored content is fetched only when the remote EnableHeroBannerAds switch is on.
            if (!LeanplumVariables.EnableHeroBannerAds)
            {
                return;
            }
            
            // Both handlers are attached before fetching, and each one removes both, so a single
            // fetch is handled once.
            AppContent.Instance.OutbrainSDK.OnOutbrainAdAvailable += OnOutbrainAdAvailable;
            AppContent.Instance.OutbrainSDK.OnOutbrainAdNotAvailable += OnOutbrainAdNotAvailable;
        
            AppContent.Instance.OutbrainSDK.FetchRecommendations("http://frontpage.example",
                AppContent.Instance.AppData.Config.OutbrainHeroWidgetID);
        }

        private void GetPopularSearchTerms()
        {
            m_getPopularSearchService = new GetPopularSearchService();
            AddPopularSearchServerListeners();
            m_getPopularSearchService.CallService(false);
        }

        private void PopularSearchServiceOnFailure(object sender, RESTServiceEventArgs e)
        {
            // Failure only logs; no terms are passed to the view.
            RemovePopularSearchServerListeners();
            FPLogger.Log("Failed to get popular search terms", "#0080ff");
            DisposePopularSearchServerListeners();
        }

        private void PopularSearchServiceOnSuccess(object sender, RESTServiceEventArgs e)
        {
            RemovePopularSearchServerListeners();

            // With no terms the view is left untouched, and the service is still disposed below.
            if (m_getPopularSearchService.SearchTerms.Count > 0)
            {
                string[] searchArray = new string[m_getPopularSearchService.SearchTerms.Count];

                for (int i = 0; i < searchArray.Length; i++)
                {
                    searchArray[i] = m_getPopularSearchService.SearchTerms[i].Term;
                }
                
                // Orders terms from shortest to longest. For example, "lottery results", "news"
                // and "weather" become "news", "weather", "lottery results". Array.Sort is not
                // stable, so terms of equal length may come out in either order.
                Array.Sort(searchArray, delegate(string x, string y)
                {
                    return x.Length.CompareTo(y.Length);
                });

                (m_abstractView as ViewHome).AddSearchTerms(searchArray);
            }
            
            DisposePopularSearchServerListeners();
        }

        private void AddPopularSearchServerListeners()
        {
            // The null checks let these helpers run from CleanupController whether or not a
            // request is in flight.
            if (m_getPopularSearchService == null)
            {
                return;
            }
            
            m_getPopularSearchService.OnSuccess += PopularSearchServiceOnSuccess;
            m_getPopularSearchService.OnFailure += PopularSearchServiceOnFailure;
        }

        private void RemovePopularSearchServerListeners()
        {
            if (m_getPopularSearchService == null)
            {
                return;
            }
            
            m_getPopularSearchService.OnSuccess -= PopularSearchServiceOnSuccess;
            m_getPopularSearchService.OnFailure -= PopularSearchServiceOnFailure;
        }

        /// <summary>
        /// Disposes the service and clears the field; callers remove the listeners first.
        /// </summary>
        private void DisposePopularSearchServerListeners()
        {
            if (m_getPopularSearchService == null)
            {
                return;
            }
            
            m_getPopularSearchService.Dispose();
            m_getPopularSearchService = null;
        }

        private void OnOutbrainAdAvailable(object sender, EventArgs e)
        {
            // Both listeners are removed before the content is added, which ends this fetch's
            // subscription.
            RemoveOutbrainEventListeners();

            var eventNameParams = new Dictionary<string, string>();
            eventNameParams.Add("Source", "Lobby");
            // Records the display with source Lobby, then takes the SDK's recommendation and hands
            // it to the trending panel.
            AppContent.Instance.TrackingManager.TrackEvent("OUTBRAIN_PROMOTED_DISPLAYED", eventNameParams); 	

            Outbrain.OutbrainRecommendation recommendation = AppContent.Instance.OutbrainSDK.GetRecommendation();
            (m_abstractView as ViewHome).AddOutbrainContentToTrendingNow(recommendation);
        }

        private void OnOutbrainAdNotAvailable(object sender, EventArgs e)
        {
            RemoveOutbrainEventListeners();
        }

        private void RemoveOutbrainEventListeners()
        {
            AppContent.Instance.OutbrainSDK.OnOutbrainAdAvailable -= OnOutbrainAdAvailable;
            AppContent.Instance.OutbrainSDK.OnOutbrainAdNotAvailable -= OnOutbrainAdNotAvailable;
        }

        private void HandleHeadlineCategoryChanged(object sender, EventArgs e)
        {
            RefreshView();
        }
        
        public void AnimateToSearchOnComplete()
        {
            // Clearing the flag means StartUIAnimation would need another loader-hidden event
            // before it could pass its gate again.
            m_bHasLoadedHidden = false;
            
            AppContent.Instance.GlobalBlocker.Hide();
            
            // Closing the modal leads to OnSearchModalClosed, which tells the view the search
            // redirect is complete.
            m_searchModalController = new SearchModalController();
            m_searchModalController.OnSearchModalClosed += OnSearchModalClosed;
            AppContent.UIFactory.Create(m_searchModalController);
        }

        public void OnSearchModalClosed(object sender, EventArgs e)
        {
            // Unsubscribes and drops the reference so CleanupController finds nothing left to
            // detach.
            m_searchModalController.OnSearchModalClosed -= OnSearchModalClosed;
            m_searchModalController = null;
            
            (m_abstractView as ViewHome).SearchRedirectComplete();
        }
        
        private void GetContent(bool isFirstLoad = true)
        {
            isfirstLoad = isFirstLoad;

            // Feature tiles are fetched only on the first load. A refresh requests popular search
            // terms, trending tiles and weather again, which is why HandleRefreshView waits only
            // on weather and trending.
            if (isfirstLoad)
            {
                GetFeatureTiles(isFirstLoad);
            }
            GetPopularSearchTerms();
            GetTrendingNowTiles(isFirstLoad);
            GetCurrentWeather(isFirstLoad);
        }

        private void HandleOnLoaderHidden(object sender, EventArgs e)
        {
            // One-shot: the handler removes itself, shows the global blocker and marks the loader
            // as hidden. If the other three flags are not yet set, StartUIAnimation hides the
            // blocker again straight away.
            AppContent.Instance.GlobalLoader.OnLoaderHidden -= HandleOnLoaderHidden;
            AppContent.Instance.GlobalBlocker.Show();
            
            m_bHasLoadedHidden = true;

            StartUIAnimation();
        }

        public void ShowTutorial()
        {
            // When the intro tutorial is complete the chain moves straight to server messages;
            // otherwise the messages wait for the tutorial's OnComplete event.
            if(!AppContent.Instance.RemoteUserDataVO.TutorialDataVO.IsTutorialComplete)
            {
                AppContent.Instance.GlobalBlocker.Hide();
	            m_IntroTutorialController = new TutorialController();
	            // OnComplete is reached through the type, not the instance, so the handler removes
	            // itself in its callback and is also removed in CleanupController.
	            TutorialController.OnComplete += IntroTutorialControllerOnComplete;
	            AppContent.UIFactory.Create(m_IntroTutorialController);
            }
            else
            {
                HandleServerMessages();
            }
        }

	    private void IntroTutorialControllerOnComplete(object sender, EventArgs e)
	    {
            TutorialController.OnComplete -= IntroTutorialControllerOnComplete;
	        if(m_IntroTutorialController != null)
	        {
                m_IntroTutorialController = null;
	        }
            HandleServerMessages();
	    }

        private void StartUIAnimation()
        {
            // Whichever of the four readiness events arrives last passes this gate. For example,
            // if weather succeeds first, three flags are still false, so the blocker is hidden and
            // the call returns; after feature tiles, trending and the loader-hidden event, the
            // fourth caller finds all four true and animates in.
            if (!m_bHasWeatherData || !m_bHasTrendingNowData || !m_bHasFeatureTileData || !m_bHasLoadedHidden)
            {
                AppContent.Instance.GlobalBlocker.Hide();
                return;
            }
            
            (m_abstractView as ViewHome).AnimateUIIn();
        }

        private void HandleRefreshView()
        {
            // A refresh finishes once weather and trending have both reported; feature tiles are
            // not requested again on refresh, so their flag is not checked.
            if (!m_bHasWeatherData || !m_bHasTrendingNowData)
            {
                return;
            }
            
            (m_abstractView as ViewHome).RefreshComplete();
        }

        /// <summary>
        /// Called when the entrance animation ends; starts the daily bonus, tutorial and server
        /// message chain.
        /// </summary>
        public void AnimateUIComplete()
        {
           ShowDailyBonus();
        }

        private void ShowDailyBonus()
        {
            // The prompt appears only when UserType is not 0 and a bonus is available; otherwise
            // the chain goes straight to the tutorial.
            if (AppContent.Instance.UserData.UserType != 0 && AppContent.Instance.UserData.DailyBonus.IsBonusAvailable)
            {
                AppContent.Instance.GlobalBlocker.Hide();
                
                m_DailyBonusPromptController = new DailyBonusPromptController();
                m_DailyBonusPromptController.OnComplete += HandleOnDailyBonusComplete;
                AppContent.UIFactory.Create(m_DailyBonusPromptController);
            }
            else
            {
                ShowTutorial();
            }
        }

        private void HandleOnDailyBonusComplete(object _sender, EventArgs _args)
        {
            // Shown here and hidden again by ShowTutorial or HandleServerMessages, so input stays
            // blocked during the one-second delay below.
            AppContent.Instance.GlobalBlocker.Show();
            
            m_DailyBonusPromptController.OnComplete -= HandleOnDailyBonusComplete;
            m_DailyBonusPromptController = null;

            // @note tutorial task require that the daily bonus reward prompt gets cleared, delay call by 1 second
            callLaterId = UpdateUtil.CallLaterSeconds(1, ShowTutorial);
        }

        private void HandleServerMessages()
        {
            AppContent.Instance.GlobalBlocker.Hide();
            
            List<ServerMessageVO> messages = AppContent.Instance.AppData.Messages;
            // Shows at most one message per call. Seen messages are skipped, and the first message
            // whose window contains now is shown and ends the loop. For example, display at 10:00
            // and expiry at 12:00 shows at 10:00 and at 11:59 but not at 12:00, because the start
            // is inclusive and the end exclusive.
            for (int i = 0, l = messages.Count; i < l; i++)
            {
                ServerMessageVO message = messages[i];

                if (AppContent.Instance.UserData.MessagesSeen.Contains(message.ID))
                {
                    continue;
                }

                DateTime now = DateTime.Now;
                DateTime displayDate = AppContent.Instance.ConvertUnixTimeToDateTime((int)message.DisplayDate, true);
                DateTime expireDate = AppContent.Instance.ConvertUnixTimeToDateTime((int)message.ExpirationDate, true);
                
                if (now >= displayDate && now < expireDate)
                {
                    m_ActiveServerMessage = message;
                    
                    AppContent.UIFactory.ShowInfoError(GenericErrorDataVO.Create()
                        .AddHeader(message.HeaderKey)
                        .AddMessage(message.MessageKey)
                        .AddButton(message.ButtonKey, HandleOnActiveServerMessageClicked));
                    
                    break;
                }
            }
        }

        private void HandleOnActiveServerMessageClicked()
        {
            // The ID is saved to local storage, so HandleServerMessages skips this message on
            // later passes.
            AppContent.Instance.UserData.MessagesSeen.Add(m_ActiveServerMessage.ID);
            AppContent.Instance.UserData.LocalStorage.Save();
            m_ActiveServerMessage = null;
        }
        
        private void RegisterWeatherCellBtnOnClick()
        {
            AppContent.Instance.TrackingManager.TrackEvent("LOBBY_WEATHERMODULE_TAP", null);
            
            AppContent.UIFactory.Create(new WeatherViewController());
        }

        private void RegisterCategoryTileBtnOnClick(string action, string categoryName, int id)
        {
            AppContent.Instance.TrackingManager.TrackEvent("LOBBY_CATEGORYTILE_TAP", null);
            
            // Starts as NullController, so an action other than the four listed still passes a
            // controller to Create.
            AbstractController controller = new NullController();
            
            switch (action)
            {
                case "lottery":
                    controller = new LotteryResultsViewController();
                    break;
                case "articles":
                    // Article tiles pass their id and category name on to the article list.
                    controller = new ArticleSelectViewController(false, id, categoryName, false);
                    break;
                case "horoscopes":
                    controller = new HoroscopeViewController();
                    break;
                case "videos":
                    controller = new VideoCategorySelectViewController(false);
                    break;
                default:    
                    break;
            }

            AppContent.UIFactory.Create(controller);
        }

        private void HandleTrendingNowOnClick(int contentId, int categoryId, int articlePosition)
        {
            AppContent.Instance.TrackingManager.TrackEvent("LOBBY_HERO_TAP", null);
            
            // Opens the tapped story with the cached trending list and its position, titled with
            // the localized feed name.
            AppContent.UIFactory.Create(new ArticleViewController(true, AppContent.LocaleManagerInstance.GetCopy("CP_HUD_MY_FEED"), contentId, categoryId, true, m_cachedStoryPreviewItemsDataVOs, articlePosition));
        }

        private void GetTrendingNowTiles(bool isFirstLoad)
        {
            m_getTrendingNowTileService = new GetTrendingNowTileService();
            m_getTrendingNowTileService.OnSuccess += HandleGetTrendingTilesOnSuccess;
            m_getTrendingNowTileService.OnFailure += HandleGetTrendingTilesOnFailure;

            // The first load goes through the base CallService with the service's
            // IGNORE_CACHE_RESPONSE constant; a refresh calls the service's own CallService(true).
            if (isFirstLoad)
            {
                CallService(m_getTrendingNowTileService, true, GetTrendingNowTileService.IGNORE_CACHE_RESPONSE);
            }
            else
            {
                m_getTrendingNowTileService.CallService(true);
            }
        }

        private void HandleGetTrendingTilesOnSuccess(object sender, RESTServiceEventArgs e)
        {
            RemoveGetTrendingNowTileServiceListeners();

            m_bHasTrendingNowData = true;

            // The first load caches the story list and adds tiles. A refresh only replaces the
            // tiles and leaves m_cachedStoryPreviewItemsDataVOs as it was, so taps after a refresh
            // pass the first load's list.
            if (isfirstLoad)
            {
                m_cachedStoryPreviewItemsDataVOs = m_getTrendingNowTileService.StoryPreviewItemsDataVOs;
                (m_abstractView as ViewHome).AddTrendingNowTiles(m_getTrendingNowTileService.StoryPreviewItemsDataVOs.GetEnumerator(),
                    HandleTrendingNowOnClick);
                
                AppContent.Instance.GlobalLoader.Hide();
                StartUIAnimation();
            }
            else
            {
                (m_abstractView as ViewHome).RefreshTrendingNowTiles(m_getTrendingNowTileService.StoryPreviewItemsDataVOs.GetEnumerator(),
                    HandleTrendingNowOnClick);
                
                HandleRefreshView();
            }
            
            // Sponsored content is requested after every successful trending load, first load and
            // refresh alike, before the service is disposed.
            GetOutbrainSponsoredContent();

            CleanupGetTrendingNowTilesService();
        }

        private void HandleGetTrendingTilesOnFailure(object sender, RESTServiceEventArgs e)
        {
            Debug.LogError("HandleGetTrendingTilesOnFailure 1");
            RemoveGetTrendingNowTileServiceListeners();

            AppContent.Instance.GlobalLoader.Hide();
            // Failure still sets the flag so the animation or refresh gate can open; no tiles are
            // added.
            m_bHasTrendingNowData = true;

            if (isfirstLoad)
            {
                StartUIAnimation();
            }
            else
            {
                HandleRefreshView();
            }

            CleanupGetTrendingNowTilesService();
        }

        private void RemoveGetTrendingNowTileServiceListeners()
        {
            if (m_getTrendingNowTileService != null)
            {
                m_getTrendingNowTileService.OnSuccess -= HandleGetTrendingTilesOnSuccess;
                m_getTrendingNowTileService.OnFailure -= HandleGetTrendingTilesOnFailure;
            }
        }

        private void CleanupGetTrendingNowTilesService()
        {
            if (m_getTrendingNowTileService != null)
            {
                m_getTrendingNowTileService.Dispose();
                m_getTrendingNowTileService = null;
            }
        }

        private void GetFeatureTiles(bool isFirstLoad)
        {
            m_getHomeFeaturesService = new GetHomeFeaturesService();
            m_getHomeFeaturesService.OnSuccess += HandleGetHomeFeaturesServiceOnSuccess;
            m_getHomeFeaturesService.OnFailure += HandleGetHomeFeaturesServiceOnFailure;

            if (isFirstLoad)
            {
                CallService(m_getHomeFeaturesService, true, false);
            }
            else
            {
                m_getHomeFeaturesService.CallService(true);
            }
        }

        private void HandleGetHomeFeaturesServiceOnSuccess(object sender, RESTServiceEventArgs e)
        {
            RemoveGetFeatureTileServiceListeners();
            
            // Feature tiles set this flag here and on failure, so StartUIAnimation can pass its
            // gate either way.
            m_bHasFeatureTileData = true;
            
            (m_abstractView as ViewHome).AddFeatureTiles(m_getHomeFeaturesService.FeatureTiles.GetEnumerator(), HandleFeatureTileOnClick);

            if (isfirstLoad)
            {
                AppContent.Instance.GlobalLoader.Hide();
                StartUIAnimation();
            }
            else
            {
                HandleRefreshView();
            }
            
            CleanupGetFeatureTilesService();
        }

        private void HandleFeatureTileOnClick(string action)
        {
            switch(action)
            {
                // Banner actions other than search, redeem and videos are ignored.
                case "search":
                {
                    AppContent.Instance.TrackingManager.TrackEvent("LOBBY_SEARCHBANNER_TAP", null);
                    
                    AppContent.UIFactory.Create(new SearchModalController());
                }
                    break;
                
                case "redeem":
                {
                    AppContent.Instance.TrackingManager.TrackEvent("LOBBY_PCHREWARDSBANNER_TAP", null);
                    
                    // The loader stays up while rewards load and is hidden by either handler.
                    AppContent.Instance.GlobalLoader.Show();
                    
                    m_loadDRAVAVANRewardsService = new LoadDRAVAVANRewardsService();
                    m_loadDRAVAVANRewardsService.OnSuccess += HandleDRAVAVANRewardsServiceOnSuccess;
                    m_loadDRAVAVANRewardsService.OnFailure += HandleDRAVAVANRewardsServiceOnFailure;
                    m_loadDRAVAVANRewardsService.CallService(false);
                }
                    break;
                
                case "videos":
                {
                    AppContent.Instance.TrackingManager.TrackEvent("LOBBY_VIDEOBANNER_TAP", null);
                    
                    AppContent.UIFactory.Create(new VideoCategorySelectViewController(false));
                }
                    break;
            }
        }

        private void HandleDRAVAVANRewardsServiceOnFailure(object sender, RESTServiceEventArgs e)
        {
            AppContent.Instance.GlobalLoader.Hide();
            RemoveDRAVAVANRewardsListeners();
            
            // A failed rewards load falls back to the user gate, whose callback opens the redeem
            // page only for UserType 1.
            AppContent.Instance.UserUtil.ShowUserGate(HandleFeatureActionRedeem);
            
            CleanupDRAVAVANRewardsService();
        }

        private void HandleDRAVAVANRewardsServiceOnSuccess(object sender, RESTServiceEventArgs e)
        {
            AppContent.Instance.GlobalLoader.Hide();
            
            RemoveDRAVAVANRewardsListeners();
            
            AppContent.UIFactory.Create(new DRAVAVANRewardsPromptController(m_loadDRAVAVANRewardsService.DRAVAVANRewardsDataVOs));
            
            CleanupDRAVAVANRewardsService();
        }

        private void RemoveDRAVAVANRewardsListeners()
        {
            if (m_loadDRAVAVANRewardsService != null)
            {
                m_loadDRAVAVANRewardsService.OnSuccess -= HandleDRAVAVANRewardsServiceOnSuccess;
                m_loadDRAVAVANRewardsService.OnFailure -= HandleDRAVAVANRewardsServiceOnFailure;
            }
        }

        private void CleanupDRAVAVANRewardsService()
        {
            if (m_loadDRAVAVANRewardsService != null)
            {
                m_loadDRAVAVANRewardsService.Dispose();
                m_loadDRAVAVANRewardsService = null;
            }
        }

        private void HandleFeatureActionRedeem()
        {
            // Any other user type gets an error asking for full registration.
            if (AppContent.Instance.UserData.UserType == 1)
            {
                AppContent.Instance.OpenInternalURL(AppContent.Instance.AppData.Config.RedeemContestTokenURL);
            }
            else
            {
                AppContent.UIFactory.ShowInfoError(GenericErrorDataVO.Create()
                   .AddHeader("CP_OOPS")
                   .AddMessage("CP_USER_MUST_BE_FULL_REGISTERED")
                   .AddButton("CP_BTN_OK"));
            }
        }

        public void HandleTileEditDoneOnClick()
        {
            (m_abstractView as ViewHome).ResetToNormalState();
        }

        private void HandleGetHomeFeaturesServiceOnFailure(object sender, RESTServiceEventArgs e)
        {
            RemoveGetFeatureTileServiceListeners();

            AppContent.Instance.GlobalLoader.Hide();
            m_bHasFeatureTileData = true;
            // Unlike the success path, failure calls StartUIAnimation without checking
            // isfirstLoad; GetContent requests feature tiles only on the first load.
            StartUIAnimation();

            CleanupGetFeatureTilesService();
        }

        private void RemoveGetFeatureTileServiceListeners()
        {
            if (m_getHomeFeaturesService != null)
            {
                m_getHomeFeaturesService.OnSuccess -= HandleGetHomeFeaturesServiceOnSuccess;
                m_getHomeFeaturesService.OnFailure -= HandleGetHomeFeaturesServiceOnFailure;
            }
        }

        private void CleanupGetFeatureTilesService()
        {
            if (m_getHomeFeaturesService != null)
            {
                m_getHomeFeaturesService.Dispose();
                m_getHomeFeaturesService = null;
            }
        }

        private void GetCurrentWeather(bool isFirstLoad = true)
        {
            m_getWeatherService = new GetWeatherService(false);
            m_getWeatherService.OnSuccess += HandleGetWeatherServiceOnSuccess;
            m_getWeatherService.OnFailure += HandleGetWeatherServiceOnFailure;

            if (isFirstLoad)
            {
                CallService(m_getWeatherService, true, false);
            }
            else
            {
                m_getWeatherService.CallService(true);
            }
        }

        private void HandleGetWeatherServiceOnSuccess(object sender, RESTServiceEventArgs e)
        {
            RemoveGetCurrentWeatherServiceListeners();

            m_bHasWeatherData = true;

            (m_abstractView as ViewHome).RefreshWeatherPanel(m_getWeatherService.CurrentConditionsDataVO,
                m_getWeatherService.DailyForecastDataVO);

            if (isfirstLoad)
            {
                AppContent.Instance.GlobalLoader.Hide();
                StartUIAnimation();
            }
            else
            {
                HandleRefreshView();
            }
            CleanupGetCurrentWeatherService();
        }

        private void HandleGetWeatherServiceOnFailure(object sender, RESTServiceEventArgs e)
        {
            RemoveGetCurrentWeatherServiceListeners();

            // Error code 251 discards this service, requests weather again through the first-load
            // path, and shows a message whose button hides the global loader. m_bHasWeatherData
            // stays false until the new request reports.
            if (m_getWeatherService.ErrorCode == 251)  
            {
                CleanupGetCurrentWeatherService();
                GetCurrentWeather();
                
                AppContent.UIFactory.ShowInfoError(GenericErrorDataVO.Create()
               .AddHeader("CP_SORRY")
               .AddMessage("CP_WEATHER_COULD_BAD_LAT_LONG")
               .AddButton("CP_BUTTON_CONTINUE", AppContent.Instance.GlobalLoader.Hide));
            }
            else
            {
                (m_abstractView as ViewHome).HideWeatherWidget();
                
                // Any other failure hides the weather widget and counts weather as reported, so
                // the gates can still open.
                m_bHasWeatherData = true;
                
                if (isfirstLoad)
                {
                    AppContent.Instance.GlobalLoader.Hide();
                    StartUIAnimation();
                }
                else
                {
                    HandleRefreshView();
                }
                CleanupGetCurrentWeatherService();
            }
        }

        private void RemoveGetCurrentWeatherServiceListeners()
        {
            if (m_getWeatherService != null)
            {
                m_getWeatherService.OnSuccess -= HandleGetWeatherServiceOnSuccess;
                m_getWeatherService.OnFailure -= HandleGetWeatherServiceOnFailure;
            }
        }

        private void CleanupGetCurrentWeatherService()
        {
            if (m_getWeatherService != null)
            {
                m_getWeatherService.Dispose();
                m_getWeatherService = null;
            }
        }

        private void HandleAddCategoryOnClick()
        {
            if (!m_bIsEditing)
            {
                AppContent.UIFactory.Create(new CategorySelectViewController(false));
            }
        }

        private void HandleTileCloseBtnOnClick(CatagoryTileHomeCell cell)
        {
            int numTiles = 0;
            
            // Counts the active siblings of the tile, itself included. For example, three active
            // tiles give numTiles 3, so delete is offered and would leave two; with two, the
            // minimum-tiles message is shown instead and the view returns to its normal state.
            for (int i = 0; i < cell.transform.parent.childCount; ++i)
            {
                if (cell.transform.parent.GetChild(i).gameObject.activeSelf)
                {
                    numTiles++;
                }
            }

            bool enableManualDelete = numTiles > 2;
            
            Dictionary<string, string > tileDeleteReplaceParams = new Dictionary<string, string>();
            tileDeleteReplaceParams.Add("CV_CATEGORY_NAME", cell.CategoryName);
            string tileDeleteBodyCopyWithParams = 
                AppContent.LocaleManagerInstance.ReplaceVariables(AppContent.LocaleManagerInstance.GetCopy("CP_DELETE_TILE_POPUP_BODY"),
                                                                       tileDeleteReplaceParams);
            
            if(enableManualDelete)
            {
                AppContent.UIFactory.ShowInfoError(GenericErrorDataVO.Create()
                    .AddHeader("CP_DELETE_TILE_POPUP_HEADER")
                    .AddMessage(tileDeleteBodyCopyWithParams)
                    .AddButton("CP_DELETE_TILE_POPUP_DELETE_BTN", () =>cell.RemoveTile())
                    .AddButton("CP_DELETE_TILE_POPUP_CANCEL_BTN"));
            }
            else
            {
                AppContent.UIFactory.ShowInfoError(GenericErrorDataVO.Create()
                    .AddHeader("CP_DELETE_TILE_POPUP_HEADER")
                    .AddMessage("CP_ERROR_MIN_TILE_HOME")
                    .AddButton("CP_BTN_OK"));
                
                (m_abstractView as ViewHome).ResetToNormalState();
            }

            // A generic blocker is shown after either popup.
            AppContent.Instance.UIManager.Show<BlockerGeneric>("BlockerGeneric.prefab");
        }

        private void HandleTilesEdit()
        {
            m_bIsEditing = true;
            (m_abstractView as ViewHome).EnterEditState();
        }

        private void HandleTilesFinishedEdit(List<string> tileIds)
        {
            // The view is reset and editing is cleared right away, without waiting for the save.
            // Success refreshes the category cache; failure shows a fatal error whose button
            // restarts the app.
            m_setCategoryTileService = new SetCategoryTilesService(tileIds);
            m_setCategoryTileService.OnSuccess += HandleTilesFinishedEditOnSuccess;
            m_setCategoryTileService.OnFailure += HandleTilesFinishedEditOnFailure;
            CallService(m_setCategoryTileService, true, false);

            (m_abstractView as ViewHome).ResetToNormalState();
            m_bIsEditing = false;
        }

        private void HandleTilesFinishedEditOnSuccess(object sender, RESTServiceEventArgs e)
        {
            RemoveSetCategoryTilesServiceListeners();

            AppContent.Instance.GlobalLoader.Hide();
            AppContent.Instance.MemCacheManager.RefreshCategories(null);

            CleanupSetCategoryTilesService();
        }

        private void HandleTilesFinishedEditOnFailure(object sender, RESTServiceEventArgs e)
        {
            RemoveSetCategoryTilesServiceListeners();

            AppContent.Instance.GlobalLoader.Hide();
            // The error details carry the service's URL, read before the service is disposed
            // below.
            AppContent.UIFactory.ShowFatalError(GenericErrorDataVO.Create()
                .AddHeader("CP_HOME_SET_CATEGORIES_ERROR_HEADER")
                .AddMessage("CP_HOME_SET_CATEGORIES_ERROR_BODY")
                .AddButton("CP_BTN_RESTART", AppContent.Instance.RestartApplication)
                .AddErrorDetails("Failed to set tiles.")
                .AddErrorURL(m_setCategoryTileService.URL));

            CleanupSetCategoryTilesService();
        }

        private void RemoveSetCategoryTilesServiceListeners()
        {
            if (m_setCategoryTileService != null)
            {
                m_setCategoryTileService.OnSuccess -= HandleTilesFinishedEditOnSuccess;
                m_setCategoryTileService.OnFailure -= HandleTilesFinishedEditOnFailure;
            }
        }

        private void CleanupSetCategoryTilesService()
        {
            if (m_setCategoryTileService != null)
            {
                m_setCategoryTileService.Dispose();
                m_setCategoryTileService = null;
            }
        }

        public void RefreshView()
        {
            // m_bHasLoadedHidden is left as is, because a refresh is gated by HandleRefreshView,
            // which reads only the weather and trending flags.
            m_bHasWeatherData = false;
            m_bHasTrendingNowData = false;
            m_bHasFeatureTileData = false;
            
            GetContent(false);
        }

        protected override void CleanupController()
        {
            // Recommendations are cleared and the delayed ShowTutorial call is cancelled, so the
            // tutorial chain does not resume after teardown.
            AppContent.Instance.OutbrainSDK.ClearRecommendations();

            UpdateUtil.CancelCall(callLaterId);

            TutorialSequencer.HeadlineCategoryChanged -= HandleHeadlineCategoryChanged;

            RemoveOutbrainEventListeners();

            if (m_searchModalController != null)
            {
                m_searchModalController.OnSearchModalClosed -= OnSearchModalClosed;
                m_searchModalController = null;
            }

            m_cachedStoryPreviewItemsDataVOs = null;
            
            AppContent.Instance.GlobalLoader.OnLoaderHidden -= HandleOnLoaderHidden;


            if (m_DailyBonusPromptController != null)
            {
                m_DailyBonusPromptController.OnComplete -= HandleOnDailyBonusComplete;
                m_DailyBonusPromptController = null;
            }
            
            TutorialController.OnComplete -= IntroTutorialControllerOnComplete;
            if(m_IntroTutorialController != null)
            {
                m_IntroTutorialController = null;
            }

            // Listeners come off before each service is disposed and nulled, so a response after
            // teardown reaches no handler on this controller.
            RemoveGetCurrentWeatherServiceListeners();
            RemoveGetTrendingNowTileServiceListeners();
            RemoveSetCategoryTilesServiceListeners();
            RemoveGetFeatureTileServiceListeners();
            RemoveDRAVAVANRewardsListeners();
            RemovePopularSearchServerListeners();

            DisposePopularSearchServerListeners();
            
            CleanupGetCurrentWeatherService();
            CleanupGetTrendingNowTilesService();
            CleanupSetCategoryTilesService();
            CleanupGetFeatureTilesService();
            CleanupDRAVAVANRewardsService();
            
            // The base cleanup runs last, after this controller's own state is released.
            base.CleanupController();
        }
    }
}
