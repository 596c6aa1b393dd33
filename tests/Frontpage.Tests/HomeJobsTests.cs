// Home, navigation, menus and settings: the first-run intro, Home, the
// tiles, My Feed, the side menu, settings, web pages and the back key, and the failures they handle.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.Json.Nodes;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.UI;
using DRAVAVAN.Frontpage.UI.Cells.Home;
using DRAVAVAN.Frontpage.UI.HUD;
using Frontpage.Player;
using UnityEngine;
using Xunit;

namespace Frontpage.Tests
{
    public class HomeJobsTests : AppTest
    {
        private readonly ConcurrentQueue<string> m_Calls = new ConcurrentQueue<string>();
        private LoopbackServer m_Proxy;

        public override void Dispose()
        {
            if (m_Proxy != null)
            {
                m_Proxy.Dispose();
            }
            base.Dispose();
        }

        // Puts a proxy between the app and the stand-in server that records each call, answers
        // those whose path contains `failing` with a server error and those with `held` five seconds late.
        private void ProxyFailing(string failing, string held = null)
        {
            HttpClient client = new HttpClient();
            m_Proxy = new LoopbackServer(Backend.Server.FreePort(), (request, body) =>
            {
                m_Calls.Enqueue(request.Url.PathAndQuery);
                if (held != null && request.Url.AbsolutePath.Contains(held))
                {
                    System.Threading.Thread.Sleep(5000);
                }
                if (failing != null && request.Url.AbsolutePath.Contains(failing))
                {
                    return LoopbackServer.Text(200, "{\"errorCode\":1,\"errorCount\":0,\"errors\":[],\"expires\":0}");
                }
                HttpRequestMessage forward = new HttpRequestMessage(new HttpMethod(request.HttpMethod), Server.BaseUrl + request.Url.PathAndQuery);
                if (request.HttpMethod == "POST")
                {
                    forward.Content = new StringContent(body, System.Text.Encoding.UTF8);
                    forward.Content.Headers.ContentType = System.Net.Http.Headers.MediaTypeHeaderValue.Parse(request.ContentType ?? "application/x-www-form-urlencoded");
                }
                foreach (string key in request.Headers.AllKeys.Where(k => k != "Host" && k != "Content-Length" && k != "Content-Type"))
                {
                    forward.Headers.TryAddWithoutValidation(key, request.Headers[key]);
                }
                HttpResponseMessage answer = client.SendAsync(forward).Result;
                return ((int)answer.StatusCode, answer.Content.ReadAsByteArrayAsync().Result);
            });
            Environment.SetEnvironmentVariable("UNITY_HOST_MAP", Server.HostMap.Replace(Server.BaseUrl, m_Proxy.BaseURL));
        }

        private string Called(string path)
        {
            return m_Calls.FirstOrDefault(c => c.Contains(path));
        }

        // Home has played in: its HUDs are in, and no loader or blocker is over it.
        private static bool HomeSettled()
        {
            return HudsIn() && !AppContent.Instance.GlobalLoader.IsShowing && !AppContent.Instance.GlobalBlocker.IsShowing;
        }

        private static bool HudsIn()
        {
            return Shown<HUDTop>() != null && Shown<HUDBottom>() != null && Host.List().Contains("m_btnMenu");
        }

