// Accounts and the version gate: run from the boot scene against the stand-in backend by taps, with
// the error paths the code checks. The first run as a guest and the start with a saved UID are
// StartTests.FirstRunLeadsThroughTheIntroAndCategorySelectToHomeAndSecondStartGoesStraightThere.
using System;
using System.Text;
using System.Text.Json.Nodes;
using DRAVAVAN.Frontpage.Data.Constants;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.UI;
using DRAVAVAN.Frontpage.UI.UserPrompt;
using UnityEngine;
using Xunit;

namespace Frontpage.Tests
{
    public class AccountJobsTests : AppTest
    {
        /// <summary>
        /// The Android activity on which the launch-URL tests set a getLaunchURL value, so that the
        /// next Boot reads that URL as the app's launch link.
        /// </summary>
        private const string ACTIVITY = "com.custompch.DRAVAVANFrontpageMainActivity";

        /// <summary>
        /// The conversion data is set on the AppsFlyer type itself, not on a test instance, so it
        /// is cleared here; otherwise a value set by the auto-login test would carry into later
        /// tests.
        /// </summary>
        public override void Dispose()
        {
            AppsFlyer.StandInConversionData = null;
            base.Dispose();
        }

        /// <summary>A signed-in first start: the daily bonus prompt comes over Home and is collected.</summary>
        private static void SignInToHome(string email, string password)
        {
            // Only for accounts that can sign in: a guest gets no daily bonus, so
            // BootToHomeAsGuestAndFinishTutorial is used for guests instead.
            BootAndSignIn(email, password);
            CollectDailyBonus();
        }

        #region Version gate
        [Fact]
        public void UpdateRequiredStopsTheStartOpensTheStoreAndChecksAgainOnResume()
        {
            // The test relies on 9.0 being above the running app's version, so the launch config
            // makes the update required.
            StartServerWithData(data => data["config"]["appConfigs"]["Launch"]["MinAppVersionAndroid"] = "9.0");
            Boot();
            GenericError gate = WaitForError("CP_UPDATE_REQUIRED_HEADER");
            Assert.NotNull(gate);
            Assert.Equal("CP_BUTTON_UPDATE", gate.ActionButtonOne.Label.text);
            // A required update offers a single button and no way past the dialog.
            Assert.False(gate.ActionButtonTwo.gameObject.activeInHierarchy);

            Tap("ActionButtonOne");
            // Pump waits until the store URL from the app config has been opened exactly once and
            // the dialog has closed.
            Assert.True(Pump(() => Logged("Application.OpenURL: " + AppContent.Instance.AppData.Config.StoreURL) == 1 && Shown<GenericError>() == null));

            // A pause followed by a resume must run the version check again, which brings the gate
            // back.
            StandIn.SendApplicationPause(true);
            StandIn.SendApplicationPause(false);
            Assert.NotNull(WaitForError("CP_UPDATE_REQUIRED_HEADER"));
            // Three hundred frames give the start time to go on if the gate had not held; no
            // welcome prompt and no UID show that it stopped.
            StandIn.RunFrames(300);
            Assert.Null(Shown<LoginUserPrompt>());
            Assert.True(string.IsNullOrEmpty(AppContent.Instance.UserData.UID));
        }

        [Fact]
        public void UpdateRecommendedNoThanksGoesOnToTheWelcomeScreen()
        {
            // Only the recommended version is raised, so the offer can be dismissed; it comes
            // before the welcome prompt.
            StartServerWithData(data => data["config"]["appConfigs"]["Launch"]["RecAppVersionAndroid"] = "9.0");
            Boot();
            GenericError offer = WaitForError("CP_UPDATE_RECOMMENDED_HEADER");
            Assert.NotNull(offer);
            Assert.Null(Shown<LoginUserPrompt>());
            Assert.Equal("CP_BUTTON_NO_THANKS", offer.ActionButtonTwo.Label.text);

            Tap("ActionButtonTwo");
            Assert.NotNull(WaitFor<LoginUserPrompt>());
        }
        #endregion

