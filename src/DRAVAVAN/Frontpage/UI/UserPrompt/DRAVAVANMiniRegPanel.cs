/*
 * Drives a mobile mini-registration form with five fields (first name, email, confirm email,
 * password, confirm password). As each field gains focus, the input panel slides to a matching
 * slot so the field stays clear of the on-screen keyboard. Submitting or leaving a field checks it
 * and moves focus on to the next one, and the last match starts registration. Registration
 * re-checks every field in order, shows only the first failure, then sends the stored values to
 * the user utility. A server error either marks the email or password field, or falls back to a
 * web view. Listeners are detached while a request is pending and reattached on each failure path.
 */
using UnityEngine;
using UnityEngine.UI;
using Altetia.UGUI.Controls;
using DRAVAVAN.Frontpage;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using TMPro;
using DG.Tweening;
using DRAVAVAN.Frontpage.Events;
using DRAVAVAN.Frontpage.UI.Controls;

namespace DRAVAVAN.Frontpage.UI.UserPrompt
{
	/// <summary>
	/// Form panel whose field strings, error flag and active field are shared by the selection,
	/// submit-chain and validation handlers below.
	/// </summary>
	public class DRAVAVANMiniRegPanel : AbstractUserPromptPanel
	{
		/// <summary>
		/// Opens the privacy policy URL from the app config in the internal browser.
		/// </summary>
		[SerializeField][HeaderAttribute("Buttons:")]private FPButton m_btnDisclaimer;

		[SerializeField]public FPButton BackBtn;
		[SerializeField]public FPButton RegisterBtn;

		[SerializeField][HeaderAttribute("TextMeshProUGUIs:")]public TextMeshProUGUI RegisterBtnLbl;
		[SerializeField]public TextMeshProUGUI ErrorLbl;
		[SerializeField]public TextMeshProUGUI InstructionsLbl;
		[SerializeField]public TextMeshProUGUI m_lblDisclaimer;
		[SerializeField]public TextMeshProUGUI HeaderLbl;
		[SerializeField]public TextMeshProUGUI SubInstructionLbl;

		[SerializeField][HeaderAttribute("InputFields:")]public FPInputField FirstNameInput;
		[SerializeField]public FPInputField EmailInput;
		[SerializeField]public FPInputField ConfirmEmailInput;
		[SerializeField]public FPInputField PasswordInput;
		[SerializeField]public FPInputField ConfirmPasswordInput;

		//Placeholders
		[SerializeField][HeaderAttribute("Texts:")]private Text m_txtFirstNamePlaceholderInput;
		[SerializeField]private Text m_txtEmailPlaceholderInput;
		[SerializeField]private Text m_txtConfirmEmailPlaceholderInput;
		[SerializeField]private Text m_txtPasswordPlaceholderInput;
		[SerializeField]private Text m_txtConfirmPasswordPlaceholderInput;

		/// <summary>
		/// Anchored positions that the input panel slides between; m_InputPanel is moved, and the
		/// other rects only supply target positions.
		/// </summary>
		[SerializeField][HeaderAttribute("RectTransforms:")]public RectTransform m_PositionHolder;
		[SerializeField]public RectTransform m_InputPanel;
		[SerializeField]public RectTransform m_DefaultPos;
		[SerializeField]public RectTransform m_FirstNamePos;
		[SerializeField]public RectTransform m_EmailPos;
		[SerializeField]public RectTransform m_EmailConfirmPos;
		[SerializeField]public RectTransform m_PasswordPos;
		[SerializeField]public RectTransform m_PasswordConfirmPos;

		[SerializeField]public GameObject dravavanLogoGameObject;

		/// <summary>
		/// Last values read from the fields; each validator refreshes its own value, and
		/// CreateAccount sends all five as they stand.
		/// </summary>
		private string m_strFirstName;
		private string m_strEmail;
		private string m_strConfirmEmail;
		private string m_strPassword;
		private string m_strConfirmPassword;
		/// <summary>
		/// Set by OutputError and cleared by ClearErrorOutput; HandleRegisterOnClick reads it right
		/// after ValidateInput to decide whether to register.
		/// </summary>
		private bool m_IsError;
		private bool isMovingInputPanel;
		/// <summary>
		/// The field the panel is currently positioned for; null once the panel has been sent back
		/// to the default slot.
		/// </summary>
		private FPInputField m_ActiveInput;

