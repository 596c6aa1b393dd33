// The start: from the boot scene through the preloader, the intro and category select to Home, and the
// failure it handles.
using System;
using System.Reflection;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.UI;
using DRAVAVAN.Frontpage.UI.Cells.Home;
using DRAVAVAN.Frontpage.UI.HUD;
using UnityEngine;
using Xunit;

namespace Frontpage.Tests
{
    public class StartTests : AppTest
    {
        // The intro's three slides, then category select in its startup mode, whose Skip leads Home, where the loader goes
        // away; the next start goes straight there.
        [Fact]
        public void FirstRunLeadsThroughTheIntroAndCategorySelectToHomeAndSecondStartGoesStraightThere()
        {
            Boot();
            WaitFor<LoginUserPrompt>();
            Tap("m_btnContinueAsGuest");
            Assert.NotNull(WaitFor<ViewIntro>());
            Tap("m_btnNext");
            Tap("m_btnNext");
            Assert.NotNull(Shown<ViewIntro>());
            Tap("m_btnNext");
            Assert.NotNull(WaitFor<ViewCategorySelect>());
            Assert.Null(Shown<ViewIntro>());
            Tap("m_btnSkip");
            Assert.NotNull(WaitFor<ViewHome>());
            Assert.True(Pump(() => !AppContent.Instance.GlobalLoader.IsShowing));
            Assert.False(AppContent.Instance.UserData.IsFirstTimeUser);

            Assert.NotNull(Shown<HUDTop>());
            Assert.NotNull(Shown<HUDReward>());
            Assert.NotNull(Shown<HUDBottom>());
            Assert.True(Pump(() => Active<FeaturesCell>() > 0 && Active<TrendingNowCell>() > 0 && Active<SearchTermCell>() > 0 && Active<WeatherCell>() > 0 && Active<CatagoryTileHomeCell>() > 0));
            string uid = AppContent.Instance.UserData.UID;
            Assert.False(string.IsNullOrEmpty(uid));

            StandIn.Reset();
            Boot();
            Assert.NotNull(WaitFor<ViewHome>());
            Assert.Null(Shown<LoginUserPrompt>());
            Assert.Equal(uid, AppContent.Instance.UserData.UID);
        }

        // A server that turns Leanplum off still gets the start to Home, where its variables read their defaults (both
        // reward panels).
        [Fact]
        public void StartWithLeanplumOffReachesHomeOnTheVariablesDefaults()
        {
            foreach (PropertyInfo variable in typeof(LeanplumVariables).GetProperties(BindingFlags.Public | BindingFlags.Static))
            {
                variable.SetValue(null, null); // none defined yet, as on the phone's first start
            }
            StartServerWithData(data => data["config"]["appConfigs"]["Api"]["IsLeanplumEnabled"] = false);
            BootToHomeAsGuestAndFinishTutorial();
            Assert.True(AppContent.Instance.LeanplumManager.ShouldShowBothRewardPanels());
        }

        [Fact]
        public void UnreachableConfigShowsTheFatalRestartDialog()
        {
            Environment.SetEnvironmentVariable("UNITY_HOST_MAP", "app.example=http://127.0.0.1:" + Backend.Server.FreePort());
            Boot();

            GenericError error = WaitForError("CP_FATAL_ERROR", 30000);
            Assert.NotNull(error);
            Assert.Equal("CP_UNABLE_TO_SYNC_WITH_SERVER", error.MessageLabel.text);
            Assert.Null(Shown<LoginUserPrompt>());
            Tap("ActionButtonOne");
            Assert.True(Pump(() => error.IsDisposed && Shown<ViewPreloader>() != null));
            Assert.NotSame(error, WaitForError("CP_FATAL_ERROR", 30000));
        }
    }
}