        #region Continue as guest
        [Fact]
        public void GuestRegistrationThatCannotReachTheServerShowsTheFatalRestartDialog()
        {
            // The welcome prompt is awaited before the server is stopped, so only the guest
            // registration request fails, and it fails at the network level rather than with an
            // HTTP status.
            Boot();
            WaitFor<LoginUserPrompt>();
            Server.Stop();
            Tap("m_btnContinueAsGuest");

            // The fatal dialog carries CP_CANT_LOGIN_USER as its message, and the start stops
            // there: no intro and no UID are saved.
            Assert.Equal("CP_CANT_LOGIN_USER", WaitForError("CP_FATAL_ERROR").MessageLabel.text);
            Assert.Null(Shown<ViewIntro>());
            Assert.True(string.IsNullOrEmpty(AppContent.Instance.UserData.UID));
        }
        #endregion

        #region Sign in
        [Fact]
        public void SignInWithEmailAndPasswordReachesHome()
        {
            CreateAccount("Ann", "ann@example.com", "secret1");
            BootAndSignIn("ann@example.com", "secret1");
            // A sign-in goes straight to Home, unlike a new registration, which passes through the
            // intro and category select first.
            Assert.Null(Shown<ViewIntro>());
            Assert.Equal("ann@example.com", AppContent.Instance.UserData.Email);
            Assert.Equal(ServerConstants.USER_TYPE_MINI_REG, AppContent.Instance.UserData.UserType);
            Assert.False(string.IsNullOrEmpty(AppContent.Instance.UserData.UID));
        }

        [Fact]
        public void SignInPanelRefusesBadInputShowsTheServersFieldErrorAndOpensForgotPassword()
        {
            CreateAccount("Ann", "ann@example.com", "secret1");
            Boot();
            WaitFor<LoginUserPrompt>();
            // The panel opens with an empty email, so the first tap of SignInBtn trips the email
            // check before the password is looked at.
            SignInOnWelcome("", "secret1");
            DRAVAVANSignInPanel panel = Shown<LoginUserPrompt>().DRAVAVANSignInPanel;

            Tap("SignInBtn");
            Assert.Equal("Please enter a valid email address", panel.ErrorLbl.text);
            // An address without a dot after the @ is refused on the client like an empty one.
            Type("EmailInput", "ann@example");
            Tap("SignInBtn");
            Assert.Equal("Please enter a valid email address", panel.ErrorLbl.text);
            Type("EmailInput", "ann@example.com");
            Type("PasswordInput", "abc");
            Tap("SignInBtn");
            Assert.Equal("Please enter a valid password", panel.ErrorLbl.text);
            // None of the three refusals reached the server: no login request was logged.
            Assert.Equal(0, Logged("/auth/login?"));

            // No tap follows: the test expects typing the password to send the sign-in by itself,
            // and Pump waits for the server's wrong-password message to appear on the panel.
            Type("PasswordInput", "wrong-one");
            Assert.True(Pump(() => panel.ErrorLbl.text == "The password is not correct."));
            Assert.True(string.IsNullOrEmpty(AppContent.Instance.UserData.UID));

            Tap("ForgotPasswordBtn");
            Assert.NotNull(WaitFor<RegisterWebViewPrompt>());
            // The forgot-password page is loaded in the web view from the backend's api base URL.
            Assert.True(Pump(() => Logged("[UniWebView] Load: https://app.example/api/1.0/auth/register/forgot-password") == 1));
            Tap("CloseBtn");
            Assert.True(Pump(() => Shown<RegisterWebViewPrompt>() == null));

            // Typing the right password sends again by itself; reaching Home shows that the
            // earlier failures left the panel usable.
            Type("PasswordInput", "secret1");
            Assert.NotNull(WaitFor<ViewHome>());
        }