		public DRAVAVANMiniRegPanel() {}

		#region Mono
		public override void Init()
		{
			base.Init();

			float _screenWidth = Screen.width;
			float _screenHeight = Screen.height;

			// Ratio of the short side to the long side, whatever the orientation: 1080x1920 gives
			// 0.5625, and 1536x2048 gives 0.75.
			float _aspect = _screenWidth / _screenHeight;

			if ( _aspect > 1f )
			{
				_aspect = _screenHeight / _screenWidth;
			}

			// Only screens wider than 0.6 (tablet-like, e.g. 0.75) hide the logo and lift the
			// holder by 150 units; a 0.5625 phone keeps the default layout.
			if ( _aspect > 0.6f )
			{
				dravavanLogoGameObject.SetActive(false);

				float _scrollHeightMove = 150f;

				// Move None scrollable content to make room for the keyboard
				Vector2 _newPosition = m_PositionHolder.anchoredPosition;
				_newPosition.y += _scrollHeightMove;
				
				m_PositionHolder.anchoredPosition = _newPosition;
			}

			FirstNameInput.ErrorColor = Color.red;
			EmailInput.ErrorColor = Color.red;
			ConfirmEmailInput.ErrorColor = Color.red;
			PasswordInput.ErrorColor = Color.red;
			ConfirmPasswordInput.ErrorColor = Color.red;

			Color _activeColor = new Color( 0.137f, 0.518f, 0.776f ); // #2384C6

			FirstNameInput.ActiveColor = _activeColor;
			EmailInput.ActiveColor = _activeColor;
			ConfirmEmailInput.ActiveColor = _activeColor;
			PasswordInput.ActiveColor = _activeColor;
			ConfirmPasswordInput.ActiveColor = _activeColor;

            // The fields' own text drives the form, so the platform's separate text box above the
            // keyboard is hidden.
            FirstNameInput.Input.shouldHideMobileInput = true;
            EmailInput.Input.shouldHideMobileInput = true;
            ConfirmEmailInput.Input.shouldHideMobileInput = true;
            PasswordInput.Input.shouldHideMobileInput = true;
            ConfirmPasswordInput.Input.shouldHideMobileInput = true;

            isMovingInputPanel = false;
			// The starting position includes the holder's offset, so the 150-unit lift above also
			// applies to where the panel starts.
			m_InputPanel.anchoredPosition = m_PositionHolder.anchoredPosition + m_DefaultPos.anchoredPosition;
			
			// Placeholders
			m_txtFirstNamePlaceholderInput.text				= AppContent.LocaleManagerInstance.GetCopy( "CP_INPUT_FIRST_NAME" );
			m_txtEmailPlaceholderInput.text					= AppContent.LocaleManagerInstance.GetCopy( "CP_INPUT_EMAIL" );
			m_txtConfirmEmailPlaceholderInput.text			= AppContent.LocaleManagerInstance.GetCopy( "CP_INPUT_CONFIRM_EMAIL" );
			m_txtPasswordPlaceholderInput.text				= AppContent.LocaleManagerInstance.GetCopy( "CP_INPUT_PASSWORD" );
			m_txtConfirmPasswordPlaceholderInput.text		= AppContent.LocaleManagerInstance.GetCopy( "CP_INPUT_CONFIRM_PASSWORD" );
			
			RegisterBtnLbl.text								= AppContent.LocaleManagerInstance.GetCopy( "CP_BUTTON_MINI_REG" );
			InstructionsLbl.text							= AppContent.LocaleManagerInstance.GetCopy( "CP_INSTRUCTIONS_MINI_REG" );
			m_lblDisclaimer.text							= AppContent.LocaleManagerInstance.GetCopy( "CP_LOGIN_USER_DISCLAIMER" );
			HeaderLbl.text									= AppContent.LocaleManagerInstance.GetCopy( "CP_SIGNIN_MINI_REG_HDR" );
			SubInstructionLbl.text							= AppContent.LocaleManagerInstance.GetCopy( "CP_SIGNIN_MINI_REG_SUB_INSTRUCTION" );

			// Starts with the error label hidden and m_IsError false.
			ClearErrorOutput();
		}

