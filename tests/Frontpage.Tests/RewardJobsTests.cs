// Jobs 15 and 25-27 of issue 10: claiming a content reward, the token balance, the prize list and the daily login bonus.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json.Nodes;
using DRAVAVAN.Frontpage.Controllers.Tutorials;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.UI;
using DRAVAVAN.Frontpage.UI.Controls;
using TMPro;
using UnityEngine;
using Xunit;

namespace Frontpage.Tests
{
    public class RewardJobsTests : AppTest
    {
        private readonly TextWriter m_Console = Console.Out;
        private readonly StringBuilder m_Log = new StringBuilder();

        public RewardJobsTests()
        {
            Console.SetOut(TextWriter.Synchronized(new Tee(m_Console, m_Log)));
        }

        public override void Dispose()
        {
            base.Dispose();
            Console.SetOut(m_Console);
        }

        private sealed class Tee : TextWriter
        {
            private readonly TextWriter m_Out;
            private readonly StringBuilder m_Copy;

            public Tee(TextWriter output, StringBuilder copy)
            {
                m_Out = output;
                m_Copy = copy;
            }

            public override Encoding Encoding { get { return Encoding.UTF8; } }

            public override void Write(char value)
            {
                m_Out.Write(value);
                lock (m_Copy) { m_Copy.Append(value); }
            }
        }

        /// <summary>The console lines so far that contain the text (the app's log and the server's requests).</summary>
        private int Logged(string text)
        {
            lock (m_Log) { return m_Log.ToString().Split('\n').Count(line => line.Contains(text)); }
        }

        /// <summary>An account made on the server (as the sign-up page would) with that user type, signed in on the welcome screen.</summary>
        private Backend.User SignIn(int userType)
        {
            string email = "m" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";
            using (HttpClient http = new HttpClient())
            {
                FormUrlEncodedContent form = new FormUrlEncodedContent(new Dictionary<string, string>
                {
                    { "firstName", "Ann" }, { "email", email }, { "confirmEmail", email }, { "password", "secret1" }, { "confirmPassword", "secret1" }
                });
                JsonNode reply = JsonNode.Parse(http.PostAsync(Server.BaseUrl + "/api/1.0/auth/register/mini", form).Result.Content.ReadAsStringAsync().Result);
                Server.UserOf((string)reply["uid"]).UserType = userType;
            }
            Boot();
            WaitFor<LoginUserPrompt>();
            Tap("m_btnConnectToDRAVAVANAccount");
            Tap("SignInBtn");
            Type("EmailInput", email);
            Type("PasswordInput", "secret1");
            Tap("SignInBtn");
            Assert.NotNull(WaitFor<ViewHome>());
            return Server.UserOf(AppContent.Instance.UserData.UID);
        }

        /// <summary>Collects the first daily bonus and goes through the tutorial that follows it.</summary>
        private static void CollectBonusAndDoTutorial()
        {
            Assert.NotNull(WaitFor<PromptDailyBonus>());
            Tap("m_btnCollectTokenBonus");
            Assert.NotNull(WaitFor<TutorialContent>());
            Tap("SelectedBtn");
            for (int step = 0; step < 5; step++)
            {
                Assert.True(Pump(() => UnityEngine.Object.FindObjectsOfType<FPButton>().Any(b => b.name == "TutorialBtn" && b.gameObject.activeInHierarchy && b.IsInteractible)));
                Tap("TutorialBtn");
                Pump(() => false, 500);
            }
            Assert.True(Pump(() => Shown<TutorialContent>() == null));
        }

        private static bool Active(string name)
        {
            return UnityEngine.Object.FindObjectsOfType<GameObject>().Any(go => go.name == name && go.activeInHierarchy);
        }

        private static string Text(string name)
        {
            return UnityEngine.Object.FindObjectsOfType<TextMeshProUGUI>().Last(t => t.name == name && t.gameObject.activeInHierarchy).text;
        }

        /// <summary>The error showing this message (its copy key), once it is up.</summary>
        private static GenericError WaitForError(string messageKey)
        {
            GenericError error = null;
            Pump(() => (error = UnityEngine.Object.FindObjectsOfType<GenericError>().LastOrDefault(e => e.gameObject.activeInHierarchy && !e.IsDisposed && e.MessageLabel.text == messageKey)) != null, 20000);
            return error;
        }

