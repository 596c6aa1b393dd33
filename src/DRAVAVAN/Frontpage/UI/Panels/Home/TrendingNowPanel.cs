/*
 * Runs a horizontal carousel of story cells, with a sponsored cell inserted at a configured slot,
 * advancing on a timer and on horizontal swipes. The lists cells, trendingNowCells and
 * cellRectTransforms are kept parallel, so one index names the same cell in each. The shown cell
 * sits at x 0, and the others wait at x 800 or -800. Update only advances once canScroll is set by
 * the add or refresh methods, and currentCellIndex changes only in tween completion callbacks.
 * Init supplies the main scroll rect and the pull-to-refresh target that the drag handlers forward
 * events to.
 */
using System;
using System.Collections.Generic;
using TMPro;
using Outbrain;
using DRAVAVAN.Frontpage.UI.Cells;
using DRAVAVAN.Frontpage.UI.Cells.Home;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DRAVAVAN.Frontpage.UI.Controls;

namespace DRAVAVAN.Frontpage.UI.Panels.Home
{
	public class TrendingNowPanel : Panel, IBeginDragHandler, IEndDragHandler, IDragHandler
	{
		#region Editor fields
		[SerializeField] private Transform m_contentPanel;
		[SerializeField] private GameObject m_goPaginationPanel;
		[SerializeField] private PaginationController pagination;
		[SerializeField] private ScrollRect m_uiMainViewScrollRect;
		[SerializeField] private float autoScrollTime;
		[SerializeField] private TextMeshProUGUI lblTrendingNow;
		#endregion

		#region Public / internal fields
		/// <summary>
		/// Minimum horizontal travel, in pointer pixels from drag start to drag end, for a swipe to
		/// change cell.
		/// </summary>
		private readonly int SWIPE_THRESHOLD = 100;
		/// <summary>
		/// Per-frame pointer delta on one axis that commits the current drag to horizontal or to
		/// vertical.
		/// </summary>
		private readonly float SWIPE_DIRECTION_THRESHOLD = 100f;
		#endregion

		#region Private fields
		private List<RectTransform> cellRectTransforms;
		private List<TexturedCell> cells;

		/// <summary>
		/// Holds the same cells as cells, in the same order; refresh destroys cells through this
		/// list.
		/// </summary>
		private List<TexturedCell> trendingNowCells;

		private int currentCellIndex;
		private float elapsedTime;
		private bool canScroll;
		private Vector2 startDragPosition;
		/// <summary>
		/// Starts false and is set true at the end of each drag, so swiping works from the second
		/// gesture on; OnDrag clears it when a drag turns vertical.
		/// </summary>
		private bool horizontalSwipeEnabled;

		/// <summary>
		/// Number of carousel items; the pagination dots are rebuilt from this count.
		/// </summary>
		private int articleCount;
		
		PullToRefreshBehaviour pullToRefreshBehaviour;
		private Vector2 startDragPos;
		private Vector2 endDragPos;
		
		#endregion

		#region Properties
		#endregion

		#region Constructors

		public override void Awake()
		{
			base.Awake();
			cellRectTransforms = new List<RectTransform>();
			cells = new List<TexturedCell>();
			trendingNowCells = new List<TexturedCell>();

			articleCount = 0;
			m_uiCanvasGroup.alpha = 0.0f;
		}

		#endregion

		#region Public Methods

		public void AnimateIn(float delay)
		{
			if (m_uiCanvasGroup != null)
			{
				if(!AppContent.Instance.HasSeenLobby)
				{
					m_uiCanvasGroup.DOFade(1.0f, 1.0f).SetEase(Ease.OutQuad).SetDelay(delay);
				}
				else
				{
					m_uiCanvasGroup.alpha = 1.0f;
				}
			}
		}
		
