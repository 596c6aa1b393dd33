// Promo keys and deep links, breaking-news pushes, ads, Outbrain,
// analytics and EPS, local persistence and caching, pause/resume/restart, connection loss and
// server errors. Device inputs (launch URLs, push payloads, device answers) are set only through
// the stand-ins' own calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json.Nodes;
using Altetia.UI;
using DRAVAVAN.Frontpage.Core;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Manager;
using DRAVAVAN.Frontpage.UI;
using Frontpage.Player;
using LeanplumSDK;
using UnityEngine;
using Xunit;

namespace Frontpage.Tests
{
    public class PlatformJobsTests : AppTest
    {
        public override void Dispose()
        {
            LaunchURLUtil.ClearFakedLaunchURL();
            Var.SetServerValue("EnableHeroBannerAds", null);
            Var.SetServerValue("ArticlePreviewAds", null);
            Var.SetServerValue("EnableArticleInLineAds", null);
            base.Dispose();
        }

        private static JsonObject Config(JsonObject data, string section)
        {
            return data["config"]["appConfigs"][section].AsObject();
        }

        /// <summary>The active screen whose type has the name (a view, modal or error).</summary>
        private static AbstractUI ShownNamed(string typeName)
        {
            return UnityEngine.Object.FindObjectsOfType<AbstractUI>().LastOrDefault(ui => ui.GetType().Name == typeName && ui.gameObject.activeInHierarchy && !ui.IsDisposed);
        }

        private static void PauseAndResume(int framesAway)
        {
            StandIn.SendApplicationFocus(false);
            StandIn.RunFrames(framesAway);
            StandIn.SendApplicationFocus(true);
        }

        // A launch URL's promo key is checked after sign-in and its token reward shows its
        // dialog and credits the user.
        [Fact]
        public void LaunchLinkPromoShowsItsRewardAndCreditsTheTokens()
        {
            LaunchURLUtil.OverrideWithFakedLaunchURL("frontpage://open?promo-key=WELCOME250");
            BootToHomeAsGuest();

            Assert.NotNull(WaitFor<GenericError>());
            long before = AppContent.Instance.UserData.CreditTotal;
            Tap("ActionButtonOne");
            Assert.True(Pump(() => AppContent.Instance.UserData.CreditTotal == before + 250));
            Assert.NotNull(Shown<ViewHome>());
        }

        // A transaction of a type the app shows nothing for is passed over, and the promo's token reward after it
        // still shows and credits.
        [Fact]
        public void PromoTransactionOfAnotherTypeIsPassedOverForTheTokenRewardAfterIt()
        {
            StartServerWithData(data => data["promos"].AsArray().Add(JsonNode.Parse(
                "{\"key\":\"MIXED\",\"requiredUserType\":0,\"launchActivities\":[{\"type\":\"deeplink\",\"params\":{\"location\":\"home\"}}],\"transactions\":["
                + "{\"id\":\"t-mixed-a\",\"transactionType\":\"dravavan_other\",\"tokens\":0,\"header\":\"x\",\"body\":\"x\",\"button\":\"x\"},"
                + "{\"id\":\"t-mixed-b\",\"transactionType\":\"dravavan_tokens\",\"tokens\":250,\"header\":\"Mixed bonus!\",\"body\":\"b\",\"button\":\"Collect\"}]}")));
            LaunchURLUtil.OverrideWithFakedLaunchURL("frontpage://open?promo-key=MIXED");
            BootToHomeAsGuest();

            Assert.NotNull(WaitFor<GenericError>());
            long before = AppContent.Instance.UserData.CreditTotal;
            Tap("ActionButtonOne");
            Assert.True(Pump(() => AppContent.Instance.UserData.CreditTotal == before + 250));
        }