		protected override void AddListeners()
		{
			// Removing first keeps handlers from stacking when the web view's close calls it
			// again after the error path already did.
			RemoveListeners();

			// Each subscription here has a matching removal in RemoveListeners, which must be kept
			// in step when a handler is added.
			RegisterBtn.OnClick				+= HandleRegisterOnClick;
			BackBtn.OnClick					+= HandleBackOnClick;
			
			FirstNameInput.OnSubmitted 		+= HandleFirstNameInputFieldsOnSubmitted;
			EmailInput.OnSubmitted			+= HandleEmailInputFieldsOnSubmitted;
			ConfirmEmailInput.OnSubmitted	+= HandleConfirmEmailInputFieldsOnSubmitted;
			PasswordInput.OnSubmitted		+= HandlePasswordInputFieldsOnSubmitted;
			ConfirmPasswordInput.OnSubmitted += HandleConfirmPasswordInputFieldsOnSubmitted;

			m_btnDisclaimer.OnClick			+= HandleDisclaimerBtnOnClick;

            // Ending an edit (focus lost or keyboard closed) runs the same step as submitting, so
            // both paths advance the form identically.
            FirstNameInput.Input.onEndEdit.AddListener( HandleFirstNameOnEditEnd );
            EmailInput.Input.onEndEdit.AddListener( HandleEmailOnEditEnd );
			ConfirmEmailInput.Input.onEndEdit.AddListener( HandleConfirmEmailOnEditEnd );
			PasswordInput.Input.onEndEdit.AddListener( HandlePasswordOnEditEnd );
			ConfirmPasswordInput.Input.onEndEdit.AddListener( HandleConfirmPasswordOnEditEnd );

			FirstNameInput.OnSelected		+= HandleOnSelected;
			EmailInput.OnSelected 			+= HandleOnSelected;
			ConfirmEmailInput.OnSelected	+= HandleOnSelected;
			PasswordInput.OnSelected 		+= HandleOnSelected;
			ConfirmPasswordInput.OnSelected += HandleOnSelected;
			
			FirstNameInput.OnDeselected 	+= HandleOnDeselected;
			EmailInput.OnDeselected 		+= HandleOnDeselected;
			ConfirmEmailInput.OnDeselected 	+= HandleOnDeselected;
			PasswordInput.OnDeselected 		+= HandleOnDeselected;
			ConfirmPasswordInput.OnDeselected += HandleOnDeselected;
		}

        /// <summary>
        /// The edited text argument is ignored; the submit handler reads the field directly.
        /// </summary>
        private void HandleFirstNameOnEditEnd( string arg0 )
        {
            HandleFirstNameInputFieldsOnSubmitted( null, null );
		}

        private void HandleEmailOnEditEnd( string arg0 )
        {
            HandleEmailInputFieldsOnSubmitted( null, null );
		}

		private void HandleConfirmEmailOnEditEnd( string arg0 )
        {
            HandleConfirmEmailInputFieldsOnSubmitted( null, null );
		}

        private void HandlePasswordOnEditEnd( string arg0 )
        {
            HandlePasswordInputFieldsOnSubmitted( null, null );
		}

		private void HandleConfirmPasswordOnEditEnd( string arg0 )
        {
            HandleConfirmPasswordInputFieldsOnSubmitted( null, null );
		}

        /// <summary>
        /// Called for any of the five fields; the sender is cast to FPInputField and picks which
        /// slot the panel slides to.
        /// </summary>
        private void HandleOnSelected( object _sender, UGUIInteractionEventArgs _args )
        {
            // If we already have something selected (ignoring ourselves), deselect before we continue
            if( m_ActiveInput != null )
            {
                // Since m_ActiveInput is the sender here, this always clears it and starts a slide
                // to the default slot; the Move call below kills that slide again.
                HandleOnDeselected( m_ActiveInput, null );
            }

            m_ActiveInput = ( FPInputField )_sender;

            if( m_ActiveInput == FirstNameInput )
            {
				MoveToFirstNameField();
            }

            if ( m_ActiveInput == EmailInput )
            {
                MoveToEmailField();
            }
            else if ( m_ActiveInput == ConfirmEmailInput )
            {
                MoveToConfirmEmailField();
            }
            else if ( m_ActiveInput == PasswordInput )
            {
                MoveToPasswordField();
            }
            else if ( m_ActiveInput == ConfirmPasswordInput )
            {
                MoveToConfirmPasswordField();
            }
        }

