/*
 * Opens an in-app web page for registration, login or password reset, chosen by the enum passed to
 * InitData, and waits for its result. Init builds the URL, subscribes to the web view manager's
 * events and launches the page. The page's top and bottom margins come from HUD anchor objects,
 * and a spinning loader shows until the page appears. A completion message stores the returned uid
 * and user attributes, refreshes the user profile and closes the prompt once the refresh finishes.
 * Close, cancel and failure tear the web view down through ClearViewWeb, and DisposeSelf detaches
 * every subscription that is still left.
 */
using UnityEngine;
using System;
using Altetia.AssetManagement;
using Altetia.UI;
using Altetia.Util;
using Altetia.UGUI.Controls;
using DRAVAVAN.Frontpage.UI.HUD;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Manager;
using DRAVAVAN.Frontpage.Events;
using DRAVAVAN.Frontpage.UI.Controls;
using Altetia.Events;

namespace DRAVAVAN.Frontpage.UI
{
	/// <summary>
	/// Register web view prompt.
	/// </summary>
	[UILayer("USER_PROMPT_WEBVIEW")]
	public class RegisterWebViewPrompt : BaseFrontpageUI
	{
        [Header("FPButtons:")]
		[SerializeField] private FPButton CloseBtn;

        /// <summary>
        /// Pairs of anchors whose vertical distance on screen sets the web view's top and bottom
        /// margins.
        /// </summary>
        [Header("Transforms:")]
        [SerializeField] private Transform m_goHUDTopMaxAnchor;
		[SerializeField] private Transform m_goHUDTopMinAnchor;
		[SerializeField] private Transform m_goHUDBottomMaxAnchor;
		[SerializeField] private Transform m_goHUDBottomMinAnchor;
        
        /// <summary>
        /// The loader is shown while the page loads, and its spinner child rotates every frame
        /// until the loader is hidden.
        /// </summary>
        [Header("GameObjects:")]
        [SerializeField] private GameObject m_goWebViewLoader;
        [SerializeField] private GameObject m_goWebViewLoaderSpinner;

        /// <summary>
        /// Set in InitData and read in Init to choose the page path.
        /// </summary>
        private UserWebviewTypeEnum m_UserWebviewType;

        #region public methods

        // Override InitData to receive your data.
        public override void InitData(object _data)
		{
			base.InitData (_data);
			// This is an unboxing cast, so _data must be a boxed UserWebviewTypeEnum or its
			// underlying integer type; any other object throws InvalidCastException.
			m_UserWebviewType = (UserWebviewTypeEnum) _data;
		}

		/// <override>
		/// 
		/// Triggers when your displayobject is ready to start, you should
		/// start your animations here if you've overridden this method
		/// 
		/// </override>
		public override void PlayIn()
		{
            AppContent.Instance.GlobalLoader.Hide();
            base.PlayIn ();
		}

		/// <override>
		/// 
		/// Triggers when your displayobject is done with its playIn
		/// animation...you should do all your addListeners here, if you
		/// haven't overridden this method
		/// 
		/// </override>
		public override void PlayInComplete()
		{
            base.PlayInComplete ();
		}

		/// <override>
		/// 
		/// Initialize this object.  You should only override this if you need
		/// to control when PlayIn gets called...by default PlayIn gets called
		/// as soon as this object has finished loading all its parts
		/// 
		/// </override>
		public override void Init()
		{
            // Init depends on InitData having already set m_UserWebviewType.
            AddListeners();
            ShowWebViewLoader();

            string _viewURL = "";
            // Of the three cases, only REGISTER sends a tracking event when the page opens. A
            // value without a case adds no path to the environment base.
            switch (m_UserWebviewType)
            {
                case UserWebviewTypeEnum.FORGOT_PASSWORD:
                    _viewURL = "/auth/register/forgot-password";
                    break;
                case UserWebviewTypeEnum.LOGIN:
                    _viewURL = "/auth/login-dravavan";
                    break;
                case UserWebviewTypeEnum.REGISTER:
                    AppContent.Instance.TrackingManager.TrackEvent("CATCHALL_WEBVIEW_FULLREG_OPEN");
                    _viewURL = "/auth/register/full";
                    break;
            }

            string _url = AppContent.Instance.Environment + _viewURL;
            // Example: with UID 42 and app stats AB, the URL gains ?uid=42&appinfo=AB; a null or
            // empty value adds no parameter.
            AddQueryParam(ref _url, "uid", AppContent.Instance.UserData.UID);
            AddQueryParam(ref _url, "appinfo", AppContent.Instance.AppStatsHex);
            // The handlers are attached before LaunchWebView is called, so any event raised during
            // the launch reaches them; ClearViewWeb detaches them.
            AppContent.Instance.UniWebViewManager.OnUniWebViewBeingShown += HandleOnUniWebViewBeingShown;
            AppContent.Instance.UniWebViewManager.OnUniWebViewMessageReceived += HandleOnUniWebViewMessageReceived;
            AppContent.Instance.UniWebViewManager.OnUniWebViewCancelled += HandleOnUniWebViewCancelled;
            AppContent.Instance.UniWebViewManager.OnUniWebViewClosed += HandleOnUniWebViewClosed;
            AppContent.Instance.UniWebViewManager.OnUniWebViewFailed += HandleOnUniWebViewFailed;
            // The top and bottom margins go in the second and fourth arguments, with zero in the
            // other two.
            AppContent.Instance.UniWebViewManager.LaunchWebView(_url, CalculateTopWebViewMargin(), 0, CalculateBottomWebViewMargin(), 0);
        }

