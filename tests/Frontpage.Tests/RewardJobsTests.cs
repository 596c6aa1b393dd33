// Claiming a content reward, the token balance, the prize list and the daily login bonus.
using System;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using DRAVAVAN.Frontpage.Controllers.Tutorials;
using DRAVAVAN.Frontpage.Data.Constants;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.UI;
using DRAVAVAN.Frontpage.UI.Cells.Home;
using Frontpage.Player;
using UnityEngine;
using Xunit;

namespace Frontpage.Tests
{
    public class RewardJobsTests : AppTest
    {
        /// <summary>Taps the reward panel's Claim and answers the registration nag a member gets with "remind me later".</summary>
        private static void ClaimAsMember()
        {
            Tap("m_btnClaimReward");
            Assert.NotNull(WaitForError("CP_SHOULD_REGISTER_BODY"));
            Tap("ActionButtonTwo");
        }

        // A member's claim adds the zone's tokens on the server and the HUD, collapses the panel and refreshes the checklist.
        [Fact]
        public void ClaimAddsTheZoneTokensAndCollapsesThePanel()
        {
            Backend.User user = BootAndSignInAsNewMember(ServerConstants.USER_TYPE_MINI_REG);
            CollectDailyBonus();
            FinishTutorial();
            long before = user.Credits;
            int checklists = Logged("/bonus/daily-checklist");

            Tap("m_btnWeather");
            Assert.NotNull(WaitFor<ViewWeather>());
            ClaimAsMember();

            Assert.True(Pump(() => user.Credits == before + 50));
            Assert.Contains("7:weather-" + DateTime.UtcNow.ToString("yyyyMMdd", CultureInfo.InvariantCulture), user.ClaimedZones);
            Assert.True(Pump(() => AppContent.Instance.UserData.CreditTotal == user.Credits));
            Assert.True(Pump(() => IsActive("m_ClaimedContainer") && !IsActive("m_UnclaimedContainer")));
            Assert.True(Pump(() => Logged("/bonus/daily-checklist") > checklists));
        }

        // A zone already claimed elsewhere fails with the restart error; after the restart claiming works again, past
        // the claim's ad step.
        [Fact]
        public void ZoneClaimedElsewhereFailsAndAfterTheRestartClaimsStillWork()
        {
            Backend.User user = BootAndSignInAsNewMember(ServerConstants.USER_TYPE_MINI_REG);
            CollectDailyBonus();
            FinishTutorial();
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
            int ads = Logged("VIDEOAD_CATCHALL");
            ClaimAsMember();
            Assert.True(Pump(() => user.Credits == before + 60));
            Assert.True(Pump(() => IsActive("m_ClaimedContainer") && !IsActive("m_UnclaimedContainer")));
            // The article's claim went through the ad step; the Fyber stand-in had none to show.
            Assert.True(Logged("VIDEOAD_CATCHALL") > ads);
            Assert.Equal(0, Logged("FYBER_VIDEO_DISPLAYED"));
        }

        // For a gold member the token modal shows the server's total; history and rewards open their pages, and the
        // contest button brings today's prize from the server, whose Enter now opens the contest page.
        [Fact]
        public void TokenModalButtonsOpenTheirPagesAndEnterNowOpensTheContest()
        {
            Backend.User user = BootAndSignInAsNewMember(ServerConstants.USER_TYPE_FULL_REG_GOLD);
            CollectDailyBonus();
            FinishTutorial();
            StandIn.Platform = RuntimePlatform.Android; // the in-app browser opens on the device

            Tap("m_btnToken");
            Assert.NotNull(WaitFor<ModalTokenInfo>());
            Assert.Equal(user.Credits.ToString("N0", CultureInfo.InvariantCulture), Label("m_lblTokenBalance"));
            Tap("m_btnTokenHistory");
            Assert.True(Pump(() => Logged("showWebView: https://app.example/pages/token-history") == 1));
            Tap("m_btnRedeemToken");
            Assert.True(Pump(() => Logged("showWebView: https://app.example/pages/rewards") == 1));

            Tap("m_btnContest");
            Assert.NotNull(WaitFor<PromptDRAVAVANRewards>());
            Assert.StartsWith("5,000 ", Label("m_tokensPrizeToday"));
            Tap("m_btnEnterNow");
            Assert.True(Pump(() => Logged("showWebView: https://app.example/pages/redeem-contest") == 1));
            Assert.True(Pump(() => Shown<PromptDRAVAVANRewards>() == null));
        }

        // When the prize list can't be had, a gold member's contest button still opens the contest page, and the
        // loader it showed goes away.
        [Fact]
        public void ContestButtonWithoutThePrizeListOpensTheContestAndHidesTheLoader()
        {
            BootAndSignInAsNewMember(ServerConstants.USER_TYPE_FULL_REG_GOLD);
            CollectDailyBonus();
            FinishTutorial();
            StandIn.Platform = RuntimePlatform.Android;

            Tap("m_btnToken");
            Assert.NotNull(WaitFor<ModalTokenInfo>());
            Assert.True(Pump(() => ButtonReady("m_btnContest")));
            Server.Stop();
            Tap("m_btnContest");
            Assert.True(Pump(() => Logged("showWebView: https://app.example/pages/redeem-contest") == 1));
            Assert.True(Pump(() => !AppContent.Instance.GlobalLoader.IsShowing));
        }

        // The server refuses the prize list to a member who is not gold: Home's rewards banner gates them, and past the
        // gate they are told to register; no page opens. (The history's registration gate for such a member is
        // AccountJobsTests.RegisteredUsersGatesOfferRegisterAndDontShowAgainIsRemembered.)
        [Fact]
        public void MemberWhoIsNotGoldIsToldToRegisterForTheContest()
        {
            BootAndSignInAsNewMember(ServerConstants.USER_TYPE_MINI_REG);
            CollectDailyBonus();
            FinishTutorial();
            StandIn.Platform = RuntimePlatform.Android;

            // The user tells the banner by its look (the feature cell in rewards mode; it has no label) and taps its number in the
            // list, as in the player.
            GameObject banner = UnityEngine.Object.FindObjectsOfType<FeaturesCell>()
                .Single(c => c.transform.Cast<Transform>().Any(t => t.name == "m_goDRAVAVANRewards" && t.gameObject.activeSelf)).transform.Cast<Transform>().Single(t => t.name == "m_btnCell").gameObject;
            Settle();
            Host.Command("list");
            Host.Command("tap " + (Host.Clickables().IndexOf(banner) + 1));
            Assert.NotNull(WaitForError("CP_SHOULD_REGISTER_BODY"));
            Tap("ActionButtonTwo");
            Assert.NotNull(WaitForError("CP_USER_MUST_BE_FULL_REGISTERED"));
            Assert.Null(Shown<PromptDRAVAVANRewards>());
            Assert.Equal(0, Logged("showWebView"));
        }

        // A member gets the streak prompt after Home; Collect adds today's amount on the server and in the app, and the
        // next start offers no bonus.
        [Fact]
        public void DailyBonusIsCollectedOnceADay()
        {
            Backend.User user = BootAndSignInAsNewMember(ServerConstants.USER_TYPE_MINI_REG);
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

        // When the claim cannot reach the server, the error offers only a restart and nothing is credited.
        [Fact]
        public void DailyBonusThatCannotBeClaimedOffersARestart()
        {
            Backend.User user = BootAndSignInAsNewMember(ServerConstants.USER_TYPE_MINI_REG);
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
