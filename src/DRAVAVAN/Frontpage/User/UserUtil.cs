/*
 * Runs the player's account lifecycle against the server and keeps the shared user record in
 * AppContent up to date. Start-up goes through BeginUserFlow, which auto-logs in, shows the login
 * screen or fetches the profile. Guest, mini or full login then chain into the profile fetch and
 * EndUserFlow. Each service call pairs a success handler that merges selected fields into the
 * current UserDataVO with a failure handler that either raises OnUserLoginError with the server's
 * errors or shows a fatal restart dialog. Alongside this it pushes user attributes to the
 * LeanplumManager, derives level info from the credit total, drives the register, sign-in and
 * forgot-password web views, and handles sign-out by wiping stored data and restarting.
 */
using System;
using System.Collections.Generic;
using System.Text;

using DRAVAVAN.Common.Promo;

using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Constants;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Events;
using DRAVAVAN.Frontpage.Net;
using DRAVAVAN.Frontpage.Preloader;
using DRAVAVAN.Frontpage.UI;
using DRAVAVAN.Frontpage.UI.HUD;
using DRAVAVAN.Frontpage.UI.UserPrompt;

using Altetia.Core;
using Altetia.Events;
using Altetia.NetworkREST;

namespace DRAVAVAN.Frontpage.User
{
	public class UserUtil : KAbstractDisposable
	{
		private const int CONTEXT_NONE = -1;
		private const int CONTEXT_LOGGING_IN = 0;
		private const int CONTEXT_REGISTERING = 1;

		/// <summary>
		/// Events raised by the service handlers below; listeners are dropped all at once in
		/// DisposeSelf.
		/// </summary>
		public event EventHandler OnUserClaimedDailyBonusSuccess;
		public event EventHandler OnUserLoginSuccess;
		public event EventHandler<UserLoginFlowErrorEventArgs> OnUserLoginError;
		public event EventHandler OnUserProfileRefreshed;
		public event EventHandler OnUserDailyChecklistRefreshed;

		/// <summary>
		/// Not a cached field: every read goes through AppContent.Instance.UserData, so after
		/// HandleActualSignOut swaps in a new UserDataVO all later reads see the new object.
		/// </summary>
		private UserDataVO m_CurrentUserDataVO { get { return AppContent.Instance.UserData; } }

		private RESTManager m_RestManager;
		/// <summary>
		/// Callback handed to the Show* and ShowUserGate methods and run by CompleteUserWebView; it
		/// is overwritten by the next call and set to null by HandleUserSignIn, so the sign-in path
		/// never runs it.
		/// </summary>
		private Action m_UserWebViewAction;
		/// <summary>
		/// Read when the loader-shown event fires and passed as the prompt's data, so it must be
		/// set before PrepLoaderForWebView is called.
		/// </summary>
		private UserWebviewTypeEnum m_UserWebViewType;
		private RegisterWebViewPrompt m_UserWebViewPrompt;
		private LogoutUserCommand m_LogoutUserCommand;

		/// <summary>
		/// Snapshot of the user type taken in RefreshUserProfile before the server call, consumed
		/// by TrackUserUpgrade and reset right after.
		/// </summary>
		private bool m_WasUserGuest = false;
		private bool m_WasMiniRegUser = false;

		public UserUtil()
		{
			m_RestManager = AppContent.Instance.RestManager;
		}

		/// <summary>
		/// Clears every event's subscriber list so this instance stops notifying old listeners, and
		/// drops the REST manager reference; methods that start a service call depend on that
		/// reference.
		/// </summary>
		protected override void DisposeSelf()
		{
			OnUserLoginSuccess = null;
			OnUserLoginError = null;
			OnUserProfileRefreshed = null;
			OnUserClaimedDailyBonusSuccess = null;
			OnUserDailyChecklistRefreshed = null;

			m_RestManager = null;

			base.DisposeSelf();
		}

		/// <summary>
		/// Pushes identity, return streak, registration level, segments and subscriptions to the
		/// LeanplumManager, then the profile fields via SetUserAttributes. It runs after a profile
		/// merge, because it reads DailyBonus, UserSegments and UserSubscriptions, which only that
		/// merge sets.
		/// </summary>
		private void UpdateLeanplum()
		{
			FPLogger.Log("UserUtil::UpdateLeanplum()", "#DDA0DD");

			string uid = AppContent.Instance.UserData.UID;
			string decryptedUID = m_CurrentUserDataVO.UID;
			char regLevel = '0';
			string pipeDelimitedBody = string.Empty;

			// An empty UID skips decryption, so the tracker gets the raw (empty) UID and the level
			// stays '0', which falls to "Guest".
			if(!string.IsNullOrEmpty(uid))
			{
				pipeDelimitedBody = ServerConstants.ENCRYPTION_SERVER_DECRYPT.Decrypt_ECB(uid);
			}

			if(!string.IsNullOrEmpty(pipeDelimitedBody))
			{
				// The decrypted body is split on '~': field 0 replaces the UID sent to the tracker
				// and the first character of field 2 is the registration level. For example
				// "abc~x~2" gives UID "abc" and level '2', which maps to "Silver" below.
				string[] pipeBodyParams = pipeDelimitedBody.Split(new char[] { '~' } );

				if(pipeBodyParams.Length > 0 && !string.IsNullOrEmpty(pipeBodyParams[0]))
				{
					decryptedUID = pipeBodyParams[0];
				}

				// Needs at least three fields and a non-empty third one; otherwise regLevel keeps
				// '0'.
				if(pipeBodyParams.Length >= 3 && !string.IsNullOrEmpty(pipeBodyParams[2]))
				{
					regLevel = pipeBodyParams[2].ToCharArray()[0];
				}
			}

			AppContent.Instance.LeanplumManager.SetUserID(decryptedUID);

			// Both values come from the same streak count: with ConsecutiveDays 4, "DaysReturned"
			// is "4" and "UDaysReturnedTomorrow" is "5". DailyBonus must be non-null here.
			AppContent.Instance.LeanplumManager.TrackUserAttribute( "DaysReturned", m_CurrentUserDataVO.DailyBonus.ConsecutiveDays.ToString() );
			AppContent.Instance.LeanplumManager.TrackUserAttribute( "UDaysReturnedTomorrow", ( m_CurrentUserDataVO.DailyBonus.ConsecutiveDays + 1 ).ToString() );

			string userLevelString = "Guest";
			// Any character outside '1' to '4', including the default '0', leaves the label as
			// "Guest".
			switch ( regLevel )
			{
			case '1':
				userLevelString = "Gold";
				break;

			case '2':
				userLevelString = "Silver";
				break;

			case '3':
				userLevelString = "MiniReg";
				break;

			case '4':
				userLevelString = "FBOnly";
				break;

			default:
				break;
			}
			
			AppContent.Instance.LeanplumManager.TrackUserAttribute("UPCHRegLevel", userLevelString );

			// Segment codes are joined with ", " by putting the delimiter before every entry but
			// the first, so codes A, B and C become "A, B, C". A null or empty list sends an empty
			// string.
			StringBuilder userSegmentsBuilder = new StringBuilder();
			string segment_delimeter = string.Empty;

			if( AppContent.Instance.UserData.UserSegments != null )
			{
				for(int i_segments = 0; i_segments < AppContent.Instance.UserData.UserSegments.Count; i_segments++)
				{
					userSegmentsBuilder.Append(segment_delimeter + AppContent.Instance.UserData.UserSegments[i_segments].Code );
					segment_delimeter = ", ";
				}
			}

			AppContent.Instance.LeanplumManager.TrackUserAttribute("UCurrentSegments", userSegmentsBuilder.ToString() );

			// Same join as the segments, reusing the delimiter variable after resetting it to
			// empty.
			StringBuilder userSubscriptionsBuilder = new StringBuilder();
			segment_delimeter = string.Empty;

			if( AppContent.Instance.UserData.UserSubscriptions != null )
			{
				for(int i_subscriptions = 0; i_subscriptions < AppContent.Instance.UserData.UserSubscriptions.Count; i_subscriptions++)
				{
					userSubscriptionsBuilder.Append(segment_delimeter + AppContent.Instance.UserData.UserSubscriptions[i_subscriptions].Code );
					segment_delimeter = ", ";
				}
			}

			AppContent.Instance.LeanplumManager.TrackUserAttribute("USubscriptions", userSubscriptionsBuilder.ToString() );

			// Runs after UpdateUserLeveling's caller has merged the profile but before
			// UpdateUserLeveling itself, so "UCurrentDRAVAVANLevel" gets the LevelName from the
			// profile's LevelData, not the one derived from credits.
			SetUserAttributes(AppContent.Instance.UserData);
		}

