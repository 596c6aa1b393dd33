/*
 * Runs a category's article-preview screen. When the screen starts, it requests story previews and
 * fills the view with preview cells. It then fetches sponsored recommendations one widget slot at
 * a time, and only after that does it lay out and animate the view. RefreshView runs the same
 * chain again, but refreshes existing cells and ads instead of creating them. The current service,
 * the cached previews, the category URL and the widget index are shared across the chained
 * callbacks. Cleanup clears recommendations, unhooks every listener and disposes the service.
 */
using System;
using System.Collections.Generic;
using Altetia.NetworkREST;
using DRAVAVAN.Frontpage.Controllers.Views;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Events;
using DRAVAVAN.Frontpage.Net;
using DRAVAVAN.Frontpage.UI;
using DRAVAVAN.Frontpage.UI.HUD;
using UnityEngine;
using Altetia.Events;

namespace DRAVAVAN.Frontpage.Controllers.Views
{
		public class ArticleSelectViewController : AbstractViewController
		{
				protected string m_strCategoryName;
				private readonly int m_nCategoryId;
				private readonly bool m_bShowTrendingNowArticles;
				/// <summary>
				/// Passed both to the preview service and to the article screen opened from a
				/// preview.
				/// </summary>
				private bool m_ShouldForceStories;
				/// <summary>
				/// Set only by RefreshView and never reset, so every later load follows the refresh
				/// paths.
				/// </summary>
				private bool refreshStoryData = false;

				/// <summary>
				/// Handed to ArticleViewController with the chosen position; set to null on
				/// cleanup.
				/// </summary>
				private List<StoryPreviewItemsDataVO> m_cachedStoryPreviewItemsDataVOs;
				private GetStoryPreviewService m_getStoryPreviewService;

				/// <summary>
				/// Index into the configured widget id list, also passed as the slot for the view
				/// to fill; reset to 0 after each non-empty story load.
				/// </summary>
				private int outbrainWidgetIndex = 0;
			
				/// <summary>
				/// Copied from the service on success and used as the page URL for recommendation
				/// fetches.
				/// </summary>
				private string categoryUrl;

				/// <summary>
				/// Leaves the category id at 0, the name null and trending off.
				/// </summary>
				public ArticleSelectViewController (bool _shouldForceStories)
				{
						m_ShouldForceStories = _shouldForceStories;
				}

				public ArticleSelectViewController (bool _shouldForceStories, int categoryId, string categoryName, bool showTrendingNowArticles = false)
				{
						m_nCategoryId = categoryId;
						m_strCategoryName = categoryName;
						m_bShowTrendingNowArticles = showTrendingNowArticles;
						m_ShouldForceStories = _shouldForceStories;
				}

				public string HeaderCopy {
						get {
								return m_strCategoryName;
						}
				}

				protected override void HandleViewOnComplete (object sender, UILoaderEventArgs<AbstractView> e)
				{
						base.HandleViewOnComplete (sender, e);

						if (m_bShowTrendingNowArticles) {
								HUDBottom.DispatchHUDTrendingNowSelected ();
						}

						// Hides the loader once the view asset is loaded.
						AppContent.Instance.GlobalLoader.Hide ();
				}

				protected override void HandleOnPlayInStart (object sender, UIEventArgs e)
				{
						// Stories are requested only once the play-in begins.
						GetStories ();
				}

				public void HandleViewContentOnClick (int articleId, int categoryId, int articlePostion)
				{
						// View listeners are removed before the next controller is created, so
						// this view ignores further input.
						m_abstractView.RemoveListeners ();
						AppContent.UIFactory.Create (new ArticleViewController (m_ShouldForceStories, m_strCategoryName, articleId, categoryId, m_bShowTrendingNowArticles, m_cachedStoryPreviewItemsDataVOs, articlePostion));
				}

				public void RegisterBackBtnOnClicked ()
				{
						m_abstractView.RemoveListeners ();
						AppContent.UIFactory.GoBack ();
				}
			