        #endregion //public methods

        #region private methods

        /// <summary>
        /// Uses '?' when the URL has no '?' yet and '&amp;' otherwise, and appends the value
        /// exactly as given.
        /// </summary>
        private void AddQueryParam(ref string _url, string _param, string _value)
        {
            if (!String.IsNullOrEmpty(_value))
            {
                string _token = _url.IndexOf('?') == -1 ? "?" : "&";
                _url += _token + _param + "=" + _value;
            }
        }

        private int CalculateTopWebViewMargin()
        {
            // Converts both anchors to screen pixels and rescales their vertical gap from camera
            // pixels to web view pixels. For example, a 120 px gap on a 1920 px camera with a 2400
            // px web view height gives 2400 * 0.0625 = 150. The int cast truncates toward zero.
            Vector3 _goHUDTopMaxScreenPos = AppContent.Instance.Camera2DUI.WorldToScreenPoint(m_goHUDTopMaxAnchor.position);
            Vector3 _goHUDTopMinScreenPos = AppContent.Instance.Camera2DUI.WorldToScreenPoint(m_goHUDTopMinAnchor.position);
            float _facebookHUDShadowDiff = _goHUDTopMaxScreenPos.y - _goHUDTopMinScreenPos.y;
            return (int)(AppContent.Instance.UniWebViewManager.WebViewScreenHeight * (_facebookHUDShadowDiff / AppContent.Instance.Camera2DUI.pixelHeight));
        }

        private int CalculateBottomWebViewMargin()
        {
            // Uses the same scaling as the top margin, but with the bottom anchor pair.
            Vector3 _goHUDBottomMaxScreenPos = AppContent.Instance.Camera2DUI.WorldToScreenPoint(m_goHUDBottomMaxAnchor.position);
            Vector3 _goHUDBottomMinScreenPos = AppContent.Instance.Camera2DUI.WorldToScreenPoint(m_goHUDBottomMinAnchor.position);
            float _facebookHUDShadowDiff = _goHUDBottomMaxScreenPos.y - _goHUDBottomMinScreenPos.y;
            return (int)(AppContent.Instance.UniWebViewManager.WebViewScreenHeight * (_facebookHUDShadowDiff / AppContent.Instance.Camera2DUI.pixelHeight));
        }

        private void HandleOnUniWebViewBeingShown(object sender, EventArgs e)
        {
            HideWebViewLoader();
        }

        private void HandleOnUniWebViewClosed(object sender, EventArgs e)
        {
            ClearViewWeb();
        }

        private void HandleOnUniWebViewCancelled(object sender, EventArgs e)
        {
            ClearViewWeb();
        }

        /// <summary>
        /// The web view closes first, and the prompt itself stays open until the OK button calls
        /// ClearSelf.
        /// </summary>
        private void HandleOnUniWebViewFailed(object sender, EventArgs e)
        {
            ClearViewWeb();
            AppContent.UIFactory.ShowInfoError(GenericErrorDataVO.Create().AddHeader("CP_OOPS").AddMessage("CP_WEBVIEW_LOAD_FAILED").AddButton("CP_BTN_OK", ClearSelf));
        }

        private void HandleOnUniWebViewMessageReceived(object sender, UniWebViewMessageEventArgs e)
        {
            UniWebViewMessage _message = e.Message;
            TrackWebViewMessagePath(_message.path);
            // Any other path is only passed to tracking and leaves the web view open.
            if (_message.path == "regComplete" || _message.path == "loginComplete" || _message.path == "forgotPasswordComplete")
            {
                if (ValidateUID(_message))
                {
                    AppContent.Instance.GlobalLoader.Show();
                    AppContent.Instance.UserUtil.OnUserProfileRefreshed += HandleOnUserProfileRefreshed;
                    AppContent.Instance.UserUtil.OnUserLoginError += HandleOnUserLoginError;
                    AppContent.Instance.UserUtil.RefreshUserProfile();
                }
                // Runs whether or not the uid was valid, so every completion message closes the
                // web view.
                ClearViewWeb();
            }
        }

