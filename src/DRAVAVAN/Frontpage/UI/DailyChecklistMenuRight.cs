/*
 * Drives a right-hand side panel that lists the daily checklist items and, once every listed item
 * is redeemed, shows a play button that leads into the game path. PlayIn shifts the host views
 * left, fades in a black backdrop and widens the list mask. The close button and swipe-right hook
 * are attached only after that view shift reports completion. InitData must run before the panel
 * can close, because CloseSidePanel calls through the controller it stores. InitData also fills
 * the labels, subscribes to "DAILY_CHECKLIST_UPDATED" to rebuild the cells, and starts the contest
 * image download while a loader spins every frame. DisposeSelf undoes the subscriptions, tweens,
 * any pending download and the loaded texture.
 */
using System;
using System.Collections.Generic;
using Altetia.EventDispatch;
using Altetia.UGUI.Controls;
using Altetia.Events;
using Altetia.Util;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.UI.Cells.DailyChecklist;
using DRAVAVAN.Frontpage.Net;
using DRAVAVAN.Frontpage.UI.Controls;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

namespace DRAVAVAN.Frontpage.UI
{
	public class DailyChecklistMenuRight : AbstractSideMenuRight
	{
		[Header("TextMeshProUGUIs:")]
		[SerializeField] private TextMeshProUGUI m_lblHeader;
		[SerializeField] private TextMeshProUGUI m_lblHeaderBody;
		[SerializeField] private TextMeshProUGUI m_dailyMissionsCompleteLbl;

		[Header("FPButtons:")]
		[SerializeField] private FPButton m_btnGamePath;
		[SerializeField] private FPButton m_btnClose;

		[Header("DailyChecklistCells:")]
		[SerializeField] private List<DailyChecklistCell> m_lstChecklistCells;

		[SerializeField][Header("Images:")] private RawImage m_uiContestImage;
		[SerializeField] private Image m_uiBlackBg;

		[SerializeField][Header("GameObjects:")] private GameObject m_goLoader;
		[SerializeField] private GameObject m_goPlayBtn;
		[SerializeField] private GameObject m_goMissionsComplete;
		[SerializeField] private GameObject m_goContestImg;
		
		[SerializeField][Header("RectTransforms:")] private RectTransform m_CheckListMaskRect;

		[SerializeField] private PassUpVerticalScrollBehaviour m_passUpVerticleScrollBehaviour;

		/// <summary>
		/// Set by InitData through an as-cast, so it is null when any other data type is passed;
		/// CloseSidePanel calls through it.
		/// </summary>
		private Frontpage.Controllers.SideMenu.DailyChecklistController m_controller;
		/// <summary>
		/// Exists only while a download is pending; it is reset to null on success so DisposeSelf
		/// knows whether anything is left to detach.
		/// </summary>
		private GetTextureFromURLService m_getTextureService;
		/// <summary>
		/// Kept separately from the service so DestroyLoadedTexture can still free the texture
		/// after the service has been disposed.
		/// </summary>
		private Texture2D m_LoadedTexture;

		public override void PlayIn()
		{
			DispatchOnStart();

			// The handler is subscribed before ShiftViewsLeft is called, so a completion raised
			// during that call is still caught.
			AppContent.UIFactory.OnViewShiftComplete += HandleOnViewShiftCompletePlayIn;
			AppContent.UIFactory.ShiftViewsLeft();

			var bgRT = m_uiBlackBg.gameObject.GetComponent<RectTransform>();
			// Doubles the backdrop's width (a 1080-wide rect gets a size delta of 2160) and zeroes
			// the height delta, so its height follows its anchors.
			bgRT.sizeDelta = new Vector2(bgRT.rect.width * 2f, 0f);

			// Stops any fade still running from PlayOut, so two tweens do not both drive the
			// alpha.
			m_uiBlackBg.DOKill();
			m_uiBlackBg.DOFade(0.8f, 1f).SetEase(Ease.InQuad);

			m_CheckListMaskRect.DOKill();
			// Opens the mask to a width delta of -130; CloseSidePanel later shrinks the same mask
			// to -800.
			m_CheckListMaskRect.DOSizeDelta(new Vector2(-130f, 0f), 0.589f).SetEase(Ease.OutQuart);
		}