        // Each deep link location opens its screen; a promo key arriving while the app is
        // away restarts it and the promo is checked on the way back in.
        [Fact]
        public void EachDeepLinkOpensItsScreen()
        {
            string[][] screens =
            {
                new[] { "search_auto", "ModalSearch" }, new[] { "search_via_home", "ViewHome" },
                new[] { "horoscope", "ViewHoroscopes" }, new[] { "lottery", "ViewLotteryResults" },
                new[] { "articles", "ViewArticleSelect" }, new[] { "videos", "ViewVideoCategorySelect" },
                new[] { "weather", "ViewWeather" }, new[] { "settings", "ViewSettings" }
            };
            StartServerWithData(data =>
            {
                foreach (string[] screen in screens)
                {
                    data["promos"].AsArray().Add(JsonNode.Parse("{\"key\":\"GO-" + screen[0] + "\",\"requiredUserType\":0,\"transactions\":[],"
                        + "\"launchActivities\":[{\"type\":\"deeplink\",\"params\":{\"location\":\"" + screen[0] + "\"}}]}"));
                }
            });
            BootToHomeAsGuest();

            foreach (string[] screen in screens)
            {
                ViewHome home = Shown<ViewHome>();
                LaunchURLUtil.OverrideWithFakedLaunchURL("frontpage://open?promo-key=GO-" + screen[0]);
                PauseAndResume(30);
                Assert.True(AppContent.Instance.IsRestarting);
                Assert.True(Pump(() => home == null || home.IsDisposed, 20000), screen[0]);
                Assert.True(Pump(() => ShownNamed(screen[1]) != null && Shown<ViewPreloader>() == null, 20000), screen[0]);
            }
        }

        // A promo for members shows a guest the registration gate; an unknown key is dropped.
        [Fact]
        public void PromoForMembersShowsTheGateAndAnUnknownKeyIsDropped()
        {
            LaunchURLUtil.OverrideWithFakedLaunchURL("frontpage://open?promo-key=MEMBERS1000");
            BootToHomeAsGuest();

            Assert.NotNull(WaitFor<GenericError>());
            Assert.Contains("ActionButtonThree", Host.List());
            Tap("ActionButtonThree");
            Assert.True(Pump(() => Shown<GenericError>() == null));
            Assert.Equal(0, AppContent.Instance.UserData.CreditTotal);

            LaunchURLUtil.OverrideWithFakedLaunchURL("frontpage://open?promo-key=NO-SUCH-PROMO");
            PauseAndResume(30);
            Assert.True(Pump(() => Served("/app/check-promo?") == 2 && Shown<ViewHome>() != null && Shown<ViewPreloader>() == null, 20000));
            Pump(() => false, 1000);
            Assert.Null(Shown<GenericError>());
        }

        // A breaking-news push opens its story on start.
        [Fact]
        public void BroadcastPushOpensItsStory()
        {
            Push("broadcast", "1003,1");
            BootAsGuest();

            ViewArticle article = WaitFor<ViewArticle>();
            Assert.NotNull(article);
            Assert.True(Pump(() => Served("/content/story?") == 1 && Served("&id=1003&") == 1));
        }

        // A story that can't be found falls back to Home; a payload without a category is refused, where a whole
        // one arriving while the app is away opens its story.
        [Fact]
        public void BroadcastForAMissingStoryFallsBackToHome()
        {
            Push("broadcast", "9999,1");
            BootToHomeAsGuest();
            Assert.True(Pump(() => Served("/content/story?") == 1 && Shown<ViewHome>() != null));
            Assert.Null(Shown<ViewArticle>());

            Push("broadcast", "1003");
            PauseAndResume(30);
            Pump(() => false, 1000);
            Assert.False(AppContent.Instance.IsRestarting);
            Assert.Null(Shown<ViewArticle>());

            // A whole payload opens its story the same way, so the one above was read and refused.
            Push("broadcast", "1004,1");
            PauseAndResume(30);
            Assert.NotNull(WaitFor<ViewArticle>());
        }

        // Opening an article plays an ad first (the config's chance set to always); the
        // Fyber stand-in has none, no ad counts as watched, and the article goes on.
        [Fact]
        public void ArticleGoesOnWhenTheAdNetworkHasNoAd()
        {
            StartServerWithData(data => Config(data, "Config")["AdPerArticleTap_v2"] = 1);
            Push("broadcast", "2001,2");
            BootAsGuest();

            ViewArticle first = WaitFor<ViewArticle>();
            Assert.NotNull(first);
            Tap("m_btnNextContent");
            Assert.True(Pump(() => Served("/content/story?") == 2 && Shown<ViewArticle>() != first && Logged("VIDEOAD_CATCHALL") > 0));
            Assert.True(Pump(() => Host.List().Contains("m_btnNextContent")));
            Assert.Equal(0, Logged("FYBER_VIDEO_DISPLAYED"));
        }