        private void TrackWebViewMessagePath(string messagePath)
        {
            if (messagePath == "regComplete")
            {
                AppContent.Instance.TrackingManager.TrackEvent("CATCHALL_WEBVIEW_FULLREG_SUCCESS");
            }
        }

        private bool ValidateUID(UniWebViewMessage message)
        {
            // When there is no uid, the stored login info is wiped and a fatal error offers a
            // restart, with the raw message added as error details.
            if (!message.args.ContainsKey("uid"))
            {
                AppContent.Instance.UserData.WipeLoginInfo();
                AppContent.UIFactory.ShowFatalError(GenericErrorDataVO.Create().AddHeader("CP_FATAL_ERROR").AddMessage("CP_CANT_LOGIN_USER").AddButton("CP_BTN_RESTART", AppContent.Instance.RestartApplication).AddErrorDetails("regComplete: " + message.rawMessage));
                return false;
            }
            // The new uid is saved to local storage straight away.
            AppContent.Instance.UserData.UID = message.args["uid"];
            AppContent.Instance.UserData.LocalStorage.Save();
            if (message.args.ContainsKey("tokens-awarded"))
            {
                // The tokens-awarded value is parsed as an int and added through UpdateUserCredit.
                AppContent.Instance.UserData.UpdateUserCredit(int.Parse(message.args["tokens-awarded"]));
            }
            // A missing first-name or state falls back to the defaults Friend and Your ST; any
            // other missing field is simply not tracked.
            if (message.args.ContainsKey("first-name"))
            {
                AppContent.Instance.LeanplumManager.TrackUserAttribute("UFirstName", message.args["first-name"]);
            }
            else
            {
                AppContent.Instance.LeanplumManager.TrackUserAttribute("UFirstName", "Friend");
            }
            if (message.args.ContainsKey("last-name"))
            {
                string _lastName = message.args["last-name"];
                // Only the initial is kept, so a last name starting with M becomes "M."; an empty
                // value gives an empty string.
                AppContent.Instance.LeanplumManager.TrackUserAttribute("ULastInitial", String.IsNullOrEmpty(_lastName) ? String.Empty : (_lastName[0] + "."));
            }
            if (message.args.ContainsKey("city"))
            {
                AppContent.Instance.LeanplumManager.TrackUserAttribute("UCity", message.args["city"]);
            }
            if (message.args.ContainsKey("state"))
            {
                AppContent.Instance.LeanplumManager.TrackUserAttribute("UState", message.args["state"]);
            }
            else
            {
                AppContent.Instance.LeanplumManager.TrackUserAttribute("UState", "Your ST");
            }
            if (message.args.ContainsKey("gender"))
            {
                AppContent.Instance.LeanplumManager.TrackUserAttribute("UGender", message.args["gender"]);
            }
            if (message.args.ContainsKey("dob"))
            {
                // The dob value is read as milliseconds and divided by 1000 to get seconds, so
                // 5000 becomes 5. Values under 1000, including negative ones, give zero or less
                // and are not tracked.
                int _dobVal = (int)(long.Parse(message.args["dob"]) / 1000);
                if (_dobVal > 0)
                {
                    DateTime _dob = AppContent.Instance.ConvertUnixTimeToDateTime(_dobVal);
                    // The date is formatted with the full month name, a two-digit day and a
                    // four-digit year.
                    AppContent.Instance.LeanplumManager.TrackUserAttribute("UAge", _dob.ToString("MMMM dd, yyyy"));
                }
            }
            if (message.args.ContainsKey("age"))
            {
                AppContent.Instance.LeanplumManager.TrackUserAttribute("UBirthday", message.args["age"]);
            }
            return true;
        }

        /// <summary>
        /// Both UserUtil handlers are removed together, so only the first result of the profile
        /// refresh is handled.
        /// </summary>
        private void HandleOnUserLoginError(object sender, UserLoginFlowErrorEventArgs e)
        {
            AppContent.Instance.GlobalLoader.Hide();
            AppContent.Instance.UserUtil.OnUserProfileRefreshed -= HandleOnUserProfileRefreshed;
            AppContent.Instance.UserUtil.OnUserLoginError -= HandleOnUserLoginError;
            AppContent.UIFactory.ShowFatalError(GenericErrorDataVO.Create().AddHeader("CP_FATAL_ERROR").AddMessage("CP_CANT_LOGIN_USER").AddButton("CP_BTN_RESTART", AppContent.Instance.RestartApplication).AddErrorDetails("RefreshUserProfile: " + e.Errors.Count));
        }