		public void Init(ScrollRect mainViewScrollRect, PullToRefreshBehaviour refreshBehaviour)
		{
			if (String.IsNullOrEmpty(AppContent.Instance.RemoteUserDataVO.PreferredHeadlineCategory))
			{
				// An empty preferred category is filled with a localized default before it is used
				// in the heading.
				AppContent.Instance.RemoteUserDataVO.PreferredHeadlineCategory = AppContent.LocaleManagerInstance.GetCopy("CP_DEFAULT_MY_FEED_LBL");
			}
			
			lblTrendingNow.text = AppContent.LocaleManagerInstance.GetCopy("CP_HOME_MY_FEED_LBL") + " " + AppContent.Instance.RemoteUserDataVO.PreferredHeadlineCategory;
			m_uiMainViewScrollRect = mainViewScrollRect;
			currentCellIndex = 0;
			elapsedTime = 0f;
			canScroll = false;
			
			pullToRefreshBehaviour = refreshBehaviour;
		}
		
		public void AddOutbrainAd(OutbrainRecommendation rec, ScrollRect sr, PullToRefreshBehaviour refreshBehaviour)
		{
			OutbrainTrendingNowCell cell = Cell.Create("HomeOutbrainTrendingNow.prefab") as OutbrainTrendingNowCell;
			cell.Init(rec, sr, refreshBehaviour);

			cell.SetContentPanel(m_contentPanel);

			if (articleCount > 0)
			{
				// A cell added after the first is parked at x 800 until a scroll brings it in;
				// only the first cell is enabled here.
				cell.RectTransform.anchoredPosition = new Vector2(800, cell.RectTransform.anchoredPosition.y);
			}
			else
			{
				cell.EnableCell();
			}

			// Clamps the configured slot to 0..cells.Count. With 5 cells, 2 gives index 2, 9 gives
			// 5 (append) and -1 gives 0.
			int index = Math.Max(0, Math.Min(AppContent.Instance.AppData.Config.CarouselSelectSponsoredPlacementOrder, cells.Count));
			cells.Insert(index, cell);
			trendingNowCells.Insert(index, cell);
			cellRectTransforms.Insert(index, cell.RectTransform);

			// When the ad goes in at the front and at least one other cell exists, the ad becomes
			// the shown cell at x 0 and the former first cell moves out to 800.
			if (index == 0 && cells.Count >= 2)
			{
				cells[0].RectTransform.anchoredPosition = new Vector2(0, cell.RectTransform.anchoredPosition.y);
				cells[0].EnableCell();
				if (cells[1] != null)
				{
					cells[1].RectTransform.anchoredPosition = new Vector2(800, cell.RectTransform.anchoredPosition.y);
				}
			}
			
			articleCount++;
			
			// The dots are rebuilt from scratch for the larger count, with the first dot selected.
			pagination.DestroyPaginationDots();
			pagination.CreatePaginationDots(articleCount, 0);

			canScroll = true;
		}

		public void AddTrendingNowTiles(IEnumerator<StoryPreviewItemsDataVO> tileIterator, Action<int, int, int> handleFeatureTileOnClick, ScrollRect sr, PullToRefreshBehaviour refreshBehaviour)
		{
			int storyPosition = 0;
			// Only the count is reset; cells from earlier calls stay in the lists.
			articleCount = 0;

			while (tileIterator.MoveNext())
			{
				if(!tileIterator.Current.DisplayInCarousel)
				{
					continue;
				}

				// CreateNewCell already adds the rect transform, so all three lists grow together
				// here.
				TrendingNowCell cell = CreateNewCell(tileIterator.Current, storyPosition, handleFeatureTileOnClick, sr, refreshBehaviour);
				
				if (articleCount > 0)
				{
					cell.RectTransform.anchoredPosition = new Vector2(800, cell.RectTransform.anchoredPosition.y);
				}
				else
				{
					cell.EnableCell();
				}
				cells.Add(cell);
				trendingNowCells.Add(cell);
				storyPosition++;
				articleCount++;
			}
			
			pagination.CreatePaginationDots(articleCount, 0);

			// Auto-scroll starts only if at least one cell was made.
			canScroll = cellRectTransforms.Count > 0;
		}

