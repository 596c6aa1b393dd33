// Accounts and the version gate (jobs 2-8): run from the boot scene against the stand-in backend by
// taps, with the error paths the code checks. Job 3's first run as a guest and job 6's start with a
// saved UID are StartTests.FirstRunReachesHomeAsGuestAndSecondStartGoesStraightThere.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Json.Nodes;
using DRAVAVAN.Frontpage.Data.Constants;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.UI;
using DRAVAVAN.Frontpage.UI.UserPrompt;
using Frontpage.Player;
using UnityEngine;
using Xunit;

namespace Frontpage.Tests
{
    public class AccountJobsTests : AppTest
    {
        private const string ACTIVITY = "com.custompch.DRAVAVANFrontpageMainActivity";

        private readonly StringBuilder m_Log = new StringBuilder();
        private readonly TextWriter m_Out;
        private readonly TextWriter m_Error;

        public AccountJobsTests()
        {
            m_Out = Console.Out;
            m_Error = Console.Error;
            Console.SetOut(new Tee(m_Out, m_Log));
            Console.SetError(new Tee(m_Error, m_Log));
        }

        public override void Dispose()
        {
            Console.SetOut(m_Out);
            Console.SetError(m_Error);
            AppsFlyer.StandInConversionData = null;
            base.Dispose();
        }

        // Console output and errors (the app's log and the stand-in server's request lines) passed through and kept.
        private sealed class Tee : TextWriter
        {
            private readonly TextWriter m_To;
            private readonly StringBuilder m_Kept;

            public Tee(TextWriter to, StringBuilder kept)
            {
                m_To = to;
                m_Kept = kept;
            }

            public override Encoding Encoding { get { return Encoding.UTF8; } }

            public override void Write(char value)
            {
                lock (m_Kept)
                {
                    m_Kept.Append(value);
                }
                m_To.Write(value);
            }

            public override void Write(string value)
            {
                lock (m_Kept)
                {
                    m_Kept.Append(value);
                }
                m_To.Write(value);
            }
        }

        private int Logged(string text)
        {
            lock (m_Log)
            {
                string log = m_Log.ToString();
                int count = 0;
                for (int i = log.IndexOf(text, StringComparison.Ordinal); i >= 0; i = log.IndexOf(text, i + 1, StringComparison.Ordinal))
                {
                    count++;
                }
                return count;
            }
        }

        /// <summary>An account made on the stand-in server directly (not through the app); its reply.</summary>
        private JsonNode CreateAccount(string firstName, string email, string password)
        {
            string query = "firstName=" + firstName + "&email=" + Uri.EscapeDataString(email) + "&confirmEmail=" + Uri.EscapeDataString(email)
                + "&password=" + password + "&confirmPassword=" + password;
            using (HttpClient http = new HttpClient())
            {
                JsonNode reply = JsonNode.Parse(http.GetStringAsync(Server.BaseUrl + "/api/1.0/auth/register/mini?" + query).Result);
                Assert.Equal(0, (int)reply["errorCode"]);
                return reply;
            }
        }

        /// <summary>A stand-in server of its own, serving data.json with the launch values changed.</summary>
        private Backend.Server StartServerWithLaunch(string key, string value)
        {
            string data = Path.Combine(Path.GetDirectoryName(typeof(Backend.Server).Assembly.Location), "data.json");
            JsonNode json = JsonNode.Parse(File.ReadAllText(data));
            json["config"]["appConfigs"]["Launch"][key] = value;
            string copy = Path.Combine(TempDir, "data.json");
            File.WriteAllText(copy, json.ToJsonString());
            Backend.Server server = Backend.Server.Start(0, copy);
            Environment.SetEnvironmentVariable("UNITY_HOST_MAP", server.HostMap);
            return server;
        }

        /// <summary>The dialog whose header shows that key (labels carry the keys the caller adds).</summary>
        private static GenericError WaitForDialog(string headerKey)
        {
            GenericError found = null;
            Pump(() => (found = Shown<GenericError>()) != null && found.HeaderLabel.text == headerKey, 20000);
            return found != null && found.HeaderLabel.text == headerKey ? found : null;
        }