        // The forgot-password page signs the account in: its completion refreshes the profile behind
        // the restart dialog with no exception, and Restart lands signed in.
        [Fact]
        public void ForgotPasswordPagesCompletionGivesTheRestartAndRestartLandsSignedIn()
        {
            // CreateAccount returns the backend's JSON for the account; its uid is what the page's
            // completion message carries.
            string uid = (string)CreateAccount("Ann", "ann@example.com", "secret1")["uid"];
            Boot();
            WaitFor<LoginUserPrompt>();
            Tap("m_btnConnectToDRAVAVANAccount");
            Tap("SignInBtn");
            Tap("ForgotPasswordBtn");
            Assert.NotNull(WaitFor<RegisterWebViewPrompt>());
            // PageSends stands in for the web page calling back into the app with the
            // forgotPasswordComplete message.
            PageSends("forgotPasswordComplete?uid=" + uid);
            Assert.NotNull(WaitForError("CP_REFRESH_USER_RESTART_HEADER"));
            // The completion closes both the web view and the welcome prompt behind the restart
            // dialog.
            Assert.True(Pump(() => Shown<RegisterWebViewPrompt>() == null && Shown<LoginUserPrompt>() == null));
            Tap("ActionButtonOne");
            // The restart first tears Home down, so the test waits, for up to 20 s, for Home to go
            // away before waiting for it to come back signed in.
            Assert.True(Pump(() => Shown<ViewHome>() == null, 20000));
            Assert.NotNull(WaitFor<ViewHome>());
            Assert.Equal("ann@example.com", AppContent.Instance.UserData.Email);
            // No exception may be logged while the profile is refreshed behind the dialog or
            // during the restart.
            Assert.Equal(0, Logged("Exception"));
        }
        #endregion

        #region Create an account
        private static void FillRegistration(string firstName, string email, string confirmEmail, string password, string confirmPassword)
        {
            Type("FirstNameInput", firstName);
            Type("EmailInput", email);
            Type("ConfirmEmailInput", confirmEmail);
            Type("PasswordInput", password);
            // Typing the confirm password last is what sends the form: the happy path taps nothing
            // after this, while the mismatch checks tap RegisterBtn again to read the panel's
            // error.
            Type("ConfirmPasswordInput", confirmPassword);
        }

        private static DRAVAVANMiniRegPanel OpenRegistration()
        {
            Boot();
            WaitFor<LoginUserPrompt>();
            Tap("m_btnConnectToDRAVAVANAccount");
            Tap("RegisterBtn");
            // Settle lets the switch from the sign-in panel to the registration panel finish
            // before the panel is read.
            Settle();
            return Shown<LoginUserPrompt>().DRAVAVANMiniRegPanel;
        }

        [Fact]
        public void CreateAnAccountGoesThroughTheIntroToHome()
        {
            OpenRegistration();
            FillRegistration("Ann", "ann@example.com", "ann@example.com", "secret1", "secret1");

            Assert.NotNull(WaitFor<ViewIntro>());
            Tap("m_btnSkip");
            // A new account passes through the intro and then category select, and each is
            // skipped.
            WaitFor<ViewCategorySelect>();
            Tap("m_btnSkip");
            Assert.NotNull(WaitFor<ViewHome>());
            Assert.Equal("Ann", AppContent.Instance.UserData.FirstName);
            Assert.Equal("ann@example.com", AppContent.Instance.UserData.Email);
            Assert.Equal(ServerConstants.USER_TYPE_MINI_REG, AppContent.Instance.UserData.UserType);
        }

        [Fact]
        public void RegistrationShowsMismatchesAndTheServersFieldErrorsOnThePanel()
        {
            CreateAccount("Bea", "bea@example.com", "secret2");
            // Counts the registration requests already logged (CreateAccount may add some), so
            // later checks compare against this count rather than zero.
            int sent = Logged("/auth/register/mini?");
            DRAVAVANMiniRegPanel panel = OpenRegistration();

            FillRegistration("Ann", "ann@example.com", "anne@example.com", "secret1", "secret1");
            Tap("RegisterBtn");
            Assert.Equal("Please enter matching confirmation email", panel.ErrorLbl.text);

            FillRegistration("Ann", "ann@example.com", "ann@example.com", "secret1", "secret9");
            Tap("RegisterBtn");
            Assert.Equal("Please enter matching confirmation password", panel.ErrorLbl.text);
            // Neither mismatch sent a registration request to the server.
            Assert.Equal(sent, Logged("/auth/register/mini?"));

            // Bea's email is already taken on the backend, so the server returns a field error,
            // which the panel shows; no UID is saved.
            FillRegistration("Ann", "bea@example.com", "bea@example.com", "secret1", "secret1");
            Assert.True(Pump(() => panel.ErrorLbl.text == "This email is already registered."));
            Assert.True(string.IsNullOrEmpty(AppContent.Instance.UserData.UID));
        }

