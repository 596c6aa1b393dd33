// Jobs 28-31 of issue 10: the daily checklist, the bonus game path, the token HUD with level-up, and the tutorial.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json.Nodes;
using DRAVAVAN.Frontpage.Controllers.Games;
using DRAVAVAN.Frontpage.Controllers.Tutorials;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Data.GamePath;
using DRAVAVAN.Frontpage.UI;
using DRAVAVAN.Frontpage.UI.Controls;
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

        // Taps a button once it takes taps again (the tutorial wires its button after each step's animation).
        private static void TapWhenReady(string name)
        {
            Assert.True(Pump(() => UnityEngine.Object.FindObjectsOfType<FPButton>().Any(b => b.name == name && b.gameObject.activeInHierarchy && b.IsInteractible)));
            Tap(name);
        }

        private static void DoTutorial()
        {
            Assert.NotNull(WaitFor<TutorialContent>());
            Tap("SelectedBtn");
            for (int step = 0; step < 5; step++)
            {
                TapWhenReady("TutorialBtn");
                Pump(() => false, 500);
            }
            Assert.True(Pump(() => Shown<TutorialContent>() == null));
        }

        // Job 31: first Home visit shows the tutorial; each step is saved and it is not shown on the next start.
        [Fact]
        public void TutorialStepsAreSavedAndItIsNotShownAgain()
        {
            BootToHomeAsGuest();
            DoTutorial();

            JsonArray headlines = Read("/content/customize-categories")["categories"].AsArray();
            Assert.Single(headlines, h => (bool)h["isSelected"]);
            string settings = (string)Read("/auth/profile")["userSettings"];
            Console.WriteLine("J10B " + settings);
            Assert.Contains("\"IsTutorialComplete\":true", settings.Replace(" ", ""));

            StandIn.Reset();
            Boot();
            Assert.NotNull(WaitFor<ViewHome>());
            Pump(() => false, 8000);
            Assert.Null(Shown<TutorialContent>());
        }

        // Job 28: the launcher opens the missions from the server; a row opens its screen, and doing it marks the mission.
        [Fact]
        public void ChecklistRowOpensItsScreenAndTheMissionTicks()
        {
            BootToHomeAsGuest();
            DoTutorial();

            Tap("m_btnDailyChecklistLauncher");
            Assert.NotNull(WaitFor<DailyChecklistMenuRight>());
            JsonArray items = Read("/bonus/daily-checklist")["dailyChecklist"]["items"].AsArray();
            Assert.Equal(5, items.Count);
            Assert.False((bool)items[4]["redeemed"]);

            Tap("m_CellBtn");   // the last row: check the lottery
            Assert.NotNull(WaitFor<ViewLotteryResults>());
            Assert.True(Pump(() => (bool)Read("/bonus/daily-checklist")["dailyChecklist"]["items"][4]["redeemed"]));
        }

        // Job 29: a decoy is redrawn while it equals the prize; with a pool that holds only the prize's value, the draw still ends.
        [Fact]
        public void PrizeDrawsEndWhenThePoolHoldsOnlyThePrizeValue()
        {
            string data = Path.Combine(Path.GetTempPath(), "j10b-" + Guid.NewGuid().ToString("N") + ".json");
            JsonNode json = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")));
            JsonObject config = json["config"]["appConfigs"]["Config"].AsObject();
            config["FakeScratchCardPrizes"] = "10";
            config["FakePrizeWheelPrizes"] = "10";
            config["FakePressYourLuckPrizes"] = "10";
            File.WriteAllText(data, json.ToJsonString());
            using (Backend.Server own = Backend.Server.Start(0, data))
            {
                Environment.SetEnvironmentVariable("UNITY_HOST_MAP", own.HostMap);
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
            File.Delete(data);
        }
    }
}
