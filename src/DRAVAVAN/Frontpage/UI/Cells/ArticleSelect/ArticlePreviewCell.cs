/*
 * Shows one article teaser in a scrolling list and reports taps on it through a callback given at
 * setup. InitCell fills the labels and image address and stores the world-space limits of the
 * visible scroll area. Once Show subscribes to the per-frame update, each frame compares the
 * cell's top and bottom markers with those limits and enables or disables the cell. Because the
 * cell takes drag events itself, it passes each drag phase on to the scroll rect and the
 * pull-to-refresh behaviour, and uses the drag distance to tell a tap from a scroll.
 */
using System;
using Altetia.Events;
using Altetia.Util;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DRAVAVAN.Frontpage.UI.Controls;
using Altetia.UGUI.Controls;


namespace DRAVAVAN.Frontpage.UI.Cells.ArticleSelect
{
	public class ArticlePreviewCell : TexturedCell, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		[Header("TextMeshProUGUIs:")]
		[SerializeField]
		TextMeshProUGUI m_lblArticleHeader;
		[SerializeField]
		TextMeshProUGUI m_lblArticlePreview;
		[SerializeField]
		TextMeshProUGUI m_lblArticleDate;

		[Header("Buttons:")]
		[SerializeField]
		FPButton m_btn; //need for Drag	

		[Header("Transforms")]
		[SerializeField]
		Transform m_TopBounds;		
		[SerializeField]
		Transform m_BottomBounds;		

		[Header("CanvasGroups:")]
		[SerializeField]
		CanvasGroup m_InnerCellCanvasGroup;

		[SerializeField]
		ButtonPressFadeBehaviour btnPressAnimator;		
		ScrollRect scrollRect;
		PullToRefreshBehaviour pullToRefreshBehaviour;

		/// <summary>
		/// Pointer positions of the current gesture; HandleOnClick treats a movement of more than
		/// one unit between them as a drag, not a tap.
		/// </summary>
		Vector2 startDragPos;
		Vector2 endDragPos;

		int m_nArticleId;
		int m_nCategoryId;

		Action<int, int, int> m_articleOnClickHandler = null;

		//for checking when to hide/show
		float m_WorldTopScrollBounds;
		float m_WorldBottomScrollBounds;

		//showstate
		enum ShowState
		{
			INITIAL,
			SHOWN,
			HIDDEN
		}

		//state
		enum State
		{
			INITIAL,
			ENABLED,
			DISABLED
		}

		/// <summary>
		/// Both guards start at INITIAL after InitCell, so the first Show or Hide and the first
		/// EnableCell or DisableCell always act.
		/// </summary>
		ShowState m_ShowState;
		State m_State;

		int m_articlePosition;

		/// <summary>
		/// Stays true from the first drag frame in which pull-to-refresh reports active until
		/// OnEndDrag, so the scroll rect gets no drag updates while the list is being pulled.
		/// </summary>
		bool pullToRefreshActivated;

		public ArticlePreviewCell()
		{
		}

		public override void Awake()
		{
			base.Awake();
		}

        /// <summary>
        /// Must run before Show: the per-frame bounds check reads the two world limits stored here,
        /// and drag forwarding uses the scroll rect and refresh behaviour, either of which may be
        /// null to skip it.
        /// </summary>
        public void InitCell(int articleId, int categoryId, int position, string articleHeader, string articlePreview,string articleDate, string imageUrl, Action<int,int,int> ArticleOnClickHandler, float _worldTopScrollBounds, float _worldBottomScrollBounds, ScrollRect sr, PullToRefreshBehaviour refreshBehaviour)
		{
			m_State = State.INITIAL;
			m_ShowState = ShowState.INITIAL;
			
			m_nArticleId = articleId;
			m_nCategoryId = categoryId;
			m_articlePosition = position;
			m_WorldTopScrollBounds = _worldTopScrollBounds;
			m_WorldBottomScrollBounds = _worldBottomScrollBounds;
			
			if(m_lblArticlePreview != null)
			{
				m_lblArticlePreview.text = articlePreview;
			}

			if(m_lblArticleDate != null)
			{
				m_lblArticleDate.text = articleDate;

				// Headers of 40 or more characters are cut to 40 and given an ellipsis, so a
				// 50-character header shows as 43 characters and so does a 40-character one; this
				// only happens when the date label is assigned.
				int maxHeaderCharacters = 40;				
				if (articleHeader.Length >= maxHeaderCharacters)
				{
					articleHeader = articleHeader.Substring(0, maxHeaderCharacters);
					articleHeader += "...";
				}
			}

			m_lblArticleHeader.text = articleHeader;

			m_ImageURL = imageUrl;

			m_articleOnClickHandler = ArticleOnClickHandler;
            scrollRect = sr;
            pullToRefreshBehaviour = refreshBehaviour;
			pullToRefreshActivated = false;
		}

		/// <summary>
		/// Reuses the cell for other article data without touching the show state, scroll limits,
		/// callback or drag targets set by InitCell.
		/// </summary>
		public void RefreshCell(int articleId, int categoryId, int position, string articleHeader, string articlePreview, string articleDate, string imageUrl)
		{			
			m_nArticleId = articleId;			
			m_nCategoryId = categoryId;
			m_articlePosition = position;			

			if(m_lblArticlePreview != null)
			{
				m_lblArticlePreview.text = articlePreview;
			}
			
			if(m_lblArticleDate != null)
			{
				m_lblArticleDate.text = articleDate;

				int maxHeaderCharacters = 40;				
				if (articleHeader.Length >= maxHeaderCharacters)
				{
					articleHeader = articleHeader.Substring(0, maxHeaderCharacters);
					articleHeader += "...";
				}
			}
						
			m_lblArticleHeader.text = articleHeader;

			m_ImageURL = imageUrl;


			// The image is reloaded at once only while the cell is enabled; a disabled cell keeps
			// the new address with the inherited hasRefreshed flag set.
			hasRefreshed = true;
			if (m_State == State.ENABLED)
			{
				RefreshImage();
			}
		}

