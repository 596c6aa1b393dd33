/*
 * Shows a prompt whose header and body come from a BonusGamePathPromptController passed to
 * InitData, with localized OK copy on its confirm button. The button is only subscribed once the
 * intro reports PlayInComplete, so it does nothing while the prompt slides in. A click
 * unsubscribes first and then hands control to the controller.
 */
using System;

using UnityEngine;

using TMPro;

using Altetia.UGUI.Controls;

using DRAVAVAN.Frontpage.Controllers.Prompts;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.UI.Controls;

namespace DRAVAVAN.Frontpage.UI
{
	public class BonusGamePathPrompt : AbstractPrompt
	{
		#region textMeshProUGUIs

		[SerializeField] [HeaderAttribute("TextMeshProUGUIs:")]
		private TextMeshProUGUI m_lblHeader;
		[SerializeField] private TextMeshProUGUI m_lblBody;
		[SerializeField] private TextMeshProUGUI m_lblConfirmBtn;

		#endregion textMeshProUGUIs

		#region FPButtons

		[SerializeField] [HeaderAttribute("FPButtons:")]
		private FPButton m_btnConfirm;

		#endregion FPButtons

		// private
		private BonusGamePathPromptController m_controller;

		public override void InitData(object _data)
		{
			base.InitData(_data);

			// The as cast yields null for any other type, and the next line then throws, so the
			// data must be this controller type.
			m_controller = _data as BonusGamePathPromptController;

			// set the header label text
			m_lblHeader.text = m_controller.HeaderCopy;

			// set the body label text
			m_lblBody.text = m_controller.BodyCopy;

			// set the close btn label text
			m_lblConfirmBtn.text = AppContent.LocaleManagerInstance.GetCopy("CP_BTN_OK");
		}

		public override void PlayIn()
		{
			// AbstractPrompt.PlayIn does nothing, so the only work here is the sound. Random.Range
			// with int bounds excludes the upper bound, so randomIndex is 0 or 1.
			base.PlayIn();
			string[] soundFile = { "harp-win.wav", "game-win.wav" };
			int randomIndex = UnityEngine.Random.Range(0, soundFile.Length);
			AppContent.Instance.AudioManager.Play(soundFile[randomIndex]);
		}

		public override void PlayInComplete()
		{
			base.PlayInComplete();

			// handle events
			m_btnConfirm.OnClick += HandleConfirmBtnOnClick;
		}

		private void HandleConfirmBtnOnClick(object sender, UGUIInteractionEventArgs e)
		{
			// Unsubscribing before calling the controller means a second click while the prompt
			// closes does not reach the controller again.
			RemoveListeners();

			// handle btn action
			m_controller.HandleConfirmBtnOnClick();
		}

		public override void RemoveListeners()
		{
			// button event listeners
			m_btnConfirm.OnClick -= HandleConfirmBtnOnClick;
		}

		protected override void DisposeSelf()
		{
			// set
			m_controller = null;

			// set
			base.DisposeSelf();
		}
	}
}
