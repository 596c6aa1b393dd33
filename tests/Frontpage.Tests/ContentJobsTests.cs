// Articles and search (jobs 13, 14, 16 and 17 of issue 9): the article list, reading an article,
// guided and popular search and the search modal, and the failures their code handles.
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using DRAVAVAN.Frontpage.Controllers.Tutorials;
using DRAVAVAN.Frontpage.Controllers.Modals;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.UI;
using DRAVAVAN.Frontpage.UI.Cells.ArticleSelect;
using Frontpage.Player;
using TMPro;
using UnityEngine;
using Xunit;

namespace Frontpage.Tests
{
    public class ContentJobsTests : AppTest
    {
        // Home as a new guest sees it: past the welcome, intro, category choice and how-to tutorial.
        private static void ReachHome()
        {
            Boot();
            WaitFor<LoginUserPrompt>();
            Tap("m_btnContinueAsGuest");
            WaitFor<ViewIntro>();
            Tap("m_btnSkip");
            if (WaitFor<ViewCategorySelect>(5000) != null)
            {
                Tap("m_btnDone");
            }
            Assert.NotNull(WaitFor<ViewHome>());
            WaitFor<TutorialContent>(10000);
            for (int i = 0; i < 40 && Shown<TutorialContent>() != null; i++)
            {
                if (!Pump(() => Host.List().Contains("TutorialBtn") || Shown<TutorialContent>() == null, 3000) || Shown<TutorialContent>() == null)
                {
                    continue;
                }
                float settled = Time.time + 2f;
                Pump(() => Time.time >= settled);
                Host.Tap("TutorialBtn");
            }
            Assert.Null(Shown<TutorialContent>());
        }

        // A tap on what the harness list does not name: a tile by its title, a cell's button by its cell.
        private static void TapOn(string name)
        {
            float settled = Time.time + 2f;
            Pump(() => Time.time >= settled);
            Assert.True(Host.Tap(name), "nothing to tap at " + name);
        }

        private static string Label(string name)
        {
            TextMeshProUGUI label = UnityEngine.Object.FindObjectsOfType<TextMeshProUGUI>().LastOrDefault(l => l.name == name);
            return label != null ? label.text : null;
        }

        private static int Active<T>() where T : Component
        {
            return UnityEngine.Object.FindObjectsOfType<T>().Count(c => c.gameObject.activeInHierarchy);
        }

        private static string WebViewUrl()
        {
            UniWebView view = UnityEngine.Object.FindObjectsOfType<UniWebView>().LastOrDefault();
            return view != null && view.url != null ? view.url : "";
        }

        // A stand-in server on the shipped data changed by edit, for the failures the shipped data never gives.
        private Backend.Server ServerWith(Action<JsonObject> edit)
        {
            JsonObject data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json"))).AsObject();
            edit(data);
            string file = Path.Combine(TempDir, "data.json");
            File.WriteAllText(file, data.ToJsonString());
            Backend.Server server = Backend.Server.Start(0, file);
            Environment.SetEnvironmentVariable("UNITY_HOST_MAP", server.HostMap);
            return server;
        }

        [Fact]
        public void MyFeedListsTrendingStoriesAndATapOpensOne()
        {
            ReachHome();
            Tap("m_btnTrending");
            Assert.NotNull(WaitFor<ViewArticleSelect>());
            Assert.True(Pump(() => Active<ArticlePreviewCell>() == 5));

            Tap("m_btn");
            Assert.NotNull(WaitFor<ViewArticle>());
            Assert.True(Pump(() => Label("m_lblHeadline") == "Cooking show finale draws record audience"));
        }

        [Fact]
        public void ArticleShowsGalleryKeepsTheTextSizeAndNextWrapsToTheFirst()
        {
            ReachHome();
            Tap("m_btnTrending");
            WaitFor<ViewArticleSelect>();
            Tap("m_btn");
            WaitFor<ViewArticle>();
            Assert.True(Pump(() => Label("m_lblHeadline") == "Cooking show finale draws record audience" && Active<TextMeshProUGUI>() > 0));

            Tap("m_btnTile");
            Assert.NotNull(WaitFor<ModalArticleGallery>());
            Tap("m_btnBack");
            Assert.True(Pump(() => Shown<ModalArticleGallery>() == null));

            Tap("m_btnResizeText");
            Assert.True(Host.Type("m_uiSlider", "0.8"));
            Tap("m_btnNextContent");
            Assert.True(Pump(() => Label("m_lblHeadline") == "Late field goal seals season opener"));
            string uid = AppContent.Instance.UserData.UID;
            Assert.Contains("\"PreferredReadingSize\":0.8", Server.UserOf(uid).UserSettings);

            StandIn.Reset();
            Boot();
            Assert.NotNull(WaitFor<ViewHome>());
            Assert.Equal(0.8f, AppContent.Instance.RemoteUserDataVO.PreferredReadingSize);
        }