        [Fact]
        public void NonFieldServerErrorOpensTheFullRegistrationWebViewAndTheFormSendsOnceAfter()
        {
            OpenRegistration();
            FillRegistration("Ann2", "ann@example.com", "ann@example.com", "secret1", "secret1");

            Assert.NotNull(WaitFor<RegisterWebViewPrompt>());
            Assert.True(Pump(() => Logged("[UniWebView] Load: https://app.example/api/1.0/auth/register/full") == 1));
            Tap("CloseBtn");
            Assert.True(Pump(() => Shown<RegisterWebViewPrompt>() == null));

            Type("FirstNameInput", "Ann");
            Tap("RegisterBtn");
            Assert.NotNull(WaitFor<ViewIntro>());
            // Two registration requests in total: the refused one and the one made after the web
            // view is closed. This shows that the form sends once per submit.
            Assert.Equal(2, Logged("/auth/register/mini?"));
        }
        #endregion

        #region Automatic sign-in
        [Fact]
        public void LaunchURLWithAnotherUsersGmtAndEmailSignsThatUserIn()
        {
            JsonNode bea = CreateAccount("Bea", "bea@example.com", "secret2");
            // A guest session is saved first, so that the launch URL has to replace an existing
            // sign-in.
            BootToHomeAsGuestAndFinishTutorial();
            string guestUid = AppContent.Instance.UserData.UID;

            StandIn.Reset();
            // The email in the link is percent-encoded, and the gmt comes from Bea's account JSON.
            StandIn.SetAndroidValue(ACTIVITY, "getLaunchURL", "frontpage://open?gmt=" + (string)bea["gmt"] + "&email=bea%40example.com");
            Boot();

            Assert.NotNull(WaitFor<ViewHome>());
            Assert.Null(Shown<LoginUserPrompt>());
            // The app resolves the gmt through exactly one get-uid request, and the welcome prompt
            // is never shown.
            Assert.Equal(1, Logged("/auth/get-uid?"));
            Assert.Equal("bea@example.com", AppContent.Instance.UserData.Email);
            Assert.NotEqual(guestUid, AppContent.Instance.UserData.UID);
        }

        [Fact]
        public void LaunchURLOfAnUnknownUserShowsTheFatalDialogAndForgetsTheLogin()
        {
            // "NOBODY" matches no account on the backend, so the get-uid lookup fails.
            StandIn.SetAndroidValue(ACTIVITY, "getLaunchURL", "frontpage://open?gmt=NOBODY&email=nobody%40example.com");
            Boot();

            Assert.Equal("CP_CANT_LOGIN_USER", WaitForError("CP_FATAL_ERROR").MessageLabel.text);
            Assert.Null(Shown<ViewHome>());
            // Both the GMT taken from the link and the UID stay empty, so the failed link leaves
            // no sign-in behind.
            Assert.True(string.IsNullOrEmpty(AppContent.Instance.UserData.GMT));
            Assert.True(string.IsNullOrEmpty(AppContent.Instance.UserData.UID));
        }

        [Fact]
        public void AppsFlyerConversionDataWithAnSsoTokenSignsThatUserInAndAnUnknownOneGoesOnToWelcome()
        {
            JsonNode bea = CreateAccount("Bea", "bea@example.com", "secret2");
            // The token is Bea's gmt followed by "~sso", encrypted with the backend's own cipher
            // and written as lowercase hex, which is the form the backend accepts in encsso.
            string encSso = Convert.ToHexString(Backend.Users.Cipher.Encrypt_ECB(Encoding.UTF8.GetBytes((string)bea["gmt"] + "~sso"))).ToLowerInvariant();

            // The platform is set to Android before each boot, and again after Reset, before the
            // conversion data is read.
            StandIn.Platform = RuntimePlatform.Android;
            // "00ff" is well-formed hex but no valid token: the auto-login request is still sent
            // once, and the start falls back to the welcome prompt.
            AppsFlyer.StandInConversionData = "{\"af_status\":\"Non-organic\",\"media_source\":\"email\",\"encsso\":\"00ff\"}";
            Boot();
            Assert.NotNull(WaitFor<LoginUserPrompt>());
            Assert.Equal(1, Logged("/auth/auto-login?"));

            StandIn.Reset();
            StandIn.Platform = RuntimePlatform.Android;
            AppsFlyer.StandInConversionData = "{\"af_status\":\"Non-organic\",\"media_source\":\"email\",\"encsso\":\"" + encSso + "\"}";
            Boot();
            Assert.NotNull(WaitFor<ViewHome>());
            // The count covers both boots, so the valid token also took exactly one request.
            Assert.Equal(2, Logged("/auth/auto-login?"));
            Assert.Equal("bea@example.com", AppContent.Instance.UserData.Email);
        }
        #endregion

