/*
 * Contest entry modal for a game. InitData takes a ContestEntryGameController, shows the global
 * loader, fills the localized labels and starts downloading the background image from the
 * controller's URL. The modal animates in only after the download succeeds, half a second after
 * the loader hides; a failed download instead raises a fatal error that offers an app restart.
 * Button clicks are forwarded to the controller. Disposal frees the downloaded texture, the
 * download service and the listeners.
 */
namespace DRAVAVAN.Frontpage.UI.Games
{
	using Controllers.Games;
	using Data.Content;
	using Altetia.UGUI.Controls;
	using Net;
	using System;
	using TMPro;
	using Controls;
	using UnityEngine;
	using UnityEngine.UI;
    using Frontpage.Data;
	using Frontpage.Util;
    using Altetia.Util;

	public class GameContestEntry : AbstractGame
	{
		
		#region -- Properties -----------------------------

		[SerializeField]
		[Header("TextMeshProUGUIs:")]
		private TextMeshProUGUI m_lblHeader;

		[SerializeField]
		private TextMeshProUGUI m_lblContinueBtn;

		[SerializeField]
		private TextMeshProUGUI m_lblOfficialRulesBtn;

		[SerializeField]
		private TextMeshProUGUI m_lblSweepstakesFactsBtn;

		[SerializeField]
		[Header("FPButtons:")]
		private FPButton m_btnClose;

		[SerializeField]
		private FPButton m_btnContinue;

		[SerializeField]
		private FPButton m_btnOfficialRules;

		[SerializeField]
		private FPButton m_btnSweepstakesFacts;

		[SerializeField]
		[Header("RawImages:")]
		private RawImage m_uiRawImage;

		private GetTextureFromURLService m_getTextureService;
		/// <summary>
		/// Kept after the download service is disposed, so DisposeSelf can still destroy the
		/// texture.
		/// </summary>
		private Texture2D m_LoadedTexture;
		private ContestEntryGameController m_controller;

		#endregion -- Properties -----------------------------

		#region -- Public Methods -----------------------------

		public override void InitData(object _data)
		{
			base.InitData(_data);

			// _data must be a ContestEntryGameController: the as-cast turns any other type into
			// null, and the next line then throws a NullReferenceException.
			m_controller = _data as ContestEntryGameController;

			m_getTextureService = new GetTextureFromURLService(m_controller.ContestEntryBgUrl, null);
			m_getTextureService.OnImageProcessedSuccess += HandleGetTextureFromURLOnSuccess;
			m_getTextureService.OnImageProcessedFailed += HandleGetTextureFromURLOnFailed;

			AppContent.Instance.GlobalLoader.Show();

			m_lblContinueBtn.text = AppContent.LocaleManagerInstance.GetCopy("CP_BTN_OK");
			m_lblHeader.text = AppContent.LocaleManagerInstance.GetCopy("CP_BONUS_GAME_CONTEST_HDR");
			m_lblOfficialRulesBtn.text = AppContent.LocaleManagerInstance.GetCopy("CP_OFFICIAL_RULES_BTN");
			m_lblSweepstakesFactsBtn.text = AppContent.LocaleManagerInstance.GetCopy("CP_SWEEPSTAKES_FACTS_BTN");

			// Started last, after the handlers are attached and the labels are set, so a result
			// always finds the view ready.
			m_getTextureService.StartDownload();
		}

		#endregion -- Public Methods -----------------------------

		#region -- Protected Methods -----------------------------

		protected override void AddListeners()
		{
			m_btnClose.OnClick += HandleCloseBtnOnClick;
			m_btnContinue.OnClick += HandleContinueBtnOnClick;
			m_btnOfficialRules.OnClick += HandleOfficialRulesBtnOnClick;
			m_btnSweepstakesFacts.OnClick += HandleSweepstakesFactsBtnOnClick;
		}

		#endregion -- Protected Methods -----------------------------

		#region -- Events Handling ---------------------------