		/// <summary>
		/// Sends profile fields as user attributes. TrackUserAttribute returns a bool, and for
		/// first name and state a false result causes a placeholder value to be sent in its place.
		/// </summary>
		private void SetUserAttributes(UserDataVO userData)
		{
			// Can not start with the word 'DRAVAVAN'. May cause A/B test to not show dynamic values. 
			if(!AppContent.Instance.LeanplumManager.TrackUserAttribute("UFirstName", userData.FirstName))
			{
				AppContent.Instance.LeanplumManager.TrackUserAttribute( "UFirstName", "Friend");
			}
			// Sends the first letter plus a period, so "Smith" becomes "S."; a null or empty last
			// name sends "".
			AppContent.Instance.LeanplumManager.TrackUserAttribute( "ULastInitial", String.IsNullOrEmpty(userData.LastName) ? "" : userData.LastName[0] + "." );
			AppContent.Instance.LeanplumManager.TrackUserAttribute( "UCity", userData.City );
			if(!AppContent.Instance.LeanplumManager.TrackUserAttribute("UState", userData.State))
			{
				AppContent.Instance.LeanplumManager.TrackUserAttribute( "UState", "Your ST" );
			}
			AppContent.Instance.LeanplumManager.TrackUserAttribute( "UCurrentTokens", userData.CreditTotal.ToString() );
			AppContent.Instance.LeanplumManager.TrackUserAttribute( "UCurrentDRAVAVANLevel", userData.LevelData.LevelName );
			AppContent.Instance.LeanplumManager.TrackUserAttribute( "UGender", userData.Gender );
			AppContent.Instance.LeanplumManager.TrackUserAttribute( "UAge", userData.Age.ToString() );

			AppContent.Instance.LeanplumManager.TrackUserAttribute( "UBirthday", userData.BirthDay );
			AppContent.Instance.LeanplumManager.TrackUserAttribute( "UBirthmonth", userData.BirthMonth );

			AppContent.Instance.LeanplumManager.TrackUserAttribute( "UHeadLineAlertPref", userData.HeadlineAlertsOptIn.ToString() );
		}

		/// <summary>
		/// Resets both level slots, then walks AppData level info to find the highest level whose
		/// TokenAmount the credit total reaches and the first one it doesn't. Entry 0 is always
		/// taken as current whatever its TokenAmount, and the loop stops at the first unmet level,
		/// so it assumes the list is in ascending TokenAmount order.
		/// </summary>
		public void UpdateUserLeveling()
		{
			AppContent.Instance.UserData.CurrentLevelingInfoVO = null;
			AppContent.Instance.UserData.NextLevelingInfoVO = null;

			if(AppContent.Instance.AppData.Levels != null && AppContent.Instance.AppData.Levels.LevelInfo != null && AppContent.Instance.AppData.Levels.LevelInfo.Count > 0)
			{
				AppContent.Instance.UserData.CurrentLevelingInfoVO = AppContent.Instance.AppData.Levels.LevelInfo[0];

				UserLevelingInfoVO vo;
				// Example with TokenAmounts 0, 100, 500: credit 250 makes index 1 current and
				// index 2 next. Credit 600 makes index 2 current and leaves next null. Credit 50
				// keeps index 0 current with index 1 as next.
				int i = 1, cnt = AppContent.Instance.AppData.Levels.LevelInfo.Count;
				for(; i < cnt; ++i)
				{
					vo = AppContent.Instance.AppData.Levels.LevelInfo[i];
					if(AppContent.Instance.UserData.CreditTotal >= vo.TokenAmount)
					{
						AppContent.Instance.UserData.CurrentLevelingInfoVO = vo;
					}
					else
					{
						AppContent.Instance.UserData.NextLevelingInfoVO = vo;
						break;
					}
				}

				// Requires LevelData to be non-null; with no level info at all, both slots stay
				// null and the name is left alone.
				AppContent.Instance.UserData.LevelData.LevelName = AppContent.Instance.UserData.CurrentLevelingInfoVO.NameID;
			}
		}

		/// <summary>
		/// These three entry points store the completion callback, then open the web view type
		/// named by the handler. The callback runs when the prompt finishes playing out.
		/// </summary>
		public void ShowRegisterWebView(Action _onComplete)
		{
			m_UserWebViewAction = _onComplete;
			HandleShowFullRegisterWebView();
		}

		public void ShowForgotPasswordWebView(Action _onComplete)
		{
			m_UserWebViewAction = _onComplete;
			HandleShowForgotPasswordWebView();
		}

		public void ShowSignInWebView(Action _onComplete)
		{
			m_UserWebViewAction = _onComplete;
			HandleShowSignInWebView();
		}