        #region Registration gate and upgrade
        [Fact]
        public void GuestTappingTokensGetsTheGateAndSignsInThroughTheUpgradePanel()
        {
            CreateAccount("Bea", "bea@example.com", "secret2");
            BootToHomeAsGuestAndFinishTutorial();

            Tap("m_btnToken");
            // A guest tapping the HUD tokens button gets the guest gate, whose first button is
            // Sign in.
            GenericError gate = WaitForError("CP_GUEST_GATE_HEADER");
            Assert.Equal("CP_BUTTON_SIGN_IN", gate.ActionButtonOne.Label.text);
            Tap("ActionButtonOne");
            DRAVAVANUpgradeSignInPanel panel = WaitFor<DRAVAVANUpgradeSignInPanel>();
            Assert.NotNull(panel);
            // Settle lets the upgrade panel finish opening before its inputs are typed into.
            Settle();

            Type("EmailInput", "bea@example.com");
            Type("PasswordInput", "wrong-one");
            // Typing the password alone sends the sign-in; a wrong one leaves the panel open with
            // the server's message.
            Assert.True(Pump(() => panel.ErrorLbl.text == "The password is not correct."));

            Type("EmailInput", "bea@example.com");
            Type("PasswordInput", "secret2");
            Assert.NotNull(WaitForError("CP_REFRESH_USER_RESTART_HEADER"));
            // The email and the mini-registered type are already stored when the restart dialog
            // appears, before Restart is tapped.
            Assert.Equal("bea@example.com", AppContent.Instance.UserData.Email);
            Assert.Equal(ServerConstants.USER_TYPE_MINI_REG, AppContent.Instance.UserData.UserType);

            Tap("ActionButtonOne");
            // As with the forgot-password restart, Home has to go away and then come back, with
            // the signed-in email kept.
            Assert.True(Pump(() => Shown<ViewHome>() == null, 20000));
            Assert.NotNull(WaitFor<ViewHome>());
            Assert.Equal("bea@example.com", AppContent.Instance.UserData.Email);
        }

        [Fact]
        public void GuestGatesNoThanksRegisterAndRemindMeLaterGoOnAsTheirCallbacksSay()
        {
            BootToHomeAsGuestAndFinishTutorial();
            // Holds the backend's record of this guest, so that credits and claimed zones can be
            // checked on the server side at the end.
            Backend.User guest = Server.UserOf(AppContent.Instance.UserData.UID);
            Assert.Null(Shown<PromptDailyBonus>()); // a guest gets no daily bonus

            // Eight-argument form (HUD Tokens): No thanks runs the callback, which frees the button.
            Tap("m_btnToken");
            GenericError gate = WaitForError("CP_GUEST_GATE_HEADER");
            Assert.Equal("CP_BUTTON_NO_THANKS", gate.ActionButtonThree.Label.text);
            Tap("ActionButtonThree");
            // No thanks only closes the gate: the token info modal must not open behind it.
            Assert.True(Pump(() => Shown<GenericError>() == null));
            Assert.Null(Shown<ModalTokenInfo>());

            Tap("m_btnToken");
            Assert.NotNull(WaitForError("CP_GUEST_GATE_HEADER"));
            // The second button, Register, opens the full registration web view.
            Tap("ActionButtonTwo");
            Assert.NotNull(WaitFor<RegisterWebViewPrompt>());
            Assert.True(Pump(() => Logged("[UniWebView] Load: https://app.example/api/1.0/auth/register/full") == 1));
            Tap("CloseBtn");
            Assert.True(Pump(() => Shown<RegisterWebViewPrompt>() == null));

            // One-argument form (a content reward): the nag offers Remind me later, and a guest's claim stops there.
            Tap("m_btnWeather");
            WaitFor<ViewWeather>();
            Tap("m_btnClaimReward");
            gate = WaitForError("CP_SHOULD_REGISTER_HEADER");
            Assert.Equal("CP_BUTTON_REMIND_ME_LATER", gate.ActionButtonThree.Label.text);
            Tap("ActionButtonThree");
            Assert.True(Pump(() => Shown<GenericError>() == null));
            // Sixty frames give any claim request time to go out; none is logged, and the guest's
            // credits and claimed zones are unchanged on the backend.
            StandIn.RunFrames(60);
            Assert.Equal(0, Logged("/app/claim-reward?"));
            Assert.Equal(0, guest.Credits);
            Assert.Empty(guest.ClaimedZones);
        }

