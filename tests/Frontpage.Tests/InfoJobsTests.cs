// Weather, horoscopes, lottery results and videos, from Home by taps, and the failures
// their controllers handle.
using System.Linq;
using Altetia.NetworkREST;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.UI;
using DRAVAVAN.Frontpage.UI.Cells;
using DRAVAVAN.Frontpage.UI.Cells.LotteryResults;
using DRAVAVAN.Frontpage.UI.Cells.Weather;
using DRAVAVAN.Frontpage.Util;
using UnityEngine;
using Xunit;

namespace Frontpage.Tests
{
    /// <summary>
    /// Each test boots as a guest who has finished the tutorial, reaches its screen from Home by a
    /// tap, and waits with Pump or WaitFor until labels, cell counts or saved user data reach the
    /// expected values.
    /// </summary>
    public class InfoJobsTests : AppTest
    {
        // A bad-coordinates reply turns GPS off for the process (a static); each test starts with it on.
        public InfoJobsTests()
        {
            // xUnit builds a new instance of the class for every test, so this reset runs before
            // each one.
            LocationServiceManager.invalidGPSCoords = false;
        }

        /// <summary>
        /// The default zip gives New York with three daily rows and at least one hourly row; the
        /// new zip and the chosen day count both end up in UserData.
        /// </summary>
        [Fact]
        public void WeatherShowsTheZipsForecastAndKeepsANewZipAndDayCount()
        {
            BootToHomeAsGuestAndFinishTutorial();
            Tap("m_btnWeather");
            Assert.NotNull(WaitFor<ViewWeather>());
            Assert.True(Pump(() => Label("m_lblLocation") == "New York, NY"));
            Assert.Equal(3, Active<DailyForecastWeatherCell>());
            Assert.True(Active<HourlyForecastWeatherCell>() > 0);

            Tap("m_btnEdit");
            WaitFor<ModalInput>();
            Settle();
            // No confirm tap follows: typing a valid five-digit zip is enough for the screen to
            // reload with Beverly Hills, and the zip is saved as the default.
            Type("m_inputField", "90210");
            Assert.True(Pump(() => Label("m_lblLocation") == "Beverly Hills, CA"));
            Assert.Equal("90210", AppContent.Instance.UserData.DefaultWeatherZipCode);

            Tap("m_btnDropdown");
            WaitFor<ModalListSelect>();
            Tap("m_btnCell");
            // Choosing the first list cell brings five daily rows, while the stored preference
            // then reads 2.
            Assert.True(Pump(() => Active<DailyForecastWeatherCell>() == 5));
            Assert.Equal(2, AppContent.Instance.UserData.PreferredDailyForecastAmount);
        }

        [Fact]
        public void WeatherRefusesANonUsZipRevertsAnUnknownOneAndLeavesForHomeWhenTheServerIsGone()
        {
            BootToHomeAsGuestAndFinishTutorial();
            Tap("WeatherCell/m_btn");
            WaitFor<ViewWeather>();
            Assert.True(Pump(() => Label("m_lblLocation") == "New York, NY"));

            Tap("m_btnEdit");
            WaitFor<ModalInput>();
            Settle();
            // A four-digit entry is refused in place: the modal stays open and its error label
            // shows the invalid-zip copy.
            Type("m_inputField", "1234");
            Assert.Equal(AppContent.LocaleManagerInstance.GetCopy("CP_ENTER_ZIPCODE_INVALID"), Label("m_lblError"));
            Assert.NotNull(Shown<ModalInput>());

            // 12345 passes the format check but the server can't place it, so after the error both
            // the saved zip (10001) and the shown location (New York) stay as they were.
            Type("m_inputField", "12345");
            Tap("m_btnConfirm");
            GenericError error = WaitFor<GenericError>();
            Assert.Equal(AppContent.LocaleManagerInstance.GetCopy("CP_WEATHER_COULD_NOT_DETERMINE_LOC"), error.MessageLabel.text);
            Assert.Equal("10001", AppContent.Instance.UserData.DefaultWeatherZipCode);
            Tap("ActionButtonOne");
            Assert.True(Pump(() => Shown<GenericError>() == null));
            Assert.Equal("New York, NY", Label("m_lblLocation"));

            // With the server stopped the weather reload fails; the long wait gives the failing
            // request time to end before the not-available error appears.
            Server.Stop();
            Tap("m_btnEdit");
            WaitFor<ModalInput>();
            Settle();
            Type("m_inputField", "90210");
            error = WaitFor<GenericError>(60000);
            Assert.Equal(AppContent.LocaleManagerInstance.GetCopy("CP_WEATHER_ERROR_NOT_AVAILABLE"), error.MessageLabel.text);
            Tap("ActionButtonOne");
            // Closing this error leaves Weather for Home, where the unknown-zip error left the
            // user on Weather.
            Assert.NotNull(WaitFor<ViewHome>());
        }

