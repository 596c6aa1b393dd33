// Articles and search: the article list, reading an article,
// guided and popular search and the search modal, and the failures their code handles.
using System.Linq;
using System.Text.Json.Nodes;
using DRAVAVAN.Frontpage.Controllers.Modals;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.UI;
using DRAVAVAN.Frontpage.UI.Cells.ArticleSelect;
using DRAVAVAN.Frontpage.UI.Controls;
using Frontpage.Player;
using TMPro;
using UnityEngine;
using Xunit;

namespace Frontpage.Tests
{
    public class ContentJobsTests : AppTest
    {
        /// <summary>
        /// Gives the newest web view's url, or an empty string while none is open or its url is
        /// still null, so StartsWith checks inside Pump stay false until a page loads.
        /// </summary>
        private static string WebViewUrl()
        {
            UniWebView view = UnityEngine.Object.FindObjectsOfType<UniWebView>().LastOrDefault();
            return view != null && view.url != null ? view.url : "";
        }

        // The tutorial's category step saves News, so My Feed lists News's two trending stories.
        [Fact]
        public void MyFeedListsTrendingStoriesAndTheArticleShowsGalleryKeepsTheTextSizeAndNextWrapsToTheFirst()
        {
            BootToHomeAsGuestAndFinishTutorial();
            Tap("m_btnTrending");
            Assert.NotNull(WaitFor<ViewArticleSelect>());
            // Pump waits until both story cells are active before any tap.
            Assert.True(Pump(() => Active<ArticlePreviewCell>() == 2));
            Tap("m_btn");
            Assert.NotNull(WaitFor<ViewArticle>());
            Assert.True(Pump(() => Label("m_lblHeadline") == "Storm season forecast calls for a quieter year" && Active<TextMeshProUGUI>() > 0));

            Tap("m_btnTile");
            Assert.NotNull(WaitFor<ModalArticleGallery>());
            Tap("m_btnBack");
            Assert.True(Pump(() => Shown<ModalArticleGallery>() == null));

            // Typing 0.8 into the slider sets the reading size, and going to the next article must
            // keep it: the server's saved UserSettings hold 0.8 afterwards.
            Tap("m_btnResizeText");
            Type("m_uiSlider", "0.8");
            Tap("m_btnNextContent");
            Assert.True(Pump(() => Label("m_lblHeadline") == "City council approves new riverside park"));
            string uid = AppContent.Instance.UserData.UID;
            Assert.Contains("\"PreferredReadingSize\":0.8", Server.UserOf(uid).UserSettings);

            // StandIn.Reset and a fresh Boot act as a restart, so the size checked next can only
            // come from what the server kept.
            StandIn.Reset();
            Boot();
            Assert.NotNull(WaitFor<ViewHome>());
            Assert.Equal(0.8f, AppContent.Instance.RemoteUserDataVO.PreferredReadingSize);
        }

        // A pull down on the list at its top fetches the stories again and the spinner goes.
        [Fact]
        public void PullToRefreshReloadsTheList()
        {
            BootToHomeAsGuestAndFinishTutorial();
            Tap("m_btnTrending");
            Assert.NotNull(WaitFor<ViewArticleSelect>());
            // Served counts the server's request lines, so the first load must be exactly one
            // request before the drag, and a second one proves the refetch.
            Assert.True(Pump(() => Active<ArticlePreviewCell>() == 2 && Served("/content/trending-now") == 1));
            // The panel takes input only after it has settled.
            Settle();
            // A drag of 300 downward from a cell, with the list at its top.
            Assert.True(Host.Drag("ArticlePreviewCellSmall/m_btn", 0, -300));
            Assert.True(Pump(() => Served("/content/trending-now") == 2));
            // The refresh is over once no PullToRefreshBehaviour reports itself active.
            Assert.True(Pump(() => !UnityEngine.Object.FindObjectsOfType<PullToRefreshBehaviour>().Any(p => p.IsActive())));
        }