		//Used for pull to refresh
		public void RefreshTrendingNowTiles(IEnumerator<StoryPreviewItemsDataVO> tileIterator, Action<int, int, int> handleFeatureTileOnClick, ScrollRect sr, PullToRefreshBehaviour refreshBehaviour)
		{
			canScroll = false;

			lblTrendingNow.text = AppContent.LocaleManagerInstance.GetCopy("CP_HOME_MY_FEED_LBL") + " " + AppContent.Instance.RemoteUserDataVO.PreferredHeadlineCategory;
			for (int i = 0; i < trendingNowCells.Count; i++)
			{
				// Each cell's tweens are killed before the cell is destroyed, so no slide keeps
				// running on a destroyed object.
				cellRectTransforms[i].DOKill();
				GameObject.Destroy(trendingNowCells[i].gameObject);
				trendingNowCells[i] = null;
			}
			trendingNowCells.Clear();
			cells.Clear();
			cellRectTransforms.Clear();

			// The list was just cleared, so this enumerator yields nothing and every tile below
			// goes through CreateNewCell.
			IEnumerator<TexturedCell> newStoryEnumerator = trendingNowCells.GetEnumerator();

			List<TexturedCell> unusedTrendingCells = new List<TexturedCell>();
			int storyPosition = 0;
			articleCount = 0;

			while (tileIterator.MoveNext())
			{
				if(!tileIterator.Current.DisplayInCarousel)
				{
					continue;
				}

				if (newStoryEnumerator.MoveNext())
				{
					(newStoryEnumerator.Current as TrendingNowCell).Init(tileIterator.Current, storyPosition, handleFeatureTileOnClick, sr, refreshBehaviour);
				}
				else
				{
					TrendingNowCell cell = CreateNewCell(tileIterator.Current, storyPosition, handleFeatureTileOnClick, sr, refreshBehaviour);
					if (articleCount > 0)
					{
						cell.RectTransform.anchoredPosition = new Vector2(800, cell.RectTransform.anchoredPosition.y);
					}
					else
					{
						cell.EnableCell();
					}
					
					cells.Add(cell);
					unusedTrendingCells.Add(cell);
				}
				articleCount++;
				storyPosition++;
			}

			pagination.DestroyPaginationDots();

			// The newly made cells are added here in the same order as in cells, which keeps the
			// two lists aligned.
			trendingNowCells.AddRange(unusedTrendingCells);
			for (int i = 0; i < cellRectTransforms.Count; i++)
			{
				// Every cell is put at x -800 at once, and the next call slides cell 0 back to 0.
				cellRectTransforms[i].anchoredPosition = new Vector2(-800, cellRectTransforms[i].anchoredPosition.y);
			}
			currentCellIndex = 0;
			// currentCellIndex stays 0 while cell 0 is showing.
			if (cellRectTransforms.Count > 0)
			{
				AnimateCell(0, 800, () => { });
			}

			pagination.CreatePaginationDots(articleCount, 0);
			// Restarts the auto-scroll timer so the first story stays for autoScrollTime.
			elapsedTime = 0;
			canScroll = cellRectTransforms.Count > 0;
		}

		private TrendingNowCell CreateNewCell(StoryPreviewItemsDataVO storyData, int articlePositon, Action<int, int, int> handleFeatureTileOnClick, ScrollRect sr, PullToRefreshBehaviour refreshBehaviour)
		{
			TrendingNowCell cell = Cell.Create("HomeCellTrendingNow.prefab") as TrendingNowCell;
			cell.Init(storyData, articlePositon, handleFeatureTileOnClick, sr, refreshBehaviour);
			cell.SetContentPanel(m_contentPanel);
			cellRectTransforms.Add(cell.RectTransform);
			return cell;
		}