        // With Outbrain on, the fetches reach the phone's Outbrain bridge, which has nothing to show, and Home and
        // the list go on: the list reveals its cells in one size, with that size's tab, when the fetches end.
        [Fact]
        public void OutbrainFetchesReachTheDeviceAndTheScreensGoOn()
        {
            StartServerWithData(data => Config(data, "Api")["IsOutbrainEnabled"] = true);
            Var.SetServerValue("EnableHeroBannerAds", true);
            Var.SetServerValue("ArticlePreviewAds", 1);
            Host.Phone();
            BootToHomeAsGuest();
            Assert.True(Pump(() => Logged("[OutbrainManager] fetchRecommendations") > 0));

            Tap("m_btnTrending");
            Assert.NotNull(WaitFor<ViewArticleSelect>());
            Assert.True(Pump(() => Logged("[OutbrainManager] fetchMultipleRecommendations") > 0 && IsActive("m_CardsActiveBG") != IsActive("m_MagazineActiveBG")));
        }

        // With Outbrain on, an article without its in-line ad panel (in-line ads off) scrolls, and one with the
        // panel reports the panel shown once it is scrolled to.
        [Fact]
        public void OutbrainArticleScrollsWithoutItsPanelAndReportsThePanelShown()
        {
            StartServerWithData(data => Config(data, "Api")["IsOutbrainEnabled"] = true);
            Host.Phone();
            int shown = 0;
            StandIn.SetAndroidValue("com.custompch.OutbrainManager", "trackAdShown", new Func<object[], object>(args => ++shown));
            Push("broadcast", "2002,2");
            BootAsGuest();
            ViewArticle first = WaitFor<ViewArticle>();
            Assert.True(Pump(() => Host.List().Contains("m_btnNextContent")));
            Host.Drag("m_uiMainScrollRect", 0, 600);
            Assert.Equal(0, Logged("NullReferenceException"));

            Var.SetServerValue("EnableArticleInLineAds", true);
            Push("broadcast", "3002,3");
            PauseAndResume(30);
            Assert.True(Pump(() => Shown<ViewArticle>() != first && Host.List().Contains("m_btnNextContent")));
            Host.Drag("m_uiMainScrollRect", 0, 600);
            Assert.True(Pump(() => shown == 1));
        }

        // Events reach Leanplum; after the profile load the mid-tier token and the
        // encrypted passthrough reach the server, which decrypts it, with the ad id left out under
        // limited ad tracking; a failed call is logged there.
        [Fact]
        public void ProfileLoadSendsTheEncryptedAdIdUnlessTrackingIsLimitedAndFailuresAreLogged()
        {
            const string activity = "com.custompch.DRAVAVANFrontpageMainActivity";
            StandIn.Platform = RuntimePlatform.Android;
            StandIn.SetAndroidValue(activity, "GetGoogleAID", "aid-1234");
            StandIn.SetAndroidValue(activity, "GetIsLimitedAdTrackingEnabled", true);
            BootToHomeAsGuest();
            Assert.True(Pump(() => Server.Passthroughs.Count > 0));
            Assert.DoesNotContain("android_aid", Server.Passthroughs[0]);
            Assert.DoesNotContain("aid-1234", Server.Passthroughs[0]);

            StandIn.Reset();
            StandIn.Platform = RuntimePlatform.Android;
            StandIn.SetAndroidValue(activity, "GetGoogleAID", "aid-1234");
            int sent = Server.Passthroughs.Count;
            Boot();
            Assert.NotNull(WaitFor<ViewHome>());
            Assert.True(Pump(() => Server.Passthroughs.Count > sent));
            string passthrough = JsonNode.Parse(Server.Passthroughs[sent]).ToJsonString();
            Assert.Contains("aid-1234", passthrough);
            Assert.Contains(AppContent.Instance.UserData.GMT, passthrough);
            Assert.True(Logged("[Leanplum] Track:") > 0);

            LaunchURLUtil.OverrideWithFakedLaunchURL("frontpage://open?promo-key=NO-SUCH-PROMO-2");
            PauseAndResume(30);
            Assert.True(Pump(() => Server.DebugLog.Any(url => url.Contains("check-promo")), 20000));
        }