		/// <summary>
		/// Decides whether to prompt the user to upgrade. If the desired type is already met, or
		/// nagging is allowed but switched off for a non-guest, it completes at once. Otherwise it
		/// shows a dialog whose buttons depend on guest status and nag mode. The "required"
		/// arguments only matter when the early return doesn't fire.
		/// </summary>
		public void ShowUserGate(Action _onComplete, int _desiredUserType = ServerConstants.USER_TYPE_FULL_REG_GOLD, bool _allowForNag = true, string _desiredHeaderCopyKey = "CP_SHOULD_REGISTER_HEADER", string _desiredBodyCopyKey = "CP_SHOULD_REGISTER_BODY", int _requiredUserType = 0, string _requiredHeaderCopyKey = null, string _requiredBodyCopyKey = null)
		{
			m_UserWebViewAction = _onComplete;

			// already registered
			if((_desiredUserType == ServerConstants.USER_TYPE_MINI_REG && AppContent.Instance.UserData.UserType != ServerConstants.USER_TYPE_GUEST) ||
				(_desiredUserType == ServerConstants.USER_TYPE_FULL_REG_GOLD && AppContent.Instance.UserData.UserType == ServerConstants.USER_TYPE_FULL_REG_GOLD) ||
				(_allowForNag && AppContent.Instance.UserData.ShouldStopRegisterNag && AppContent.Instance.UserData.UserType != ServerConstants.USER_TYPE_GUEST))
			{
				CompleteUserWebView();
				return;
			}
			else if((_requiredUserType == ServerConstants.USER_TYPE_MINI_REG && AppContent.Instance.UserData.UserType == ServerConstants.USER_TYPE_GUEST) ||
					(_requiredUserType == ServerConstants.USER_TYPE_FULL_REG_GOLD && AppContent.Instance.UserData.UserType != ServerConstants.USER_TYPE_FULL_REG_GOLD))
			{
				_allowForNag = false;
				_desiredHeaderCopyKey = _requiredHeaderCopyKey;
				_desiredBodyCopyKey = _requiredBodyCopyKey;
			}

			// no nag
			if(!_allowForNag)
			{
				if(AppContent.Instance.UserData.UserType == ServerConstants.USER_TYPE_GUEST)
				{
					AppContent.Instance.TrackingManager.TrackEvent("MODAL_UPGRADENAG", null);
					AppContent.UIFactory.ShowInfoError(GenericErrorDataVO.Create().AddHeader(_desiredHeaderCopyKey).AddMessage(_desiredBodyCopyKey).AddButton("CP_BUTTON_SIGN_IN", HandleUserSignIn).AddButton("CP_BUTTON_REGISTER", HandleShowFullRegisterWebView).AddButton("CP_BUTTON_NO_THANKS", HandleUserWebViewRemindLater));
				}
				else
				{
					AppContent.Instance.TrackingManager.TrackEvent("MODAL_UPGRADENAG", null);
					AppContent.UIFactory.ShowInfoError(GenericErrorDataVO.Create().AddHeader(_desiredHeaderCopyKey).AddMessage(_desiredBodyCopyKey).AddButton("CP_BUTTON_REGISTER", HandleShowFullRegisterWebView).AddButton("CP_BUTTON_NO_THANKS", HandleUserWebViewRemindLater));
				}
			}
			// nag
			else 
			{
				if(AppContent.Instance.UserData.UserType == ServerConstants.USER_TYPE_GUEST)
				{
					AppContent.Instance.TrackingManager.TrackEvent("MODAL_UPGRADENAG", null);
					AppContent.UIFactory.ShowInfoError(GenericErrorDataVO.Create().AddHeader(_desiredHeaderCopyKey).AddMessage(_desiredBodyCopyKey).AddButton("CP_BUTTON_SIGN_IN", HandleUserSignIn).AddButton("CP_BUTTON_REGISTER", HandleShowFullRegisterWebView).AddButton("CP_BUTTON_REMIND_ME_LATER", HandleUserWebViewRemindLater));
				}
				else
				{
					AppContent.Instance.TrackingManager.TrackEvent("MODAL_UPGRADENAG", null);
					// Only this branch (non-guest, nag mode) offers "No thanks" wired to
					// HandleUserWebViewDontShowAgain, which persists ShouldStopRegisterNag and so
					// suppresses future nags through the check above.
					AppContent.UIFactory.ShowInfoError(GenericErrorDataVO.Create().AddHeader(_desiredHeaderCopyKey).AddMessage(_desiredBodyCopyKey).AddButton("CP_BUTTON_REGISTER", HandleShowFullRegisterWebView).AddButton("CP_BUTTON_REMIND_ME_LATER", HandleUserWebViewRemindLater).AddButton("CP_BUTTON_NO_THANKS", HandleUserWebViewDontShowAgain));
				}
			}
		}

		/// <summary>
		/// Drops the stored completion callback before opening sign-in, so neither sign-in path
		/// calls back into the gate's caller. The InAppUserUpgrade config flag picks between the
		/// native panel and the web view.
		/// </summary>
		private void HandleUserSignIn()
		{
			m_UserWebViewAction = null;
			if(AppContent.Instance.AppData.Config.InAppUserUpgrade)
			{
				HandleShowSignInView();
			}
			else
			{
				HandleShowSignInWebView();	
			}
		}

		private void HandleShowSignInWebView()
		{
			m_UserWebViewType = UserWebviewTypeEnum.LOGIN;
			PrepLoaderForWebView();
		}

		private void HandleShowSignInView()
		{
			AppContent.Instance.UIManager.Show<DRAVAVANUpgradeSignInPanel>("DRAVAVANSignInPanel.prefab", null, false, "USER_PROMPT", "LibraryAudio", "LibraryCommonUIAssets").AddCompleteEventHandler(HandleSignInPanelCreated);
		}

		/// <summary>
		/// Unsubscribes itself before activating the panel, so this handler runs only once for this
		/// loader.
		/// </summary>
		private void HandleSignInPanelCreated(object _sender, UILoaderEventArgs<DRAVAVANUpgradeSignInPanel> _args)
		{
			_args.Loader.OnComplete -= HandleSignInPanelCreated;
			_args.Loader.UIInstance.Activate();
		}

		/// <summary>
		/// Also used as the register button handler in ShowUserGate, which is why it tracks the nag
		/// dialog's register tap each time it runs.
		/// </summary>
		private void HandleShowFullRegisterWebView()
		{
			AppContent.Instance.TrackingManager.TrackEvent("MODAL_UPGRADENAG_COMPLETEREGISTRATION_TAP", null);
			m_UserWebViewType = UserWebviewTypeEnum.REGISTER;
			PrepLoaderForWebView();
		}

		private void HandleShowForgotPasswordWebView()
		{
			m_UserWebViewType = UserWebviewTypeEnum.FORGOT_PASSWORD;
			PrepLoaderForWebView();
		}

		/// <summary>
		/// Subscribes before calling Show so the loader-shown event can't be missed. The prompt
		/// itself is only created once the loader is visible.
		/// </summary>
		private void PrepLoaderForWebView()
		{
			AppContent.Instance.GlobalLoader.OnLoaderShown += HandleOnLoaderShownForUserWebView;
			AppContent.Instance.GlobalLoader.Show();
		}

		/// <summary>
		/// Unsubscribes first so later uses of the global loader don't reopen the prompt, then
		/// shows the prompt with the web view type stored earlier as its data.
		/// </summary>
		private void HandleOnLoaderShownForUserWebView(object sender, EventArgs e)
		{
			AppContent.Instance.GlobalLoader.OnLoaderShown -= HandleOnLoaderShownForUserWebView;
			AppContent.Instance.UIManager.Show<RegisterWebViewPrompt>("RegisterWebviewUserPrompt.prefab", m_UserWebViewType, false, null, "LibraryCommonUIAssets").AddCompleteEventHandler(HandleUserWebViewCreated);
		}