        [Fact]
        public void BadGpsCoordinatesAreRetriedOnceByZipWithANotice()
        {
            const string activity = "com.custompch.DRAVAVANFrontpageMainActivity";
            // A location answer of 1 sends the app down the GPS path at start; a latitude of 123
            // lies outside the valid range of -90 to 90.
            StandIn.SetAndroidValue(activity, "getIsLocationAvailable", 1);
            StandIn.SetAndroidValue(activity, "getLastLatitude", 123f);
            StandIn.SetAndroidValue(activity, "getLastLongitude", 0f);
            BootToHomeAsGuestAndFinishTutorial();
            GenericError error = WaitFor<GenericError>();
            Assert.Equal(AppContent.LocaleManagerInstance.GetCopy("CP_WEATHER_COULD_BAD_LAT_LONG"), error.MessageLabel.text);
            // The notice comes up on Home before Weather is ever opened.
            Tap("ActionButtonOne");

            Tap("m_btnWeather");
            WaitFor<ViewWeather>();
            Assert.True(Pump(() => Label("m_lblLocation") == "New York, NY"));
            Assert.Null(Shown<GenericError>());
            // The server logs exactly one weather request, the one made by zip after the
            // bad-coordinates reply.
            Assert.Single(Server.DebugLog, line => line.Contains("/content/weather?"));
        }

        [Fact]
        public void VideosPlayAfterTheMissingPreRollAndStepOnAndBack()
        {
            BootToHomeAsGuestAndFinishTutorial();
            Tap("m_btnVideos");
            Assert.NotNull(WaitFor<ViewVideoCategorySelect>());
            // CellBtn picks a video category and m_btn a video; the player then shows the first
            // video's title.
            Tap("CellBtn");
            Assert.NotNull(WaitFor<ViewVideoSelect>());
            Tap("m_btn");
            Assert.NotNull(WaitFor<ViewVideo>());
            Assert.Equal("Finale highlights", Label("m_lblVideoHeader"));
            string watched = AppContent.LocaleManagerInstance.GetCopy("CP_VIDEO_WATCHED_VIDEO_HDR");
            // The watched subheader must appear before any step is taken, and again after each
            // step to the next or the previous video.
            Assert.True(Pump(() => Label("m_lblSubHeader") == watched));

            Tap("m_btnNext");
            Assert.True(Pump(() => Label("m_lblVideoHeader") == "Box office recap" && Label("m_lblSubHeader") == watched));
            Tap("m_btnPrevious");
            Assert.True(Pump(() => Label("m_lblVideoHeader") == "Finale highlights" && Label("m_lblSubHeader") == watched));
        }

        // The lobby opened again within the cache lifetime lists the cached reply's categories.
        [Fact]
        public void TheVideoLobbyOpenedAgainListsItsCategoriesFromTheCache()
        {
            BootToHomeAsGuestAndFinishTutorial();
            Tap("m_btnVideos");
            Assert.NotNull(WaitFor<ViewVideoCategorySelect>());
            // Two category rows on each visit, while the server counts one video-categories
            // request, so the second visit lists them from the cached reply.
            Assert.True(Pump(() => Active<VideoCategoryCell>() == 2));
            Tap("m_btnBack");
            Assert.True(Pump(() => Shown<ViewVideoCategorySelect>() == null && Shown<ViewHome>() != null));

            Tap("m_btnVideos");
            Assert.NotNull(WaitFor<ViewVideoCategorySelect>());
            Assert.True(Pump(() => Active<VideoCategoryCell>() == 2));
            Assert.Equal(1, Served("/content/video-categories"));
        }