        // User data, cached replies and the image-cache manifest are written encrypted and
        // read back on the next start; cached replies and images are reused there.
        [Fact]
        public void NextStartReadsBackTheEncryptedStoreAndReusesCachedRepliesAndImages()
        {
            BootToHomeAsGuest();
            Assert.True(Pump(() => Served("/img/") > 0));
            string uid = AppContent.Instance.UserData.UID;
            AppContent.Instance.RestartApplication();
            Assert.True(Pump(() => Shown<ViewPreloader>() != null));

            string dir = Application.persistentDataPath;
            string[][] stored = { new[] { "PROD_LocalUserDataZ09", uid }, new[] { "PROD_CachedDataZ09", "errorCode" }, new[] { "klcmvo.dat", ".cdata" } };
            foreach (string[] file in stored)
            {
                string text = Encoding.UTF8.GetString(File.ReadAllBytes(Path.Combine(dir, file[0])));
                Assert.DoesNotContain(file[1], text);
            }
            int imageFiles = Directory.GetFiles(dir, "*.cdata").Length;
            int featureCalls = Served("get-home-feature-tiles");
            int imageCalls = Served("/img/");

            Assert.NotNull(WaitFor<ViewHome>());
            Pump(() => false, 2000);
            Assert.Equal(uid, AppContent.Instance.UserData.UID);
            Assert.Equal(featureCalls, Served("get-home-feature-tiles"));
            Assert.Equal(imageCalls, Served("/img/"));
            Assert.Equal(imageFiles, Directory.GetFiles(dir, "*.cdata").Length);
        }

