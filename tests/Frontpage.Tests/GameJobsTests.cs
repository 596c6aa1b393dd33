// The daily checklist, the bonus game path, the token HUD with level-up, and the tutorial.
using System;
using System.Linq;
using System.Net.Http;
using System.Text.Json.Nodes;
using DRAVAVAN.Frontpage.Controllers.Games;
using DRAVAVAN.Frontpage.Controllers.Tutorials;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Data.GamePath;
using DRAVAVAN.Frontpage.UI;
using DRAVAVAN.Frontpage.UI.Controls;
using DRAVAVAN.Frontpage.UI.Games;
using DRAVAVAN.Frontpage.UI.HUD;
using UnityEngine;
using Xunit;

namespace Frontpage.Tests
{
    public class GameJobsTests : AppTest
    {
        // What the stand-in server keeps for the app's user, read back as the app reads it.
        private JsonNode Read(string path)
        {
            using (HttpClient http = new HttpClient())
            {
                http.DefaultRequestHeaders.Add("X-dravavan-uid", AppContent.Instance.UserData.UID);
                return JsonNode.Parse(http.GetStringAsync(Server.BaseUrl + "/api/1.0" + path).Result);
            }
        }

        // First Home visit shows the tutorial; each step is saved and it is not shown on the next start.
        [Fact]
        public void TutorialStepsAreSavedAndItIsNotShownAgain()
        {
            BootToHomeAsGuest();
            Assert.NotNull(WaitFor<TutorialContent>());
            Tap("SelectedBtn");
            FinishTutorial();

            JsonArray headlines = Read("/content/customize-categories")["categories"].AsArray();
            Assert.Single(headlines, h => (bool)h["isSelected"]);
            Assert.True(Pump(() => ((string)Read("/auth/profile")["userSettings"]).Replace(" ", "").Contains("\"IsTutorialComplete\":true")));

            StandIn.Reset();
            Boot();
            Assert.NotNull(WaitFor<ViewHome>());
            Pump(() => false, 8000);
            Assert.Null(Shown<TutorialContent>());
        }

        // The launcher opens the missions from the server; a row opens its screen, and doing it marks the mission.
        [Fact]
        public void ChecklistRowOpensItsScreenAndTheMissionTicks()
        {
            BootToHomeAsGuestAndFinishTutorial();

            Tap("m_btnDailyChecklistLauncher");
            Assert.NotNull(WaitFor<DailyChecklistMenuRight>());
            JsonArray items = Read("/bonus/daily-checklist")["dailyChecklist"]["items"].AsArray();
            Assert.Equal(5, items.Count);
            Assert.False((bool)items[4]["redeemed"]);

            Tap("m_CellBtn");   // the last row: check the lottery
            Assert.NotNull(WaitFor<ViewLotteryResults>());
            Assert.True(Pump(() => (bool)Read("/bonus/daily-checklist")["dailyChecklist"]["items"][4]["redeemed"]));
        }

        // The level-up prompt animated in (its backdrop faded up), not just loaded.
        private static bool LevelUpShown()
        {
            UpperPromptLevelUp prompt = Shown<UpperPromptLevelUp>();
            return prompt != null && UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Image>().Any(i => i.name == "m_uiBlackBg" && i.color.a > 0.5f && Under(i.transform, prompt.transform));
        }

        private static bool Under(Transform t, Transform parent)
        {
            for (; t != null; t = t.parent)
            {
                if (t == parent)
                {
                    return true;
                }
            }
            return false;
        }

        private static bool AllMissionsDone()
        {
            return AppContent.Instance.UserData.DailyChecklist.DailyChecklistItems.All(item => item.Redeemed);
        }

        /// <summary>A member (mini-reg) on bonus path `path` with today's missions all done on the server, signed in by taps.</summary>
        private Backend.User MemberWithMissionsDone(int path, long credits = 0)
        {
            string email = "g" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";
            Backend.User user = Server.UserOf((string)CreateAccount("Ann", email, "secret1")["uid"]);
            user.PathIndex = path;
            user.Credits = credits;
            user.ChecklistDay = DateTime.UtcNow.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);
            user.ChecklistDone.UnionWith(new[] { 2, 3, 5, 6, 7 });
            BootAndSignIn(email, "secret1");
            return user;
        }