        /// <summary>Two simulated seconds, for a panel to slide in and take input.</summary>
        private static void Settle()
        {
            float settled = Time.time + 2f;
            Pump(() => Time.time >= settled);
        }

        /// <summary>Taps "PARENT/NAME" as Tap taps a name (its wait looks for plain names only).</summary>
        private static void TapIn(string path)
        {
            Settle();
            if (!Host.Tap(path))
            {
                throw new InvalidOperationException("nothing to tap at " + path);
            }
        }

        /// <summary>
        /// A guest's first start on Home, once Home has played in (the how-to tutorial comes after
        /// the bottom bar's slide-in has started; its buttons take taps when it ends).
        /// </summary>
        private static void GuestToHome()
        {
            BootToHomeAsGuest();
            WaitFor<DRAVAVAN.Frontpage.Controllers.Tutorials.TutorialContent>();
        }

        /// <summary>A signed-in first start: the daily bonus prompt comes over Home and is collected.</summary>
        private static void SignInToHome(string email, string password)
        {
            Boot();
            WaitFor<LoginUserPrompt>();
            SignInOnThePanel(email, password);
            WaitFor<ViewHome>();
            WaitFor<PromptDailyBonus>();
            Tap("m_btnCollectTokenBonus");
            Pump(() => Shown<PromptDailyBonus>() == null, 20000);
        }

        private static void SignInOnThePanel(string email, string password)
        {
            Tap("m_btnConnectToDRAVAVANAccount");
            Tap("SignInBtn");
            Settle();
            Type("EmailInput", email);
            Type("PasswordInput", password);
        }

        #region Job 2: version gate
        [Fact]
        public void UpdateRequiredStopsTheStartOpensTheStoreAndChecksAgainOnResume()
        {
            using (StartServerWithLaunch("MinAppVersionAndroid", "9.0"))
            {
                Boot();
                GenericError gate = WaitForDialog("CP_UPDATE_REQUIRED_HEADER");
                Assert.NotNull(gate);
                Assert.Equal("CP_BUTTON_UPDATE", gate.ActionButtonOne.Label.text);
                Assert.False(gate.ActionButtonTwo.gameObject.activeInHierarchy);

                Tap("ActionButtonOne");
                Assert.True(Pump(() => Logged("Application.OpenURL: " + AppContent.Instance.AppData.Config.StoreURL) == 1 && Shown<GenericError>() == null));

                StandIn.SendApplicationPause(true);
                StandIn.SendApplicationPause(false);
                Assert.NotNull(WaitForDialog("CP_UPDATE_REQUIRED_HEADER"));
                StandIn.RunFrames(300);
                Assert.Null(Shown<LoginUserPrompt>());
                Assert.True(string.IsNullOrEmpty(AppContent.Instance.UserData.UID));
            }
        }

        [Fact]
        public void UpdateRecommendedNoThanksGoesOnToTheWelcomeScreen()
        {
            using (StartServerWithLaunch("RecAppVersionAndroid", "9.0"))
            {
                Boot();
                GenericError offer = WaitForDialog("CP_UPDATE_RECOMMENDED_HEADER");
                Assert.NotNull(offer);
                Assert.Null(Shown<LoginUserPrompt>());
                Assert.Equal("CP_BUTTON_NO_THANKS", offer.ActionButtonTwo.Label.text);

                Tap("ActionButtonTwo");
                Assert.NotNull(WaitFor<LoginUserPrompt>());
            }
        }
        #endregion

        #region Job 3: continue as guest
        [Fact]
        public void GuestRegistrationThatCannotReachTheServerShowsTheFatalRestartDialog()
        {
            Boot();
            WaitFor<LoginUserPrompt>();
            Server.Stop();
            Tap("m_btnContinueAsGuest");

            Assert.Equal("CP_CANT_LOGIN_USER", WaitForDialog("CP_FATAL_ERROR").MessageLabel.text);
            Assert.Null(Shown<ViewIntro>());
            Assert.True(string.IsNullOrEmpty(AppContent.Instance.UserData.UID));
        }
        #endregion