        // The panels come from the server, the HUDs slide in and their buttons reach their
        // screens; pull to refresh reloads, with the popular-search chips shown once.
        [Fact]
        public void HomeFillsItsPanelsAndItsButtonsReachTheirScreens()
        {
            ProxyFailing(null);
            BootToHomeAsGuest();
            Assert.True(Pump(() => UnityEngine.Object.FindObjectsOfType<FeaturesCell>().Length > 0 && UnityEngine.Object.FindObjectsOfType<TrendingNowCell>().Length > 0
                && UnityEngine.Object.FindObjectsOfType<SearchTermCell>().Length > 0 && UnityEngine.Object.FindObjectsOfType<WeatherCell>().Length > 0
                && UnityEngine.Object.FindObjectsOfType<CatagoryTileHomeCell>().Length > 0));
            FinishTutorial();

            Tap("m_btnWeather");
            Assert.NotNull(WaitFor<ViewWeather>());
            Tap("m_btnHome");
            Assert.NotNull(WaitFor<ViewHome>());
            Tap("m_btnTrending");
            Assert.NotNull(WaitFor<ViewArticleSelect>());
            Tap("m_btnHome");
            Assert.NotNull(WaitFor<ViewHome>());

            int trending = m_Calls.Count(c => c.Contains("/content/trending-carousel"));
            // Pull to refresh works once Home has played in.
            Assert.True(Pump(HomeSettled));
            Pump(() => false, 8000);
            trending = m_Calls.Count(c => c.Contains("/content/trending-carousel"));
            Host.Drag("WeatherCell", 0, -300);
            Assert.True(Pump(() => m_Calls.Count(c => c.Contains("/content/trending-carousel")) > trending));
            Pump(() => false, 3000);
            Assert.Equal(5, Active<SearchTermCell>());
        }

        // A failed feature-tile call still lets Home animate in with working HUD buttons.
        [Fact]
        public void FailedFeatureTilesStillBringTheHudsIn()
        {
            ProxyFailing("/content/get-home-feature-tiles");
            BootToHomeAsGuest();
            Assert.True(Pump(() => HudsIn() && !AppContent.Instance.GlobalLoader.IsShowing));
            FinishTutorial();
            Tap("m_btnWeather");
            Assert.NotNull(WaitFor<ViewWeather>());
        }

        // After the tutorial Home shows the server's message whose display window holds now, and runs on with no
        // story for its carousel.
        [Fact]
        public void HomeShowsTheMessageOfNowAndRunsWithNoCarouselStory()
        {
            long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            StartServerWithData(data =>
            {
                data["config"]["messages"] = JsonNode.Parse("[{\"id\":7,\"displayDate\":" + (now - 86400000L) + ",\"expirationDate\":" + (now + 86400000L)
                    + ",\"headerKey\":\"CP_MESSAGE_OF_NOW\",\"messageKey\":\"CP_MESSAGE_OF_NOW_BODY\",\"buttonKey\":\"CP_BTN_OK\",\"location\":\"home\"}]");
                foreach (JsonNode story in data["stories"].AsArray())
                {
                    story["displayInCarousel"] = false;
                }
            });
            BootToHomeAsGuestAndFinishTutorial();
            Assert.NotNull(WaitForError("CP_MESSAGE_OF_NOW"));
            Assert.Equal(0, Logged("DivideByZeroException"));
        }

        // A Home left while its refresh's trending call is still out gives that call up, so the app's
        // calls, which go one at a time, go on and the next Home loads.
        [Fact]
        public void HomeLeftWhileItsTrendingRefreshIsOutLetsTheNextHomeLoad()
        {
            ProxyFailing(null, "/content/trending-carousel");
            BootToHomeAsGuestAndFinishTutorial();
            Assert.True(Pump(HomeSettled));
            Pump(() => false, 8000);
            int trending = m_Calls.Count(c => c.Contains("/content/trending-carousel"));
            Host.Drag("WeatherCell", 0, -300);
            Assert.True(Pump(() => m_Calls.Count(c => c.Contains("/content/trending-carousel")) > trending));
            Tap("m_btnWeather");
            Assert.NotNull(WaitFor<ViewWeather>());
            Tap("m_btnHome");
            Assert.True(Pump(() => m_Calls.Count(c => c.Contains("/content/get-home-feature-tiles")) == 2, 20000));
        }