        /// <summary>Taps the reward panel's Claim and answers the registration nag a member gets with "remind me later".</summary>
        private static void ClaimAsMember()
        {
            Tap("m_btnClaimReward");
            Assert.NotNull(WaitForError("CP_SHOULD_REGISTER_BODY"));
            Tap("ActionButtonTwo");
        }

        // Job 15: a member's claim adds the zone's tokens on the server and the HUD, collapses the panel and refreshes the checklist.
        [Fact]
        public void ClaimAddsTheZoneTokensAndCollapsesThePanel()
        {
            Backend.User user = SignIn(3);
            CollectBonusAndDoTutorial();
            long before = user.Credits;
            int checklists = Logged("/bonus/daily-checklist");

            Tap("m_btnWeather");
            Assert.NotNull(WaitFor<ViewWeather>());
            ClaimAsMember();

            Assert.True(Pump(() => user.Credits == before + 50));
            Assert.Contains("7:weather-" + DateTime.UtcNow.ToString("yyyyMMdd", CultureInfo.InvariantCulture), user.ClaimedZones);
            Assert.True(Pump(() => AppContent.Instance.UserData.CreditTotal == user.Credits));
            Assert.True(Pump(() => Active("m_ClaimedContainer") && !Active("m_UnclaimedContainer")));
            Assert.True(Pump(() => Logged("/bonus/daily-checklist") > checklists));
        }

        // Job 15: a zone already claimed elsewhere fails with the restart error; after the restart claiming works again.
        [Fact]
        public void ZoneClaimedElsewhereFailsAndAfterTheRestartClaimsStillWork()
        {
            Backend.User user = SignIn(3);
            CollectBonusAndDoTutorial();
            Tap("m_btnWeather");
            Assert.NotNull(WaitFor<ViewWeather>());
            using (HttpClient http = new HttpClient())
            {
                http.DefaultRequestHeaders.Add("X-dravavan-uid", AppContent.Instance.UserData.UID);
                http.GetStringAsync(Server.BaseUrl + "/api/1.0/app/claim-reward?rewardZoneType=7&rewardZoneId=weather-" + DateTime.UtcNow.ToString("yyyyMMdd", CultureInfo.InvariantCulture)).Wait();
            }
            long before = user.Credits;

            ClaimAsMember();
            Assert.NotNull(WaitForError("CP_UNABLE_TO_SYNC_WITH_SERVER"));
            Assert.Equal(before, user.Credits);
            Tap("ActionButtonOne");

            Assert.True(Pump(() => AppContent.Instance.IsRestarting, 5000));
            Assert.NotNull(WaitFor<ViewHome>(30000));
            Tap("m_btnTile");
            Assert.NotNull(WaitFor<ViewArticle>());
            ClaimAsMember();
            Assert.True(Pump(() => user.Credits == before + 60));
            Assert.True(Pump(() => Active("m_ClaimedContainer") && !Active("m_UnclaimedContainer")));
        }

        // Jobs 15, 25 and 27 for a guest: Claim and Tokens bring the registration gate, and without signing up nothing is claimed, no
        // token modal opens (a later tap gates again) and no daily bonus is offered.
        [Fact]
        public void GuestIsGatedFromClaimsAndTokensAndGetsNoDailyBonus()
        {
            BootToHomeAsGuest();
            Backend.User user = Server.UserOf(AppContent.Instance.UserData.UID);
            Pump(() => false, 3000);
            Assert.Null(Shown<PromptDailyBonus>());

            Tap("m_btnWeather");
            Assert.NotNull(WaitFor<ViewWeather>());
            Tap("m_btnClaimReward");
            Assert.NotNull(WaitForError("CP_SHOULD_REGISTER_BODY"));
            Tap("ActionButtonThree");
            Assert.True(Pump(() => Shown<GenericError>() == null));

            for (int tap = 0; tap < 2; tap++)
            {
                Tap("m_btnToken");
                Assert.NotNull(WaitForError("CP_GUEST_GATE_BODY"));
                Tap("ActionButtonThree");
                Assert.True(Pump(() => Shown<GenericError>() == null));
            }
            Pump(() => false, 2000);
            Assert.Null(Shown<ModalTokenInfo>());
            Assert.Equal(0, user.Credits);
            Assert.Empty(user.ClaimedZones);
        }

