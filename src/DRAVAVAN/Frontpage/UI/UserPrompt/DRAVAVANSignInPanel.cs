/*
 * Collects an email and password, checks them locally, and hands them to the user utility to log
 * in, showing local or server errors in a shared label. Selecting a field slides the input panel
 * to that field's anchor with a tween, and deselecting slides it back to the default anchor.
 * m_ActiveInput records which field owns the current position. Ending an edit on the email field
 * validates it and moves focus to the password field. Ending the password edit validates it and
 * runs the same path as the sign-in button. Listeners stay off while a login or web view is
 * pending and come back on failure.
 */
using UnityEngine;
using TMPro;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Events;
using DRAVAVAN.Frontpage.Net;
using DRAVAVAN.Frontpage.UI.Controls;
using Altetia.UGUI.Controls;
using DG.Tweening;
using System.Text.RegularExpressions;
using UnityEngine.UI;

namespace DRAVAVAN.Frontpage.UI.UserPrompt
{
	public class DRAVAVANSignInPanel : AbstractUserPromptPanel
	{
        #region Public Properties
        [Header("RectTransforms")]
        [SerializeField]
        public RectTransform Visuals = null;

        /// <summary>
        /// Moved by copying the anchoredPosition of m_DefaultPos, m_EmailPos or m_PasswordPos;
        /// those three serve here only as position markers.
        /// </summary>
        [SerializeField]
        public RectTransform m_InputPanel = null;

        [SerializeField]
        public RectTransform m_DefaultPos = null;

        [SerializeField]
        public RectTransform m_EmailPos = null;

        [SerializeField]
        public RectTransform m_PasswordPos = null;

        [Header("TextMeshProUGUIs")]

        [SerializeField]
		public TextMeshProUGUI ForgotPasswordBtnLbl = null;

		[SerializeField]
		public TextMeshProUGUI SignInBtnLbl = null;

		[SerializeField]
		public TextMeshProUGUI ErrorLbl = null;

        [SerializeField]
        public TextMeshProUGUI m_lblDisclaimer = null;

        [SerializeField]
        public TextMeshProUGUI HeaderLbl = null;

        [SerializeField]
        public TextMeshProUGUI InstructionLbl = null;

        [SerializeField]
        [Header("Input Fields")]
        public FPInputField EmailInput = null;

        [SerializeField]
        public FPInputField PasswordInput = null;
        [SerializeField]
        private Text m_txtEmailPlaceholderInput = null;

        [SerializeField]
        private Text m_txtPasswordPlaceholderInput = null;

        [Header("Buttons")]
        [SerializeField]
        public FPButton BackBtn = null;

		[SerializeField]
		public FPButton ForgotPasswordBtn = null;

		[SerializeField]
		public FPButton SignInBtn = null;

        [SerializeField]
        private FPButton m_btnDisclaimer = null;

        #endregion
        #region Private Properties
        private UserLoginService m_Service;

		/// <summary>
		/// Refreshed from the field text by the validators and submit handlers; ProcessInput sends
		/// these values, so ValidateInput must run before it.
		/// </summary>
		protected string m_Email;

		protected string m_Password;

		/// <summary>
		/// Set by OutputError and cleared by ClearErrorOutput. HandleSignInOnClick reads it right
		/// after ValidateInput to decide between retrying and logging in.
		/// </summary>
		private bool m_IsError = false;

        private bool isMovingInputPanel;

        /// <summary>
        /// The field that last took focus. It is null at the default position or after its own
        /// deselect has run.
        /// </summary>
        private FPInputField m_ActiveInput;