		/// <summary>
		/// Keeps the prompt instance only to hear when its exit animation ends; the completion
		/// callback is deferred until then.
		/// </summary>
		private void HandleUserWebViewCreated(object _sender, UILoaderEventArgs<RegisterWebViewPrompt> _args)
		{
			_args.Loader.OnComplete -= HandleUserWebViewCreated;
			m_UserWebViewPrompt = _args.Loader.UIInstance;
			m_UserWebViewPrompt.OnPlayOutComplete += HandleUserWebViewPromptOnPlayOutComplete;
		}

		/// <summary>
		/// Releases the prompt reference and its handler before running the callback, so the
		/// callback can safely open another web view.
		/// </summary>
		private void HandleUserWebViewPromptOnPlayOutComplete(object sender, UIEventArgs e)
		{
			m_UserWebViewPrompt.OnPlayOutComplete -= HandleUserWebViewPromptOnPlayOutComplete;
			m_UserWebViewPrompt = null;
			CompleteUserWebView();
		}

		/// <summary>
		/// Dismissal clears error promos and then runs the stored callback, the same as a finished
		/// web view.
		/// </summary>
		private void HandleUserWebViewRemindLater()
		{
			AppContent.Instance.TrackingManager.TrackEvent("MODAL_UPGRADENAG_COMPLETE_DISMISS", null);
			PromoUtil.ClearErrorPromos();
			CompleteUserWebView();
		}

		private void HandleGuestGateNoThanks()
		{
			PromoUtil.ClearErrorPromos();

			CompleteUserWebView();
		}

		/// <summary>
		/// Persists the opt-out to local storage right away so it survives a restart, then finishes
		/// like the other dismiss buttons.
		/// </summary>
		private void HandleUserWebViewDontShowAgain()
		{
			AppContent.Instance.UserData.ShouldStopRegisterNag = true;
			AppContent.Instance.UserData.LocalStorage.Save();
			PromoUtil.ClearErrorPromos();

			CompleteUserWebView();
		}

		/// <summary>
		/// The callback is not cleared after running; it stays until the next Show or ShowUserGate
		/// call replaces it.
		/// </summary>
		private void CompleteUserWebView()
		{
			if(m_UserWebViewAction != null)
			{
				m_UserWebViewAction();
			}
		}

		/// <summary>
		/// Picks the start-up path from the stored user record. A UID means an existing session, so
		/// the profile is fetched. Without a UID, a stored email plus GMT tries auto login;
		/// otherwise the login prompt is shown, and its own calls drive the rest of the flow.
		/// </summary>
		public void BeginUserFlow()
		{
			if(string.IsNullOrEmpty(m_CurrentUserDataVO.UID))
			{
				if(!string.IsNullOrEmpty(m_CurrentUserDataVO.GMT) && !string.IsNullOrEmpty(m_CurrentUserDataVO.Email))
				{
					UserAutoLoginService svc = new UserAutoLoginService(m_CurrentUserDataVO.Email, m_CurrentUserDataVO.GMT);
					m_RestManager.CallService(svc, false).AddSuccessCallback(HandleAutoLoginSuccess).AddFailureCallback(HandleAutoLoginFailure);
				}
				else
				{
					ShowLoginScreen();
				}
			}
			else
			{
				GetUserProfile();
			}
		}

		/// <summary>
		/// Only the UID is merged from the auto-login reply; everything else comes from the profile
		/// fetch that follows.
		/// </summary>
		private void HandleAutoLoginSuccess(object _sender, RESTServiceEventArgs _args)
		{
			Dictionary<string, string> attributes = new Dictionary<string, string>();
			attributes.Add("Location", "Auto login");
			AppContent.Instance.TrackingManager.TrackEvent("CATCHALL_PCHACCOUNT_SIGN_IN", null);
			AppContent.Instance.TrackingManager.TrackEvent("AUTOLOGIN_SUCCESS", null);

			// UserData is read before the service is disposed.
			var svc = _args.CastService<UserAutoLoginService>();
			UserDataVO vo = svc.UserData;
			svc.Dispose();

			MergeUserDataFromAutoLogin(vo, m_CurrentUserDataVO);

			GetUserProfile();
		}

		/// <summary>
		/// Unlike the other failure handlers, this one wipes login info whether or not the server
		/// returned errors, and marks the email/GMT pair as handled through PromoUtil so the same
		/// auto login is not retried.
		/// </summary>
		private void HandleAutoLoginFailure(object _sender, RESTServiceEventArgs _args)
		{
			AppContent.Instance.GlobalLoader.Hide();

			UserAutoLoginService svc = _args.CastService<UserAutoLoginService>();
			BaseNetDataVO basevo = (BaseNetDataVO) svc.UserData;
			string trackingError = string.Empty;

			// mark so it's not hit everytime
			PromoUtil.MarkGMTandEmailAsHandled(svc.GMT, svc.Email);

			//clear out login info
			m_CurrentUserDataVO.WipeLoginInfo();

			// With server errors the listeners decide what to show and trackingError stays empty.
			// Otherwise a fatal restart dialog shows the server message, which is also the tracked
			// error.
			if(basevo != null && basevo.ErrorCount > 0)
			{
				EventUtil.NotifyEvent<UserLoginFlowErrorEventArgs>(OnUserLoginError, this, new UserLoginFlowErrorEventArgs(basevo.Errors));
			}
			else
			{
				trackingError = svc.ServerMessage;
				AppContent.UIFactory.ShowFatalError(GenericErrorDataVO.Create().AddHeader("CP_FATAL_ERROR").AddMessage("CP_CANT_LOGIN_USER").AddButton("CP_BTN_RESTART", AppContent.Instance.RestartApplication).AddErrorDetails("HandleAutoLoginFailure: " + trackingError).AddErrorURL(svc.URL));
			}
				
			Dictionary<string, string> attributes = new Dictionary<string, string>();
			attributes.Add("Error", trackingError);
			AppContent.Instance.TrackingManager.TrackEvent("AUTOLOGIN_FAIL", attributes);

			svc.Dispose();
		}

		private void ShowLoginScreen()
		{
			AppContent.Instance.UIManager.Show<LoginUserPrompt>("LoginUserPrompt.prefab", null, false, null, "LibraryAudio", "LibraryCommonUIAssets");
		}

		/// <summary>
		/// Final step of every successful login path. It makes sure a RemoteUserDataVO exists,
		/// saves the user record, notifies listeners, starts the app entry and hides the loader
		/// that the login step showed.
		/// </summary>
		private void EndUserFlow()
		{
			if(AppContent.Instance.RemoteUserDataVO == null)
			{
				AppContent.Instance.RemoteUserDataVO = new RemoteUserDataVO();
			}

			m_CurrentUserDataVO.LocalStorage.Save();

			EventUtil.NotifyEvent(OnUserLoginSuccess, this);

			AppContent.Instance.TriggerEntry();
			AppContent.Instance.GlobalLoader.Hide();
		}