				private void GetStories ()
				{				
						// A new service is built on every call, limited by the configured preview
						// count.
						m_getStoryPreviewService = new GetStoryPreviewService (m_ShouldForceStories, m_nCategoryId, m_bShowTrendingNowArticles, limit: AppContent.Instance.AppData.Config.ArticlePreviewLimit);
						m_getStoryPreviewService.OnSuccess += HandleGetStoriesOnSuccess;
						m_getStoryPreviewService.OnFailure += HandleGetStoriesOnFailure;
					
						// The first load goes through the base CallService with
						// IGNORE_CACHE_RESPONSE; a refresh calls the service directly.
						if (!refreshStoryData) {
								CallService (m_getStoryPreviewService, true, GetStoryPreviewService.IGNORE_CACHE_RESPONSE);
						} else {
								m_getStoryPreviewService.CallService (true);
						}
				}

				private void HandleGetStoriesOnSuccess (object sender, RESTServiceEventArgs e)
				{
						if (!refreshStoryData) {
								AppContent.Instance.GlobalLoader.Hide ();
						}
					
						categoryUrl = m_getStoryPreviewService.CategoryUrl;
					
						// Handlers are detached before the service can be disposed on either
						// branch.
						RemoveGetStoriesServiceListeners ();
				
						// An empty result shows the same dialog as a failure, and OK navigates
						// back.
						if (m_getStoryPreviewService.StoryPreviewItemsDataVOs.Count == 0) {
								CleanupGetStoriesService ();
								AppContent.UIFactory.ShowInfoError (GenericErrorDataVO.Create ().AddHeader ("CP_OOPS").AddMessage ("CP_STORIES_NOT_AVAILABLE").AddButton ("CP_BTN_OK", delegate {
										AppContent.UIFactory.GoBack ();
								}));
						} else {
								m_cachedStoryPreviewItemsDataVOs = m_getStoryPreviewService.StoryPreviewItemsDataVOs;
								if (!refreshStoryData) {
										(m_abstractView as ViewArticleSelect).CreateArticlePreviewCells (m_getStoryPreviewService.StoryPreviewItemsDataVOs.GetEnumerator ());
										// With an ad count of zero, the layout is chosen and
										// animated here; otherwise this waits until the ad chain
										// ends in GetNextOutbrainAd.
										if (LeanplumVariables.ArticlePreviewAds == 0) {
												if (!AppContent.Instance.UserData.DisplayMagazineArticlePreview) {
														(m_abstractView as ViewArticleSelect).ShowLargeArticlePreviewCells ();
												} else {
														(m_abstractView as ViewArticleSelect).ShowSmallArticlePreviewCells ();
												}

												m_abstractView.AnimateUIIn ();
										}
								} else {
										(m_abstractView as ViewArticleSelect).RefreshArticleCells (m_getStoryPreviewService.StoryPreviewItemsDataVOs.GetEnumerator ());
								}

								// Restarts the recommendation chain at the first widget.
								outbrainWidgetIndex = 0;

								GetOutbrainSponsoredContent ();	

								// The service is disposed only after its list has been cached and
								// the cells built.
								CleanupGetStoriesService ();
						}
				}

				void GetOutbrainSponsoredContent ()
				{
						// With no ads configured, the chain never starts.
						if (LeanplumVariables.ArticlePreviewAds == 0) {
								return;
						}

						string widgetId = AppContent.Instance.AppData.Config.OutbrainArticlePreviewWidgetId[outbrainWidgetIndex];

						// Listeners are attached per fetch; each result handler removes them, so
						// only one fetch is listened to at a time.
						AddOutbrainListeners ();
					
						AppContent.Instance.OutbrainSDK.FetchMultipleRecommendations (categoryUrl, widgetId, outbrainWidgetIndex);
				}

				void OnOutbrainAdNotAvailable (object sender, EventArgs e)
				{
						RemoveOutbrainListeners ();

						// A missing ad does not stop the chain; it moves on to the next widget.
						GetNextOutbrainAd ();
				}

				void OnOutbrainAdAvailable (object sender, EventArgs e)
				{
						RemoveOutbrainListeners ();

						Outbrain.OutbrainRecommendation recommendation = AppContent.Instance.OutbrainSDK.GetRecommendation ();

						if (!refreshStoryData) {
								(m_abstractView as ViewArticleSelect).CreateOutbrainContentAds (recommendation, outbrainWidgetIndex);
						} else {
								(m_abstractView as ViewArticleSelect).RefreshOutbrainAds (recommendation, outbrainWidgetIndex);
						}

						GetNextOutbrainAd ();
				}