        [Fact]
        public void RegisteredUsersGatesOfferRegisterAndDontShowAgainIsRemembered()
        {
            CreateAccount("Bea", "bea@example.com", "secret2");
            SignInToHome("bea@example.com", "secret2");

            // Five-argument form (token history): no nag for a mini-registered user, so No thanks only goes on.
            Tap("m_btnToken");
            Assert.NotNull(WaitFor<ModalTokenInfo>());
            Tap("m_btnTokenHistory");
            GenericError gate = WaitForError("CP_SHOULD_REGISTER_HEADER");
            Assert.Equal("CP_BUTTON_REGISTER", gate.ActionButtonOne.Label.text);
            // In this form the third button is hidden, and the second (No thanks) only closes the
            // dialog without setting the don't-show-again flag.
            Assert.False(gate.ActionButtonThree.gameObject.activeInHierarchy);
            Tap("ActionButtonTwo");
            Assert.True(Pump(() => Shown<GenericError>() == null));
            Assert.False(AppContent.Instance.UserData.ShouldStopRegisterNag);

            // One-argument form: the nag's No thanks is Don't show again.
            Tap("m_btnWeather");
            WaitFor<ViewWeather>();
            Tap("m_btnClaimReward");
            gate = WaitForError("CP_SHOULD_REGISTER_HEADER");
            // In the nag, the second button reads Remind me later, and the third, tapped next, is
            // Don't show again; the claim then goes ahead with one request.
            Assert.Equal("CP_BUTTON_REMIND_ME_LATER", gate.ActionButtonTwo.Label.text);
            Tap("ActionButtonThree");
            Assert.True(Pump(() => Logged("/app/claim-reward?") == 1));

            // After a fresh boot the flag is still set, so the choice was saved.
            StandIn.Reset();
            Boot();
            WaitFor<ViewHome>();
            Assert.True(AppContent.Instance.UserData.ShouldStopRegisterNag);
        }
        #endregion

        #region Sign out
        [Fact]
        public void SignOutAfterConfirmDeletesTheUserLoadsTheLogoutPageAndRestartsToWelcome()
        {
            CreateAccount("Bea", "bea@example.com", "secret2");
            SignInToHome("bea@example.com", "secret2");

            Tap("m_btnMenu");
            Tap("m_signOutNavigationCell/m_btnCell");
            GenericError confirm = WaitForError("CP_SIGN_OUT_HEADER");
            Assert.Equal("CP_BTN_CANCEL", confirm.ActionButtonTwo.Label.text);
            // Cancel closes the confirmation and leaves the user signed in.
            Tap("ActionButtonTwo");
            Assert.True(Pump(() => Shown<GenericError>() == null));
            Assert.Equal("bea@example.com", AppContent.Instance.UserData.Email);

            Tap("m_signOutNavigationCell/m_btnCell");
            WaitForError("CP_SIGN_OUT_HEADER");
            Tap("ActionButtonOne");
            // The sign-out restarts to the welcome prompt, which can take up to 30 s; the logout
            // page is loaded once on the way, and the UID and email are cleared.
            Assert.NotNull(WaitFor<LoginUserPrompt>(30000));
            Assert.Equal(1, Logged("[UniWebView] Load: https://app.example/api/1.0/auth/logout"));
            Assert.True(string.IsNullOrEmpty(AppContent.Instance.UserData.UID));
            Assert.True(string.IsNullOrEmpty(AppContent.Instance.UserData.Email));
        }

        [Fact]
        public void GuestSignsOutWithoutConfirming()
        {
            BootToHomeAsGuestAndFinishTutorial();

            Tap("m_btnMenu");
            Tap("m_signOutNavigationCell/m_btnCell");
            Assert.NotNull(WaitFor<LoginUserPrompt>(30000));
            // A guest gets no confirmation: no GenericError is ever logged as shown.
            Assert.Equal(0, Logged("SHOWING GenericError"));
            Assert.True(string.IsNullOrEmpty(AppContent.Instance.UserData.UID));
        }
        #endregion
    }
}