		/// <summary>
		/// The token and checklist refreshes are skipped without a UID; the token check also guards
		/// a null user record.
		/// </summary>
		public void RefreshUserTokens()
		{
			if(m_CurrentUserDataVO == null || string.IsNullOrEmpty(m_CurrentUserDataVO.UID))
				return;

			GetTokens();
		}

		public void RefreshDailyChecklist(bool forceHudRefresh = false)
		{
			if(string.IsNullOrEmpty(m_CurrentUserDataVO.UID))
				return;
			
			GetDailyChecklist(forceHudRefresh);
		}

		/// <summary>
		/// Shows the loader and records the pre-refresh user type so a successful refresh can
		/// report a guest or mini-reg upgrade. Example: a guest before the call gives
		/// m_WasUserGuest true and m_WasMiniRegUser false.
		/// </summary>
		public void RefreshUserProfile()
		{
			AppContent.Instance.GlobalLoader.Show();
			m_WasUserGuest = AppContent.Instance.UserData.UserType == ServerConstants.USER_TYPE_GUEST;
			m_WasMiniRegUser = AppContent.Instance.UserData.UserType == ServerConstants.USER_TYPE_MINI_REG && !m_WasUserGuest;
			UserGetProfileService svc = new UserGetProfileService();
			m_RestManager.CallService(svc, false).AddSuccessCallback(HandleRefreshUserProfileSuccess).AddFailureCallback(HandleRefreshUserProfileFailure);
		}

		private void HandleRefreshUserProfileSuccess(object _sender, RESTServiceEventArgs _args)
		{
			UserGetProfileService svc = _args.CastService<UserGetProfileService>();

			UserDataVO vo = svc.UserData;
			// Merge comes first because UpdateLeanplum and UpdateUserLeveling read the merged
			// fields.
			MergeUserDataFromUserProfile(vo, m_CurrentUserDataVO);

			UpdateLeanplum();
			UpdateUserLeveling();
			EPSUtil.UpdateEPS();

			AppContent.Instance.GlobalLoader.Hide();

			svc.Dispose();

			// Listeners are notified before the upgrade is tracked and before the restart dialog
			// appears.
			EventUtil.NotifyEvent(OnUserProfileRefreshed, this);
			
			TrackUserUpgrade();
			m_WasUserGuest = false;
			m_WasMiniRegUser = false;
			
			// Every successful refresh ends in a dialog whose only button restarts the
			// application.
			AppContent.UIFactory.ShowInfoError(GenericErrorDataVO.Create().AddHeader("CP_REFRESH_USER_RESTART_HEADER").AddMessage("CP_REFRESH_USER_RESTART_BODY").AddButton("CP_BUTTON_RESTART", HandleRefreshUserRestart));
		}

		/// <summary>
		/// Fires on the pre-refresh type only; it doesn't compare it with the type the profile
		/// returned. Guest takes precedence over mini reg.
		/// </summary>
		private void TrackUserUpgrade()
		{
			if(m_WasUserGuest)
			{
				AppContent.Instance.TrackingManager.TrackEvent("CATCHALL_GUEST_UPGRADE", null);
			}
			else if(m_WasMiniRegUser)
			{
				AppContent.Instance.TrackingManager.TrackEvent("CATCHALL_MINIREG_UPGRADE", null);
			}
		}

		private void HandleRefreshUserRestart()
		{
			AppContent.Instance.RestartApplication();
		}

		/// <summary>
		/// Server errors go to listeners; any other failure shows a fatal restart dialog. Login
		/// info is not wiped on this path.
		/// </summary>
		private void HandleRefreshUserProfileFailure(object _sender, RESTServiceEventArgs _args)
		{
			AppContent.Instance.GlobalLoader.Hide();

			UserGetProfileService svc = _args.CastService<UserGetProfileService>();
			BaseNetDataVO basevo = (BaseNetDataVO) svc.UserData;

			if(basevo != null && basevo.ErrorCount > 0)
			{
				EventUtil.NotifyEvent<UserLoginFlowErrorEventArgs>(OnUserLoginError, this, new UserLoginFlowErrorEventArgs(basevo.Errors));
			}
			else
			{
				AppContent.UIFactory.ShowFatalError(GenericErrorDataVO.Create().AddHeader("CP_FATAL_ERROR").AddMessage("CP_CANT_LOGIN_USER").AddButton("CP_BTN_RESTART", AppContent.Instance.RestartApplication).AddErrorDetails("HandleRefreshUserProfileFailure: " + svc.ServerMessage).AddErrorURL(svc.URL));
			}

			svc.Dispose();
		}

		/// <summary>
		/// The three login entry points show the loader first; the failure handlers hide it and
		/// EndUserFlow hides it on success.
		/// </summary>
		public void RegisterAsGuest()
		{
			AppContent.Instance.GlobalLoader.Show();
			GuestReg();
		}

		public void RegisterAsDRAVAVANMini(string _firstName, string _email, string _confirmEmail, string _password, string _confirmPassword)
		{
			AppContent.Instance.GlobalLoader.Show();
			MiniReg(_firstName, _email, _confirmEmail, _password, _confirmPassword);
		}

		public void LoginAsDRAVAVAN(string _email, string _password)
		{
			AppContent.Instance.GlobalLoader.Show();
			DRAVAVANLogin(_email, _password);
		}

		/// <summary>
		/// Skips the profile fetch and goes straight to EndUserFlow, using whatever is already in
		/// the user record.
		/// </summary>
		public void WebviewPostLogin()
		{
			EndUserFlow();
		}

		/// <summary>
		/// Sends the URL through UserDebugLogService with Call() rather than the REST manager, so
		/// there are no success or failure handlers. Nothing is sent without a UID.
		/// </summary>
		public void LogServiceError(string _url)
		{
			if(m_CurrentUserDataVO == null || string.IsNullOrEmpty(m_CurrentUserDataVO.UID))
				return;

			UserDebugLogService svc = new UserDebugLogService(_url);
			svc.Call();
		}

		/// <summary>
		/// Guests sign out at once. Other users confirm first, and confirming shows the global
		/// blocker before the sign-out starts; cancel does nothing.
		/// </summary>
		public void SignOut()
		{
			string body = m_CurrentUserDataVO.UserType == ServerConstants.USER_TYPE_GUEST ? "CP_SIGN_OUT_BODY_GUEST" : "CP_SIGN_OUT_BODY_NORMAL";
			if(m_CurrentUserDataVO.UserType == ServerConstants.USER_TYPE_GUEST)
			{
				HandleActualSignOut();
			}
			else
			{
				AppContent.UIFactory.ShowInfoError(GenericErrorDataVO.Create().AddHeader("CP_SIGN_OUT_HEADER").AddMessage(body).AddButton("CP_BTN_SIGN_OUT", ()=>
					{
						AppContent.Instance.GlobalBlocker.Show();
						HandleActualSignOut();
					}).AddButton("CP_BTN_CANCEL"));
			}
		}

