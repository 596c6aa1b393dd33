/*
 * Shows one article in a scrollable view and wires up the reward, ad, guided-search, gallery and
 * add-category features around it. Once the view prefab finishes loading, a content service is
 * called with the article and category ids. On success, each returned content node becomes a
 * panel, selected by the node's type string, followed by a closing "next article" panel. Each
 * service, modal and SDK event subscription is held in a field so its handler can detach and
 * dispose it. CleanupController repeats those steps for anything still pending and saves the
 * reading size only when the user changed it.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Net;
using DRAVAVAN.Frontpage.UI;
using DRAVAVAN.Frontpage.Controllers.Modals;
using DRAVAVAN.Frontpage.Util;
using DRAVAVAN.Frontpage.UI.HUD;

namespace DRAVAVAN.Frontpage.Controllers.Views
{
	public class ArticleViewController : AbstractViewController
	{
		/// <summary>
		/// Bounds from app config that map the 0..1 reading-size value onto a real font size; see
		/// DeNormalizeScaleValue.
		/// </summary>
		private readonly float						m_fMinArticleFontSize;
		private readonly float 						m_fMaxArticleFontSize;
		private readonly string 					m_strCategoryName;
		private readonly int 						m_nArticleId;
		private readonly int 						m_nCategoryId;
		/// <summary>
		/// Index of this article in m_cachedStoryPreviewItemsDataVOs, or -1 when none was given.
		/// HandleNextArticleBtnOnClick uses it to pick the next article.
		/// </summary>
		private readonly int 						m_articlePosition;

		private bool								m_ShouldForceStories;
		private bool								m_bShowTrendingNowArticles;

		private string 								m_strArticleHeadline;
		private string 								storyURL;
		private List<ContentGalleryDataVO> 			m_lstGalleryImageContent;
		/// <summary>
		/// Preview list handed on unchanged to each next-article controller so every article in the
		/// chain steps through the same list; cleared in CleanupController.
		/// </summary>
		private List<StoryPreviewItemsDataVO>       m_cachedStoryPreviewItemsDataVOs;

		private SetCategoriesService 				m_setCategoryService;
		private ArticleGalleryModalController		m_articleGalleryModalController;
		private SearchWebViewController				m_SearchWebViewController;
		private ContentDataVO 						guidedSearchDataVO;

		/// <summary>
		/// Set by every slider update and reset after the initial size is applied in SetupContent,
		/// so only a real user change triggers the save in CleanupController.
		/// </summary>
		private bool 								hasPreferedReadSizeChanged;
		private string								guidedSearchURL;
		private GetContentService					getContentService;
		private Outbrain.OutbrainRecommendation      outbrianRecommendation;

		/// <summary>
		/// Construct a new ArticleViewController
		/// </summary>
		/// <param name="_shouldForceStories"> Boolean of if there is news articles or not</param>
		/// <param name="categoryName"> Category name</param>
		/// <param name="articleId"> ID of the local news article</param>
		/// <param name="categoryId"> ID of the category</param>
		/// <param name="showTrendingNowArticles"> Should show the trending now modal or not</param>	
		public ArticleViewController(bool _shouldForceStories, string categoryName, int articleId, int categoryId = -1, bool showTrendingNowArticles = false, List<StoryPreviewItemsDataVO> cachedStoryPreviewItemsDataVOs = null, int articlePositon = -1)
		{
			canReturn = false;
			storyURL = string.Empty;

			m_ShouldForceStories = _shouldForceStories;
			m_fMinArticleFontSize = AppContent.Instance.AppData.Config.MinArticleFontSize;
			m_fMaxArticleFontSize = AppContent.Instance.AppData.Config.MaxArticleFontSize;
			m_bShowTrendingNowArticles = showTrendingNowArticles;
			m_articlePosition = articlePositon;

			m_strCategoryName 	= categoryName;
			m_cachedStoryPreviewItemsDataVOs = cachedStoryPreviewItemsDataVOs;
			m_nArticleId		= articleId;
			m_nCategoryId 		= categoryId;

			// CategoryName reads m_strCategoryName, so this event must stay after that field is
			// assigned above, or the category is tracked as null.
			Dictionary<string, string> trackingData = new Dictionary<string, string>();
			trackingData.Add("Category", CategoryName);
			AppContent.Instance.TrackingManager.TrackEvent("ARTICLE_VIEW", trackingData);
		}

		/// <summary>
		/// The HeaderCopy to appear in the navigation bar
		/// </summary>
		/// <value>HeaderCopy</value>
		public string HeaderCopy
		{
			get
			{
				return m_strCategoryName;
			}
		}
		public string CategoryName
		{
			get
			{
				return m_strCategoryName;
			}
		}

		/// <summary>
		/// Prepare the UI to show this instance
		/// </summary>
		public override void Show()
		{
			// Loads the article prefab along with the named asset libraries; HandleViewOnComplete
			// runs when the load finishes.
			base.Show("ViewArticle.prefab", null, "LibraryAudio", "LibraryCommonUIAssets", "LibraryArticleContentUIAssets", "LibraryOutbrainUIAssets", "LibraryCommon2UIAssets");
		}

		/// <summary>
		/// Handles the view sucessfully loaded event
		/// </summary>
		/// <param name="sender">object</param>
		/// <param name="e">UILoaderEventArgs</param>
		protected override void HandleViewOnComplete(object sender, Altetia.Events.UILoaderEventArgs<AbstractView> e)
		{
			base.HandleViewOnComplete(sender, e);

			if (m_bShowTrendingNowArticles)
			{
				HUDBottom.DispatchHUDTrendingNowSelected();
			}
			
			// The content request starts only after the view exists, because its success handler
			// adds panels straight to m_abstractView.
			getContentService	= new GetContentService(m_nArticleId, m_nCategoryId);
			AddGetContentServiceListeners();
			getContentService.CallService(false);

			AppContent.Instance.GlobalLoader.Hide();

			((MonetizedContentView)m_abstractView).SetTrackingClaimRewardID("Article_" + m_strCategoryName);
		}

		protected override void ClaimedReward()
		{
			base.ClaimedReward();
			((MonetizedContentView)m_abstractView).HideRewards();
		}

		protected override void PerformGuidedSearch(string searchTerm)
		{
			AppContent.Instance.UserUtil.ShowUserGate(()=>
			{
				PerformGuidedSearchActual(searchTerm);
			}, 1, true, "CP_SHOULD_REGISTER_HEADER", "CP_SHOULD_REGISTER_BODY", 0, null, null);
		}

		private void PerformGuidedSearchActual(string searchTerm)
		{
			// The URL is built from the template captured in SetupContent's guided-search case.
			string searchURL = GenerateGuidedSearchURL(searchTerm);
			FPLogger.Log("guidedSearchURL: " + searchURL, "#0080ff");

			m_SearchWebViewController = new SearchWebViewController(WebViewDataVO.Create().AddURL(searchURL));
			m_SearchWebViewController.OnClosed += HandleSearchWebViewOnClose;
			AppContent.UIFactory.Create(m_SearchWebViewController);
		}

		private void HandleSearchWebViewOnClose(object sender, EventArgs e)
		{
			if (m_SearchWebViewController != null)
			{
				m_SearchWebViewController.OnClosed -= HandleSearchWebViewOnClose;
				AppContent.UIFactory.Clear(m_SearchWebViewController);
				m_SearchWebViewController = null;
			}

			if (AppContent.Instance.UserUtil != null)
			{
				AppContent.Instance.UserUtil.RefreshUserTokens();
				AppContent.Instance.UserUtil.RefreshDailyChecklist(false);
			}

			// For a user type of 0, the method returns here, so no claim is cached and the reward
			// panels stay visible.
			if (AppContent.Instance.UserData.UserType == 0)
			{
				return;
			}

			if (guidedSearchDataVO != null)
			{
				AppContent.Instance.CachedServerData.CacheClaimReward(guidedSearchDataVO.RewardZoneId, guidedSearchDataVO.RewardZoneType);
			}

			((MonetizedContentView)m_abstractView).HideRewards();
		}

		private string GenerateGuidedSearchURL(string searchTerm)
		{
			// Prefixes the environment base to the stored template and fills each placeholder by
			// plain text replacement; a placeholder absent from the template is left as it was.
			string searchURL = AppContent.Instance.Environment + guidedSearchURL;
			searchURL = searchURL.Replace("{uid}", AppContent.Instance.UserData.UID);
			searchURL = searchURL.Replace("{q}", searchTerm);
			searchURL = searchURL.Replace("{categoryId}", m_nCategoryId.ToString());
			searchURL = searchURL.Replace("{appinfo}", AppContent.Instance.AppStatsHex);
			return searchURL;
		}

		/// <summary>
		/// Register the back button on button listener
		/// </summary>
		public void RegisterBackBtnOnClicked()
		{
			// Listeners are removed before navigating back so the outgoing view raises no further
			// callbacks into this controller.
			m_abstractView.RemoveListeners();
			AppContent.UIFactory.GoBack();
		}

		private void HandleGetContentOnSuccess(object sender, Altetia.NetworkREST.RESTServiceEventArgs e)
		{
			RemoveGetContentServiceListeners();
			// storyURL must be set before SetupContent, because the advertisement case passes it
			// to FetchRecommendations. The service is disposed only after SetupContent has read
			// its ContentNodes.
			storyURL = getContentService.StoryUiUrl;

			SetupContent(getContentService.ContentNodes);
			CleanUpGetContentService();
		}

		private void SetupContent(List<ContentDataVO> contentNodes)
		{
			((ViewArticle)m_abstractView).AddTextResizePanel(AppContent.Instance.RemoteUserDataVO.PreferredReadingSize, HandleSliderUpdate);

			// Panels are added in node order, so the server's ordering is the on-screen layout.
			// Node types that match no case, and the next_content and prev_content cases, add
			// nothing.
			foreach(ContentDataVO contentDataVO in contentNodes)
			{
				switch(contentDataVO.Type)
				{
				case "header":
					m_strArticleHeadline = contentDataVO.Text;
					((ViewArticle)m_abstractView).AddHeaderPanel(contentDataVO.Text, AppContent.Instance.ConvertUnixTimeToString((int)contentDataVO.Timestamp));
					break;
				case "article":
					// Ad tokens sitting on their own line are removed, then each remaining line
					// becomes its own panel. For example, "A\n{DRAVAVAN-AD-TOKEN}\nB" becomes
					// "A\nB", giving two panels. Empty lines such as the middle of "A\n\nB" are
					// skipped.
					string[] articles = SanitizeArticleText(contentDataVO.Text).Split('\n');
					for (int i = 0; i < articles.Length; i++)
					{
						if (string.IsNullOrEmpty(articles[i]))
						{
							continue;
						}
							((ViewArticle)m_abstractView).AddArticlePanel(articles[i]);
					}
					break;
				case "advertisement":
					// Subscriptions are added each time this case runs. Either result handler
					// removes them through RemoveOutbrainEventListeners.
					if (LeanplumVariables.EnableArticleInLineAds)
					{
						((ViewArticle)m_abstractView).AddOutbrainAd();
						AppContent.Instance.OutbrainSDK.OnOutbrainAdAvailable += OnOutbrainAdAvailable;
						AppContent.Instance.OutbrainSDK.OnOutbrainAdNotAvailable += OnOutbrainAdNotAvailable;
						AppContent.Instance.OutbrainSDK.FetchRecommendations(storyURL, AppContent.Instance.AppData.Api.OutbrainWidgetId);
					}

					break;
				case "reward":
					// The reward panel appears when remote flags allow either the rewards panel
					// alone or both panels.
					if (AppContent.Instance.LeanplumManager.ShouldShowRewardsPanel() || AppContent.Instance.LeanplumManager.ShouldShowBothRewardPanels())
					{
						SetRewardData(contentDataVO.RewardZoneId, contentDataVO.RewardZoneType, contentDataVO.CopyKey, contentDataVO.RewardValue, contentDataVO.RewardRedeemed, contentDataVO.RewardUUID);
					}
					break;
				case "next_content":
					break;
				case "video":
					((ViewArticle)m_abstractView).AddVideoPanel(contentDataVO.Text, contentDataVO.VideoUrl);
					break;
				case "gallery":
					m_lstGalleryImageContent = contentDataVO.GalleryContent;
					((ViewArticle)m_abstractView).AddGalleryPanel(contentDataVO.GalleryContent.GetEnumerator(), HandleShowArticleGallery);
					break;
				case "prev_content":
					break;
				case "add_category":
					((ViewArticle)m_abstractView).AddCategoryPanel(AppContent.LocaleManagerInstance.GetCopy("CP_ADD_CATEGORY").Replace("$category", contentDataVO.Text), contentDataVO.Id, contentDataVO.ImageUrl, contentDataVO.Color, HandleAddCategory);
					break;
				case "guided-search":
					// The node is kept even when its reward was already claimed, because
					// HandleSearchWebViewOnClose reads its zone id and type. In that case the
					// break skips the panel and leaves guidedSearchURL unset.
					guidedSearchDataVO = contentDataVO;

					if (AppContent.Instance.CachedServerData.HasClaimedReward(guidedSearchDataVO.RewardZoneId, guidedSearchDataVO.RewardZoneType))
					{
						break;
					}

					if (AppContent.Instance.LeanplumManager.ShouldShowGuidedSearchPanel() || AppContent.Instance.LeanplumManager.ShouldShowBothRewardPanels())
					{
						SetGuidedSearchData(contentDataVO);
						guidedSearchURL = contentDataVO.SearchURL;

						// The separator is added only when the reward panel is also allowed, so it
						// sits between the two offers.
						if (AppContent.Instance.LeanplumManager.ShouldShowRewardsPanel() || AppContent.Instance.LeanplumManager.ShouldShowBothRewardPanels())
						{
							((ViewArticle)m_abstractView).AddGenericOR();
						}
					}
					break;
				}
			}
			((ViewArticle)m_abstractView).AddNextContentPanel(AppContent.LocaleManagerInstance.GetCopy("CP_NEXT_ARTICLE"), HandleNextArticleBtnOnClick);
			// Applies the saved size to the panels just added. That call sets the change flag, so
			// the flag is cleared straight after to avoid a needless save on exit.
			HandleSliderUpdate(AppContent.Instance.RemoteUserDataVO.PreferredReadingSize);
			hasPreferedReadSizeChanged = false;

			m_abstractView.AnimateUIIn();
		}

		protected override void PreClaimRewardHook()
		{
			// The base hook is passed as a callback rather than called directly, so the base claim
			// step is left to the ad utility.
			AdNetworkUtil.PlayRandomAd(LeanplumVariables.AdPerArticleClaim, AppContent.Instance.AppData.Config.AdTypesArticleTap, base.PreClaimRewardHook, CategoryName);
		}

		private void OnOutbrainAdAvailable(object sender, EventArgs e)
		{
			Dictionary<string, string> trackingData = new Dictionary<string, string>();
			trackingData.Add("Source", "Article");
			AppContent.Instance.TrackingManager.TrackEvent("OUTBRAIN_PROMOTED_DISPLAYED", trackingData);

			// Listeners are dropped before reading the recommendation so a later availability
			// event from the shared SDK does not refresh this view again.
			RemoveOutbrainEventListeners();
			outbrianRecommendation = AppContent.Instance.OutbrainSDK.GetRecommendation();
			((ViewArticle)m_abstractView).RefreshOutbrainAd(outbrianRecommendation);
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

		public void TrackInlineAdShown()
		{
			AppContent.Instance.OutbrainSDK.TrackAdShow(storyURL, AppContent.Instance.AppData.Api.OutbrainWidgetId);
		}

		private void HandleAddCategory(int categoryId)
		{
			m_setCategoryService				= new SetCategoriesService(categoryId);
			m_setCategoryService.OnSuccess		+= HandleSetCategoryOnSuccess;
			m_setCategoryService.OnFailure 		+= HandleSetCategoryOnFailure;
			CallService(m_setCategoryService, true, false);
		}

		private void HandleSetCategoryOnFailure(object sender, Altetia.NetworkREST.RESTServiceEventArgs e)
		{
			AppContent.Instance.GlobalLoader.Hide();
			RemoveSetCategoryServiceListeners();
			ClearnupSetCategoryService();
		}

		private void HandleSetCategoryOnSuccess(object sender, Altetia.NetworkREST.RESTServiceEventArgs e)
		{
			AppContent.Instance.GlobalLoader.Hide();
			RemoveSetCategoryServiceListeners();
			((ViewArticle)m_abstractView).RemoveCategoryPanel();
			ClearnupSetCategoryService();
		}

		private void RemoveSetCategoryServiceListeners()
		{
			if (m_setCategoryService != null)
			{
				m_setCategoryService.OnSuccess		-= HandleSetCategoryOnSuccess;
				m_setCategoryService.OnFailure 		-= HandleSetCategoryOnFailure;
			}
		}

		private void ClearnupSetCategoryService()
		{
			if (m_setCategoryService != null)
			{
				m_setCategoryService.Dispose();
				m_setCategoryService = null;
			}
		}	

		private string SanitizeArticleText(string text)
		{
			StringBuilder sb = new StringBuilder(text);
			
			// Only tokens with a newline on both sides are replaced, and each is replaced by a
			// single newline; a token inside a line is left in the text.
			sb.Replace("\n{DRAVAVAN-AD-TOKEN}\n", "\n");

			return sb.ToString();
		}

		protected void SetRewardData(string zoneId, int zoneType, string copyKey, int rewardValue, bool redeemed, string rewardUUID)
		{
			((MonetizedContentView)m_abstractView).AddClaimRewardPanel();

			RewardDataVO rewardDataVO 	= new RewardDataVO();
			rewardDataVO.CopyKey 		= copyKey;
			rewardDataVO.ZoneId 		= zoneId;
			rewardDataVO.ZoneType 		= zoneType;
			rewardDataVO.Redeemed 		= redeemed;
			rewardDataVO.RewardValue	= rewardValue;
			rewardDataVO.UUID			= rewardUUID;
			
			// Fills the data object from the node fields and forwards it to the single-argument
			// overload after the claim panel has been added.
			SetRewardData(rewardDataVO);
		}

		private void HandleGetContentOnFailure(object sender, Altetia.NetworkREST.RESTServiceEventArgs e)
		{
			AppContent.Instance.GlobalLoader.Hide();
			RemoveGetContentServiceListeners();
			AppContent.UIFactory.ShowInfoError(GenericErrorDataVO.Create()
			                                   .AddHeader("CP_OOPS", true)
			                                   .AddMessage("CP_STORY_NOT_AVAILABLE", true)
			                                   .AddButton("CP_BTN_OK", () =>
			                                              {
				// The only way out of the error dialog creates a fresh home view instead of
				// returning to the previous one.
				AppContent.UIFactory.Create(new HomeViewController(false));
			}, true));
			CleanUpGetContentService();
		}

		private float NormalizeScaleValue(float value)
		{
			return (value - m_fMinArticleFontSize) /(m_fMaxArticleFontSize - m_fMinArticleFontSize);
		}

		private float DeNormalizeScaleValue(float value)
		{
			// Maps a 0..1 slider value to a font size. For example, with min 12 and max 24, the
			// value 0.5 gives 0.5 * 12 + 12 = 18.
			return value * (m_fMaxArticleFontSize - m_fMinArticleFontSize) + m_fMinArticleFontSize;
		}

		private void HandleSliderUpdate(float newValue)
		{
			// The stored preference is the normalized slider value, not the font size. Only
			// ResizeText receives the denormalized size.
			hasPreferedReadSizeChanged = true;

			AppContent.Instance.RemoteUserDataVO.PreferredReadingSize = newValue;

			((ViewArticle)m_abstractView).ResizeText(DeNormalizeScaleValue(newValue));
		}

		private void HandleShowArticleGallery()
		{
			// When the first gallery entry is a default image, the tap is ignored and no modal
			// opens.
			if (m_lstGalleryImageContent.Count > 0 && m_lstGalleryImageContent[0].IsDefaultImage)
			{
				return;
			}

			m_articleGalleryModalController = new ArticleGalleryModalController(m_strCategoryName, m_strArticleHeadline, m_lstGalleryImageContent);
			m_articleGalleryModalController.OnClosed += HandleArticleGalleryModalControllerOnClosed;
			AppContent.UIFactory.Create(m_articleGalleryModalController);
		}

		private void HandleArticleGalleryModalControllerOnClosed(object sender)
		{
			CleanupArticleGalleryModalController();
		}

		private void CleanupArticleGalleryModalController()
		{
			if (m_articleGalleryModalController != null)
			{
				m_articleGalleryModalController.OnClosed -= HandleArticleGalleryModalControllerOnClosed;
				AppContent.UIFactory.Clear(m_articleGalleryModalController);
				m_articleGalleryModalController = null;
			}
		}

		public void HandleNextArticleBtnOnClick()
		{
			if (m_cachedStoryPreviewItemsDataVOs == null || m_cachedStoryPreviewItemsDataVOs.Count == 0)
			{
				return;
			}

			// Wraps to the start of the list. With three items, position 2 gives (2 + 1) % 3 = 0,
			// and the default position -1 gives index 0.
			int nextArticlePosition = (m_articlePosition + 1) % m_cachedStoryPreviewItemsDataVOs.Count;
			AppContent.UIFactory.Create(new ArticleViewController(m_ShouldForceStories, m_strCategoryName, m_cachedStoryPreviewItemsDataVOs[nextArticlePosition].Id, m_cachedStoryPreviewItemsDataVOs[nextArticlePosition].CategoryId, m_bShowTrendingNowArticles, m_cachedStoryPreviewItemsDataVOs, nextArticlePosition));
		}

		private void CleanUpGetContentService()
		{
			if (getContentService != null)
			{
				getContentService.Dispose();
				getContentService = null;
			}
		}

		private void RemoveGetContentServiceListeners()
		{
			if (getContentService != null)
			{
				getContentService.OnSuccess		-= HandleGetContentOnSuccess;
				getContentService.OnFailure 	-= HandleGetContentOnFailure;
			}
		}

		private void AddGetContentServiceListeners()
		{
			if (getContentService != null)
			{
				getContentService.OnSuccess		+= HandleGetContentOnSuccess;
				getContentService.OnFailure 	+= HandleGetContentOnFailure;
			}
		}

		protected override void CleanupController()
		{
			//Clear all the outbrain stuff
			AppContent.Instance.OutbrainSDK.ClearRecommendations();
			// Clears the recommendation and detaches both SDK handlers, so a fetch still pending
			// at teardown no longer reaches this controller.
			RemoveOutbrainEventListeners();
			outbrianRecommendation = null;

			if (m_bShowTrendingNowArticles)
			{
				HUDBottom.DispatchHUDTrendingNowClosed();
				HUDBottom.DispatchResetMenu();
			}

			// Saves locally and pushes the new reading size to the server only when the user moved
			// the slider during this view.
			if (hasPreferedReadSizeChanged) 
			{
				AppContent.SaveUserData();

				SetRemoteUserSettingsService service = new SetRemoteUserSettingsService();
				service.Call();
			}

			// Each cleanup pair detaches handlers before disposing, and each step checks its field
			// for null, so these run safely after the success and failure handlers have already
			// cleared them.
			RemoveGetContentServiceListeners();
			CleanUpGetContentService();

			RemoveSetCategoryServiceListeners();
			ClearnupSetCategoryService();

			CleanupArticleGalleryModalController();

			m_cachedStoryPreviewItemsDataVOs = null;

			base.CleanupController();
		}
	}
}