        #region Job 4: sign in
        [Fact]
        public void SignInWithEmailAndPasswordReachesHome()
        {
            CreateAccount("Ann", "ann@example.com", "secret1");
            Boot();
            WaitFor<LoginUserPrompt>();
            SignInOnThePanel("ann@example.com", "secret1");

            Assert.NotNull(WaitFor<ViewHome>());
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
            SignInOnThePanel("", "secret1");
            DRAVAVANSignInPanel panel = Shown<LoginUserPrompt>().DRAVAVANSignInPanel;

            Tap("SignInBtn");
            Assert.Equal("Please enter a valid email address", panel.ErrorLbl.text);
            Type("EmailInput", "ann@example");
            Tap("SignInBtn");
            Assert.Equal("Please enter a valid email address", panel.ErrorLbl.text);
            Type("EmailInput", "ann@example.com");
            Type("PasswordInput", "abc");
            Tap("SignInBtn");
            Assert.Equal("Please enter a valid password", panel.ErrorLbl.text);
            Assert.Equal(0, Logged("/auth/login?"));

            Type("PasswordInput", "wrong-one");
            Assert.True(Pump(() => panel.ErrorLbl.text == "The password is not correct."));
            Assert.True(string.IsNullOrEmpty(AppContent.Instance.UserData.UID));

            Tap("ForgotPasswordBtn");
            Assert.NotNull(WaitFor<RegisterWebViewPrompt>());
            Assert.True(Pump(() => Logged("[UniWebView] Load: https://app.example/api/1.0/auth/register/forgot-password") == 1));
            Tap("CloseBtn");
            Assert.True(Pump(() => Shown<RegisterWebViewPrompt>() == null));

            Type("PasswordInput", "secret1");
            Assert.NotNull(WaitFor<ViewHome>());
        }
        #endregion

        #region Job 5: create an account
        private static void FillRegistration(string firstName, string email, string confirmEmail, string password, string confirmPassword)
        {
            Type("FirstNameInput", firstName);
            Type("EmailInput", email);
            Type("ConfirmEmailInput", confirmEmail);
            Type("PasswordInput", password);
            Type("ConfirmPasswordInput", confirmPassword);
        }

        private static DRAVAVANMiniRegPanel OpenRegistration()
        {
            Boot();
            WaitFor<LoginUserPrompt>();
            Tap("m_btnConnectToDRAVAVANAccount");
            Tap("RegisterBtn");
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
            int sent = Logged("/auth/register/mini?");
            DRAVAVANMiniRegPanel panel = OpenRegistration();

            FillRegistration("Ann", "ann@example.com", "anne@example.com", "secret1", "secret1");
            Tap("RegisterBtn");
            Assert.Equal("Please enter matching confirmation email", panel.ErrorLbl.text);

            FillRegistration("Ann", "ann@example.com", "ann@example.com", "secret1", "secret9");
            Tap("RegisterBtn");
            Assert.Equal("Please enter matching confirmation password", panel.ErrorLbl.text);
            Assert.Equal(sent, Logged("/auth/register/mini?"));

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
            Assert.Equal(2, Logged("/auth/register/mini?"));
        }
        #endregion

        #region Job 6: automatic sign-in
        [Fact]
        public void LaunchURLWithAnotherUsersGmtAndEmailSignsThatUserIn()
        {
            JsonNode bea = CreateAccount("Bea", "bea@example.com", "secret2");
            GuestToHome();
            string guestUid = AppContent.Instance.UserData.UID;

            StandIn.Reset();
            StandIn.SetAndroidValue(ACTIVITY, "getLaunchURL", "frontpage://open?gmt=" + (string)bea["gmt"] + "&email=bea%40example.com");
            Boot();

            Assert.NotNull(WaitFor<ViewHome>());
            Assert.Null(Shown<LoginUserPrompt>());
            Assert.Equal(1, Logged("/auth/get-uid?"));
            Assert.Equal("bea@example.com", AppContent.Instance.UserData.Email);
            Assert.NotEqual(guestUid, AppContent.Instance.UserData.UID);
        }