        [Fact]
        public void AStoryOfACategoryTheUserHasOffOffersToAddIt()
        {
            ReachHome();
            TapOn("Sports");
            Assert.NotNull(WaitFor<ViewArticleSelect>());
            Tap("m_btn");
            WaitFor<ViewArticle>();
            Assert.True(Pump(() => Label("m_lblHeadline") == "Pitcher throws first no-hitter of the year"));
            Assert.Equal("Add Baseball to your Frontpage", Label("m_lblBtnAddCategory"));

            Tap("m_btnAddCategory");
            Assert.True(Pump(() => Label("m_lblBtnAddCategory") == null));
            Assert.True(Server.UserOf(AppContent.Instance.UserData.UID).TileActive[302]);
        }

        [Fact]
        public void AnEmptyListSaysSoAndOkGoesBack()
        {
            using (ServerWith(data => { foreach (JsonNode s in data["stories"].AsArray()) s["trending"] = false; }))
            {
                ReachHome();
                Tap("m_btnTrending");
                GenericError error = WaitFor<GenericError>();
                Assert.NotNull(error);
                Assert.Equal(AppContent.LocaleManagerInstance.GetCopy("CP_STORIES_NOT_AVAILABLE"), error.MessageLabel.text);
                Tap("ActionButtonOne");
                Assert.NotNull(WaitFor<ViewHome>());
            }
        }

        [Fact]
        public void APopularTermAndARelatedSearchOpenTheResultsAndClosingRefreshesTokens()
        {
            ReachHome();
            TapOn("SearchTermCell/m_btn");
            Assert.NotNull(WaitFor<SearchWebViewContent>());
            Assert.True(Pump(() => WebViewUrl().StartsWith("https://app.example/api/1.0/app/app-popular-search?q=")));
            Server.UserOf(AppContent.Instance.UserData.UID).Credits = 4321;
            Tap("CloseBtn");
            Assert.True(Pump(() => Shown<SearchWebViewContent>() == null && AppContent.Instance.UserData.CreditTotal == 4321));

            Tap("m_btnTrending");
            WaitFor<ViewArticleSelect>();
            Tap("m_btn");
            WaitFor<ViewArticle>();
            Tap("SearchBtn");
            Assert.NotNull(WaitFor<GenericError>());
            Tap("ActionButtonThree");
            Assert.NotNull(WaitFor<SearchWebViewContent>());
            Assert.True(Pump(() => WebViewUrl().StartsWith("https://app.example/api/1.0/app/app-story-search?uid=")));
        }

        [Fact]
        public void SearchModalTopicOpensTheResultsBetweenTheBarsAndCatchEndsThem()
        {
            ReachHome();
            Tap("m_btnSearch");
            Assert.NotNull(WaitFor<ModalSearch>());
            Tap("m_btnCell");
            Assert.NotNull(WaitFor<GenericError>());
            Tap("ActionButtonThree");
            Assert.True(Pump(() => WebViewUrl().StartsWith("https://app.example/api/1.0/app/app-search?q=")));
            Assert.Contains("TopCloseWebViewBtn", Host.List());

            Tap("m_btnGlobalCatch");
            Assert.True(Pump(() => !Host.List().Contains("TopCloseWebViewBtn")));
            Tap("m_btnClose");
            Assert.True(Pump(() => Shown<ModalSearch>() == null));
        }

        [Fact]
        public void SearchTopicsThatFailToLoadEndInTheFatalRestart()
        {
            using (ServerWith(data => data.Remove("guidedSearch")))
            {
                ReachHome();
                Tap("m_btnSearch");
                GenericError error = WaitFor<GenericError>();
                Assert.NotNull(error);
                Assert.Equal(AppContent.LocaleManagerInstance.GetCopy("CP_SEARCH_ERROR_BODY"), error.MessageLabel.text);
            }
        }
    }
}