		private void HandleOnViewShiftCompletePlayIn(object sender, EventArgs e)
		{
			// One-shot handler: it removes itself so later view shifts, such as the
			// ShiftViewsCenter in PlayOut, do not run it again.
			AppContent.UIFactory.OnViewShiftComplete -= HandleOnViewShiftCompletePlayIn;

			// Closing input is attached only here, so swipes and close taps are not handled while
			// the views are still shifting.
			m_passUpVerticleScrollBehaviour.OnSwipeRight += HandleOnSwipeRight;

			m_btnClose.OnClick += HandleCloseBtnOnClick;

			PlayInComplete ();
		}

		public override void PlayInComplete()
		{
			base.PlayInComplete();
		}

		public override void InitData(object _data)
		{
			base.InitData(_data);
			m_controller = _data as Frontpage.Controllers.SideMenu.DailyChecklistController;

			m_lblHeader.text = AppContent.LocaleManagerInstance.GetCopy ("CP_DAILY_CHECKLIST_HDR");
			m_lblHeaderBody.text = AppContent.LocaleManagerInstance.GetCopy ("CP_DAILY_CHECKLIST_BDY");

			// Later broadcasts of this event rebuild the cells; DisposeSelf unsubscribes the same
			// handler.
			Subscriber.Instance.Subscribe("DAILY_CHECKLIST_UPDATED", HandleRefreshDailyCheckList);
			m_dailyMissionsCompleteLbl.text = AppContent.LocaleManagerInstance.GetCopy ("CP_DAILY_CHECKLIST_DAILY_MISSIONS_COMPLETE");

			// Builds the cells once immediately from the current user data, without waiting for a
			// broadcast.
			HandleRefreshDailyCheckList ();

			GetContestImage ();
		}

		private void HandleGamePathBtnOnClick (object sender, UGUIInteractionEventArgs e)
		{
			// Detached first so a second tap cannot open another gate; HandleRefreshDailyCheckList
			// re-adds it on refreshes where every item is still redeemed.
			m_btnGamePath.OnClick -= HandleGamePathBtnOnClick;

			ClearSelf ();

			AppContent.Instance.UserUtil.ShowUserGate (HandleShouldRegisterComplete, 1, true, "CP_SHOULD_REGISTER_HEADER", "CP_SHOULD_REGISTER_BODY", 3 , "CP_GUEST_GATE_HEADER", "CP_GUEST_GATE_BODY");
		}

		private void HandleShouldRegisterComplete ()
		{
			// Called when the user gate completes; it advances to the next item in the game path.
			AppContent.GamePathUtil().GetNextItemInPath();
		}

		private void GetContestImage ()
		{
			// With no checklist data there is no BonusGamePath to read an image URL from, so
			// neither the loader nor the download is started.
			if (AppContent.Instance.UserData.DailyChecklist == null || AppContent.Instance.UserData.DailyChecklist.DailyChecklistItems == null)
			{
				return;
			}

			// HandleLoaderUpdate spins the loader each frame and unhooks itself once the loader is
			// hidden.
			UpdateUtil.OnUpdate += HandleLoaderUpdate;
			m_goLoader.SetActive(true);

			m_getTextureService = new GetTextureFromURLService (AppContent.Instance.UserData.DailyChecklist.BonusGamePath.ImageUrl, null);
			m_getTextureService.OnImageProcessedSuccess += HandleGetTextureFromURLOnSuccess;
			m_getTextureService.StartDownload();
		}