		/// <summary>
		/// Each Move method kills any running slide without completing it, so the panel glides from
		/// wherever it is now. It then tweens for one second with InOutQuad easing and keeps
		/// isMovingInputPanel true until that tween finishes.
		/// </summary>
		private void MoveToFirstNameField()
        {
            isMovingInputPanel = true;
            DOTween.Kill( m_InputPanel, false );
            m_InputPanel.DOAnchorPos( m_FirstNamePos.anchoredPosition, 1f, false ).SetEase( Ease.InOutQuad ).OnComplete( () => isMovingInputPanel = false );
		}

		private void MoveToEmailField()
        {
            isMovingInputPanel = true;
            DOTween.Kill( m_InputPanel, false );
            m_InputPanel.DOAnchorPos( m_EmailPos.anchoredPosition, 1f, false ).SetEase( Ease.InOutQuad ).OnComplete( () => isMovingInputPanel = false );
        }

        private void MoveToConfirmEmailField()
        {
            isMovingInputPanel = true;
            DOTween.Kill( m_InputPanel, false );
            m_InputPanel.DOAnchorPos( m_EmailConfirmPos.anchoredPosition, 1f, false ).SetEase( Ease.InOutQuad ).OnComplete( () => isMovingInputPanel = false );
        }

        private void MoveToPasswordField()
        {
            isMovingInputPanel = true;
            DOTween.Kill( m_InputPanel, false );
            m_InputPanel.DOAnchorPos( m_PasswordPos.anchoredPosition, 1f, false ).SetEase( Ease.InOutQuad ).OnComplete( () => isMovingInputPanel = false );
        }

        private void MoveToConfirmPasswordField()
        {
            isMovingInputPanel = true;
            DOTween.Kill( m_InputPanel, false );
            m_InputPanel.DOAnchorPos( m_PasswordConfirmPos.anchoredPosition, 1f, false ).SetEase( Ease.InOutQuad ).OnComplete( () => isMovingInputPanel = false );
        }

		/// <summary>
		/// First step of the submit chain. A valid name moves focus and the panel to the email
		/// field; an invalid one sends the panel back to default. The error text is dropped here,
		/// so messages only appear through ValidateInput.
		/// </summary>
		private void HandleFirstNameInputFieldsOnSubmitted( object sender, UGUIInteractionEventArgs e )
		{
			// Submitted so hide the panel, fixes ios and Android back-button submit event issue
			DeactivateInputs();
            
			m_strFirstName = FirstNameInput.Input.text;
            string _errStr = string.Empty;
            // Checks length only: "Al" passes, while "A" or a 51-character name fails.
            if( IsFirstNameValid( ref _errStr ) )
            {
                EmailInput.Input.ActivateInputField();
                m_ActiveInput = EmailInput;
                MoveToEmailField();
            }
            else
            {
                // Passing m_ActiveInput as the sender makes the equality check in
                // HandleOnDeselected true even when it is null, so the panel always returns to the
                // default slot.
                HandleOnDeselected( m_ActiveInput, null );
            }
		}

		private void HandleEmailInputFieldsOnSubmitted( object sender, UGUIInteractionEventArgs e )
		{
			// Submitted so hide the panel, fixes ios and Android back-button submit event issue
			DeactivateInputs();

			m_strEmail = EmailInput.Input.text;
            string _errStr = string.Empty;
            if( IsEmailValid( ref _errStr ) )
            {
                ConfirmEmailInput.Input.ActivateInputField();
                m_ActiveInput = ConfirmEmailInput;
                MoveToConfirmEmailField();
            }
            else
            {
                HandleOnDeselected( m_ActiveInput, null );
            }
		}

		private void HandleConfirmEmailInputFieldsOnSubmitted( object sender, UGUIInteractionEventArgs e )
		{
			// Submitted so hide the panel, fixes ios and Android back-button submit event issue
			DeactivateInputs();

			m_strConfirmEmail = ConfirmEmailInput.Input.text;
            if( m_strConfirmEmail == m_strEmail )
            {
                PasswordInput.Input.ActivateInputField();
                m_ActiveInput = PasswordInput;
                MoveToPasswordField();
            }
            else
            {
                HandleOnDeselected( m_ActiveInput, null );
            }
		}