		public void Show()
		{
			// The guard keeps repeated Show calls from adding the bounds handler to
			// UpdateUtil.OnUpdate more than once.
			if (m_ShowState == ShowState.SHOWN)
			{
				return;
			}

			m_ShowState = ShowState.SHOWN;
			gameObject.SetActive(true);

			UpdateUtil.OnUpdate += HandleBoundsCheckOnUpdate;
		}

		public void Hide()
		{
			if (m_ShowState == ShowState.HIDDEN)
			{
				return;
			}

			// Deactivating the object and unsubscribing stops the per-frame bounds check until
			// Show runs again.
			m_ShowState = ShowState.HIDDEN;
			gameObject.SetActive(false);

			UpdateUtil.OnUpdate -= HandleBoundsCheckOnUpdate;
		}

        public override void EnableCell()
        {
            // Called every frame by the bounds check, so the guard makes the base enable run only
            // when the state actually changes.
            if(m_State == State.ENABLED)
			{
				return;
			}

            base.EnableCell();
            
			m_State = State.ENABLED;
        }

        public override void DisableCell()
        {
            if (m_State == State.DISABLED)
			{
				return;
			}

            base.DisableCell();

			m_State = State.DISABLED;
        }        
		
		private void HandleBoundsCheckOnUpdate(object sender, UpdateEventArgs e)
		{
			// Returns early if an update arrives after disposal.
			if (IsDisposed) return;

			// The cell counts as out of view only when wholly outside the band: with limits -500
			// and 500, a top marker at y -520 or a bottom marker at y 510 disables it, while a
			// cell straddling an edge stays enabled.
			if (m_TopBounds.position.y < m_WorldBottomScrollBounds || m_BottomBounds.position.y > m_WorldTopScrollBounds)
			{
                DisableCell();				
			}
			else
			{
				EnableCell();				
			}
		}

		void HandleOnClick(object sender, UGUIInteractionEventArgs e)
		{
			// A gesture that moved more than one unit, say from (100,200) to (100,203), is a
			// scroll; the stored positions are cleared and no tap is reported.
			if (Math.Abs((startDragPos - endDragPos).magnitude) > 1)
			{
				startDragPos = Vector2.zero;
				endDragPos = Vector2.zero;
				return;
			}
			// Listeners come off before the 0.5 second delay, so further presses on this cell are
			// not handled while the callback is pending; the callback then receives article id,
			// category id and list position.
			RemoveListeners();
			btnPressAnimator.OnTap();							
			UpdateUtil.CallLaterSeconds(0.5f, delegate 
			{
				m_articleOnClickHandler.Invoke(m_nArticleId, m_nCategoryId, m_articlePosition);
			});
		}

		private void HandleOnDown(object sender, UGUIInteractionEventArgs e)
		{
			btnPressAnimator.OnDown();
		}

		private void HandleOnUp(object sender, UGUIInteractionEventArgs e)
		{
			btnPressAnimator.OnUp();
		}		

		protected override void AddListeners()
		{			
			base.AddListeners();
			
			m_btn.OnClick += HandleOnClick;
			m_btn.OnDown += HandleOnDown;
			m_btn.OnUp += HandleOnUp;
		}

		/// <summary>
		/// Since this cell handles drags, the event does not reach the scroll rect on its own; each
		/// phase is sent on to it and to the pull-to-refresh behaviour.
		/// </summary>
		public void OnBeginDrag(PointerEventData eventData)
		{
			m_btn.IsDragging = true;
			startDragPos = eventData.position;

			if(scrollRect != null)
			{
				ExecuteEvents.beginDragHandler(scrollRect, eventData);
			}
			if(pullToRefreshBehaviour != null)
			{
				ExecuteEvents.beginDragHandler(pullToRefreshBehaviour, eventData);
			}
		}

		public void OnDrag(PointerEventData eventData)
		{
			// The OR keeps the flag set once pull-to-refresh has become active in this gesture, so
			// from then on only the refresh behaviour receives drag updates.
			pullToRefreshActivated |= pullToRefreshBehaviour != null && pullToRefreshBehaviour.IsActive();
			endDragPos = eventData.position;
			if(scrollRect != null && !pullToRefreshActivated)
			{
				ExecuteEvents.dragHandler(scrollRect, eventData);
			}
			if(pullToRefreshBehaviour != null)
			{
				ExecuteEvents.dragHandler(pullToRefreshBehaviour, eventData);
			}
		}

		public void OnEndDrag(PointerEventData eventData)
		{
			endDragPos = eventData.position;
			// End-drag still reaches the scroll rect even after pull-to-refresh took over, and
			// both flags are reset for the next gesture.
			if(scrollRect != null)
			{
                ExecuteEvents.endDragHandler(scrollRect, eventData);
			}
			if(pullToRefreshBehaviour != null)
			{
				ExecuteEvents.endDragHandler(pullToRefreshBehaviour, eventData);
			}
			pullToRefreshActivated = false;
			m_btn.IsDragging = false;
		}

		protected override void RemoveListeners()
		{								
			base.RemoveListeners();

			m_btn.OnClick -= HandleOnClick;
			m_btn.OnDown -= HandleOnDown;
			m_btn.OnUp -= HandleOnUp;
		}

		protected override void DisposeSelf()
		{			
			// Unsubscribing here stops per-frame callbacks for a cell disposed while still shown.
			UpdateUtil.OnUpdate -= HandleBoundsCheckOnUpdate;			

			base.DisposeSelf();
		}
	}
}