        #endregion
        #region Lifecycle
        public override void Init()
        {
            base.Init();

            // Set input field colors
            EmailInput.ErrorColor = new Color(1, 0, 0);
            PasswordInput.ErrorColor = new Color(1, 0, 0);
            EmailInput.ActiveColor = new Color(0.137f, 0.518f, 0.776f);
            PasswordInput.ActiveColor = new Color(0.137f, 0.518f, 0.776f);

            // Hides the native text box that Unity's InputField shows above the on-screen keyboard
            // on mobile, so typing happens in the panel that slides into view.
            EmailInput.Input.shouldHideMobileInput = true;
            PasswordInput.Input.shouldHideMobileInput = true;
            isMovingInputPanel = false;

            m_Email = string.Empty;
            m_Password = string.Empty;
            SignInBtnLbl.text = AppContent.LocaleManagerInstance.GetCopy("CP_SIGNIN_PANEL_SIGNIN_BTN");
            ForgotPasswordBtnLbl.text = AppContent.LocaleManagerInstance.GetCopy("CP_SIGNIN_PANEL_FORGOT_PASS_BTN");
            // Snaps the panel to the default anchor without tweening, so each Init starts from a
            // known position.
            m_InputPanel.anchoredPosition = m_DefaultPos.anchoredPosition;
            m_txtEmailPlaceholderInput.text = AppContent.LocaleManagerInstance.GetCopy("CP_INPUT_EMAIL");
            m_txtPasswordPlaceholderInput.text = AppContent.LocaleManagerInstance.GetCopy("CP_INPUT_PASSWORD");
            m_lblDisclaimer.text = AppContent.LocaleManagerInstance.GetCopy("CP_LOGIN_USER_DISCLAIMER");
            HeaderLbl.text = AppContent.LocaleManagerInstance.GetCopy("CP_SIGNIN_HDR");
            InstructionLbl.text = AppContent.LocaleManagerInstance.GetCopy("CP_SIGNIN_INSTRUCTION");
            // Also resets m_IsError, so a fresh panel starts with no error shown.
            ClearErrorOutput();
        }

        public override void Activate()
        {
            base.Activate();
            AddListeners();
        }
        #endregion
        #region User Interaction Methods

        protected override void AddListeners()
        {
            // Removing first keeps each handler subscribed once, even though AddListeners runs
            // again after every failed attempt or web view.
            RemoveListeners();

            ForgotPasswordBtn.OnClick += HandleForgotPasswordOnClick;
            SignInBtn.OnClick += HandleSignInOnClick;
            BackBtn.OnClick += HandleBackOnClick;
            EmailInput.OnSubmitted += HandleEmailOnSubmitted;
            PasswordInput.OnSubmitted += HandlePasswordOnSubmitted;
            EmailInput.Input.onEndEdit.AddListener(HandleEmailOnEditEnd);
            PasswordInput.Input.onEndEdit.AddListener(HandlePasswordOnEditEnd);
            m_btnDisclaimer.OnClick += HandleDisclaimerBtnOnClick;

            EmailInput.OnSelected += HandleInputOnSelected;
            PasswordInput.OnSelected += HandleInputOnSelected;
            EmailInput.OnDeselected += HandleInputOnDeselected;
            PasswordInput.OnDeselected += HandleInputOnDeselected;
        }
        /// <summary>
        /// Runs the deselect for the previous field first, which kills its tween and clears
        /// m_ActiveInput. It then records the sender and slides to that field's anchor. A sender
        /// that is neither field leaves the panel heading back to default.
        /// </summary>
        private void HandleInputOnSelected(object _sender, UGUIInteractionEventArgs _args)
        {
            if (m_ActiveInput != null)
            {
                HandleInputOnDeselected(m_ActiveInput, null);
            }

            m_ActiveInput = (FPInputField)_sender;

            if (m_ActiveInput == EmailInput)
            {
                MoveToEmailField();
            }
            else if (m_ActiveInput == PasswordInput)
            {
                MoveToPasswordField();
            }
        }
        private void MoveToEmailField()
        {
            isMovingInputPanel = true;

            // Killing tweens on the panel stops a slide that is still running, so two DOAnchorPos
            // tweens never drive the same position. The one-second tween starts from wherever the
            // panel is now.
            DOTween.Kill(m_InputPanel);
            m_InputPanel.DOAnchorPos(m_EmailPos.anchoredPosition, 1.0f).SetEase(Ease.InOutQuad).OnComplete(() => {
                isMovingInputPanel = false;
            });
        }
        private void MoveToPasswordField()
        {
            isMovingInputPanel = true;

            // Same as MoveToEmailField but targets the password anchor.
            DOTween.Kill(m_InputPanel);
            m_InputPanel.DOAnchorPos(m_PasswordPos.anchoredPosition, 1.0f).SetEase(Ease.InOutQuad).OnComplete(() => {
                isMovingInputPanel = false;
            });
        }
        /// <summary>
        /// When the old field's deselect arrives after m_ActiveInput already points at the newly
        /// selected field, the check fails and the panel stays at the new field's anchor instead of
        /// returning to default.
        /// </summary>
        private void HandleInputOnDeselected(object _sender, UGUIInteractionEventArgs _args)
        {
            // Only reset input positioning if the event is from the currently selected field
            if (m_ActiveInput == (_sender as FPInputField))
            {
                m_ActiveInput = null;

                DOTween.Kill(m_InputPanel);
                m_InputPanel.DOAnchorPos(m_DefaultPos.anchoredPosition, 1.0f).SetEase(Ease.InOutQuad);
            }
        }
        /// <summary>
        /// Unity's onEndEdit fires whenever editing stops, including on loss of focus, so every end
        /// of edit runs the submit logic. The string argument is ignored and the text is read again
        /// from the field.
        /// </summary>
        private void HandleEmailOnEditEnd(string arg0)
        {
            HandleEmailOnSubmitted(null, null);
        }