				void GetNextOutbrainAd ()
				{
						outbrainWidgetIndex++;

						// With an ad count of 3 and 2 widget ids, the limit is 2: index 1 fetches,
						// index 2 stops and shows the layout (large when
						// DisplayMagazineArticlePreview is false, small when true).
						if (outbrainWidgetIndex < Mathf.Min ((int)LeanplumVariables.ArticlePreviewAds, AppContent.Instance.AppData.Config.OutbrainArticlePreviewWidgetId.Count)) {
								GetOutbrainSponsoredContent ();
						} else {
								if (!AppContent.Instance.UserData.DisplayMagazineArticlePreview) {
										(m_abstractView as ViewArticleSelect).ShowLargeArticlePreviewCells ();
								} else {
										(m_abstractView as ViewArticleSelect).ShowSmallArticlePreviewCells ();
								}

								m_abstractView.AnimateUIIn ();
						}
				}

				void AddOutbrainListeners ()
				{
						AppContent.Instance.OutbrainSDK.OnOutbrainAdAvailable += OnOutbrainAdAvailable;
						AppContent.Instance.OutbrainSDK.OnOutbrainAdNotAvailable += OnOutbrainAdNotAvailable;
				}

				void RemoveOutbrainListeners ()
				{
						AppContent.Instance.OutbrainSDK.OnOutbrainAdAvailable            -= OnOutbrainAdAvailable;
						AppContent.Instance.OutbrainSDK.OnOutbrainAdNotAvailable         -= OnOutbrainAdNotAvailable;
				}
			
				/// <summary>
				/// Unhooks, hides the loader and shows the error dialog, whose OK button goes back.
				/// </summary>
				private void HandleGetStoriesOnFailure (object sender, RESTServiceEventArgs e)
				{							
						RemoveGetStoriesServiceListeners ();
						
						AppContent.Instance.GlobalLoader.Hide ();
			
						AppContent.UIFactory.ShowInfoError (GenericErrorDataVO.Create ().AddHeader ("CP_OOPS").AddMessage ("CP_STORIES_NOT_AVAILABLE").AddButton ("CP_BTN_OK", delegate {
								AppContent.UIFactory.GoBack ();
						}));
						
						CleanupGetStoriesService ();
				}
			
				private void RemoveGetStoriesServiceListeners ()
				{
						if (m_getStoryPreviewService != null) {
								m_getStoryPreviewService.OnSuccess -= HandleGetStoriesOnSuccess;
								m_getStoryPreviewService.OnFailure -= HandleGetStoriesOnFailure;	
						}
				}
			
				/// <summary>
				/// Disposes and clears the field, so a second call does nothing.
				/// </summary>
				private void CleanupGetStoriesService ()
				{
						if (m_getStoryPreviewService != null) {
								m_getStoryPreviewService.Dispose ();
								m_getStoryPreviewService = null;
						}				
				}
				
				public override void Show ()
				{
						// Loads the view prefab together with its audio, recommendation and common
						// UI libraries.
						Show ("ViewArticleSelect.prefab", null, "LibraryAudio", "LibraryOutbrainUIAssets", "LibraryCommonUIAssets");
				}
				
				public virtual void RefreshView ()
				{
						// Causes the refresh paths for cells and ads to be used and the loader not
						// to be hidden by the success handler.
						refreshStoryData = true;
						GetStories ();
				}
			
				protected override void CleanupController ()
				{
						// Clears recommendations and removes their listeners before the service
						// teardown, and calls the base cleanup last.
						AppContent.Instance.OutbrainSDK.ClearRecommendations();

						m_cachedStoryPreviewItemsDataVOs = null;
						RemoveOutbrainListeners ();

						if (m_bShowTrendingNowArticles) {
								HUDBottom.DispatchHUDTrendingNowClosed ();
								HUDBottom.DispatchResetMenu ();
						}
						
						RemoveGetStoriesServiceListeners ();
				
						CleanupGetStoriesService ();
			
						base.CleanupController ();
				}
		}
}