        [Fact]
        public void AStoryOfACategoryTheUserHasOffOffersToAddIt()
        {
            BootToHomeAsGuestAndFinishTutorial();
            // Tap matches a label's text, so this hits the tile titled Sports.
            Tap("Sports");
            Assert.NotNull(WaitFor<ViewArticleSelect>());
            Tap("m_btn");
            WaitFor<ViewArticle>();
            Assert.True(Pump(() => Label("m_lblHeadline") == "Pitcher throws first no-hitter of the year"));
            Assert.Equal("Add Baseball to your Frontpage", Label("m_lblBtnAddCategory"));

            Tap("m_btnAddCategory");
            Assert.True(Pump(() => Label("m_lblBtnAddCategory") == null));
            // The add is saved on the server, not only shown: the user's TileActive entry for 302
            // is now on.
            Assert.True(Server.UserOf(AppContent.Instance.UserData.UID).TileActive[302]);
        }

        [Fact]
        public void APopularTermOpensTheSearchWithItsTermAndClosingRefreshesTokens()
        {
            BootToHomeAsGuestAndFinishTutorial();
            // PARENT/NAME picks the button inside the popular-term cell.
            Tap("SearchTermCell/m_btn");
            Assert.NotNull(WaitFor<SearchWebViewContent>());
            Assert.True(Pump(() => WebViewUrl().StartsWith("https://app.example/api/1.0/app/app-search?q=football")));
            // The credits change only on the server, so the app can show 4321 only if closing the
            // search fetches them again.
            Server.UserOf(AppContent.Instance.UserData.UID).Credits = 4321;
            Tap("CloseBtn");
            Assert.True(Pump(() => Shown<SearchWebViewContent>() == null && AppContent.Instance.UserData.CreditTotal == 4321));
        }

        // The related search opens its page in the search screen, whose own bar then searches, and again.
        [Fact]
        public void ARelatedSearchOpensTheResultsAndTheBarSearchesTwiceInARow()
        {
            BootToHomeAsGuestAndFinishTutorial();
            Tap("m_btnTrending");
            WaitFor<ViewArticleSelect>();
            Tap("m_btn");
            WaitFor<ViewArticle>();
            Tap("SearchBtn");
            // The article's search button first brings up a dialog, and its third action opens the
            // related search.
            Assert.NotNull(WaitFor<GenericError>());
            Tap("ActionButtonThree");
            Assert.NotNull(WaitFor<SearchWebViewContent>());
            Assert.True(Pump(() => WebViewUrl().StartsWith("https://app.example/api/1.0/app/app-story-search?uid=")));

            // The & after the term makes the check fail if q holds more than the term. The second
            // pass shows the bar still searches after a first search.
            foreach (string term in new[] { "kittens", "puppies" })
            {
                Type("SearchInputField", term);
                Tap("SearchBtn");
                Assert.True(Pump(() => WebViewUrl().StartsWith("https://app.example/api/1.0/app/app-search?q=" + term + "&")), term);
            }
        }

        [Fact]
        public void SearchModalTopicOpensTheResultsBetweenTheBarsAndCatchEndsThem()
        {
            BootToHomeAsGuestAndFinishTutorial();
            Tap("m_btnSearch");
            Assert.NotNull(WaitFor<ModalSearch>());
            Tap("m_btnCell");
            Assert.NotNull(WaitFor<GenericError>());
            Tap("ActionButtonThree");
            // The topic opens the results behind the same dialog's third action; while they are
            // shown, a close button for the web view is listed.
            Assert.True(Pump(() => WebViewUrl().StartsWith("https://app.example/api/1.0/app/app-search?q=")));
            Assert.Contains("TopCloseWebViewBtn", Host.List());

            // The global catch ends the results and removes that close button, and then the modal
            // itself can be closed.
            Tap("m_btnGlobalCatch");
            Assert.True(Pump(() => !Host.List().Contains("TopCloseWebViewBtn")));
            Tap("m_btnClose");
            Assert.True(Pump(() => Shown<ModalSearch>() == null));
        }