		/// <summary>
		/// Deletes stored data before replacing the user record, so the old record's storage is
		/// gone. The fresh record is wiped and saved so the store holds an empty user, and then the
		/// logout command runs. The app restarts only when that command completes.
		/// </summary>
		private void HandleActualSignOut()
		{
			AppContent.Instance.UserData.LocalStorage.Delete();
			AppContent.Instance.UserData = new UserDataVO();
			AppContent.Instance.UserData.WipeLoginInfo();
			AppContent.Instance.RemoteUserDataVO = null;
			AppContent.Instance.CachedServerData.ClearCachedData();

			AppContent.SaveUserData(); //handle corrupt data issue
			
			m_LogoutUserCommand = new LogoutUserCommand();
			m_LogoutUserCommand.Start();
			m_LogoutUserCommand.OnComplete += HandleOnLogoutUserComplete;
		}

		/// <summary>
		/// Disposes the command before restarting; the restart is the only way out of sign-out.
		/// </summary>
		private void HandleOnLogoutUserComplete(object sender, EventArgs e)
		{
			m_LogoutUserCommand.Dispose();
			m_LogoutUserCommand = null;

			AppContent.Instance.RestartApplication();
		}

		private void ClaimDailyBonus()
		{
			var svc = new UserClaimDailyBonusService();
			m_RestManager.CallService(svc, false).AddSuccessCallback(HandleClaimDailyBonusSuccess).AddFailureCallback(HandleClaimDailyBonusFailure);
		}

		/// <summary>
		/// Only notifies listeners; no user data is merged from the reply.
		/// </summary>
		private void HandleClaimDailyBonusSuccess(object _sender, RESTServiceEventArgs _args)
		{
			EventUtil.NotifyEvent(OnUserClaimedDailyBonusSuccess, this);
			_args.Service.Dispose();
		}

		private void HandleClaimDailyBonusFailure(object _sender, RESTServiceEventArgs _args)
		{
			// Error details here come from the service's Response rather than UserData.
			var svc = _args.CastService<UserClaimDailyBonusService>();
			BaseNetDataVO basevo = svc.Response;

			if(basevo != null && basevo.ErrorCount > 0)
			{
				EventUtil.NotifyEvent<UserLoginFlowErrorEventArgs>(OnUserLoginError, this, new UserLoginFlowErrorEventArgs(basevo.Errors));
			}
			else
			{
				AppContent.UIFactory.ShowFatalError(GenericErrorDataVO.Create().AddHeader("CP_FATAL_ERROR").AddMessage("CP_UNABLE_TO_SYNC_WITH_SERVER").AddButton("CP_BTN_RESTART", AppContent.Instance.RestartApplication).AddErrorDetails("HandleClaimDailyBonusSuccess: " + svc.ServerMessage).AddErrorURL(svc.URL));
			}

			svc.Dispose();
		}

		private void GetTokens()
		{
			var svc = new UserGetTokensService();
			m_RestManager.CallService(svc, false).AddSuccessCallback(HandleGetTokensSuccess).AddFailureCallback(HandleGetTokensFailure);
		}

		/// <summary>
		/// The credit total is compared before MergeUserDataFromTokens overwrites it; merging first
		/// would make the totals always equal and the sound never play.
		/// </summary>
		private void HandleGetTokensSuccess(object _sender, RESTServiceEventArgs _args)
		{
			var svc = _args.CastService<UserGetTokensService>();
			var vo = svc.UserData;
			
			var hasChangedValue = Math.Abs(vo.CreditTotal - m_CurrentUserDataVO.CreditTotal) > 0;
			if (hasChangedValue)
			{
				AppContent.Instance.AudioManager.Play("collecting-magic-coins.wav");
			}

			// The HUD refresh is forced only when credits did not change. Example: 120 to 150
			// plays the sound and passes false; 150 to 150 plays nothing and passes true.
			AppContent.Instance.UserUtil.RefreshDailyChecklist(!hasChangedValue);

			MergeUserDataFromTokens(vo, m_CurrentUserDataVO);

			svc.Dispose();

		}

		private void HandleGetTokensFailure(object _sender, RESTServiceEventArgs _args)
		{
			var svc = _args.CastService<UserGetTokensService>();
			BaseNetDataVO basevo = (BaseNetDataVO) svc.UserData;

			if(basevo != null && basevo.ErrorCount > 0)
			{
				EventUtil.NotifyEvent<UserLoginFlowErrorEventArgs>(OnUserLoginError, this, new UserLoginFlowErrorEventArgs(basevo.Errors));
			}
			else
			{
				AppContent.UIFactory.ShowFatalError(GenericErrorDataVO.Create().AddHeader("CP_FATAL_ERROR").AddMessage("CP_UNABLE_TO_SYNC_WITH_SERVER").AddButton("CP_BTN_RESTART", AppContent.Instance.RestartApplication).AddErrorDetails("HandleGetTokensFailure: " + svc.ServerMessage).AddErrorURL(svc.URL));
			}

			svc.Dispose();
		}

		/// <summary>
		/// The flag travels inside the service and is read back from it in the success handler, so
		/// nothing in this class has to hold it between call and reply.
		/// </summary>
		private void GetDailyChecklist(bool forceHudRefresh = false)
		{
			var svc = new GetDailyChecklistService(forceHudRefresh);
			m_RestManager.CallService(svc, false).AddSuccessCallback(HandleGetDailyChecklistSuccess).AddFailureCallback(HandleGetDailyChecklistFailure);
		}

		private void HandleGetDailyChecklistSuccess(object _sender, RESTServiceEventArgs _args)
		{
			var svc = _args.CastService<GetDailyChecklistService>();
			
			EventUtil.NotifyEvent(OnUserDailyChecklistRefreshed, this);

			if(svc.ForceHudRefresh)
				HUDTop.DispatchRemoteRefreshDailyCheclist();

			svc.Dispose();
		}

		/// <summary>
		/// When the service reports AllPathsComplete, the failure is treated as "no checklist" and
		/// the stored checklist is cleared with no dialog; any other failure is fatal.
		/// </summary>
		private void HandleGetDailyChecklistFailure(object _sender, RESTServiceEventArgs _args)
		{
			var svc = _args.CastService<GetDailyChecklistService>();
			if(svc.AllPathsComplete)
			{
				AppContent.Instance.UserData.DailyChecklist = null;
			}
			else
			{
				AppContent.UIFactory.ShowFatalError(GenericErrorDataVO.Create().AddHeader("CP_FATAL_ERROR").AddMessage("CP_UNABLE_TO_SYNC_WITH_SERVER").AddButton("CP_BTN_RESTART", AppContent.Instance.RestartApplication).AddErrorDetails("HandleGetDailyChecklistFailure: " + svc.ServerMessage).AddErrorURL(svc.URL));
			}

			svc.Dispose();
		}