        // A long press enters edit mode, the ✕ asks and removes a tile, Done saves the order
        // and the categories are fetched again; the "+" tile opens category select.
        [Fact]
        public void LongPressEditsTheTilesAndDoneSavesThem()
        {
            ProxyFailing(null);
            BootToHomeAsGuestAndFinishTutorial();
            int tiles = UnityEngine.Object.FindObjectsOfType<CatagoryTileHomeCell>().Length;

            Assert.True(Host.Hold("CatagoryTileHomeCell", 1.5f));
            Assert.True(Pump(() => Host.List().Contains("m_btnClose") && Shown<GenericError>() == null, 3000));
            Tap("m_btnClose");
            Assert.NotNull(WaitFor<GenericError>());
            Tap("ActionButtonOne");
            Assert.True(Pump(() => UnityEngine.Object.FindObjectsOfType<CatagoryTileHomeCell>().Length == tiles - 1));
            int categoryCalls = m_Calls.Count(c => c.Contains("/content/tiles-and-categories"));
            Tap("m_btnTileEditComplete");

            Assert.True(Pump(() => Called("/app/save-tile-positions") != null && m_Calls.Count(c => c.Contains("/content/tiles-and-categories")) > categoryCalls));
            Assert.Equal(tiles - 1, Uri.UnescapeDataString(Called("/app/save-tile-positions").Split("ids=")[1].Split('&')[0]).Split(',').Length);

            Tap("m_btnAddCategory");
            Assert.NotNull(WaitFor<ViewCategorySelect>());
        }

        // The ✕ never takes Home below two tiles, and a failed save is fatal.
        [Fact]
        public void TilesNeverGoBelowTwoAndAFailedSaveIsFatal()
        {
            ProxyFailing("/app/save-tile-positions");
            BootToHomeAsGuestAndFinishTutorial();
            Host.Hold("CatagoryTileHomeCell", 1.5f);
            while (UnityEngine.Object.FindObjectsOfType<CatagoryTileHomeCell>().Length > 2)
            {
                Tap("m_btnClose");
                WaitFor<GenericError>();
                Tap("ActionButtonOne");
                Assert.True(Pump(() => Shown<GenericError>() == null));
            }
            Tap("m_btnClose");
            Assert.True(Pump(() => Called("/app/save-tile-positions") != null && Shown<GenericError>() != null));
            Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<CatagoryTileHomeCell>().Length);
            GenericError fatal = Shown<GenericError>();
            Tap("ActionButtonOne");
            Assert.True(Pump(() => fatal.IsDisposed && Shown<ViewPreloader>() != null));
        }

        // Side menu → Customize → pick → Done saves on the server and leads Home with the HUDs.
        [Fact]
        public void CustomizeMyFeedSavesTheChoiceAndLeadsHome()
        {
            ProxyFailing(null);
            BootToHomeAsGuestAndFinishTutorial();
            Tap("m_btnMenu");
            Tap("m_customizeFrontpageNavigationCell/m_btnCell");
            Assert.NotNull(WaitFor<ViewCategorySelect>());
            Assert.Null(Shown<HUDTop>());
            Tap("CategorySelectCell/m_btnCell");
            Tap("m_btnDone");

            Assert.NotNull(WaitFor<ViewHome>());
            Assert.True(Pump(() => HudsIn() && Called("/app/save-headline-categories") != null && Called("/app/save-user-settings") != null));
            string chosen = AppContent.Instance.RemoteUserDataVO.PreferredHeadlineCategory;
            Assert.False(string.IsNullOrEmpty(chosen));
            Assert.Contains("categoryIds=", Called("/app/save-headline-categories"));
        }

        // My Feed follows the category chosen (News by the tutorial, then Sports): Home's carousel and the My Feed
        // list hold its stories.
        [Fact]
        public void MyFeedFollowsTheChosenCategory()
        {
            BootToHomeAsGuestAndFinishTutorial();
            Assert.True(Pump(() => Labels("m_lblTileHeader").SequenceEqual(new[] { "City council approves new riverside park", "Leaders meet to discuss shared rail link" })));

            Tap("m_btnMenu");
            Tap("m_customizeFrontpageNavigationCell/m_btnCell");
            Assert.NotNull(WaitFor<ViewCategorySelect>());
            Tap("CategorySelectCell/m_btnCell");
            Tap("m_btnDone");
            Assert.NotNull(WaitFor<ViewHome>());
            Assert.True(Pump(() => Labels("m_lblTileHeader").SequenceEqual(new[] { "Late field goal seals season opener" })));
            Tap("m_btnTrending");
            Assert.NotNull(WaitFor<ViewArticleSelect>());
            Assert.True(Pump(() => Labels("m_lblArticleHeader").SequenceEqual(new[] { "Late field goal seals season opener" })));
        }