        private void HandlePasswordInputFieldsOnSubmitted( object sender, UGUIInteractionEventArgs e )
        {
			// Submitted so hide the panel, fixes ios and Android back-button submit event issue
			DeactivateInputs();

			m_strPassword = PasswordInput.Input.text;
            string _errStr = string.Empty;
            if( IsPasswordValid( ref _errStr ) )
            {
                ConfirmPasswordInput.Input.ActivateInputField();
                m_ActiveInput = ConfirmPasswordInput;
                MoveToConfirmPasswordField();
            }
            else
            {
                HandleOnDeselected( m_ActiveInput, null );
            }
		}

        /// <summary>
        /// The last link in the chain; a matching confirmation goes straight into the full register
        /// flow, which checks every field again from the start.
        /// </summary>
        private void HandleConfirmPasswordInputFieldsOnSubmitted( object sender, UGUIInteractionEventArgs e )
        {
			// Submitted so hide the panel, fixes ios and Android back-button submit event issue
			DeactivateInputs();

			m_strConfirmPassword = ConfirmPasswordInput.Input.text;
            if( m_strConfirmPassword == m_strPassword )
            {
                HandleRegisterOnClick( null, null );
            }
            else
            {
                HandleOnDeselected( m_ActiveInput, null );
            }
		}

		/// <summary>
		/// Ends editing on the email and password fields, closing the keyboard before focus moves
		/// on.
		/// </summary>
		private void DeactivateInputs()
		{
			EmailInput.Input.DeactivateInputField();
			ConfirmEmailInput.Input.DeactivateInputField();
			PasswordInput.Input.DeactivateInputField();
			ConfirmPasswordInput.Input.DeactivateInputField();
		}

		private void HandleDisclaimerBtnOnClick( object sender, UGUIInteractionEventArgs e )
		{	
			AppContent.Instance.OpenInternalURL( AppContent.Instance.AppData.Config.PrivacyPolicyURL, null );
		}
		#endregion

        /// <summary>
        /// Only acts when the sender is still the active field. A stale deselect, arriving after
        /// another field took over, leaves the panel where it is. This slide has no completion
        /// callback.
        /// </summary>
        private void HandleOnDeselected( object _sender, UGUIInteractionEventArgs _args )
        {
            if( m_ActiveInput == ( _sender as FPInputField ) )
            {
                m_ActiveInput = null;
                DOTween.Kill( m_InputPanel, false );
                m_InputPanel.DOAnchorPos( m_DefaultPos.anchoredPosition, 1f, false ).SetEase( Ease.InOutQuad );
            }
        }

		protected override void RemoveListeners()
		{
			RegisterBtn.OnClick				-= HandleRegisterOnClick;
			BackBtn.OnClick					-= HandleBackOnClick;

			FirstNameInput.OnSubmitted 		-= HandleFirstNameInputFieldsOnSubmitted;
			EmailInput.OnSubmitted 			-= HandleEmailInputFieldsOnSubmitted;
			ConfirmEmailInput.OnSubmitted 	-= HandleConfirmEmailInputFieldsOnSubmitted;
			PasswordInput.OnSubmitted 		-= HandlePasswordInputFieldsOnSubmitted;
			ConfirmPasswordInput.OnSubmitted -= HandleConfirmPasswordInputFieldsOnSubmitted;

            FirstNameInput.Input.onEndEdit.RemoveListener( HandleFirstNameOnEditEnd );
            EmailInput.Input.onEndEdit.RemoveListener( HandleEmailOnEditEnd );
			ConfirmEmailInput.Input.onEndEdit.RemoveListener( HandleConfirmEmailOnEditEnd );
			PasswordInput.Input.onEndEdit.RemoveListener( HandlePasswordOnEditEnd );
			ConfirmPasswordInput.Input.onEndEdit.RemoveListener( HandleConfirmPasswordOnEditEnd );
			
			m_btnDisclaimer.OnClick			-= HandleDisclaimerBtnOnClick;
			
			FirstNameInput.OnSelected 		-= HandleOnSelected;
			EmailInput.OnSelected 			-= HandleOnSelected;
			ConfirmEmailInput.OnSelected 	-= HandleOnSelected;
			PasswordInput.OnSelected 		-= HandleOnSelected;
			ConfirmPasswordInput.OnSelected -= HandleOnSelected;
			
			FirstNameInput.OnDeselected 	-= HandleOnDeselected;
			EmailInput.OnDeselected 		-= HandleOnDeselected;
			ConfirmEmailInput.OnDeselected 	-= HandleOnDeselected;
			PasswordInput.OnDeselected 		-= HandleOnDeselected;
			ConfirmPasswordInput.OnDeselected -= HandleOnDeselected;

			// The utility can be null during teardown, so the login-error unsubscribe is guarded.
			if ( AppContent.Instance.UserUtil != null )
			{
				AppContent.Instance.UserUtil.OnUserLoginError -= HandleOnUserLoginError;
			}
		}