        // A short absence keeps the app as it is and clears the notifications; back after
        // the idle threshold or on a new day, the app restarts and rebuilds to Home; a link carrying
        // another user restarts it.
        [Fact]
        public void ShortAbsenceKeepsTheAppALongOneANewDayAndAnotherUsersLinkRestartIt()
        {
            StartServerWithData(data => Config(data, "Config")["RestartTimeoutThreshold"] = 60);
            StandIn.Platform = RuntimePlatform.Android;
            int cleared = 0;
            StandIn.SetAndroidValue("com.custompch.DRAVAVANFrontpageMainActivity", "clearNotifications", new Func<object[], object>(args => { cleared++; return null; }));
            BootToHomeAsGuest();
            ViewHome home = Shown<ViewHome>();
            int clearedBefore = cleared;

            PauseAndResume(30 * 30);
            Pump(() => false, 500);
            Assert.False(AppContent.Instance.IsRestarting);
            Assert.Same(home, Shown<ViewHome>());
            Assert.Equal(clearedBefore + 1, cleared);

            PauseAndResume(61 * 30);
            Assert.True(Pump(() => Shown<ViewPreloader>() != null));
            ViewHome rebuilt = WaitFor<ViewHome>();
            Assert.NotNull(rebuilt);
            Assert.NotSame(home, rebuilt);
            Assert.True(home.IsDisposed);
            Assert.False(AppContent.Instance.IsRestarting);

            // The clock can't be moved, so the start is moved back a day: a resume on a later calendar day restarts.
            typeof(FrontpageApplication).GetField("m_DateLastOpened", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(UnityEngine.Object.FindObjectsOfType<FrontpageApplication>().Single(), DateTime.Now.Date.AddDays(-1));
            PauseAndResume(30);
            Assert.True(AppContent.Instance.IsRestarting);
            Assert.True(Pump(() => Shown<ViewPreloader>() != null));
            Assert.NotSame(rebuilt, WaitFor<ViewHome>());

            LaunchURLUtil.OverrideWithFakedLaunchURL("frontpage://open?gmt=OTHER-GMT&email=other%40example.com");
            PauseAndResume(30);
            Assert.True(AppContent.Instance.IsRestarting);
            Assert.True(Pump(() => Shown<ViewPreloader>() != null));
            Assert.True(Pump(() => AppContent.Instance.UserData != null && AppContent.Instance.UserData.GMT == "OTHER-GMT"));
        }

        // A lost connection shows the overlay after 0.5 s and its return hides it; a shorter blip shows nothing
        // and leaves the next loss to show it.
        [Fact]
        public void LostConnectionShowsTheOverlayUntilItReturns()
        {
            BootToHomeAsGuest();

            StandIn.InternetReachability = NetworkReachability.NotReachable;
            StandIn.RunFrames(3);
            StandIn.InternetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
            StandIn.RunFrames(60);
            Assert.Null(Shown<GenericError>());

            StandIn.InternetReachability = NetworkReachability.NotReachable;
            StandIn.RunFrames(10);
            Assert.False(AppContent.Instance.IsNoConnectionShown);
            Assert.True(Pump(() => Shown<GenericError>() != null));
            Assert.True(AppContent.Instance.IsNoConnectionShown);

            StandIn.InternetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
            Assert.True(Pump(() => Shown<GenericError>() == null));
            Assert.False(AppContent.Instance.IsNoConnectionShown);
            Assert.NotNull(Shown<ViewHome>());
        }

        // A loss during the preloader shows the overlay too (before tracking exists).
        [Fact]
        public void ConnectionLostDuringThePreloaderShowsTheOverlay()
        {
            Boot();
            StandIn.RunFrames(2);
            Assert.Null(AppContent.Instance.TrackingManager);
            StandIn.InternetReachability = NetworkReachability.NotReachable;

            Assert.True(Pump(() => Shown<GenericError>() != null));
            Assert.True(AppContent.Instance.IsNoConnectionShown);
        }

        // Maintenance mode, and error 102 alike, show the dialog whose one button quits.
        [Fact]
        public void MaintenanceAndServerDownShowTheQuitOnlyDialog()
        {
            foreach (string flag in new[] { "isMaintenanceMode", "errorCode" })
            {
                StandIn.Reset();
                StartServerWithData(data => data["config"][flag] = flag == "errorCode" ? (JsonNode)102 : true);
                Boot();
                Assert.NotNull(WaitFor<GenericError>());
                Assert.DoesNotContain("ActionButtonTwo", Host.List());
                Tap("ActionButtonOne");
                Assert.True(Pump(() => StandIn.QuitRequested), flag);
            }
        }

        // A promo for members shows a guest the gate; registering from it (the register page's
        // completion) retries the promo after the restart, and its reward is credited to the member.
        [Fact]
        public void GatedPromoIsRetriedAfterRegisteringFromTheGate()
        {
            // A key of its own: the app keeps the keys it has checked for as long as it runs.
            StartServerWithData(data => data["promos"].AsArray().Add(JsonNode.Parse(data["promos"].AsArray()
                .First(p => (string)p["key"] == "MEMBERS1000").ToJsonString().Replace("MEMBERS1000", "MEMBERS-RETRY"))));
            string uid = (string)CreateAccount("Cal", "cal@example.com", "secret3")["uid"];
            LaunchURLUtil.OverrideWithFakedLaunchURL("frontpage://open?promo-key=MEMBERS-RETRY");
            BootToHomeAsGuest();
            Assert.NotNull(WaitForError("CP_GATE_PROMO_HDR"));
            Tap("ActionButtonTwo");
            Assert.NotNull(WaitFor<RegisterWebViewPrompt>());
            PageSends("regComplete?uid=" + uid);
            Assert.NotNull(WaitForError("CP_REFRESH_USER_RESTART_HEADER"));
            Tap("ActionButtonOne");

            Assert.True(Pump(() => Served("/app/check-promo?") >= 2 && Shown<GenericError>() != null, 20000));
            long before = AppContent.Instance.UserData.CreditTotal;
            Tap("ActionButtonOne");
            Assert.True(Pump(() => AppContent.Instance.UserData.CreditTotal == before + 1000));
        }
    }
}
