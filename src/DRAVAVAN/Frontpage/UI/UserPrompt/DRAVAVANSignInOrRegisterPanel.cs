/*
 * Shows the choice between signing in and registering. Init fills the header, instruction, both
 * button labels and the disclaimer from the locale manager, and Activate subscribes the four
 * button handlers. A sign-in or register tap unhooks the handlers, logs a tracking event and calls
 * DispatchPanelChange with an index. Back unhooks the handlers and calls DispatchBack. The
 * disclaimer button opens the configured privacy policy URL and leaves the handlers in place, so
 * it can be tapped again.
 */
using UnityEngine;
using TMPro;
using DRAVAVAN.Frontpage.Data.Content;
using Altetia.UGUI.Controls;
using DRAVAVAN.Frontpage.UI.Controls;

namespace DRAVAVAN.Frontpage.UI.UserPrompt
{
    public class DRAVAVANSignInOrRegisterPanel : AbstractUserPromptPanel
    {
        #region Public Properties

        [SerializeField]
		public FPButton BackBtn =  null;

		[SerializeField]
		public FPButton SignInBtn = null;

		[SerializeField]
		public TextMeshProUGUI SignInBtnLbl = null;

		[SerializeField]
		public FPButton RegisterBtn = null;

		[SerializeField]
		public TextMeshProUGUI RegisterBtnLbl = null;

		[SerializeField]
		public TextMeshProUGUI HeaderLbl = null;

		[SerializeField]
		public TextMeshProUGUI InstructionLbl = null;

        [SerializeField]
        public TextMeshProUGUI m_lblDisclaimer = null;

        [SerializeField]
        private FPButton m_btnDisclaimer = null;

        #endregion
        public override void Init()
        {
            base.Init();
            SignInBtnLbl.text = AppContent.LocaleManagerInstance.GetCopy("CP_SIGNIN_REG_SIGNIN_BTN");
            RegisterBtnLbl.text = AppContent.LocaleManagerInstance.GetCopy("CP_SIGNIN_REG_REGISTER_BTN");
            m_lblDisclaimer.text = AppContent.LocaleManagerInstance.GetCopy("CP_LOGIN_USER_DISCLAIMER");

            HeaderLbl.text = AppContent.LocaleManagerInstance.GetCopy("CP_SIGNIN_REG_HDR");
            InstructionLbl.text = AppContent.LocaleManagerInstance.GetCopy("CP_SIGNIN_REG_INSTRUCTION");
        }
        #region User Input Methods

        /// <summary>
        /// Each call adds one subscription per button and RemoveListeners takes one away, so calls
        /// to the two must stay paired or a handler would run more than once per click.
        /// </summary>
        protected override void AddListeners()
        {
           SignInBtn.OnClick += HandleSignInOnClick;
           RegisterBtn.OnClick += HandleRegisterOnClick;
           BackBtn.OnClick += HandleBackOnClick;
            m_btnDisclaimer.OnClick += HandleDisclaimerBtnOnClick;
        }

        /// <summary>
        /// Deactivate and DisposeSelf call this again even after a click handler may already have
        /// done so.
        /// </summary>
        protected override void RemoveListeners()
        {
           SignInBtn.OnClick -= HandleSignInOnClick;
           RegisterBtn.OnClick -= HandleRegisterOnClick;
           BackBtn.OnClick -= HandleBackOnClick;
            m_btnDisclaimer.OnClick -= HandleDisclaimerBtnOnClick;
        }

        #endregion
        #region Lifecycle

        public override void Activate()
        {
            base.Activate();
            AddListeners();
        }

        #region User Input Methods
        private void HandleDisclaimerBtnOnClick(object sender, UGUIInteractionEventArgs e)
        {
            AppContent.Instance.OpenInternalURL(AppContent.Instance.AppData.Config.PrivacyPolicyURL);
        }
        /// <summary>
        /// Unhooking before dispatching stops a second tap during the panel change from firing
        /// another change. The handlers come back only on the next Activate.
        /// </summary>
        private void HandleSignInOnClick(object _sender, UGUIInteractionEventArgs _args)
        {
            RemoveListeners();
            AppContent.Instance.TrackingManager.TrackEvent("ACTIVATE_DRAVAVAN_SIGN_IN_TAP");
            DispatchPanelChange(2);
        }

        private void HandleRegisterOnClick(object _sender, UGUIInteractionEventArgs _args)
        {
            RemoveListeners();
            AppContent.Instance.TrackingManager.TrackEvent("ACTIVATE_DRAVAVAN_REGISTER_TAP");
            DispatchPanelChange(3);
        }

        /// <summary>
        /// Back has no tracking event, unlike the other two choices.
        /// </summary>
        private void HandleBackOnClick(object _sender, UGUIInteractionEventArgs _args)
        {
            RemoveListeners();
            DispatchBack();
        }

        #endregion
        #region Deactivation

        public override void Deactivate()
        {
            base.Deactivate();
            RemoveListeners();
        }

        #endregion
        #region Dispose

        /// <summary>
        /// Listeners are removed before base disposal runs, while the button references are still
        /// in use.
        /// </summary>
        protected override void DisposeSelf()
        {
            RemoveListeners();
            base.DisposeSelf();
        }
        #endregion
        #endregion
    }
}