		#region AbstractUserPromptPanel
        /// <summary>
        /// Listeners are attached only while the panel is active; Deactivate and DisposeSelf detach
        /// them again.
        /// </summary>
        public override void Activate()
        {
            base.Activate();
            AddListeners();
        }

		/// <summary>
		/// Input is ignored while validation and the server request run. On a validation failure
		/// the listeners are reattached and the request is never sent.
		/// </summary>
		private void HandleRegisterOnClick( object _sender, UGUIInteractionEventArgs _args )
		{
			RemoveListeners();			
			ValidateInput();
			
			if( m_IsError )
			{
				AddListeners();
				return;
			}

			CreateAccount();
		}

		private void CreateAccount()
		{
			// Subscribing before the call means an error raised while the register call is still
			// running is also delivered. On success nothing here reattaches listeners or
			// unsubscribes.
			AppContent.Instance.UserUtil.OnUserLoginError += HandleOnUserLoginError;

			AppContent.Instance.UserUtil.RegisterAsDRAVAVANMini( m_strFirstName, m_strEmail, m_strConfirmEmail, m_strPassword, m_strConfirmPassword );
		}

		private void HandleOnUserLoginError( object sender, UserLoginFlowErrorEventArgs e )
		{
			// Unsubscribes first so each request is handled once; the next CreateAccount
			// subscribes again.
			AppContent.Instance.UserUtil.OnUserLoginError -= HandleOnUserLoginError;

			// Setting i to Count ends the loop after the first entry, so only the first error is
			// acted on: for [password, email] only the password message shows. An empty list shows
			// nothing and just reattaches listeners.
			for (int i = 0; i < e.Errors.Count; i++)
			{
				ServerErrorVO error = e.Errors[ i ];
			
				if ( error.Name == "email" )
				{
					OutputError( error.Message, EmailInput );
					i = e.Errors.Count;
				}
				else if ( error.Name == "password" )
				{
					OutputError( error.Message, PasswordInput );
					i = e.Errors.Count;
				}
				else
				{
					// Any error not tied to email or password hands registration to a web view.
					// Its completion handler runs after the AddListeners call below has already
					// run.
					AppContent.Instance.UserUtil.ShowRegisterWebView( HandleRegisterWebViewComplete );
					i = e.Errors.Count;
				}
			}

			AddListeners();
		}

		private void HandleRegisterWebViewComplete()
		{
			// An empty UID after the web view closes means no account resulted, so the form
			// becomes usable again; otherwise the post-login flow takes over and listeners stay
			// off.
			if ( string.IsNullOrEmpty( AppContent.Instance.UserData.UID ) )
			{
				AddListeners();
				return;
			}

			AppContent.Instance.UserUtil.WebviewPostLogin();
		}

		private void HandleBackOnClick( object _sender, UGUIInteractionEventArgs _args )
		{
			// Detached before dispatching so no field or button event reaches this panel while it
			// is being left.
			RemoveListeners();
			DispatchBack();
		}

		/// <summary>
		/// Closes every field, sends the panel back to default, then checks fields in form order
		/// and stops at the first failure. The m_IsError value left by this run reflects only the
		/// last check reached.
		/// </summary>
		private void ValidateInput()
		{
			FirstNameInput.Input.DeactivateInputField();
			EmailInput.Input.DeactivateInputField();
			ConfirmEmailInput.Input.DeactivateInputField();
			PasswordInput.Input.DeactivateInputField();
			ConfirmPasswordInput.Input.DeactivateInputField();

            DOTween.Kill( m_InputPanel, false );
            m_InputPanel.DOAnchorPos( m_DefaultPos.anchoredPosition, 1f, false ).SetEase( Ease.InOutQuad );
            
            string _errMsg = string.Empty;

			// Each validator that calls ClearErrorOutput resets m_IsError. When all five pass, the
			// last check leaves it false, which lets HandleRegisterOnClick proceed.
			if ( !IsFirstNameValid( ref _errMsg ) )
			{
				OutputError( _errMsg, FirstNameInput );
				return;
			}

			if ( !IsEmailValid( ref _errMsg ) )
			{
				OutputError( _errMsg, EmailInput );
				return;
			}

			if ( !IsConfirmEmailValid( ref _errMsg ) )
			{
				OutputError( _errMsg, ConfirmEmailInput );
				return;
			}

			if ( !IsPasswordValid( ref _errMsg ) )
			{
				OutputError( _errMsg, PasswordInput );
				return;
			}
			
			if ( !IsConfirmPasswordValid( ref _errMsg ) )
			{
				OutputError( _errMsg, ConfirmPasswordInput );
				return;
			}
		}