        // Data the shipped server never gives: no trending story, and no guided-search topics.
        [Fact]
        public void AnEmptyListSaysSoAndSearchTopicsThatFailToLoadEndInTheFatalRestart()
        {
            // The edited server replaces Server before boot, so every request the app makes goes
            // to it.
            StartServerWithData(data =>
            {
                foreach (JsonNode s in data["stories"].AsArray()) s["trending"] = false;
                data.Remove("guidedSearch");
            });
            BootToHomeAsGuestAndFinishTutorial();
            Tap("m_btnTrending");
            GenericError error = WaitFor<GenericError>();
            Assert.NotNull(error);
            Assert.Equal("CP_STORIES_NOT_AVAILABLE", error.MessageLabel.text);
            // The first action dismisses the dialog and leaves Home in place.
            Tap("ActionButtonOne");
            Assert.NotNull(WaitFor<ViewHome>());
            Assert.True(Pump(() => Shown<GenericError>() == null));

            Tap("m_btnSearch");
            error = WaitFor<GenericError>();
            Assert.NotNull(error);
            // This is compared with GetCopy's result rather than the key, so it holds whether or
            // not the locale has this text.
            Assert.Equal(AppContent.LocaleManagerInstance.GetCopy("CP_SEARCH_ERROR_BODY"), error.MessageLabel.text);
        }

        // In edit mode a tile dragged onto another takes its place, the tiles between move up a
        // place each, and Done saves the new order, which the server gives back on the next start.
        [Fact]
        public void DraggingATileReordersAndDoneSavesTheOrder()
        {
            BootToHomeAsGuestAndFinishTutorial();
            // A hold of 1.5 seconds on a tile enters edit mode, and the close button listed
            // afterwards confirms it.
            Assert.True(Host.Hold("Sports", 1.5f));
            Settle();
            Assert.Contains("m_btnClose", Host.List());
            // The stand-in lays nothing out, so each tile is given a place of its own.
            var tiles = UnityEngine.Object.FindObjectsOfType<DRAVAVAN.Frontpage.UI.Cells.Home.CatagoryTileHomeCell>()
                .OrderBy(t => t.transform.GetSiblingIndex()).ToArray();
            // Tiles sit 100 apart in sibling order, so a tile's x tells its place.
            for (int i = 0; i < tiles.Length; i++)
            {
                tiles[i].transform.position = new Vector3(100 * i, 0, 0);
            }
            Assert.True(Host.DragTo("Sports", "News"));
            Settle();
            // The asserts expect ids 1, 2, 3 at x 0, 100, 200 to become 3, 1, 2. The tile first in
            // sibling order thus moves from 0 to 100.
            Assert.Equal(100f, tiles[0].transform.position.x);
            Tap("m_btnTileEditComplete");
            // Done must send exactly one save request.
            Assert.True(Pump(() => Served("/app/save-tile-positions?") == 1));
            Backend.User user = Server.UserOf(AppContent.Instance.UserData.UID);
            // The server's positions, sorted by value, give the tile ids in their new order.
            Assert.Equal(new[] { 3, 1, 2 }, user.TilePosition.OrderBy(t => t.Value).Select(t => t.Key).Take(3));

            StandIn.Reset();
            Boot();
            Assert.NotNull(WaitFor<ViewHome>());
            // Tiles come up over frames, so more than two must be active before the first one is
            // read.
            Assert.True(Pump(() => Active<DRAVAVAN.Frontpage.UI.Cells.Home.CatagoryTileHomeCell>() > 2));
            Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<DRAVAVAN.Frontpage.UI.Cells.Home.CatagoryTileHomeCell>()
                .OrderBy(t => t.transform.GetSiblingIndex()).First().TileId);
        }
    }
}