        private void HandlePasswordOnEditEnd(string arg0)
        {
            HandlePasswordOnSubmitted(null, null);
        }

        /// <summary>
        /// Stores the text, unfocuses the field, then validates it. On success focus jumps to the
        /// password field and the panel slides there; on failure the panel returns to default.
        /// IsEmailValid clears any error shown, and its message is not displayed here.
        /// </summary>
        private void HandleEmailOnSubmitted(object _sender, UGUIInteractionEventArgs _args)
        {
            m_Email = EmailInput.Input.text;
            EmailInput.Input.DeactivateInputField();

            string error = string.Empty;

            if (IsEmailValid(ref error))
            {
                PasswordInput.Input.ActivateInputField();
                // Set by hand so that a later deselect of the password field matches m_ActiveInput
                // and returns the panel to default.
                m_ActiveInput = PasswordInput;
                MoveToPasswordField();
            }
            else
            {
                HandleInputOnDeselected(m_ActiveInput, null);
            }
        }

        /// <summary>
        /// For example, ending the edit with 3 characters fails IsPasswordValid and no login
        /// starts. With 6 or more characters the full sign-in path runs, which checks the email
        /// again too.
        /// </summary>
        private void HandlePasswordOnSubmitted(object _sender, UGUIInteractionEventArgs _args)
        {
            m_Password = PasswordInput.Input.text;
            PasswordInput.Input.DeactivateInputField();
            // Runs before validation, so the panel is already heading back to default whichever
            // branch follows.
            HandleInputOnDeselected(PasswordInput, null);

            string error = string.Empty;

            if (IsPasswordValid(ref error))
            {
                // Trigger log-in function now that the password field is filled.
                HandleSignInOnClick(null, null);
            }
            else
            {
                HandleInputOnDeselected(m_ActiveInput, null);
            }
        }

        /// <summary>
        /// Unfocuses both fields and slides the panel home before checking, then reports only the
        /// first failing field. Email is checked first, so when both are invalid only the email
        /// error shows. IsEmailValid clears earlier error output at its start, so m_IsError
        /// reflects this check alone.
        /// </summary>
        private void ValidateInput()
        {
            EmailInput.Input.DeactivateInputField();
            PasswordInput.Input.DeactivateInputField();

            DOTween.Kill(m_InputPanel);
            m_InputPanel.DOAnchorPos(m_DefaultPos.anchoredPosition, 1.0f).SetEase(Ease.InOutQuad);

            string errorMsg = string.Empty;

            if (!IsEmailValid(ref errorMsg))
            {
                OutputError(errorMsg, EmailInput);
            }
            else if (!IsPasswordValid(ref errorMsg))
            {
                OutputError(errorMsg, PasswordInput);
            }
        }