		#endregion

		#region Update and Scrolling functions
		
		public void Update()
		{
			// Stops once disposed, because DisposeSelf nulls the lists this method reads.
			if (!canScroll || IsDisposed)
			{
				return;
			}

			elapsedTime += Time.deltaTime;
			// With autoScrollTime 5, the frame that takes elapsedTime to 5 or more scrolls, and
			// ScrollForward sets it back to 0; swipes reset the timer too.
			if (elapsedTime >= autoScrollTime)
			{
				ScrollForward();
			}
		}

		private void ScrollForward()
		{
			// Completing, rather than only killing, the running tweens fires their callbacks. That
			// way the previous slide's DisableCell and index change land before the next index is
			// computed.
			CompleteCellTweens();
			// Wraps around: with 4 cells, index 3 goes to 0.
			int nextCellIndex = (currentCellIndex + 1) % cellRectTransforms.Count;
			cells[nextCellIndex].EnableCell();
			// The incoming cell starts at the right so both cells slide 800 left together: the
			// current one out to -800, the next one in to 0.
			cellRectTransforms[nextCellIndex].anchoredPosition = new Vector2(800, cellRectTransforms[nextCellIndex].anchoredPosition.y);
			AnimateCell(currentCellIndex, -800, cells[currentCellIndex].DisableCell);
			AnimateCell(nextCellIndex, -800, IncrementCurrentCellIndex);

			// Animate Pagination
			pagination.Next();

			elapsedTime = 0;
		}

		private void ScrollBackward()
		{
			CompleteCellTweens();
			// Wraps around: from index 0 with 4 cells, the previous index is 3.
			int prevCellIndex = (currentCellIndex - 1) < 0 ? cellRectTransforms.Count - 1 : currentCellIndex - 1;
			cells[prevCellIndex].EnableCell();
			// Mirror of ScrollForward: the incoming cell starts at -800 and both cells slide 800
			// right.
			cellRectTransforms[prevCellIndex].anchoredPosition = new Vector2(-800, cellRectTransforms[prevCellIndex].anchoredPosition.y);
			AnimateCell(currentCellIndex, 800, cells[currentCellIndex].DisableCell);
			AnimateCell(prevCellIndex, 800, DecrementCurrentCellIndex);

			//Animate Dot Pagination
			pagination.Previous();

			elapsedTime = 0;
		}

		private void AnimateCell(int cellIndex, float amount, Action OnComplete)
		{
			// Killing without completing means a replaced tween's OnComplete never runs.
			cellRectTransforms[cellIndex].DOKill();
			// Slides relative to the current x over 0.5 seconds; the callback is skipped once the
			// panel is disposed.
			cellRectTransforms[cellIndex].DOAnchorPosX(cellRectTransforms[cellIndex].anchoredPosition.x + amount, 0.5f, false).SetEase(Ease.InOutSine)
				.OnComplete(() => 
				{
				    if(IsDisposed)
				    {
				        return;
				    }
				    
				    OnComplete.Invoke();
			   });
		}

		private void CompleteCellTweens()
		{
			for (int i = 0; i < cellRectTransforms.Count; i++)
			{
				cellRectTransforms[i].DOKill(true);
			}
		}

		private void IncrementCurrentCellIndex()
		{
			// Increments first, then wraps: with 4 cells, 3 becomes 4 and then 0.
			currentCellIndex = ++currentCellIndex % cellRectTransforms.Count;
		}

		private void DecrementCurrentCellIndex()
		{
			// From 0 the decrement gives -1, which wraps to the last index.
			currentCellIndex = --currentCellIndex < 0 ? cellRectTransforms.Count - 1 : currentCellIndex;
		}

		#endregion

		#region Pull to Refresh handlers
		