		private void GetEmailGMTFromUID()
		{
			var svc = new UserGetGMTEmailService();
			m_RestManager.CallService(svc, false).AddSuccessCallback(HandleGetEmailGMTFromUIDSuccess).AddFailureCallback(HandleGetEmailGMTFromUIDFailure);
		}

		/// <summary>
		/// Only Email and GMT are merged, the same pair BeginUserFlow needs for auto login.
		/// </summary>
		private void HandleGetEmailGMTFromUIDSuccess(object _sender, RESTServiceEventArgs _args)
		{
			var svc = _args.CastService<UserGetGMTEmailService>();
			var vo = svc.UserData;

			MergeUserDataFromEmailGMT(vo, m_CurrentUserDataVO);

			svc.Dispose();
		}

		private void HandleGetEmailGMTFromUIDFailure(object _sender, RESTServiceEventArgs _args)
		{
			var svc = _args.CastService<UserGetGMTEmailService>();
			BaseNetDataVO basevo = (BaseNetDataVO) svc.UserData;

			if(basevo != null && basevo.ErrorCount > 0)
			{
				EventUtil.NotifyEvent<UserLoginFlowErrorEventArgs>(OnUserLoginError, this, new UserLoginFlowErrorEventArgs(basevo.Errors));
			}
			else
			{
				AppContent.Instance.UserData.WipeLoginInfo();
				AppContent.UIFactory.ShowFatalError(GenericErrorDataVO.Create().AddHeader("CP_FATAL_ERROR").AddMessage("CP_CANT_LOGIN_USER").AddButton("CP_BTN_RESTART", AppContent.Instance.RestartApplication).AddErrorDetails("HandleGetEmailGMTFromUIDFailure: " + svc.ServerMessage).AddErrorURL(svc.URL));
			}

			svc.Dispose();
		}

		private void GetUserProfile()
		{
			var svc = new UserGetProfileService();
			m_RestManager.CallService(svc, false).AddSuccessCallback(HandleGetUserProfileSuccess).AddFailureCallback(HandleGetUserProfileFailure);
		}

		/// <summary>
		/// Shared tail of auto login, guest, mini and full login, and a start-up with a stored UID.
		/// It merges, updates tracking, levels and EPS, then ends the flow.
		/// </summary>
		private void HandleGetUserProfileSuccess(object _sender, RESTServiceEventArgs _args)
		{
			var svc = _args.CastService<UserGetProfileService>();

			UserDataVO vo = svc.UserData;
			MergeUserDataFromUserProfile(vo, m_CurrentUserDataVO);
			
			UpdateLeanplum();
			UpdateUserLeveling();
			EPSUtil.UpdateEPS();

			svc.Dispose();
			EndUserFlow();
		}

		/// <summary>
		/// Server errors leave login info in place so the user can retry; any other failure wipes
		/// it, so the next start-up without a UID doesn't reuse it.
		/// </summary>
		private void HandleGetUserProfileFailure(object _sender, RESTServiceEventArgs _args)
		{
			AppContent.Instance.GlobalLoader.Hide();

			UserGetProfileService svc = _args.CastService<UserGetProfileService>();
			BaseNetDataVO basevo = (BaseNetDataVO) svc.UserData;

			if(basevo != null && basevo.ErrorCount > 0)
			{
				EventUtil.NotifyEvent<UserLoginFlowErrorEventArgs>(OnUserLoginError, this, new UserLoginFlowErrorEventArgs(basevo.Errors));
			}
			else
			{
				AppContent.Instance.UserData.WipeLoginInfo();
				AppContent.UIFactory.ShowFatalError(GenericErrorDataVO.Create().AddHeader("CP_FATAL_ERROR").AddMessage("CP_CANT_LOGIN_USER").AddButton("CP_BTN_RESTART", AppContent.Instance.RestartApplication).AddErrorDetails("HandleGetUserProfileFailure: " + svc.ServerMessage).AddErrorURL(svc.URL));
			}

			svc.Dispose();
		}

		private void GuestReg()
		{
			var svc = new UserGuestRegService();
			m_RestManager.CallService(svc, false).AddSuccessCallback(HandleGuestRegSuccess).AddFailureCallback(HandleGuestRegFailure);
		}

		/// <summary>
		/// The guest reply gives only UID and type; the user is flagged as first-time before the
		/// profile is fetched.
		/// </summary>
		private void HandleGuestRegSuccess(object _sender, RESTServiceEventArgs _args)
		{
            AppContent.Instance.TrackingManager.TrackEvent("ACTIVATE_REGISTER_GUEST_SUCCESS", null);

			var svc = _args.CastService<UserGuestRegService>();

			UserDataVO vo = svc.UserData;
			MergeUserDataFromGuestReg(vo, m_CurrentUserDataVO);
			m_CurrentUserDataVO.IsFirstTimeUser = true;

			svc.Dispose();

			GetUserProfile();
		}

		private void HandleGuestRegFailure(object _sender, RESTServiceEventArgs _args)
		{
			AppContent.Instance.GlobalLoader.Hide();

			UserGuestRegService svc = _args.CastService<UserGuestRegService>();
			BaseNetDataVO basevo = (BaseNetDataVO) svc.UserData;

			if(basevo != null && basevo.ErrorCount > 0)
			{
				EventUtil.NotifyEvent<UserLoginFlowErrorEventArgs>(OnUserLoginError, this, new UserLoginFlowErrorEventArgs(basevo.Errors));
			}
			else
			{
				AppContent.Instance.UserData.WipeLoginInfo();
				AppContent.UIFactory.ShowFatalError(GenericErrorDataVO.Create().AddHeader("CP_FATAL_ERROR").AddMessage("CP_CANT_LOGIN_USER").AddButton("CP_BTN_RESTART", AppContent.Instance.RestartApplication).AddErrorDetails("HandleGuestRegFailure: " + svc.ServerMessage).AddErrorURL(svc.URL));
			}

			svc.Dispose();
		}

		private void DRAVAVANLogin(string _email, string _password)
		{
			var svc = new UserLoginService(_email, _password);
			m_RestManager.CallService(svc, false).AddSuccessCallback(HandleDRAVAVANLoginSuccess).AddFailureCallback(HandleDRAVAVANLoginFailure);
		}

		/// <summary>
		/// The sign-in event is tracked with a "Location" attribute that marks this path apart from
		/// auto login.
		/// </summary>
		private void HandleDRAVAVANLoginSuccess(object _sender, RESTServiceEventArgs _args)
		{
			AppContent.Instance.TrackingManager.TrackEvent("ACTIVATE_SIGN_IN_SUCCESS", null);

			Dictionary<string, string> attributes = new Dictionary<string, string>();
			attributes.Add("Location", "App login sequence");

			AppContent.Instance.TrackingManager.TrackEvent("CATCHALL_PCHACCOUNT_SIGN_IN", attributes);

			var svc = _args.CastService<UserLoginService>();
			var vo = svc.UserData;
			svc.Dispose();

			// Merges UID, type and auth ticket from the reply that was read before the service was
			// disposed, then fetches the full profile.
			MergeUserDataFromDRAVAVANLogin(vo, m_CurrentUserDataVO);

			GetUserProfile();
		}