        /// <summary>Plays from the HUD's Play now through the member's gate ("remind me later") to the first game.</summary>
        private static void PlayFromTheHud()
        {
            Assert.True(Pump(() => IsActive("m_goPlayNowBar")));
            Tap("m_btnDailyChecklistLauncher");
            Assert.NotNull(WaitForError("CP_SHOULD_REGISTER_BODY"));
            Tap("ActionButtonTwo");
        }

        private static void ConfirmWin(string amount)
        {
            Assert.NotNull(WaitFor<GameWinPrompt>());
            Assert.Equal(amount, Label("m_lblTokenAmount"));
            Tap("m_btnConfirm");
        }

        // For a member: missions done in their screens tick after the refresh a claim brings; all done turns
        // the checklist's contest image into Play, and the HUD's launcher into Play now.
        [Fact]
        public void MissionsTickAfterTheRefreshAndAllDoneTurnsTheContestImageIntoPlay()
        {
            BootAndSignInAsNewMember(3);
            CollectDailyBonus();
            FinishTutorial();
            Tap("Lottery");
            Assert.NotNull(WaitFor<ViewLotteryResults>());
            Tap("m_btnHome");
            Tap("Horoscopes");
            Assert.NotNull(WaitFor<ViewHoroscopes>());
            Tap("m_btnHome");
            Tap("m_btnTile");
            Assert.NotNull(WaitFor<ViewArticle>());
            Assert.False(AllMissionsDone());

            Tap("m_btnClaimReward");
            Assert.NotNull(WaitForError("CP_SHOULD_REGISTER_BODY"));
            Tap("ActionButtonTwo");
            Assert.True(Pump(AllMissionsDone));
            Tap("m_btnDailyChecklistLauncher");
            Assert.NotNull(WaitFor<DailyChecklistMenuRight>());
            Assert.True(IsActive("m_goPlayBtn") && IsActive("m_btnGamePath") && !IsActive("m_goContestImg"));
            Tap("m_btnClose");
            Assert.True(Pump(() => IsActive("m_goPlayNowBar")));
        }

        // Past the last path the server answers 206 and the checklist is gone (missions complete); any other
        // failure is the restart error.
        [Fact]
        public void ChecklistPastTheLastPathIsGoneAndAFailedOneAsksToRestart()
        {
            Backend.User user = BootAndSignInAsNewMember(3);
            CollectDailyBonus();
            FinishTutorial();
            user.PathIndex = 2;
            Tap("m_btnWeather");
            Assert.NotNull(WaitFor<ViewWeather>());
            Tap("m_btnClaimReward");
            Assert.NotNull(WaitForError("CP_SHOULD_REGISTER_BODY"));
            Tap("ActionButtonTwo");
            Assert.True(Pump(() => AppContent.Instance.UserData.DailyChecklist == null));
            Assert.True(Pump(() => IsActive("m_goDailyMissionsComplete")));

            Server.Dispose();
            AppContent.Instance.UserUtil.RefreshDailyChecklist();
            Assert.NotNull(WaitForError("CP_UNABLE_TO_SYNC_WITH_SERVER"));
        }

