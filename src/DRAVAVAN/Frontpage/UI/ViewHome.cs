/*
 * Builds the home screen out of five panels made from prefabs, and feeds them content that the
 * controller passes in through the Add, Refresh and Init methods. All five panels are attached to
 * the shared content transform, and most content calls also pass along the shared scroll rect and
 * pull-to-refresh behaviour. Button and per-frame listeners are attached in PlayInComplete and
 * removed in RemoveListeners, which DisposeSelf also calls. AnimateUIIn plays the panels in one
 * after another. When that finishes, AnimateUIComplete either tells the controller or, if
 * ShouldAnimateToSearch was called first, zooms the whole view toward the search cell and then
 * hands off to the controller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Altetia.UGUI.Controls;
using Altetia.Util;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Controllers.Views;
using DRAVAVAN.Frontpage.UI.Controls;
using DRAVAVAN.Frontpage.UI.Panels;
using DRAVAVAN.Frontpage.UI.Panels.Home;
using DRAVAVAN.Frontpage.UI.Cells.Home;
using DRAVAVAN.Frontpage.Data.Content;

namespace DRAVAVAN.Frontpage.UI
{
	public class ViewHome : AbstractView
	{		
		#region Serialized Fields

		/// <summary>
		/// Every panel is attached to this transform through SetContentPanel, so they all scroll
		/// together inside m_scrollRect.
		/// </summary>
		[SerializeField, Header("Transforms:")] private Transform m_contentPanel;

		[SerializeField, Header("ScrollRects:")] private ScrollRect m_scrollRect;
		
		[SerializeField, Header("FPButtons:")] private FPButton m_btnTileEditComplete;
		[SerializeField] private FPButton breakingHeadlinesCloseBtn;
		[SerializeField] private FPButton breakingHeadlinesReadMoreBtn;

		#endregion

		[SerializeField] GameObject breakingHeadlinesGO;
		[SerializeField] TMPro.TextMeshProUGUI breakingHeadlinesHeaderLbl;
		[SerializeField] TMPro.TextMeshProUGUI breakingHeadlinesBodyLbl;
		[SerializeField] TMPro.TextMeshProUGUI breakingHeadlinesReadMoreBtnLbl;

		#region Member Fields

		HomeViewController m_controller;
		TrendingNowPanel m_trendingNowPanel;
		FeaturesPanel m_currentFeaturesPanel;
		SearchPanel m_searchPanel;
		WeatherPanel m_weatherPanel;
		CatagoryTilePanel m_categoryTilePanel;

		/// <summary>
		/// Set only by ShouldAnimateToSearch and read once by AnimateUIComplete, which clears it
		/// again, so a request applies to a single animate-in.
		/// </summary>
		bool shouldAnimateToSearch;
		/// <summary>
		/// Cell of the first active feature tile, picked by AddFeatureTiles; HandleAnimateToSearch
		/// plays its shimmer.
		/// </summary>
		FeaturesCell searchCell;
		/// <summary>
		/// Added at runtime in InitData; the zoom-to-search fades its alpha to 0 and
		/// SearchRedirectComplete puts it back to 1.
		/// </summary>
		CanvasGroup rootCanvasGroup;
		RectTransform rootRectTransform;

		#endregion

		/// <summary>
		/// The data argument is expected to be the HomeViewController; if it is something else,
		/// m_controller stays null and later controller calls would fail.
		/// </summary>
		public override void InitData (object _data)
		{
			base.InitData (_data);

			m_controller = _data as HomeViewController;

			rootCanvasGroup = gameObject.AddComponent<CanvasGroup> ();
			rootRectTransform = transform.GetComponent<RectTransform> ();

			m_trendingNowPanel = Panel.Create ("HomePanelTrendingNow.prefab") as TrendingNowPanel;
			m_currentFeaturesPanel = Panel.Create ("HomePanelFeatures.prefab") as FeaturesPanel;
			m_searchPanel = Panel.Create ("HomePanelSearch.prefab") as SearchPanel;
			m_weatherPanel = Panel.Create ("HomePanelWeather.prefab") as WeatherPanel;
			m_categoryTilePanel = Panel.Create ("HomePanelCatagoryTile.prefab") as CatagoryTilePanel;

			// Only the trending panel receives the scroll rect and pull-to-refresh behaviour at
			// creation; the other panels get them per item in the Add methods.
			m_trendingNowPanel.Init (m_scrollRect, pullToRefreshBehaviour);
			m_trendingNowPanel.SetContentPanel (m_contentPanel);

			m_currentFeaturesPanel.SetContentPanel (m_contentPanel);
			m_searchPanel.SetContentPanel (m_contentPanel);
			m_weatherPanel.SetContentPanel (m_contentPanel);
			m_categoryTilePanel.SetContentPanel (m_contentPanel);

			// Stays hidden until AddSearchTerms activates it.
			m_searchPanel.gameObject.SetActive (false);

			// Needs to always be inactive to start
			m_currentFeaturesPanel.gameObject.SetActive (false);
			shouldAnimateToSearch = false;
		}

		public override void PlayIn ()
		{
			base.PlayIn ();
		}

		public override void PlayInComplete ()
		{
			base.PlayInComplete ();

			// Subscribing here rather than in InitData means the buttons and the per-frame check
			// do nothing while the view is still playing in.
			UpdateUtil.OnUpdate += HandleOnUpdate;

			breakingHeadlinesCloseBtn.OnClick += BreakingHeadlinesCloseBtn_OnClick;
			breakingHeadlinesReadMoreBtn.OnClick += BreakingHeadlinesReadMoreBtn_OnClick;
			m_btnTileEditComplete.OnClick += HandleTileEditOnClick;
		}

		private void BreakingHeadlinesReadMoreBtn_OnClick (object sender, UGUIInteractionEventArgs e)
		{
			Debug.LogError ("click");
		}

		private void BreakingHeadlinesCloseBtn_OnClick (object sender, UGUIInteractionEventArgs e)
		{
			breakingHeadlinesGO.SetActive (false);
		}

		/// <summary>
		/// Runs every frame and uses m_scrollRect.vertical as a latch, so each branch fires only
		/// once per switch between editing and not editing.
		/// </summary>
		void HandleOnUpdate (object sender, Altetia.Events.UpdateEventArgs e)
		{
			if (m_categoryTilePanel.IsEditingState && m_scrollRect.vertical) {
				m_scrollRect.vertical = false;
				// Captures the current position so the tween starts from where the user is.
				// Example: a starting value of 0.7 eases to 0 over 0.5 seconds, and 0 is the
				// bottom of a Unity ScrollRect.
				float currentPosition = m_scrollRect.verticalNormalizedPosition;
				m_scrollRect.DOKill ();
				// The tween drives the local copy, and OnUpdate writes it back to the scroll rect,
				// stopping once the view has been disposed.
				DOTween.To (() => {
					return currentPosition;
				}, (float value) => {
					currentPosition = value;
				}, 0, 0.5f).OnUpdate(() => {
					if(IsDisposed) return;
					m_scrollRect.verticalNormalizedPosition = currentPosition;
				});
			} else if (!m_categoryTilePanel.IsEditingState && !m_scrollRect.vertical) {
				m_scrollRect.vertical = true;
			}
		}

		public void AddTrendingNowTiles (IEnumerator<StoryPreviewItemsDataVO> tileIterator, Action<int, int, int> handleTrendingNowTileOnClick)
		{
			m_trendingNowPanel.AddTrendingNowTiles (tileIterator, handleTrendingNowTileOnClick, m_scrollRect, pullToRefreshBehaviour);
		}

		public void RefreshTrendingNowTiles (IEnumerator<StoryPreviewItemsDataVO> tileIterator, Action<int, int, int> handleTrendingNowTileOnClick)
		{
			m_trendingNowPanel.RefreshTrendingNowTiles (tileIterator, handleTrendingNowTileOnClick, m_scrollRect, pullToRefreshBehaviour);
		}

		public void AddOutbrainContentToTrendingNow(Outbrain.OutbrainRecommendation rec)
		{
			m_trendingNowPanel.AddOutbrainAd (rec, m_scrollRect, pullToRefreshBehaviour);
		}

		public void InitWeatherPanel (Action handleWeatherCellBtnOnClick)
		{
			m_weatherPanel.Init (handleWeatherCellBtnOnClick, m_scrollRect, pullToRefreshBehaviour);
		}

		/// <summary>
		/// Shows the features panel and adds one cell per active tile, in iterator order. Inactive
		/// tiles are skipped before the search-bar flag is used, so the search bar is the first
		/// active tile. Example: with [inactive, A, B], A becomes the search bar and searchCell. If
		/// no tile is active, searchCell keeps its previous value.
		/// </summary>
		public void AddFeatureTiles (IEnumerator<FeatureTileVO> tileIterator, Action<string> btnOnClickHandler)
		{
			bool isSearchBar = true;
			FeaturesCell temp = null;
			m_currentFeaturesPanel.gameObject.SetActive (true);

			while (tileIterator.MoveNext ()) {
				if (!tileIterator.Current.Active) {
					continue;
				}
				temp = m_currentFeaturesPanel.AddFeature (tileIterator.Current.Action, tileIterator.Current.BackgroundImage, tileIterator.Current.DefaultBackgroundImage,
					btnOnClickHandler, isSearchBar, tileIterator.Current.Action == "redeem", m_scrollRect, pullToRefreshBehaviour);
				if (isSearchBar) {
					searchCell = temp;
				}
				isSearchBar = false;
			}
		}

		/// <summary>
		/// Clears the old terms first, so each call replaces the list rather than adding to it.
		/// </summary>
		public void AddSearchTerms (string[] terms)
		{
			m_searchPanel.gameObject.SetActive (true);
			m_searchPanel.ClearSearchTerms ();
			for (int i = 0; i < terms.Length; i++) {
				m_searchPanel.AddSearchTerm (terms [i], m_scrollRect, pullToRefreshBehaviour);
			}
		}

		public void RefreshWeatherPanel (CurrentConditionsDataVO currentConditionsDataVO, List<DailyForecastDataVO> dailyForecastDataVO)
		{
			m_weatherPanel.RefreshWeather (currentConditionsDataVO, dailyForecastDataVO);
		}

		public void AddCatagoryTilePanel (IEnumerator<CategoryDataVO> tileIterator, Action<string, string, int> handleTileClick, Action<CatagoryTileHomeCell> handleTileCloseBtnOnClick, Action handleTilesEdit, Action<List<string>> handleTilesFinishedEdit, Action handleAddCategoryOnClickHandler, Action handleTileEditDoneOnClick)
		{
			// Init runs even when the iterator is null. A null iterator then returns early, which
			// skips both the add-category tile and the second SetContentPanel.
			m_categoryTilePanel.Init (handleTilesEdit, handleTilesFinishedEdit);

			if(tileIterator == null)
				return;

			while (tileIterator.MoveNext ()) {
				m_categoryTilePanel.AddTile (tileIterator.Current.Id, tileIterator.Current.Text, tileIterator.Current.ImgUrl, tileIterator.Current.Action, tileIterator.Current.CategoryId, handleTileClick, m_scrollRect, handleTileCloseBtnOnClick, m_scrollRect, pullToRefreshBehaviour);
			}
			// The add-category tile is added after all the data tiles, so it always comes last.
			m_categoryTilePanel.AddCategoryTile (handleAddCategoryOnClickHandler, handleTileEditDoneOnClick, m_scrollRect, pullToRefreshBehaviour);

			m_categoryTilePanel.SetContentPanel (m_contentPanel);
		}

		public override void AnimateUIIn()
		{
			// When the view cannot animate, or has already animated, completion still runs, so the
			// controller or the pending search zoom is never left waiting.
			if (IsDisposed || m_bHasAnimatedIn || !m_bPlayInComplete)
			{
				AnimateUIComplete();
				return;
			}

			m_bHasAnimatedIn = true;

			// The delays give the stagger: trending at 0s, features and search at 0.2s, weather at
			// 0.4s, and tiles at 0.8s. If weather is hidden, the tiles move up to 0.4s.
			m_trendingNowPanel.AnimateIn (0);
			m_currentFeaturesPanel.AnimateIn (0.2f);
			m_searchPanel.AnimateIn (0.2f);

			// The HUD plays in only while the lobby is unseen; AnimateUIComplete then sets
			// HasSeenLobby, so this happens once.
			if (!AppContent.Instance.HasSeenLobby)
			{
				UpdateUtil.CallLaterSeconds(0.3f, () =>
				{
					HUD.HUDTop.DispatchTopHUDPlayIn();
                    HUD.HUDBottom.DispatchBottomHUDPlayIn();
				});
			}

			if (m_weatherPanel.gameObject.activeSelf) {
				m_weatherPanel.AnimateIn (0.4f);
				// The tile animation is the only one given a completion callback, so
				// AnimateUIComplete waits on the tiles alone.
				m_categoryTilePanel.AnimateTilesIn( 0.8f, AnimateUIComplete);
			} else {
				m_categoryTilePanel.AnimateTilesIn(0.4f, AnimateUIComplete );
			}

		}

        void AnimateUIComplete()
		{
			// Tile animations can end after disposal, so this guard prevents calls into a released
			// view and controller.
			if (IsDisposed) return;

			base.AnimateUIInComplete();

			if(!shouldAnimateToSearch)
			{
				m_controller.AnimateUIComplete ();
			}
			else
			{
				shouldAnimateToSearch = false;
				HandleAnimateToSearch ();
			}

			if(!AppContent.Instance.HasSeenLobby)
				AppContent.Instance.HasSeenLobby = true;
		}

		public void ShouldAnimateToSearch()
		{
			shouldAnimateToSearch = true;
		}

		/// <summary>
		/// Undoes the fade and scale from HandleAnimateToSearch. The pivot it changed is left as it
		/// is.
		/// </summary>
		public void SearchRedirectComplete()
		{
			rootCanvasGroup.alpha = 1;
			rootRectTransform.localScale = Vector3.one;
		}

		void HandleAnimateToSearch()
		{
			// Reduces any orientation to short side over long side, a value of 1 or less. Example:
			// 1080x1920 gives 0.5625 and keeps pivot y at 0.5, while 1536x2048 gives 0.75, which
			// is above 0.6, so pivot y becomes 0.
			float screenWidth = (float)Screen.width;
			float screenHeight = (float)Screen.height;
			float aspectRatio = screenWidth / screenHeight;
			if (aspectRatio > 1) {
				aspectRatio = screenHeight / screenWidth;
			}
			float zoomPointYPos = .5f;
			if (aspectRatio > .6f) {
				zoomPointYPos = 0f;
			}
			// Pivot x of 0 makes the 1.6x scale grow out from the left edge instead of the centre.
			rootRectTransform.pivot = new Vector2 (0, zoomPointYPos);

			// Two shimmers, at 0.5s and 1s, play during the one-second zoom. Each is guarded
			// against disposal because the timers outlive the view.
			UpdateUtil.CallLaterSeconds (.5f, () => {
				if(IsDisposed) return;
				searchCell.PlayShimmerEffect (0);
			});

			UpdateUtil.CallLaterSeconds (1, () => {
				if(IsDisposed) return;
				searchCell.PlayShimmerEffect (0);
			});

			rootRectTransform.DOKill ();
			rootRectTransform.DOScale (new Vector3 (1.6f, 1.6f, 1), 1).OnComplete (() => {
				if(IsDisposed) return;
				rootCanvasGroup.DOKill ();
				rootCanvasGroup.DOFade (0, .5f).SetDelay (.5f);
				// The controller is told as soon as the scale ends; it does not wait for the
				// half-second fade, which starts after a 0.5s delay.
				AnimateToSearchOnComplete ();
			});	
		}

		void AnimateToSearchOnComplete()
		{
			m_controller.AnimateToSearchOnComplete ();
		}

		/// <summary>
		/// The category tile panel is left interactive, since it is the panel being edited.
		/// </summary>
		public void EnterEditState()
		{
			m_trendingNowPanel.DisablePanelInteraction ();
			m_currentFeaturesPanel.DisablePanelInteraction ();
			m_weatherPanel.DisablePanelInteraction ();
		}

		/// <summary>
		/// Returns whatever the category panel's SwitchToNormalState reports.
		/// </summary>
		public bool ResetToNormalState()
		{
			m_trendingNowPanel.EnablePanelInteraction ();
			m_currentFeaturesPanel.EnablePanelInteraction ();
			m_weatherPanel.EnablePanelInteraction ();
			return m_categoryTilePanel.SwitchToNormalState ();
		}

		void HandleTileEditOnClick(object sender, UGUIInteractionEventArgs e)
		{
			m_controller.HandleTileEditDoneOnClick ();
		}

		public void HideWeatherWidget()
		{
			m_weatherPanel.gameObject.SetActive (false);
		}

		public override void RemoveListeners()
		{
			UpdateUtil.OnUpdate -= HandleOnUpdate;

			breakingHeadlinesCloseBtn.OnClick -= BreakingHeadlinesCloseBtn_OnClick;
			breakingHeadlinesReadMoreBtn.OnClick -= BreakingHeadlinesReadMoreBtn_OnClick;
			m_btnTileEditComplete.OnClick -= HandleTileEditOnClick;
		}

		#region AbstractView / AbstractApplicationScreen implementation

		/// <summary>
		/// Runs the base refresh, then asks the controller to reload. The controller's work is
		/// finished through RefreshComplete.
		/// </summary>
		protected override void RefreshView ()
		{
			base.RefreshView();
            m_controller.RefreshView();
		}

        public void RefreshComplete()
        {
            RefreshViewOnComplete();
        }


		/// <summary>
		/// Tweens on the scroll rect, root transform and canvas group are killed before the base
		/// dispose, so none of them write to destroyed objects. The panels are null-checked because
		/// InitData may not have run.
		/// </summary>
		protected override void DisposeSelf ()
		{
			RemoveListeners ();
			m_scrollRect.DOKill ();
			rootRectTransform.DOKill ();
			rootCanvasGroup.DOKill ();
			if(m_trendingNowPanel != null) m_trendingNowPanel.DisablePanelInteraction();
			if(m_currentFeaturesPanel != null) m_currentFeaturesPanel.DisablePanelInteraction();
			if(m_weatherPanel != null) m_weatherPanel.DisablePanelInteraction();
			if(m_categoryTilePanel != null) m_categoryTilePanel.DisablePanelInteraction();

			m_controller = null;
			base.DisposeSelf ();
		}

        #endregion


    }
}