        // Side-menu entries reach their screens; an info page opens in the in-app
        // browser on the phone and the app carries on when it resumes.
        [Fact]
        public void SideMenuEntriesReachTheirTargets()
        {
            BootToHomeAsGuestAndFinishTutorial();
            Tap("m_btnMenu");
            Tap("m_settingsCell/m_btnCell");
            Assert.NotNull(WaitFor<ViewSettings>());
            Tap("m_btnMenu");
            Tap("m_TrendingNowNavigationCell/m_btnCell");
            Assert.NotNull(WaitFor<ViewArticleSelect>());
            Tap("m_btnMenu");
            Tap("m_HomeNavigationCell/m_btnCell");
            Assert.NotNull(WaitFor<ViewHome>());

            StandIn.Platform = RuntimePlatform.Android;
            Prime31.EtceteraAndroid.LastWebViewUrl = null;
            Tap("m_btnMenu");
            Tap("m_privacyPolicyNavigationCell/m_btnCell");
            Assert.True(Pump(() => Prime31.EtceteraAndroid.LastWebViewUrl != null));
            Assert.Equal(Uri.EscapeUriString(AppContent.Instance.AppData.Config.PrivacyPolicyURL.Replace("{uid}", AppContent.Instance.UserData.UID)), Prime31.EtceteraAndroid.LastWebViewUrl);
            StandIn.SendApplicationPause(true);
            StandIn.SendApplicationPause(false);
            Tap("m_btnWeather");
            Assert.NotNull(WaitFor<ViewWeather>());
        }

        // A member's profile (side menu, My account) shows their data; settings, token info,
        // customize and complete registration each reach their target.
        [Fact]
        public void MemberProfileShowsTheUserAndItsButtonsReachTheirTargets()
        {
            BootAndSignInAsNewMember(3);
            CollectDailyBonus();
            FinishTutorial();
            Tap("m_btnMenu");
            Tap("m_myAccountCell/m_btnCell");
            Assert.NotNull(WaitFor<ViewUserProfile>());
            Assert.Equal(AppContent.Instance.UserData.Email, Label("m_lblEmail"));
            Assert.Equal(AppContent.Instance.UserData.CreditTotal.ToString("N0", System.Globalization.CultureInfo.InvariantCulture), Label("m_lblTokenBalance"));
            Assert.Equal("Bronze", Label("m_lblDRAVAVANStatus"));
            Assert.Contains("m_btnCompleteRegistration", Host.List());
            Assert.DoesNotContain("m_btnRedeemTokens", Host.List());

            Tap("m_btnSettings");
            Assert.NotNull(WaitFor<ViewSettings>());
            Settle();
            Host.Back();
            Assert.NotNull(WaitFor<ViewUserProfile>());
            StandIn.Platform = RuntimePlatform.Android;
            Prime31.EtceteraAndroid.LastWebViewUrl = null;
            Tap("m_btnTokenInfo");
            Assert.True(Pump(() => Prime31.EtceteraAndroid.LastWebViewUrl != null));
            Assert.Equal(Uri.EscapeUriString(AppContent.Instance.AppData.Config.TokenInformationURL.Replace("{uid}", AppContent.Instance.UserData.UID)), Prime31.EtceteraAndroid.LastWebViewUrl);
            StandIn.SendApplicationPause(true);
            StandIn.SendApplicationPause(false);
            Tap("m_btnCustomizeFrontpage");
            Assert.NotNull(WaitFor<ViewCategorySelect>());
            Settle();
            Host.Back();
            Assert.NotNull(WaitFor<ViewUserProfile>());
            Tap("m_btnCompleteRegistration");
            Assert.NotNull(WaitFor<RegisterWebViewPrompt>());
        }