        [Fact]
        public void LaunchURLOfAnUnknownUserShowsTheFatalDialogAndForgetsTheLogin()
        {
            StandIn.SetAndroidValue(ACTIVITY, "getLaunchURL", "frontpage://open?gmt=NOBODY&email=nobody%40example.com");
            Boot();

            Assert.Equal("CP_CANT_LOGIN_USER", WaitForDialog("CP_FATAL_ERROR").MessageLabel.text);
            Assert.Null(Shown<ViewHome>());
            Assert.True(string.IsNullOrEmpty(AppContent.Instance.UserData.GMT));
            Assert.True(string.IsNullOrEmpty(AppContent.Instance.UserData.UID));
        }

        [Fact]
        public void AppsFlyerConversionDataWithAnSsoTokenSignsThatUserInAndAnUnknownOneGoesOnToWelcome()
        {
            JsonNode bea = CreateAccount("Bea", "bea@example.com", "secret2");
            string encSso = Convert.ToHexString(Backend.Users.Cipher.Encrypt_ECB(Encoding.UTF8.GetBytes((string)bea["gmt"] + "~sso"))).ToLowerInvariant();

            StandIn.Platform = RuntimePlatform.Android;
            AppsFlyer.StandInConversionData = "{\"af_status\":\"Non-organic\",\"media_source\":\"email\",\"encsso\":\"00ff\"}";
            Boot();
            Assert.NotNull(WaitFor<LoginUserPrompt>());
            Assert.Equal(1, Logged("/auth/auto-login?"));

            StandIn.Reset();
            StandIn.Platform = RuntimePlatform.Android;
            AppsFlyer.StandInConversionData = "{\"af_status\":\"Non-organic\",\"media_source\":\"email\",\"encsso\":\"" + encSso + "\"}";
            Boot();
            Assert.NotNull(WaitFor<ViewHome>());
            Assert.Equal(2, Logged("/auth/auto-login?"));
            Assert.Equal("bea@example.com", AppContent.Instance.UserData.Email);
        }
        #endregion

        #region Job 7: registration gate and upgrade
        [Fact]
        public void GuestTappingTokensGetsTheGateAndSignsInThroughTheUpgradePanel()
        {
            CreateAccount("Bea", "bea@example.com", "secret2");
            GuestToHome();

            Tap("m_btnToken");
            GenericError gate = WaitForDialog("CP_GUEST_GATE_HEADER");
            Assert.Equal("CP_BUTTON_SIGN_IN", gate.ActionButtonOne.Label.text);
            Tap("ActionButtonOne");
            DRAVAVANUpgradeSignInPanel panel = WaitFor<DRAVAVANUpgradeSignInPanel>();
            Assert.NotNull(panel);
            Settle();

            Type("EmailInput", "bea@example.com");
            Type("PasswordInput", "wrong-one");
            Assert.True(Pump(() => panel.ErrorLbl.text == "The password is not correct."));

            Type("EmailInput", "bea@example.com");
            Type("PasswordInput", "secret2");
            Assert.NotNull(WaitForDialog("CP_REFRESH_USER_RESTART_HEADER"));
            Assert.Equal("bea@example.com", AppContent.Instance.UserData.Email);
            Assert.Equal(ServerConstants.USER_TYPE_MINI_REG, AppContent.Instance.UserData.UserType);

            Tap("ActionButtonOne");
            Assert.True(Pump(() => Shown<ViewHome>() == null, 20000));
            Assert.NotNull(WaitFor<ViewHome>());
            Assert.Equal("bea@example.com", AppContent.Instance.UserData.Email);
        }