		//This handlers overrides the scroll rect handlers and passes it to the scroll rect.
		//This will allow us to work with scrool rect logic as well as our carousel
		public void OnBeginDrag(PointerEventData eventData)
		{
			if (m_uiMainViewScrollRect != null)
			{
				ExecuteEvents.beginDragHandler(m_uiMainViewScrollRect, eventData);
			}
			
			startDragPos = eventData.position;
			
			if (pullToRefreshBehaviour != null)
			{
				ExecuteEvents.beginDragHandler(pullToRefreshBehaviour, eventData);
			}
			// The swipe test in OnEndDrag measures from this position.
			startDragPosition = eventData.position;
		}

		public void OnEndDrag(PointerEventData eventData)
		{
			// Vertical scrolling, which OnDrag may lock off during a horizontal gesture, is turned
			// back on at the end of the drag.
			m_uiMainViewScrollRect.vertical = true;
			if (m_uiMainViewScrollRect != null)
			{
				ExecuteEvents.endDragHandler(m_uiMainViewScrollRect, eventData);
			}
			endDragPos = eventData.position;
			if (pullToRefreshBehaviour != null)
			{
				ExecuteEvents.endDragHandler(pullToRefreshBehaviour, eventData);
			}

			if (horizontalSwipeEnabled)
			{
				// A positive difference means the finger moved left. Start x 500 and end x 350
				// give 150, which is over 100, so the carousel scrolls forward; end x 420 gives 80
				// and nothing happens.
				float difference = startDragPosition.x - eventData.position.x;
				bool directionRight = difference < 0;
				if (!directionRight && Mathf.Abs(difference) > SWIPE_THRESHOLD)
				{
					ScrollForward();
				}
				else if (directionRight && Mathf.Abs(difference) > SWIPE_THRESHOLD)
				{
					ScrollBackward();
				}
			}

			// Re-arms horizontal swiping for the next gesture.
			horizontalSwipeEnabled = true;
		}

		public void OnDrag(PointerEventData eventData)
		{
			if (horizontalSwipeEnabled)
			{
				// A fast horizontal frame, with |delta x| of at least 100, locks the main view's
				// vertical scroll for the rest of this drag.
				if (Mathf.Abs(eventData.delta.x) >= SWIPE_DIRECTION_THRESHOLD)
				{
					m_uiMainViewScrollRect.vertical = false;
				}
			}

			// While vertical scroll is still on, a fast vertical frame turns off swipe detection
			// for this gesture. Because the horizontal check runs first, a frame that is fast on
			// both axes counts as horizontal.
			if (m_uiMainViewScrollRect.vertical)
			{
				if (Mathf.Abs(eventData.delta.y) >= SWIPE_DIRECTION_THRESHOLD)
				{
					horizontalSwipeEnabled = false;
				}
			}

			endDragPos = eventData.position;
			// Pull-to-refresh receives the drag before the scroll rect does.
			if (pullToRefreshBehaviour != null)
			{
				ExecuteEvents.dragHandler(pullToRefreshBehaviour, eventData);
			}
			
			if (m_uiMainViewScrollRect != null)
			{
				ExecuteEvents.dragHandler(m_uiMainViewScrollRect, eventData);
			}
		}
		
		private void HandleOnInstanceMove(object sender, EventArgs e)
		{
		}

		#endregion

		#region Disposal

		protected override void DisposeSelf()
		{
			// Kills every cell tween and then drops the lists; Update's IsDisposed check keeps it
			// from reading them afterwards.
			if (cellRectTransforms != null)
			{
				foreach(var trans in cellRectTransforms)
				{
					trans.DOKill();
				}
				cellRectTransforms.Clear();
				cellRectTransforms = null;
			}
			if (cells != null)
			{
				cells.Clear();
				cells = null;
			}
			if (trendingNowCells != null)
			{
				trendingNowCells.Clear();
				trendingNowCells = null;
			}
			
			base.DisposeSelf();
		}

		#endregion
	}
}