		private void HandleDRAVAVANLoginFailure(object _sender, RESTServiceEventArgs _args)
		{
			AppContent.Instance.GlobalLoader.Hide();

			var svc = _args.CastService<UserLoginService>();
			BaseNetDataVO basevo = (BaseNetDataVO) svc.UserData;

			if(basevo != null && basevo.ErrorCount > 0)
			{
				EventUtil.NotifyEvent<UserLoginFlowErrorEventArgs>(OnUserLoginError, this, new UserLoginFlowErrorEventArgs(basevo.Errors));
			}
			else
			{
				AppContent.Instance.UserData.WipeLoginInfo();
				AppContent.UIFactory.ShowFatalError(GenericErrorDataVO.Create().AddHeader("CP_FATAL_ERROR").AddMessage("CP_CANT_LOGIN_USER").AddButton("CP_BTN_RESTART", AppContent.Instance.RestartApplication).AddErrorDetails("HandleDRAVAVANLoginFailure: " + svc.ServerMessage).AddErrorURL(svc.URL));
			}

			svc.Dispose();
		}

		private void MiniReg(string _firstName, string _email, string _confirmEmail, string _password, string _confirmPassword)
		{
			// The form values are passed through unchanged; any field checks happen in the service
			// or on the server, and their errors return through the failure handler.
			var svc = new UserMiniRegService(_firstName, _email, _confirmEmail, _password, _confirmPassword, true);
			m_RestManager.CallService(svc, false).AddSuccessCallback(HandleMiniRegSuccess).AddFailureCallback(HandleMiniRegFailure);
		}

		/// <summary>
		/// Same pattern as login success, plus the first-time flag that guest registration also
		/// sets.
		/// </summary>
		private void HandleMiniRegSuccess(object _sender, RESTServiceEventArgs _args)
		{
			AppContent.Instance.TrackingManager.TrackEvent("ACTIVATE_REGISTER_MINIREG_SUCCESS", null);

			var svc = _args.CastService<UserMiniRegService>();
			var vo = svc.UserData;
			svc.Dispose();

			MergeUserDataFromDRAVAVANReg(vo, m_CurrentUserDataVO);
			m_CurrentUserDataVO.IsFirstTimeUser = true;

			GetUserProfile();
		}

		private void HandleMiniRegFailure(object _sender, RESTServiceEventArgs _args)
		{
			AppContent.Instance.GlobalLoader.Hide();

			UserMiniRegService svc = _args.CastService<UserMiniRegService>();
			BaseNetDataVO basevo = (BaseNetDataVO) svc.UserData;

			if(basevo != null && basevo.ErrorCount > 0)
			{
				EventUtil.NotifyEvent<UserLoginFlowErrorEventArgs>(OnUserLoginError, this, new UserLoginFlowErrorEventArgs(basevo.Errors));
			}
			else
			{
				AppContent.Instance.UserData.WipeLoginInfo();
				AppContent.UIFactory.ShowFatalError(GenericErrorDataVO.Create().AddHeader("CP_FATAL_ERROR").AddMessage("CP_CANT_LOGIN_USER").AddButton("CP_BTN_RESTART", AppContent.Instance.RestartApplication).AddErrorDetails("HandleMiniRegFailure: " + svc.ServerMessage).AddErrorURL(svc.URL));
			}

			svc.Dispose();
		}

		/// <summary>
		/// The merge methods each copy only the fields their reply carries into the shared record
		/// and leave the rest untouched. Login and registration copy UID, type and auth ticket;
		/// guest copies only UID and type.
		/// </summary>
		private void MergeUserDataFromGuestLogin(UserDataVO from, UserDataVO to)
		{
			FPLogger.Log("UserUtil::MergeUserDataFromGuestLogin", "#32cd32");
			to.UID = from.UID;
			to.UserType = from.UserType;
		}
		
		private void MergeUserDataFromGuestReg(UserDataVO from, UserDataVO to)
		{
			FPLogger.Log("UserUtil::MergeUserDataFromGuestReg", "#32cd32");
			to.UID = from.UID;
			to.UserType = from.UserType;
		}
		
		private void MergeUserDataFromDRAVAVANLogin(UserDataVO from, UserDataVO to)
		{
			FPLogger.Log("UserUtil::MergeUserDataFromDRAVAVANLogin", "#32cd32");
			to.UID = from.UID;
			to.UserType = from.UserType;
			to.AuthTicket = from.AuthTicket;
		}
		
		private void MergeUserDataFromDRAVAVANReg(UserDataVO from, UserDataVO to)
		{
			FPLogger.Log("UserUtil::MergeUserDataFromDRAVAVANReg", "#32cd32");
			to.UID = from.UID;
			to.UserType = from.UserType;
			to.AuthTicket = from.AuthTicket;
		}
		
		/// <summary>
		/// Copies profile and tracking fields but leaves UID, AuthTicket and GMT alone. The list
		/// fields and LevelData are assigned by reference from the reply object.
		/// </summary>
		private void MergeUserDataFromUserProfile(UserDataVO from, UserDataVO to)
		{
			FPLogger.Log("UserUtil::MergeUserDataFromUserProfile", "#32cd32");
			to.FirstName = from.FirstName;
			to.LastName = from.LastName;
			to.Email = from.Email;
			to.UserType = from.UserType;
			to.CreditTotal = from.CreditTotal;
			to.LevelData = from.LevelData;
			to.DailyChecklist = from.DailyChecklist;
			to.DailyBonus = from.DailyBonus;
			to.ZipCode = from.ZipCode;
			to.City = from.City;
			to.State = from.State;
			to.Reward = from.Reward;
			to.Age = from.Age;
			to.Gender = from.Gender;
			to.BirthDay = from.BirthDay;
			to.BirthMonth = from.BirthMonth;
			to.UserSegments = from.UserSegments;
			to.UserSubscriptions = from.UserSubscriptions;
		}

		private void MergeUserDataFromEmailGMT(UserDataVO from, UserDataVO to)
		{
			FPLogger.Log("UserUtil::MergeUserDataFromEmailGMT", "#32cd32");
			to.Email = from.Email;
			to.GMT = from.GMT;
		}
		
		/// <summary>
		/// Only the UID; the auth ticket and type come later from the profile fetch, or not at all.
		/// </summary>
		private void MergeUserDataFromAutoLogin(UserDataVO from, UserDataVO to)
		{
			FPLogger.Log("UserUtil::MergeUserDataFromAutoLogin", "#32cd32");
			to.UID = from.UID;
		}

		/// <summary>
		/// Used only after HandleGetTokensSuccess has compared the old and new totals.
		/// </summary>
		private void MergeUserDataFromTokens(UserDataVO from, UserDataVO to)
		{
			FPLogger.Log("UserUtil::MergeUserDataFromTokens", "#32cd32");
			to.CreditTotal = from.CreditTotal;
		}
	}
}