        // A guest gets the gate and no profile; a gold member's profile offers Redeem, which opens the redeem page.
        [Fact]
        public void GuestIsGatedFromTheProfileAndAGoldMemberRedeems()
        {
            BootToHomeAsGuestAndFinishTutorial();
            Tap("m_btnMenu");
            Tap("m_myAccountCell/m_btnCell");
            Assert.NotNull(WaitForError("CP_GUEST_GATE_BODY"));
            Tap("ActionButtonThree");
            Assert.True(Pump(() => Shown<GenericError>() == null));
            Pump(() => false, 2000);
            Assert.Null(Shown<ViewUserProfile>());

            StandIn.Reset();
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", System.IO.Path.Combine(TempDir, "Persistent2"));
            BootAndSignInAsNewMember(1);
            CollectDailyBonus();
            FinishTutorial();
            Tap("m_btnMenu");
            Tap("m_myAccountCell/m_btnCell");
            Assert.NotNull(WaitFor<ViewUserProfile>());
            Assert.DoesNotContain("m_btnCompleteRegistration", Host.List());
            StandIn.Platform = RuntimePlatform.Android;
            Prime31.EtceteraAndroid.LastWebViewUrl = null;
            Tap("m_btnRedeemTokens");
            Assert.True(Pump(() => Prime31.EtceteraAndroid.LastWebViewUrl != null));
            Assert.Equal(Uri.EscapeUriString(AppContent.Instance.AppData.Config.RedeemTokenURL.Replace("{uid}", AppContent.Instance.UserData.UID)), Prime31.EtceteraAndroid.LastWebViewUrl);
        }

        // The toggles are kept in the user data and read back on the next start, with the
        // audio muted exactly when sound is off.
        [Fact]
        public void SettingsTogglesAreKeptAndMuteFollowsSound()
        {
            BootToHomeAsGuestAndFinishTutorial();
            Tap("m_btnMenu");
            Tap("m_settingsCell/m_btnCell");
            WaitFor<ViewSettings>();
            Tap("sfxToggle");
            Tap("headlineAlertsOptInToggle");
            Assert.True(AppContent.Instance.AudioManager.IsMasterMuted);

            StandIn.Reset();
            Boot();
            Assert.NotNull(WaitFor<ViewHome>());
            Assert.False(AppContent.Instance.UserData.IsSFXOn);
            Assert.False(AppContent.Instance.UserData.HeadlineAlertsOptIn);
            Assert.True(AppContent.Instance.AudioManager.IsMasterMuted);
        }

        // Back walks the view history; on Home it asks to quit, No closes the question
        // and Yes quits.
        [Fact]
        public void BackWalksHistoryAndOnHomeAsksToQuit()
        {
            BootToHomeAsGuestAndFinishTutorial();
            Tap("m_btnWeather");
            WaitFor<ViewWeather>();
            Pump(() => false, 2000);
            Host.Back();
            Assert.NotNull(WaitFor<ViewHome>());
            Assert.Null(Shown<GenericError>());
            Assert.True(Pump(() => HudsIn() && !AppContent.Instance.GlobalLoader.IsShowing));

            Host.Back();
            Assert.NotNull(WaitFor<GenericError>());
            Tap("ActionButtonTwo");
            // Back on Home also reloads Home; while it loads, back is ignored.
            Assert.True(Pump(() => Shown<GenericError>() == null && !AppContent.Instance.GlobalLoader.IsShowing && !AppContent.Instance.GlobalBlocker.IsShowing));
            Assert.False(StandIn.QuitRequested);
            Host.Back();
            Assert.NotNull(WaitFor<GenericError>());
            Tap("ActionButtonOne");
            Assert.True(Pump(() => StandIn.QuitRequested));
        }

        // Back from the next article after a push-opened one, with no view to return to,
        // goes Home instead of failing on the empty history.
        [Fact]
        public void BackAfterNextArticleFromAPushGoesHome()
        {
            Push("broadcast", "1002,1");
            BootAsGuest();
            ViewArticle first = WaitFor<ViewArticle>();
            Assert.NotNull(first);
            Tap("m_btnNextContent");
            Assert.True(Pump(() => first.IsDisposed && Shown<ViewArticle>() != null && !AppContent.Instance.GlobalLoader.IsShowing));
            Pump(() => false, 2000);

            Host.Back();
            Assert.NotNull(WaitFor<ViewHome>());
            Assert.Null(Shown<ViewArticle>());
        }
    }
}
