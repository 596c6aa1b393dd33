// The start (job 1): from the boot scene through the preloader to Home, and the failure it handles.
using System;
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
        [Fact]
        public void FirstRunReachesHomeAsGuestAndSecondStartGoesStraightThere()
        {
            BootToHomeAsGuest();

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

        [Fact]
        public void UnreachableConfigShowsTheFatalRestartDialog()
        {
            Environment.SetEnvironmentVariable("UNITY_HOST_MAP", "app.example=http://127.0.0.1:" + Backend.Server.FreePort());
            Boot();

            GenericError error = WaitFor<GenericError>(30000);
            Assert.NotNull(error);
            Assert.Null(Shown<LoginUserPrompt>());
        }
    }
}