        // Play, the gate, then each step the server sends: scratch card, prize wheel, contest entry and ad
        // step; each win shows the server's prize and is claimed through its own redeem call, up to path complete.
        [Fact]
        public void BonusPathPlaysEachStepAndClaimsTheServersPrizes()
        {
            Backend.User user = MemberWithMissionsDone(0);
            CollectDailyBonus();
            FinishTutorial();
            long before = user.Credits;
            PlayFromTheHud();

            Assert.NotNull(WaitFor<GameScratchCard>());
            Tap("m_btnRevealAll");
            ConfirmWin("250");
            Assert.NotNull(WaitFor<GamePrizeWheel>());
            Assert.Equal(before + 250, user.Credits);
            Tap("m_btnSpin");
            ConfirmWin("1,000");
            Assert.NotNull(WaitFor<GameContestEntry>());
            Assert.Equal(before + 1250, user.Credits);
            Tap("m_btnContinue");

            Assert.NotNull(WaitFor<BonusGamePathPrompt>());
            Assert.Equal(AppContent.LocaleManagerInstance.GetCopy("CP_BONUS_GAME_PROMPT_NEXT_PATH_HDR"), Label("m_lblHeader"));
            Assert.Equal(1, user.PathIndex);
            Assert.Equal(1, Served("/bonus/redeem-spin-wheel"));
            Assert.Equal(2, Served("/bonus/redeem-scratch-card"));
        }

        // Press your luck ends the last path on the all-paths-complete prompt (the checklist is gone past the last path).
        [Fact]
        public void PressYourLuckEndsTheLastPathOnTheAllPathsCompletePrompt()
        {
            Backend.User user = MemberWithMissionsDone(1);
            CollectDailyBonus();
            FinishTutorial();
            PlayFromTheHud();
            Assert.NotNull(WaitFor<GamePressYourLuck>());
            Tap("m_btnPress");
            ConfirmWin("500");
            Assert.NotNull(WaitFor<BonusGamePathPrompt>());
            Assert.Equal(AppContent.LocaleManagerInstance.GetCopy("CP_BONUS_GAME_PROMPT_COMPLETE_HDR"), Label("m_lblHeader"));
            Assert.Equal(2, user.PathIndex);
            Assert.True(Pump(() => AppContent.Instance.UserData.DailyChecklist == null));
        }

        // A credit change rolls the HUD total up; crossing a level brings the level-up prompt, once the
        // tutorial the member has not done yet is finished.
        [Fact]
        public void CreditsRollTheHudUpAndALevelCrossedShowsTheLevelUpAfterTheTutorial()
        {
            Backend.User user = MemberWithMissionsDone(0, 9800);
            CollectDailyBonus();
            Assert.True(Pump(() => Label("m_TokensLbl") != "9,800" && Label("m_TokensLbl") != "10,300"));
            Assert.True(Pump(() => Label("m_TokensLbl") == "10,300"));
            Assert.Equal(10300, user.Credits);

            Assert.NotNull(WaitFor<TutorialContent>());
            Assert.NotNull(WaitFor<UpperPromptLevelUp>());
            Pump(() => false, 3000);
            Assert.False(LevelUpShown());
            FinishTutorial();
            Assert.True(Pump(LevelUpShown));
            Assert.Equal("silver", AppContent.Instance.UserData.LevelData.LevelName);
        }

        // A decoy is redrawn while it equals the prize; with a pool that holds only the prize's value, the draw still ends.
        [Fact]
        public void PrizeDrawsEndWhenThePoolHoldsOnlyThePrizeValue()
        {
            StartServerWithData(data =>
            {
                JsonObject config = data["config"]["appConfigs"]["Config"].AsObject();
                config["FakeScratchCardPrizes"] = "10";
                config["FakePrizeWheelPrizes"] = "10";
                config["FakePressYourLuckPrizes"] = "10";
            });
            BootToHomeAsGuest();
            GameResultDataVO result = new GameResultDataVO();
            result.BonusGamePrizeDataVO = new BonusGamePrizeDataVO { PrizeValue = 10, PrizeType = new BonusGamePrizeDataVO.PrizeTypeDataVO { Name = BonusGamePrizeDataVO.PRIZE_TYPE_TOKEN } };
            System.Threading.Tasks.Task draw = System.Threading.Tasks.Task.Run(() =>
            {
                new ScratchCardGameController(result, 1, 3, () => { }, () => { });
                new PrizeWheelGameController(result, 2, 3, () => { }, () => { });
                new PressYourLuckGameController(result, 3, 3, () => { }, () => { });
            });
            Assert.True(draw.Wait(5000));
        }
    }
}