        [Fact]
        public void GuestGatesNoThanksRegisterAndRemindMeLaterGoOnAsTheirCallbacksSay()
        {
            GuestToHome();

            // Eight-argument form (HUD Tokens): No thanks runs the callback, which frees the button.
            Tap("m_btnToken");
            GenericError gate = WaitForDialog("CP_GUEST_GATE_HEADER");
            Assert.Equal("CP_BUTTON_NO_THANKS", gate.ActionButtonThree.Label.text);
            Tap("ActionButtonThree");
            Assert.True(Pump(() => Shown<GenericError>() == null));
            Assert.Null(Shown<ModalTokenInfo>());

            Tap("m_btnToken");
            Assert.NotNull(WaitForDialog("CP_GUEST_GATE_HEADER"));
            Tap("ActionButtonTwo");
            Assert.NotNull(WaitFor<RegisterWebViewPrompt>());
            Assert.True(Pump(() => Logged("[UniWebView] Load: https://app.example/api/1.0/auth/register/full") == 1));
            Tap("CloseBtn");
            Assert.True(Pump(() => Shown<RegisterWebViewPrompt>() == null));

            // One-argument form (a content reward): the nag offers Remind me later, and a guest's claim stops there.
            Tap("m_btnWeather");
            WaitFor<ViewWeather>();
            Tap("m_btnClaimReward");
            gate = WaitForDialog("CP_SHOULD_REGISTER_HEADER");
            Assert.Equal("CP_BUTTON_REMIND_ME_LATER", gate.ActionButtonThree.Label.text);
            Tap("ActionButtonThree");
            Assert.True(Pump(() => Shown<GenericError>() == null));
            StandIn.RunFrames(60);
            Assert.Equal(0, Logged("/app/claim-reward?"));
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
            GenericError gate = WaitForDialog("CP_SHOULD_REGISTER_HEADER");
            Assert.Equal("CP_BUTTON_REGISTER", gate.ActionButtonOne.Label.text);
            Assert.False(gate.ActionButtonThree.gameObject.activeInHierarchy);
            Tap("ActionButtonTwo");
            Assert.True(Pump(() => Shown<GenericError>() == null));
            Assert.False(AppContent.Instance.UserData.ShouldStopRegisterNag);

            // One-argument form: the nag's No thanks is Don't show again.
            Tap("m_btnWeather");
            WaitFor<ViewWeather>();
            Tap("m_btnClaimReward");
            gate = WaitForDialog("CP_SHOULD_REGISTER_HEADER");
            Assert.Equal("CP_BUTTON_REMIND_ME_LATER", gate.ActionButtonTwo.Label.text);
            Tap("ActionButtonThree");
            Assert.True(Pump(() => Logged("/app/claim-reward?") == 1));

            StandIn.Reset();
            Boot();
            WaitFor<ViewHome>();
            Assert.True(AppContent.Instance.UserData.ShouldStopRegisterNag);
        }
        #endregion

        #region Job 8: sign out
        [Fact]
        public void SignOutAfterConfirmDeletesTheUserLoadsTheLogoutPageAndRestartsToWelcome()
        {
            CreateAccount("Bea", "bea@example.com", "secret2");
            SignInToHome("bea@example.com", "secret2");

            Tap("m_btnMenu");
            TapIn("m_signOutNavigationCell/m_btnCell");
            GenericError confirm = WaitForDialog("CP_SIGN_OUT_HEADER");
            Assert.Equal("CP_BTN_CANCEL", confirm.ActionButtonTwo.Label.text);
            Tap("ActionButtonTwo");
            Assert.True(Pump(() => Shown<GenericError>() == null));
            Assert.Equal("bea@example.com", AppContent.Instance.UserData.Email);

            TapIn("m_signOutNavigationCell/m_btnCell");
            WaitForDialog("CP_SIGN_OUT_HEADER");
            Tap("ActionButtonOne");
            Assert.NotNull(WaitFor<LoginUserPrompt>(30000));
            Assert.Equal(1, Logged("[UniWebView] Load: https://app.example/api/1.0/auth/logout"));
            Assert.True(string.IsNullOrEmpty(AppContent.Instance.UserData.UID));
            Assert.True(string.IsNullOrEmpty(AppContent.Instance.UserData.Email));
        }

        [Fact]
        public void GuestSignsOutWithoutConfirming()
        {
            GuestToHome();

            Tap("m_btnMenu");
            TapIn("m_signOutNavigationCell/m_btnCell");
            Assert.NotNull(WaitFor<LoginUserPrompt>(30000));
            Assert.Equal(0, Logged("SHOWING GenericError"));
            Assert.True(string.IsNullOrEmpty(AppContent.Instance.UserData.UID));
        }
        #endregion
    }
}