        [Fact]
        public void HoroscopesShowTheSavedSignOpenACelebrityGalleryAndReloadAnotherSign()
        {
            BootToHomeAsGuestAndFinishTutorial();
            Tap("Horoscopes");
            Assert.NotNull(WaitFor<ViewHoroscopes>());
            // Aries is the sign shown first, with yesterday's, today's and tomorrow's summaries
            // and its celebrity heading all filled in.
            Assert.True(Pump(() => Label("m_lblTodaysAstrologySummary") == "Say yes to the invitation you were unsure about."));
            Assert.Equal("An old plan finally moves forward.", Label("m_lblYesturdaysAstrologySummary"));
            Assert.Equal("A calm evening restores your energy.", Label("m_lblTomorrowsAstrologySummary"));
            Assert.Equal("Aries Celebrities", Label("m_lblCelebrityAstrology"));

            Tap("m_btnPictures");
            // The celebrity pictures open in the article gallery modal, and its back button closes
            // only that modal.
            Assert.NotNull(WaitFor<ModalArticleGallery>());
            Tap("m_btnBack");
            Assert.True(Pump(() => Shown<ModalArticleGallery>() == null));

            Tap("m_btnEdit");
            WaitFor<ModalListSelect>();
            Tap("m_btnCell");
            // The first list cell picks Pisces; the summaries reload for it and it is saved as the
            // user's sign.
            Assert.True(Pump(() => Label("m_lblTodaysAstrologySummary") == "Let your imagination lead a hobby."));
            Assert.Equal("Pisces Celebrities", Label("m_lblCelebrityAstrology"));
            Assert.Equal("Pisces", AppContent.Instance.UserData.UserHoroscopeSign);
        }

        [Fact]
        public void LotteryShowsTheFirstStateAndRemembersAnotherOnceChosen()
        {
            BootToHomeAsGuestAndFinishTutorial();
            Tap("Lottery");
            Assert.NotNull(WaitFor<ViewLotteryResults>());
            Assert.True(Pump(() => Labels("m_lblLottoName").Contains("Take 5")));
            // New York is the first state shown, with Take 5 among its lottery names.
            Assert.Equal("New York", Label("m_lblCurrentSelection"));

            Tap("m_btnDropdown");
            WaitFor<ModalListSelect>();
            Tap("m_btnCell");
            // The new state's rows take the place of the old ones.
            Assert.True(Pump(() => Labels("m_lblLottoName").Contains("Lotto Texas") && Active<LotteryResultsLottoNameCell>() == 1 && Active<LotteryResultsCell>() == 1));
            // The first list cell here is Texas, and the state label follows the choice.
            Assert.Equal("Texas", Label("m_lblCurrentSelection"));

            Tap("m_btnBack");
            WaitFor<ViewHome>();
            // Opening the results again still shows Texas, so the choice outlives the view.
            Tap("Lottery");
            Assert.NotNull(WaitFor<ViewLotteryResults>());
            Assert.True(Pump(() => Labels("m_lblLottoName").Contains("Lotto Texas")));
            Assert.Equal("Texas", Label("m_lblCurrentSelection"));
        }

        // Calls fail (the framework's own REST switch) while the video categories and then a horoscope load.
        [Fact]
        public void FailedVideoAndHoroscopeLoadsShowTheirErrors()
        {
            BootToHomeAsGuestAndFinishTutorial();
            // The override is a static switch that fails every REST call until it is set back.
            RESTContent.GLOBAL_OVERRIDE_BEHAVIOUR = RESTResponseOverrideBehaviour.FORCE_FAILURE;
            Tap("m_btnVideos");
            GenericError error = WaitFor<GenericError>();
            Assert.Equal(AppContent.LocaleManagerInstance.GetCopy("CP_GET_VIDEOS_ERROR_BODY"), error.MessageLabel.text);
            // Restored before the error is closed, so Home can load normally after it.
            RESTContent.GLOBAL_OVERRIDE_BEHAVIOUR = RESTResponseOverrideBehaviour.NORMAL;
            Tap("ActionButtonOne");
            Assert.NotNull(WaitFor<ViewHome>());

            // This time the switch stays on while the error is closed.
            RESTContent.GLOBAL_OVERRIDE_BEHAVIOUR = RESTResponseOverrideBehaviour.FORCE_FAILURE;
            Tap("Horoscopes");
            error = WaitFor<GenericError>();
            Assert.Equal(AppContent.LocaleManagerInstance.GetCopy("CP_GET_HOROSCOPES_ERROR_BODY"), error.MessageLabel.text);
            Tap("ActionButtonOne");
            // Closing the horoscope error leads to the preloader, where the video error led back
            // to Home.
            Assert.NotNull(WaitFor<ViewPreloader>());
        }
    }
}