		private void HandleGetTextureFromURLOnSuccess (object sender, EventArgs e)
		{
			// Guards against the download finishing after this panel has been disposed.
			if (IsDisposed)
			{
				return;
			}

			// Hiding the loader makes the next HandleLoaderUpdate tick unsubscribe from per-frame
			// updates.
			m_goLoader.SetActive (false);

			m_LoadedTexture = m_getTextureService.Texture2D;
			m_getTextureService.OnImageProcessedSuccess -= HandleGetTextureFromURLOnSuccess;
			m_uiContestImage.texture = m_getTextureService.Texture2D;

			m_getTextureService.Dispose ();
			m_getTextureService = null;
		}

		private void HandleRefreshDailyCheckList ()
		{
			// A single cell enumerator serves both branches, so cells are always filled in list
			// order.
			IEnumerator<DailyChecklistCell> checkListCell = m_lstChecklistCells.GetEnumerator();

			// With no data, every cell is shown as a redeemed step 1 with an empty action, and
			// only the "missions complete" view stays visible.
			if (AppContent.Instance.UserData.DailyChecklist == null || AppContent.Instance.UserData.DailyChecklist.DailyChecklistItems == null)
			{
				m_btnGamePath.gameObject.SetActive(false);
				m_goContestImg.SetActive(false);
				m_goPlayBtn.SetActive(false);

				m_goMissionsComplete.SetActive(true);

				while (checkListCell.MoveNext())
				{
					checkListCell.Current.RefreshCell(1, string.Empty, AppContent.LocaleManagerInstance.GetCopy("CP_DAILY_CHECKLIST_STEP_COMPLETE"), true, 1);
				}

				return;
			}

			IEnumerator<DailyChecklistItemDataVO> checkListItemData = AppContent.Instance.UserData.DailyChecklist.DailyChecklistItems.GetEnumerator();

			bool tmpAllComplete = true;

			// Items and cells advance together, so surplus items are skipped and surplus cells
			// keep their previous content. For example, with 4 items and 3 cells the fourth item
			// is ignored, and its Redeemed flag does not count toward tmpAllComplete.
			while (checkListItemData.MoveNext())
			{
				if (checkListCell.MoveNext())
				{
					tmpAllComplete &= checkListItemData.Current.Redeemed;
					// Position is shown one-based, so Position 0 becomes step 1; CloseSidePanel is
					// passed in as the cell's callback.
					checkListCell.Current.RefreshCell(checkListItemData.Current.Position+1, 
											checkListItemData.Current.RedeemAction, 
											AppContent.LocaleManagerInstance.GetCopy("CP_DAILY_CHECKLIST_STEP_COMPLETE"), 
											checkListItemData.Current.Redeemed, 
											checkListItemData.Current.ItemType,
											CloseSidePanel);
				}
			}

			// When every listed item is redeemed, the game path and play buttons are shown and the
			// contest image is hidden; otherwise the reverse. An empty item list leaves
			// tmpAllComplete true.
			m_btnGamePath.gameObject.SetActive(tmpAllComplete);
			m_goContestImg.SetActive(!tmpAllComplete);
			m_goPlayBtn.SetActive(tmpAllComplete);

			m_goMissionsComplete.SetActive(false);

			// The handler is removed before adding, so repeated refreshes while complete keep
			// a single click handler.
			if (tmpAllComplete)
			{
				m_btnGamePath.OnClick -= HandleGamePathBtnOnClick;
				m_btnGamePath.OnClick += HandleGamePathBtnOnClick;
			} else {
				m_btnGamePath.OnClick -= HandleGamePathBtnOnClick;
			}
		}

		private void HandleCloseBtnOnClick(object sender, UGUIInteractionEventArgs e)
		{
			// Self-removing, so repeated taps close the panel only once until another PlayIn
			// attaches the handler again.
			m_btnClose.OnClick -= HandleCloseBtnOnClick;
			CloseSidePanel();
		}