        /// <summary>
        /// The pattern accepts a local part of word characters and the listed symbols, optionally
        /// in dot-separated runs, then "@". After that comes either one or more word-or-hyphen
        /// labels each followed by a dot and a final 2 to 4 letter label, or four dot-separated
        /// groups of 1 to 3 digits. A domain with no dot after "@" fails, and so does one whose
        /// final label has five or more letters.
        /// </summary>
        private bool IsEmailValid(ref string errorMsg)
        {
            m_Email = EmailInput.Input.text;

            Regex regex = new Regex(@"^[\w!#$%&'*+\-/=?\^_`{|}~]+(\.[\w!#$%&'*+\-/=?\^_`{|}~]+)*@((([\-\w]+\.)+[a-zA-Z]{2,4})|(([0-9]{1,3}\.){3}[0-9]{1,3}))$");

            ClearErrorOutput();

            if (m_Email == string.Empty || !regex.IsMatch(m_Email))
            {
                errorMsg = "Please enter a valid email address";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only length is checked: 5 characters fails and 6 passes, and the content is left to the
        /// server.
        /// </summary>
        private bool IsPasswordValid(ref string errorMsg)
        {
            m_Password = PasswordInput.Input.text;

            if (m_Password == string.Empty || m_Password.Length < 6)
            {
                errorMsg = "Please enter a valid password";
                return false;
            }

            return true;
        }
        private void HandleDisclaimerBtnOnClick(object sender, UGUIInteractionEventArgs e)
        {
            AppContent.Instance.OpenInternalURL(AppContent.Instance.AppData.Config.PrivacyPolicyURL);
        }
        protected override void RemoveListeners()
        {
            ForgotPasswordBtn.OnClick -= HandleForgotPasswordOnClick;
            SignInBtn.OnClick -= HandleSignInOnClick;
            BackBtn.OnClick -= HandleBackOnClick;
            EmailInput.OnSubmitted -= HandleEmailOnSubmitted;
            PasswordInput.OnSubmitted -= HandlePasswordOnSubmitted;
            EmailInput.Input.onEndEdit.RemoveListener(HandleEmailOnEditEnd);
            PasswordInput.Input.onEndEdit.RemoveListener(HandlePasswordOnEditEnd);
            EmailInput.OnSelected -= HandleInputOnSelected;
            PasswordInput.OnSelected -= HandleInputOnSelected;
            EmailInput.OnDeselected -= HandleInputOnDeselected;
            PasswordInput.OnDeselected -= HandleInputOnDeselected;
            m_btnDisclaimer.OnClick -= HandleDisclaimerBtnOnClick;

            // The null check lets this run when AppContent has no UserUtil. This removal pairs
            // with the subscription ProcessInput adds.
            if (AppContent.Instance.UserUtil != null)
            {
                AppContent.Instance.UserUtil.OnUserLoginError -= HandleOnUserLoginError;
            }
        }

        // User Input Methods
        private void HandleForgotPasswordOnClick(object _sender, UGUIInteractionEventArgs _args)
        {
            // Listeners stay off while the web view is open. On completion they come back only if
            // no user ID was set; otherwise WebviewPostLogin takes over.
            RemoveListeners();
            AppContent.Instance.TrackingManager.TrackEvent("ACTIVATE_PCHACCOUNT_FORGOTPASSWORD");
            AppContent.Instance.UserUtil.ShowForgotPasswordWebView(HandleForgotPasswordWebViewComplete);
        }

        private void HandleForgotPasswordWebViewComplete()
        {
            if (string.IsNullOrEmpty(AppContent.Instance.UserData.UID))
            {
                AddListeners();
            }
            else
            {
                AppContent.Instance.UserUtil.WebviewPostLogin();
            }
        }

        /// <summary>
        /// Removing listeners first stops repeated taps or submit events from starting a second
        /// login. On a validation failure the listeners return at once. On success they stay off
        /// until HandleOnUserLoginError adds them back.
        /// </summary>
        private void HandleSignInOnClick(object _sender, UGUIInteractionEventArgs _args)
        {
            RemoveListeners();
            ValidateInput();
            if (m_IsError)
            {
                AddListeners();
            }
            else
            {
                ProcessInput();
            }
        }

        /// <summary>
        /// Virtual so a subclass can send the credentials another way. Here the error handler is
        /// subscribed before the login call, so an error raised during the call still reaches it.
        /// </summary>
        protected virtual void ProcessInput()
        {
            AppContent.Instance.UserUtil.OnUserLoginError += HandleOnUserLoginError;
            AppContent.Instance.UserUtil.LoginAsDRAVAVAN(m_Email, m_Password);
        }

        /// <summary>
        /// Unsubscribes first so the handler runs once per attempt. Only the first server error is
        /// looked at: an "email" or "password" error is shown on that field, and any other name
        /// opens the sign-in web view. With an empty list nothing is shown. Listeners are added
        /// back in every case, including after opening the web view.
        /// </summary>
        private void HandleOnUserLoginError(object sender, UserLoginFlowErrorEventArgs e)
        {
            AppContent.Instance.UserUtil.OnUserLoginError -= HandleOnUserLoginError;
            foreach (ServerErrorVO error in e.Errors)
            {
                if (error.Name == "email")
                {
                    OutputError(error.Message, EmailInput);
                    break;
                }
                else if (error.Name == "password")
                {
                    OutputError(error.Message, PasswordInput);
                    break;
                }
                else
                {
                    AppContent.Instance.UserUtil.ShowSignInWebView(HandleSignInWebViewComplete);
                    break;
                }
            }

            // Re-add event listeners.
            AddListeners();
        }

        /// <summary>
        /// Mirrors the forgot-password completion: without a user ID the form becomes usable again,
        /// otherwise WebviewPostLogin continues the login.
        /// </summary>
        private void HandleSignInWebViewComplete()
        {
            if (string.IsNullOrEmpty(AppContent.Instance.UserData.UID))
            {
                AddListeners();
            }
            else
            {
                AppContent.Instance.UserUtil.WebviewPostLogin();
            }
        }

        /// <summary>
        /// Marks every given field as errored and shows the message. Each call in this code passes
        /// a single field.
        /// </summary>
        private void OutputError(string errorMsg, params FPInputField[] _inputs)
        {
            m_IsError = true;
            ErrorLbl.text = errorMsg;
            ErrorLbl.gameObject.SetActive(true);
            for(int i = 0, length = _inputs.Length; i < length; i++)
            {
                FPInputField item = _inputs[i];
                item.HasError = true;
            }
        }

        /// <summary>
        /// Resets only m_IsError and the label; the HasError flags set by OutputError stay as they
        /// are.
        /// </summary>
        private void ClearErrorOutput()
        {
            m_IsError = false;
            ErrorLbl.gameObject.SetActive(false);
            ErrorLbl.text = string.Empty;
        }
        // User Input Methods
        protected virtual void HandleBackOnClick(object _sender, UGUIInteractionEventArgs _args)
        {
            RemoveListeners();
            DispatchBack();
        }
        #endregion
        #region Deactivation

        /// <summary>
        /// Clears the typed text, the cached credentials and the error flag so the next activation
        /// starts empty. The label visibility reuses m_IsError, which is false at that point.
        /// </summary>
        public override void Deactivate()
        {
            base.Deactivate();
            RemoveListeners();

            // UI Cleanup
            EmailInput.Input.text = string.Empty;
            PasswordInput.Input.text = string.Empty;
            m_Email = string.Empty;
            m_Password = string.Empty;
            m_IsError = false;
            ErrorLbl.gameObject.SetActive(m_IsError);
        }

        #endregion
        #region Dispose

        /// <summary>
        /// Kills the panel tween before Deactivate so no slide keeps running after disposal.
        /// Deactivate also removes the listeners.
        /// </summary>
        protected override void DisposeSelf()
        {
            DOTween.Kill(m_InputPanel);
            Deactivate();
            base.DisposeSelf();
        }
        #endregion
    }
}
