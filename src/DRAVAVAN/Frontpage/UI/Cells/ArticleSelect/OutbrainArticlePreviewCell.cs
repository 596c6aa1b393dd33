/*
 * Shows one sponsored recommendation in the same scrolling list as article teasers, with the same
 * visibility check and drag forwarding as ArticlePreviewCell. InitCell fills the source, date,
 * shortened headline, thumbnail address and two localized labels from the recommendation object.
 * The first time the per-frame bounds check enables the cell it sends a display tracking event. A
 * tap sends a tap tracking event and passes the recommendation to ClickAd after a half-second
 * delay, and a second button opens the privacy policy address from the app config.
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
using System.Collections.Generic;
using Outbrain;
using DRAVAVAN.Frontpage.Data.Content;

namespace DRAVAVAN.Frontpage.UI.Cells.ArticleSelect
{
	public class OutbrainArticlePreviewCell : TexturedCell, IBeginDragHandler, IDragHandler, IEndDragHandler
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
		TextMeshProUGUI lblSponsoredContent;

		[SerializeField]
		TextMeshProUGUI lblAdsBy;

		[SerializeField]
		FPButton btnPrivacyPolicy;

		[SerializeField]
		ButtonPressFadeBehaviour btnPressAnimator;		
		ScrollRect scrollRect;
		PullToRefreshBehaviour pullToRefreshBehaviour;

		Vector2 startDragPos;
		Vector2 endDragPos;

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

		ShowState m_ShowState;
		State m_State;

		/// <summary>
		/// Read when the delayed tap callback runs, so ClickAd receives whatever recommendation is
		/// current then, including one set by RefreshCell.
		/// </summary>
		OutbrainRecommendation recommendation;

		bool pullToRefreshActivated;

		/// <summary>
		/// Reset only in Awake, not in InitCell or RefreshCell, so the display event is sent at
		/// most once per cell instance even when it is reused.
		/// </summary>
		bool hasTrackedDisplay;

		/// <summary>
		/// Set from a tap until its delayed callback runs; taps in between are ignored, since here
		/// the button listeners stay attached.
		/// </summary>
		bool isTapPending;

		public OutbrainArticlePreviewCell()
		{
		}

		public override void Awake()
		{
			base.Awake();
			hasTrackedDisplay = false;
		}

		/// <summary>
		/// Must run before Show, as in ArticlePreviewCell; rec must be non-null because its fields
		/// are read directly.
		/// </summary>
		public void InitCell(OutbrainRecommendation rec, float _worldTopScrollBounds,float _worldBottomScrollBounds, ScrollRect sr, PullToRefreshBehaviour refreshBehaviour)
		{
			recommendation = rec;
			m_State = State.INITIAL;
			m_ShowState = ShowState.INITIAL;

            lblAdsBy.text = AppContent.LocaleManagerInstance.GetCopy("CP_OUTBRAIN_ADS_BY");
            lblSponsoredContent.text = AppContent.LocaleManagerInstance.GetCopy("CP_OUTBRAIN_SPONSORED_CONTENT");

            m_WorldTopScrollBounds = _worldTopScrollBounds;
			m_WorldBottomScrollBounds = _worldBottomScrollBounds;
			
			if(m_lblArticlePreview != null)
			{
				m_lblArticlePreview.text = rec.Source;
			}

			if(m_lblArticleDate != null)
			{
				// PublishDateMS is in milliseconds; dividing by 1000 and casting to int turns
				// 90,500 into 90 seconds before conversion to text.
				m_lblArticleDate.text = AppContent.Instance.ConvertUnixTimeToString((int)(rec.PublishDateMS/1000));
			}
			
			// Here the cut does not depend on the date label: content of 40 or more characters
			// keeps its first 40 and gains an ellipsis.
			int maxHeaderCharacters = 40;				
			string recArticleHeader = rec.Content;
			if (recArticleHeader.Length >= maxHeaderCharacters)
			{
				recArticleHeader = recArticleHeader.Substring(0, maxHeaderCharacters);
				recArticleHeader += "...";
			}

			m_lblArticleHeader.text = recArticleHeader;

			m_ImageURL = rec.ThumbnailUrl;

            scrollRect = sr;
            pullToRefreshBehaviour = refreshBehaviour;
			pullToRefreshActivated = false;
		}

		public void RefreshCell(OutbrainRecommendation rec)
		{
			recommendation = rec;

			if(m_lblArticlePreview != null)
			{
				m_lblArticlePreview.text = rec.Source;
			}
			
			if(m_lblArticleDate != null)
			{
				m_lblArticleDate.text = AppContent.Instance.ConvertUnixTimeToString((int)(rec.PublishDateMS/1000));
			}
			
			// Here the content is shown at full length; only InitCell shortens it.
			m_lblArticleHeader.text = rec.Content;

			m_ImageURL = rec.ThumbnailUrl;

			// As in ArticlePreviewCell, the image reloads at once only while the cell is enabled.
			hasRefreshed = true;
			if (m_State == State.ENABLED)
			{
				RefreshImage();
			}
		}

		public void Show()
		{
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

			m_ShowState = ShowState.HIDDEN;
			gameObject.SetActive(false);

			UpdateUtil.OnUpdate -= HandleBoundsCheckOnUpdate;
		}

		public override void EnableCell()
		{
			if(m_State == State.ENABLED)
			{
				return;
			}

			base.EnableCell();
			
			m_State = State.ENABLED;

			// Enabling follows the bounds check, so the display event marks the first frame the
			// cell lies within the visible band.
			if(!hasTrackedDisplay)
			{
				hasTrackedDisplay = true;
				var trackingParameters = new Dictionary<string, string>();
				trackingParameters.Add("Source","Article Preview");
				AppContent.Instance.TrackingManager.TrackEvent("OUTBRAIN_PROMOTED_DISPLAYED", trackingParameters);
			}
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
			if (IsDisposed) return;

			if (m_TopBounds.position.y < m_WorldBottomScrollBounds || m_BottomBounds.position.y > m_WorldTopScrollBounds)
			{
				DisableCell();				
			}
			else
			{
				EnableCell();				
			}
		}

		void HandlePrivacyPolicyOnClick(object sender, UGUIInteractionEventArgs e)
		{
			// The privacy button uses the same one-unit drag test, so a scroll that starts on it
			// does not open the link.
			if (Math.Abs((startDragPos - endDragPos).magnitude) > 1)
			{
				startDragPos = Vector2.zero;
				endDragPos = Vector2.zero;
				return;
			}

            AppContent.Instance.OpenExternalURL(AppContent.Instance.AppData.Config.OutbrainPrivacyPolicyURL);
		}

		void HandleOnClick(object sender, UGUIInteractionEventArgs e)
		{
			if (Math.Abs((startDragPos - endDragPos).magnitude) > 1)
			{
				startDragPos = Vector2.zero;
				endDragPos = Vector2.zero;
				return;
			}

			if (isTapPending)
			{
				return;
			}
			isTapPending = true;

			btnPressAnimator.OnTap();
			// After 0.5 seconds the pending flag clears first, then the tap is tracked with source
			// Article Preview and the recommendation is passed to ClickAd.
			UpdateUtil.CallLaterSeconds(0.5f, delegate 
			{
				isTapPending = false;
				var trackingParameters = new Dictionary<string, string>();
				trackingParameters.Add("Source","Article Preview");
				AppContent.Instance.TrackingManager.TrackEvent("OUTBRAIN_PROMOTED_TAP", trackingParameters);
				AppContent.Instance.OutbrainSDK.ClickAd(recommendation);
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
			// The privacy button is wired together with the main button and removed with it in
			// RemoveListeners.
			btnPrivacyPolicy.OnClick += HandlePrivacyPolicyOnClick;
		}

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
			// Once pull-to-refresh turns active, the flag stays set and the scroll rect receives
			// no further drag updates until OnEndDrag.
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
			btnPrivacyPolicy.OnClick -= HandlePrivacyPolicyOnClick;
		}

		protected override void DisposeSelf()
		{			
			// Unsubscribing here stops per-frame callbacks for a cell disposed while still shown.
			UpdateUtil.OnUpdate -= HandleBoundsCheckOnUpdate;			

			base.DisposeSelf();
		}
	}
}