		private bool IsFirstNameValid( ref string errorMsg )
		{
			// Also stores the text so CreateAccount sends the value that was checked.
			m_strFirstName = FirstNameInput.Input.text;
			ClearErrorOutput();
			
			// Any string shorter than 2 is already rejected by the length test, including the
			// empty string, so the accepted range is 2 to 50 characters.
			if ( m_strFirstName == string.Empty || m_strFirstName.Length < 2 || m_strFirstName.Length > 50 )
			{
				errorMsg = "Please enter a valid first name";
				return false;
			}
			
			return true;
		}
		
		private bool IsEmailValid( ref string errorMsg )
		{
			m_strEmail = EmailInput.Input.text;
			
			System.Text.RegularExpressions.Regex _regex = new System.Text.RegularExpressions.Regex( @"^[\w!#$%&'*+\-/=?\^_`{|}~]+(\.[\w!#$%&'*+\-/=?\^_`{|}~]+)*@((([\-\w]+\.)+[a-zA-Z]{2,4})|(([0-9]{1,3}\.){3}[0-9]{1,3}))$" );
			
			ClearErrorOutput();
			
			if ( m_strEmail == string.Empty || !_regex.IsMatch( m_strEmail ))
			{
				errorMsg = "Please enter a valid email address";
				return false;
			}

			return true;
		}
		
		private bool IsConfirmEmailValid( ref string errorMsg )
		{
			m_strConfirmEmail = ConfirmEmailInput.Input.text;
			
			ClearErrorOutput();
			
			// Compares against m_strEmail as last stored by IsEmailValid, which ValidateInput
			// always runs just before this.
			if ( m_strConfirmEmail != m_strEmail )
			{
				errorMsg = "Please enter matching confirmation email";
				return false;
			}

			return true;
		}

		private bool IsPasswordValid( ref string errorMsg )
		{
			m_strPassword = PasswordInput.Input.text;
			
			// Only a minimum of 6 characters is enforced; there is no upper limit and no character
			// rule. This check does not clear earlier error output.
			if ( m_strPassword == string.Empty || m_strPassword.Length < 6 )
			{
				errorMsg = "Please enter a valid password";
				return false;
			}

			return true;
		}
		
		private bool IsConfirmPasswordValid( ref string errorMsg )
		{
			m_strConfirmPassword = ConfirmPasswordInput.Input.text;
			
			ClearErrorOutput();
			
			// Relies on m_strPassword having just been refreshed by IsPasswordValid in
			// ValidateInput.
			if ( m_strConfirmPassword != m_strPassword )
			{
				errorMsg = "Please enter matching confirmation password";
				return false;
			}

			return true;
		}
		
		/// <summary>
		/// Shows the message and flags each given field. Field error flags are not reset by
		/// ClearErrorOutput, which only hides the label and clears m_IsError.
		/// </summary>
		private void OutputError( string errorMsg, params FPInputField[] _inputs )
		{
			m_IsError = true;
			
			ErrorLbl.text = errorMsg;
			ErrorLbl.gameObject.SetActive( true );

			foreach ( FPInputField input in _inputs )
			{
				input.HasError = true;
			}
		}
		
		private void ClearErrorOutput()
		{
			m_IsError = false;
			
			ErrorLbl.gameObject.SetActive( false );
			ErrorLbl.text = string.Empty;
		}

		public override void Deactivate()
		{
			base.Deactivate();
			RemoveListeners();
		}

		/// <summary>
		/// Kills any running slide before teardown so no tween keeps driving the panel's
		/// RectTransform after disposal.
		/// </summary>
		protected override void DisposeSelf()
		{
            DOTween.Kill( m_InputPanel, false );
			RemoveListeners();
			base.DisposeSelf();
		}
		#endregion
	}
}