        // Jobs 25 and 26: for a gold member the token modal shows the server's total; history and rewards open their pages, and the
        // contest button brings today's prize from the server, whose Enter now opens the contest page.
        [Fact]
        public void TokenModalButtonsOpenTheirPagesAndEnterNowOpensTheContest()
        {
            Backend.User user = SignIn(1);
            CollectBonusAndDoTutorial();
            StandIn.Platform = RuntimePlatform.Android; // the in-app browser opens on the device

            Tap("m_btnToken");
            Assert.NotNull(WaitFor<ModalTokenInfo>());
            Assert.Equal(user.Credits.ToString("N0", CultureInfo.InvariantCulture), Text("m_lblTokenBalance"));
            Tap("m_btnTokenHistory");
            Assert.True(Pump(() => Logged("showWebView: https://app.example/pages/token-history") == 1));
            Tap("m_btnRedeemToken");
            Assert.True(Pump(() => Logged("showWebView: https://app.example/pages/rewards") == 1));

            Tap("m_btnContest");
            Assert.NotNull(WaitFor<PromptDRAVAVANRewards>());
            Assert.StartsWith("5,000 ", Text("m_tokensPrizeToday"));
            Tap("m_btnEnterNow");
            Assert.True(Pump(() => Logged("showWebView: https://app.example/pages/redeem-contest") == 1));
            Assert.True(Pump(() => Shown<PromptDRAVAVANRewards>() == null));
        }

        // Jobs 25 and 26: a member who is not gold is asked to register for the history, and is told to register when the prize
        // list cannot load; no page opens.
        [Fact]
        public void MemberIsToldToRegisterForHistoryAndWhenThePrizesCannotLoad()
        {
            SignIn(3);
            CollectBonusAndDoTutorial();
            StandIn.Platform = RuntimePlatform.Android;

            Tap("m_btnToken");
            Assert.NotNull(WaitFor<ModalTokenInfo>());
            Tap("m_btnTokenHistory");
            Assert.NotNull(WaitForError("CP_SHOULD_REGISTER_BODY"));
            Tap("ActionButtonTwo");

            Server.Stop();
            Tap("m_btnContest");
            Assert.NotNull(WaitForError("CP_GUEST_GATE_BODY"));
            Tap("ActionButtonTwo");
            Assert.NotNull(WaitForError("CP_USER_MUST_BE_FULL_REGISTERED"));
            Assert.Null(Shown<PromptDRAVAVANRewards>());
            Assert.Equal(0, Logged("showWebView"));
        }

        // Job 27: a member gets the streak prompt after Home; Collect adds today's amount on the server and in the app, and the
        // next start offers no bonus.
        [Fact]
        public void DailyBonusIsCollectedOnceADay()
        {
            Backend.User user = SignIn(3);
            Assert.NotNull(WaitFor<PromptDailyBonus>());
            Tap("m_btnCollectTokenBonus");

            Assert.True(Pump(() => user.Credits == 500));
            Assert.Equal(DateTime.UtcNow.ToString("yyyyMMdd", CultureInfo.InvariantCulture), user.LastBonusDay);
            Assert.True(Pump(() => Shown<PromptDailyBonus>() == null && AppContent.Instance.UserData.CreditTotal == 500));
            Assert.NotNull(WaitFor<TutorialContent>());

            StandIn.Reset();
            Boot();
            Assert.NotNull(WaitFor<TutorialContent>(30000));
            Assert.Null(Shown<PromptDailyBonus>());
            Assert.Equal(500, user.Credits);
        }

        // Job 27: when the claim cannot reach the server, the error offers only a restart and nothing is credited.
        [Fact]
        public void DailyBonusThatCannotBeClaimedOffersARestart()
        {
            Backend.User user = SignIn(3);
            Assert.NotNull(WaitFor<PromptDailyBonus>());
            Server.Stop();
            Tap("m_btnCollectTokenBonus");

            Assert.NotNull(WaitForError("CP_CLAIM_DAILY_BONUS_ERROR_BODY"));
            Assert.Equal(0, user.Credits);
            Assert.Equal(0, AppContent.Instance.UserData.CreditTotal);
            Tap("ActionButtonOne");
            Assert.True(Pump(() => AppContent.Instance.IsRestarting, 5000));
        }
    }
}