		private void CloseSidePanel ()
		{
			m_CheckListMaskRect.DOKill();
			// Shrinks the mask to slide the list away, then asks the controller to close the
			// panel.
			m_CheckListMaskRect.DOSizeDelta(new Vector2(-800f, 0f), 0.609f).SetEase(Ease.InQuart);

			m_controller.CloseSidePanel();
		}

		private void HandleLoaderUpdate(object _sender, UpdateEventArgs _args)
		{
			if (IsDisposed)
			{
				return;
			}

			if (m_goLoader.activeSelf)
			{
				// Spins the loader 74 degrees per second; scaling by Time.deltaTime keeps the
				// speed independent of frame rate (at 60 fps that is about 1.23 degrees per
				// frame).
				m_goLoader.transform.Rotate(new Vector3(0, 0, -74 * Time.deltaTime));
				return;
			}

			// Reached on the first frame the loader is inactive, which ends the per-frame spin.
			UpdateUtil.OnUpdate -= HandleLoaderUpdate;
		}

		public override void PlayOut()
		{
			// Same pattern as PlayIn: the handler is hooked before the views shift back to centre.
			AppContent.UIFactory.OnViewShiftComplete += HandleOnViewShiftCompletePlayOut;
			AppContent.UIFactory.ShiftViewsCenter ();

			m_uiBlackBg.DOKill();
			m_uiBlackBg.DOFade(0f, 1f).SetEase(Ease.InQuad);
		}

		private void HandleOnViewShiftCompletePlayOut(object sender, EventArgs e)
		{
			AppContent.UIFactory.OnViewShiftComplete -= HandleOnViewShiftCompletePlayOut;

			PlayOutComplete ();
		}

		public override void PlayOutComplete()
		{
			base.PlayOutComplete();
		}

		public override void RemoveListeners ()
		{
			m_btnClose.OnClick -= HandleCloseBtnOnClick;

			UpdateUtil.OnUpdate -= HandleLoaderUpdate;

			// UIFactory is checked for null before its events are touched.
			if (AppContent.UIFactory != null)
			{
				AppContent.UIFactory.OnViewShiftComplete -= HandleOnViewShiftCompletePlayOut;
				AppContent.UIFactory.OnViewShiftComplete -= HandleOnViewShiftCompletePlayIn;
			}
		}

		private void HandleOnSwipeRight (object sender, EventArgs e)
		{
			// Self-removing like the close button, so a repeated swipe does not close the panel
			// twice.
			m_passUpVerticleScrollBehaviour.OnSwipeRight -= HandleOnSwipeRight;
			CloseSidePanel ();
		}

		private void DestroyLoadedTexture()
		{
			// A Texture2D created at runtime stays in memory until it is destroyed, so it is freed
			// explicitly here.
			if(m_LoadedTexture != null)
			{
				UnityEngine.Object.Destroy(m_LoadedTexture);
				m_LoadedTexture = null;
			}
		}

		protected override void DisposeSelf()
		{
			// Tweens are killed before teardown so they do not keep animating this panel's
			// graphics.
			m_uiBlackBg.DOKill();
			m_CheckListMaskRect.DOKill ();
			DestroyLoadedTexture ();
			Subscriber.Instance.Unsubscribe("DAILY_CHECKLIST_UPDATED", HandleRefreshDailyCheckList);

			RemoveListeners ();
			m_controller = null;

			// If a download is still pending, it is detached and disposed so its success callback
			// never reaches this panel.
			if (m_getTextureService != null)
			{
				m_getTextureService.OnImageProcessedSuccess -= HandleGetTextureFromURLOnSuccess;
				m_getTextureService.Dispose ();
				m_getTextureService = null;
			}

			m_passUpVerticleScrollBehaviour.OnSwipeRight -= HandleOnSwipeRight;
			m_passUpVerticleScrollBehaviour = null;

			// Base disposal runs last, after this class's own cleanup.
			base.DisposeSelf();
		}
	}
}