		private void HandleGetTextureFromURLOnFailed(object sender, EventArgs e)
		{
			// A download can finish after the modal is disposed; the guard then skips all UI work.
			if(IsDisposed)
			{
				return;
			}

			RemoveGetTextureServiceListeners();

			// The URL is read inside this call, before CleanupGetTextureService sets the service
			// field to null.
			AppContent.UIFactory.ShowFatalError(
				GenericErrorDataVO
				.Create()
				.AddHeader("CP_GET_CONTEST_TEXTURE_ERROR_HDR", true)
				.AddMessage("CP_GET_CONTEST_TEXTURE_ERROR_BDY", true)
				.AddButton("CP_BTN_RESTART", AppContent.Instance.RestartApplication, true)
				.AddErrorDetails("Failed to get scratch card  bg by sign data.")
				.AddErrorURL(m_getTextureService.URL));

			CleanupGetTextureService();
		}

		private void HandleGetTextureFromURLOnSuccess(object sender, EventArgs e)
		{
			if(IsDisposed)
			{
				return;
			}

			m_LoadedTexture = m_getTextureService.Texture2D;

			m_uiRawImage.texture = m_getTextureService.Texture2D;

			AppContent.Instance.GlobalLoader.Hide();

			// AnimateIn slides the modal up and then runs the base PlayIn, so input is hooked up
			// only after this delayed call.
			UpdateUtil.CallLaterSeconds(0.5f, () =>
				{
					this.AnimateIn();
				});

			RemoveGetTextureServiceListeners();
			CleanupGetTextureService();
		}

		/// <summary>
		/// Both cleanup helpers check for null, so they can run from a handler and again from
		/// DisposeSelf.
		/// </summary>
		private void RemoveGetTextureServiceListeners()
		{
			if(m_getTextureService != null)
			{
				m_getTextureService.OnImageProcessedSuccess -= HandleGetTextureFromURLOnSuccess;
				m_getTextureService.OnImageProcessedFailed -= HandleGetTextureFromURLOnFailed;
			}
		}

		private void CleanupGetTextureService()
		{
			if(m_getTextureService != null)
			{
				m_getTextureService.Dispose();
				m_getTextureService = null;
			}
		}

		private void HandleCloseBtnOnClick(object sender, UGUIInteractionEventArgs e)
		{
			// Unsubscribing before calling the controller stops a second click from closing or
			// continuing twice.
			RemoveListeners();
			m_controller.CloseContestEntryGame();
		}

		private void HandleContinueBtnOnClick(object sender, UGUIInteractionEventArgs e)
		{
			RemoveListeners();
			m_controller.ContinueContestEntryGame();
		}

		private void HandleOfficialRulesBtnOnClick(object sender, UGUIInteractionEventArgs e)
		{
			// The rules and facts buttons leave the listeners in place, so the modal stays usable
			// afterwards.
			m_controller.ShowOfficialRules();
		}

		private void HandleSweepstakesFactsBtnOnClick(object sender, UGUIInteractionEventArgs e)
		{
			m_controller.ShowSweepsakeFacts();
		}

		#endregion -- Events Handling ---------------------------

		#region -- UI -----------------------------

		#region -- Control -----------------------------

		public override void RemoveListeners()
		{
			m_btnClose.OnClick -= HandleCloseBtnOnClick;
			m_btnContinue.OnClick -= HandleContinueBtnOnClick;
			m_btnOfficialRules.OnClick -= HandleOfficialRulesBtnOnClick;
			m_btnSweepstakesFacts.OnClick -= HandleSweepstakesFactsBtnOnClick;
		}

		#endregion -- Control -----------------------------

		#endregion -- UI -----------------------------

		#region -- Clean Up -----------------------------

		private void DestroyLoadedTexture()
		{
			if(m_LoadedTexture != null)
			{
				Destroy(m_LoadedTexture);
				m_LoadedTexture = null;
			}
		}

		/// <summary>
		/// Frees the texture and the download service before the base class kills the slide tween
		/// and removes the listeners again.
		/// </summary>
		protected override void DisposeSelf()
		{
			DestroyLoadedTexture();
			RemoveGetTextureServiceListeners();
			CleanupGetTextureService();
			RemoveListeners();

			m_controller = null;

			base.DisposeSelf();
		}

		#endregion -- Clean Up -----------------------------
	}
}
