/*
 * Builds a win prompt from a GameWinPromptController: header, sub-header and button copy chosen by
 * whether the win is cash, the win amount in both amount labels, and one of two win panels. A cash
 * win also records a tracking event and downloads an image into the raw image through
 * GetTextureFromURLService. Whichever download handler fires detaches both handlers and disposes
 * the service, and a successful texture is kept so disposal can destroy it. A token win updates
 * the user's credit once the intro finishes.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

using TMPro;

using Altetia.UGUI.Controls;

using DRAVAVAN.Frontpage.Controllers.Prompts;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Net;
using DRAVAVAN.Frontpage.UI.Controls;

namespace DRAVAVAN.Frontpage.UI
{
	public class GameWinPrompt : AbstractPrompt
	{
		#region textMeshProUGUIs

		[SerializeField] [HeaderAttribute("TextMeshProUGUIs:")]
		private TextMeshProUGUI m_lblHeader;
		[SerializeField] private TextMeshProUGUI m_lblHeader2;
		[SerializeField] private TextMeshProUGUI m_lblSubHeader;
		[SerializeField] private TextMeshProUGUI m_lblConfirmBtn;
		[SerializeField] private TextMeshProUGUI m_lblCashAmount;
		[SerializeField] private TextMeshProUGUI m_lblCash;

		[SerializeField] private TextMeshProUGUI m_lblTokenAmount;
		[SerializeField] private TextMeshProUGUI m_lblToken;

		#endregion textMeshProUGUIs

		#region FPButtons

		[SerializeField] [HeaderAttribute("FPButtons:")]
		private FPButton m_btnConfirm;

		#endregion FPButtons

		#region gameObjects

		[SerializeField] [HeaderAttribute("GameObjects:")]
		private GameObject m_goCashWin;
		[SerializeField] private GameObject m_goTokenWin;

		#endregion gameObjects

		#region rawImages

		[SerializeField] [HeaderAttribute("RawImages:")]
		private RawImage m_uiRawImage;

		#endregion rawImages

		// private
		private GameWinPromptController m_controller;
		private GetTextureFromURLService m_getTextureService;
		private Texture2D m_LoadedTexture;

		public override void InitData(object _data)
		{
			base.InitData(_data);

			m_controller = _data as GameWinPromptController;

			// The header and sub-header keys depend on IsCashWin, while the confirm label set just
			// below is later replaced with the claim copy for cash wins.
			m_lblHeader.text = AppContent.LocaleManagerInstance.GetCopy(m_controller.IsCashWin() ? "CP_SCRATCH_CARD_CASH_WIN_PROMPT_HDR" : "CP_SCRATCH_CARD_TOKEN_WIN_PROMPT_HDR");
			m_lblSubHeader.text = AppContent.LocaleManagerInstance.GetCopy(m_controller.IsCashWin() ? "CP_SCRATCH_CARD_CASH_WIN_PROMPT_SUB_HDR" : "CP_SCRATCH_CARD_WIN_PROMPT_SUB_HDR");
			m_lblConfirmBtn.text = AppContent.LocaleManagerInstance.GetCopy("CP_SCRATCH_CARD_WIN_PROMPT_CONFIRM_BTN");

			m_lblCash.text = AppContent.LocaleManagerInstance.GetCopy("CP_SCRATCH_CARD_WIN_PROMPT_CASH");
			m_lblToken.text = AppContent.LocaleManagerInstance.GetCopy("CP_SCRATCH_CARD_WIN_PROMPT_TOKENS");

			// Both amount labels get the same string; only the panel made active below is visible.
			m_lblTokenAmount.text = m_controller.WinAmount();
			m_lblCashAmount.text = m_controller.WinAmount();

			// Both panels are keyed off IsTokenWin, one negated, so exactly one of the two is
			// active.
			m_goCashWin.SetActive(!m_controller.IsTokenWin());
			m_goTokenWin.SetActive(m_controller.IsTokenWin());
			m_lblHeader2.gameObject.SetActive(false);

			if (m_controller.IsCashWin())
			{
				// report track event
				AppContent.Instance.TrackingManager.TrackEvent("CATCHALL_WINCASH");

				m_lblConfirmBtn.text = AppContent.LocaleManagerInstance.GetCopy("CP_SCRATCH_CARD_WIN_PROMPT_CLAIM_BTN");

				// get the image
				m_getTextureService = new GetTextureFromURLService(m_controller.CashWinImgUrl(), m_uiRawImage);
				m_getTextureService.OnImageProcessedSuccess += HandleGetTextureFromURLOnSuccess;
				m_getTextureService.OnImageProcessedFailed += HandleGetTextureFromURLOnFailed;
				// Both handlers are attached before the download starts.
				m_getTextureService.StartDownload();
			}
		}

		public override void PlayInComplete()
		{
			base.PlayInComplete();

			// button event listeners
			m_btnConfirm.OnClick += HandleConfirmBtnOnClick;

			// update user credit
			if (m_controller.IsTokenWin())
			{
				// Credit is granted at the end of the intro animation rather than in InitData, so
				// it happens only if the prompt reaches PlayInComplete.
				AppContent.Instance.UserData.UpdateUserCredit(m_controller.PrizeValue());
			}
		}

		private void HandleConfirmBtnOnClick(object sender, UGUIInteractionEventArgs e)
		{
			// Unsubscribe first so a repeated click cannot call the controller twice.
			RemoveListeners();

			// close the prompt
			m_controller.HandleConfirmBtnOnClick();
		}

		public override void RemoveListeners()
		{
			// button event listeners
			m_btnConfirm.OnClick -= HandleConfirmBtnOnClick;
		}

		#region rawFeeds

		private void HandleGetTextureFromURLOnFailed(object sender, EventArgs e)
		{
			// Returns without touching the image or service once the prompt has been disposed.
			if (IsDisposed)
			{
				return;
			}

			RemoveGetTextureServiceListeners();
			// On failure the raw image is hidden rather than left empty.
			m_uiRawImage.gameObject.SetActive(false);
			CleanupGetTextureService();
		}

		private void HandleGetTextureFromURLOnSuccess(object sender, EventArgs e)
		{
			if (IsDisposed)
			{
				return;
			}

			// capture loaded texture
			m_LoadedTexture = m_getTextureService.Texture2D;

			// The texture reference stays in m_LoadedTexture after the service is disposed, so
			// DestroyLoadedTexture can release it when the prompt is disposed.
			RemoveGetTextureServiceListeners();
			CleanupGetTextureService();
		}

		private void RemoveGetTextureServiceListeners()
		{
			if (m_getTextureService != null)
			{
				m_getTextureService.OnImageProcessedSuccess -= HandleGetTextureFromURLOnSuccess;
				m_getTextureService.OnImageProcessedFailed -= HandleGetTextureFromURLOnFailed;
			}
		}

		private void CleanupGetTextureService()
		{
			// cleanup
			if (m_getTextureService != null)
			{
				m_getTextureService.Dispose();
				m_getTextureService = null;
			}
		}

		#endregion rawFeeds

		private void DestroyLoadedTexture()
		{
			if (m_LoadedTexture != null)
			{
				GameObject.Destroy(m_LoadedTexture);
				m_LoadedTexture = null;
			}
		}

		protected override void DisposeSelf()
		{
			// The downloaded texture is destroyed first, then the service is unhooked and disposed
			// in case a download is still pending, and finally AbstractPrompt kills the background
			// and panel tweens.
			DestroyLoadedTexture();

			// set
			m_controller = null;

			// remove event listeners
			RemoveGetTextureServiceListeners();
			CleanupGetTextureService();

			base.DisposeSelf();
		}
	}
}
