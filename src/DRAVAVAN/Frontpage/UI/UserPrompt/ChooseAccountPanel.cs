/*
 * First login panel, offering to connect an existing account or to continue as a guest. Init logs
 * a tracking event and localizes the labels. Buttons are hooked only in Activate and unhooked by
 * RemoveListeners, which Deactivate, DisposeSelf and each button handler call. Connecting asks the
 * host for panel 1, guest registration re-enables the buttons only if a login error is reported,
 * and Escape opens a quit confirmation instead of going back.
 */
using UnityEngine;
using TMPro;
using Altetia.UGUI.Controls;
using DRAVAVAN.Frontpage.UI.Controls;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Events;

namespace DRAVAVAN.Frontpage.UI.UserPrompt
{
	public class ChooseAccountPanel : AbstractUserPromptPanel
	{
		// [SerializeField] - Text Mesh Pro
		
		// TextMeshProUGUIs:
		[SerializeField]
		[Header("TextMeshProUGUIs:")]
		private TextMeshProUGUI m_lblWelcome;
		[SerializeField]
		private TextMeshProUGUI m_lblDisclaimer;
		[SerializeField]
		private TextMeshProUGUI m_lblConnectToDRAVAVANAccountBtn;
		[SerializeField]
		private TextMeshProUGUI m_lblContinueAsGuestBtn;

		// FPButtons:
		[SerializeField]
		[Header("FPButtons:")]
		private FPButton m_btnConnectToDRAVAVANAccount;
		[SerializeField]
		private FPButton m_btnContinueAsGuest;
		[SerializeField]
		private FPButton m_btnDisclaimer;

		// *************************************************************************
		// Public Methods:
		// *************************************************************************
		public override void Init()
		{
			base.Init();

			AppContent.Instance.TrackingManager.TrackEvent("ACTIVATE_OPEN", null);

			// Localize text.
			m_lblWelcome.text = AppContent.LocaleManagerInstance.GetCopy("CP_LOGIN_USER_WELCOME");
			m_lblDisclaimer.text = AppContent.LocaleManagerInstance.GetCopy("CP_LOGIN_USER_DISCLAIMER");
			m_lblConnectToDRAVAVANAccountBtn.text = AppContent.LocaleManagerInstance.GetCopy("CP_LOGIN_USER_CONNECT_DRAVAVAN_ACCOUNT_BTN");
			m_lblContinueAsGuestBtn.text = AppContent.LocaleManagerInstance.GetCopy("CP_LOGIN_USER_CONTINUE_GUEST_BTN");
		}

		protected override void OnAndroidBack() {
			// Yes runs the base HandleAndroidQuitConfirm, which stops the Escape check and quits;
			// No runs HandleAndroidQuitCancel, so a later Escape can open the dialog again.
			AppContent.UIFactory.ShowAndroidQuitError(GenericErrorDataVO.Create().AddHeader("CP_ANDROID_BACK_HEADER")
				.AddMessage("CP_ANDROID_BACK_BODY")
				.AddButton("CP_BTN_YES", HandleAndroidQuitConfirm)
				.AddButton("CP_BTN_NO", HandleAndroidQuitCancel)
			);
		}
		
		protected override void AddListeners() {
			m_btnConnectToDRAVAVANAccount.OnClick += HandleConnectToDRAVAVANAccountOnClick;
			m_btnContinueAsGuest.OnClick += HandleContinueAsGuestOnClick;
			m_btnDisclaimer.OnClick += HandleDisclaimerBtnOnClick;
		}

		protected override void RemoveListeners()
		{
			// Removing a handler that is not subscribed does nothing, so this can run from several
			// paths in a row.
			m_btnConnectToDRAVAVANAccount.OnClick -= HandleConnectToDRAVAVANAccountOnClick;
			m_btnContinueAsGuest.OnClick -= HandleContinueAsGuestOnClick;
			m_btnDisclaimer.OnClick -= HandleDisclaimerBtnOnClick;
			
			// Also drops a pending guest login error handler, so a deactivated panel no longer
			// re-enables its buttons.
			AppContent.Instance.UserUtil.OnUserLoginError -= HandleOnUserLoginError;
		}

		public override void Activate() {
			base.Activate();
			
			// Listeners are added after the base Activate, which the host calls only once the
			// slide-in ends.
			AddListeners();
		}
		
		private void HandleDisclaimerBtnOnClick(object sender, UGUIInteractionEventArgs e) {

		}

		private void HandleConnectToDRAVAVANAccountOnClick(object _sender, UGUIInteractionEventArgs _args) {
			// Buttons are unhooked first, so a second click cannot dispatch a second change.
			RemoveListeners();
			
			DispatchPanelChange(1);
		}

		private void HandleContinueAsGuestOnClick(object _sender, UGUIInteractionEventArgs _args) {
			RemoveListeners();
			
			// Subscribed before RegisterAsGuest, so an error is caught even if it is raised during
			// that call.
			AppContent.Instance.UserUtil.OnUserLoginError += HandleOnUserLoginError;
				
				AppContent.Instance.UserUtil.RegisterAsGuest();
		}
		
		private void HandleOnUserLoginError(object sender, UserLoginFlowErrorEventArgs e) {
			// The handler unsubscribes itself and restores the buttons, so the user can try again.
			AppContent.Instance.UserUtil.OnUserLoginError -= HandleOnUserLoginError;
			
			AddListeners();
		}

		public override void Deactivate()
		{
			base.Deactivate();
			
			RemoveListeners();
		}

		protected override void DisposeSelf()
		{
			RemoveListeners();

			base.DisposeSelf();
		}
	}
}