        /// <summary>
        /// On success the loader is hidden, the handlers are detached and the prompt closes.
        /// </summary>
        private void HandleOnUserProfileRefreshed(object sender, EventArgs e)
        {
            AppContent.Instance.GlobalLoader.Hide();
            AppContent.Instance.UserUtil.OnUserProfileRefreshed -= HandleOnUserProfileRefreshed;
            AppContent.Instance.UserUtil.OnUserLoginError -= HandleOnUserLoginError;
            ClearSelf();
        }

        /// <summary>
        /// The handlers are detached before CloseWebView, so a closed or cancelled event raised by
        /// this close cannot reach ClearViewWeb again.
        /// </summary>
        private void ClearViewWeb()
        {
            HideWebViewLoader();
            AppContent.Instance.UniWebViewManager.OnUniWebViewBeingShown -= HandleOnUniWebViewBeingShown;
            AppContent.Instance.UniWebViewManager.OnUniWebViewMessageReceived -= HandleOnUniWebViewMessageReceived;
            AppContent.Instance.UniWebViewManager.OnUniWebViewCancelled -= HandleOnUniWebViewCancelled;
            AppContent.Instance.UniWebViewManager.OnUniWebViewClosed -= HandleOnUniWebViewClosed;
            AppContent.Instance.UniWebViewManager.OnUniWebViewFailed -= HandleOnUniWebViewFailed;
            AppContent.Instance.UniWebViewManager.CloseWebView();
        }

        private void HideWebViewLoader()
        {
            if (m_goWebViewLoader != null)
            {
                m_goWebViewLoader.SetActive(false);
            }
            // Also removes the per-frame spinner handler; removing a handler that is not attached
            // has no effect, so repeated calls are fine.
            UpdateUtil.OnUpdate -= HandleWebViewLoaderSpinnerUpdate;
        }

        private void ShowWebViewLoader()
        {
            m_goWebViewLoader.SetActive(true);
            UpdateUtil.OnUpdate += HandleWebViewLoaderSpinnerUpdate;
        }

        /// <summary>
        /// Rotates the spinner by -74 degrees per second around z, scaled by frame time, which is
        /// about 1.23 degrees per frame at 60 fps. Once the spinner is inactive the handler
        /// unsubscribes itself, and after disposal it does nothing.
        /// </summary>
        private void HandleWebViewLoaderSpinnerUpdate(object _sender, UpdateEventArgs _args)
        {
            if (IsDisposed)
            {
                return;
            }

            if (m_goWebViewLoaderSpinner.activeSelf)
            {
                m_goWebViewLoaderSpinner.transform.Rotate(new Vector3(0.0f, 0.0f, -74.0f * Time.deltaTime));
            }
            else
            {
                UpdateUtil.OnUpdate -= HandleWebViewLoaderSpinnerUpdate;
            }
        }

        # region listeners

        private void AddListeners()
        {
            CloseBtn.OnClick += HandleCloseBtnOnClick;
        }

        private void RemoveListeners()
        {
            CloseBtn.OnClick -= HandleCloseBtnOnClick;
        }

        /// <summary>
        /// Tears down the web view first and then the prompt.
        /// </summary>
        private void HandleCloseBtnOnClick(object sender, UGUIInteractionEventArgs e)
        {
            ClearViewWeb();
            ClearSelf();
        }

        # endregion //listeners

        #endregion //private methods

        #region cleanup

        /// <summary>
        /// Repeats the detaches done by ClearViewWeb and by the profile handlers, so disposal on
        /// any path leaves no handler attached. The null checks skip any manager that is not there.
        /// </summary>
        protected override void DisposeSelf()
        {
            RemoveListeners();
            if (AppContent.Instance.UserUtil != null)
            {
                AppContent.Instance.UserUtil.OnUserProfileRefreshed -= HandleOnUserProfileRefreshed;
                AppContent.Instance.UserUtil.OnUserLoginError -= HandleOnUserLoginError;
            }
            if (AppContent.Instance.UniWebViewManager != null)
            {
                AppContent.Instance.UniWebViewManager.OnUniWebViewBeingShown -= HandleOnUniWebViewBeingShown;
                AppContent.Instance.UniWebViewManager.OnUniWebViewMessageReceived -= HandleOnUniWebViewMessageReceived;
                AppContent.Instance.UniWebViewManager.OnUniWebViewCancelled -= HandleOnUniWebViewCancelled;
                AppContent.Instance.UniWebViewManager.OnUniWebViewClosed -= HandleOnUniWebViewClosed;
                AppContent.Instance.UniWebViewManager.OnUniWebViewFailed -= HandleOnUniWebViewFailed;
            }
            UpdateUtil.OnUpdate -= HandleWebViewLoaderSpinnerUpdate;
            base.DisposeSelf();
        }

        #endregion //cleanup
    }
}
