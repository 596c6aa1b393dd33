/*
 * Turns campaign launch activities into screen changes and stores search parameters from a query
 * string. A DeeplinkUtil wraps an enumerator of PromoLaunchActivityVO. Each
 * ProcessLaunchActivities call advances it by one item, and if that item is a location,
 * HandleLocation clears the modal stack, sets the static IsHandlingDeeplink flag and opens the
 * matching view, after which a promo success is tracked. The static HandleSearchParams separately
 * copies query-string values into the user data and saves it.
 */
using System.Collections.Generic;
using DRAVAVAN.Frontpage.Controllers.Modals;
using DRAVAVAN.Frontpage.Controllers.Views;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Util;
using UnityEngine;

namespace DRAVAVAN.Frontpage.Util
{
    // This class will be used to, 
    // validate launch activities against supported campaign payloads and perform the respective action
    //
    public class DeeplinkUtil
    {
        /// <summary>
        /// Shared by all instances; HandleLocation only ever sets it to true, so the public setter
        /// is the only way it returns to false.
        /// </summary>
        static private bool m_isHandlingDeeplink = false;
        static public bool IsHandlingDeeplink
        {
            get { return m_isHandlingDeeplink; }
            set { m_isHandlingDeeplink = value; }
        }


        /// <summary>
        /// Never reset, so each processed item is consumed; it must be non-null or MoveNext throws.
        /// </summary>
        private System.Collections.Generic.IEnumerator<PromoLaunchActivityVO> pendingLaunchActivities;

        public DeeplinkUtil(System.Collections.Generic.IEnumerator<PromoLaunchActivityVO> launchActivity)
        {
            pendingLaunchActivities = launchActivity;
        }

        /// <summary>
        /// Handles at most one item per call; callers wanting further items must call again.
        /// Returns true only when the next item is a recognised location.
        /// </summary>
        public bool ProcessLaunchActivities()
        {
            // return status 
            //  True if the game's being handled
            bool bHandled = false;

            // if there is a next launch activity
            if (pendingLaunchActivities.MoveNext() && !bHandled)
            {
                // Items that are not locations are consumed and the method returns false.
                if (pendingLaunchActivities.Current.IsLocation())
                {

                    bHandled = HandleLocation(pendingLaunchActivities.Current.GetLocation());
                    if (bHandled)
                    {
                        // Tracking happens only after a successful switch, using the activity's
                        // Url.
                        AppContent.Instance.TrackingManager.TrackPromoOnSuccess(pendingLaunchActivities.Current.Url, string.Empty, string.Empty);
                    }
                }
            }
            return bHandled;
        }

        private bool HandleLocation(string location)
        {
            // The flag and the modal clearing happen before the switch, so they also apply to
            // unrecognised locations that return false.
            m_isHandlingDeeplink = true;
            AppContent.UIFactory.ClearModalStack();

            // Matching is exact and case-sensitive: "Home" falls to default and returns false.
            switch (location)
            {
                // Returns to home first, so the search modal opens on top of the home view.
                case "search_auto":
                    AppContent.UIFactory.GoBackToHome();
                    AppContent.UIFactory.Create(new SearchModalController());
                    break;

                case "search_via_home":
                    AppContent.UIFactory.Create(new HomeViewController(true));
                    break;

                case "horoscope":
                    // The horoscope, lottery, articles, videos, weather and settings cases call
                    // SkipNextAd before creating their view; search_auto, search_via_home and home
                    // do not.
                    AdNetworkUtil.SkipNextAd();
                    HoroscopeViewController hvc = new HoroscopeViewController();
                    AppContent.UIFactory.Create(hvc);
                    break;

                case "lottery":
                    AdNetworkUtil.SkipNextAd();
                    LotteryResultsViewController lrvc = new LotteryResultsViewController();
                    AppContent.UIFactory.Create(lrvc);
                    break;

                case "articles":
                    AdNetworkUtil.SkipNextAd();
                    AppContent.UIFactory.Create(new ArticleSelectViewController(true, 0, AppContent.LocaleManagerInstance.GetCopy("CP_HUD_MY_FEED"), true));
                    break;


                case "home":
                    AppContent.UIFactory.GoBackToHome();
                    break;

                case "videos":
                    AdNetworkUtil.SkipNextAd();
                    VideoCategorySelectViewController vcsvc = new VideoCategorySelectViewController(false);
                    AppContent.UIFactory.Create(vcsvc);
                    break;

                case "weather":
                    AdNetworkUtil.SkipNextAd();
                    WeatherViewController wvc = new WeatherViewController();
                    AppContent.UIFactory.Create(wvc);
                    break;

                case "settings":
                    AdNetworkUtil.SkipNextAd();
                    AppContent.UIFactory.Create(new SettingsViewController());
                    break;

                default:
                    return false;
            }
            return true;
        }

        /// <summary>
        /// A key missing from the payload leaves TryGetValue writing null into that field, clearing
        /// any earlier value. For example, a dictionary holding only cat=news sets SP_Category to
        /// "news" and the other six fields to null.
        /// </summary>
        static public void HandleSearchParams(string payload)
        {
            Dictionary<string, string> spDictionary = Altetia.Util.URLUtil.GetQueryParamsFromQueryString(payload);

            spDictionary.TryGetValue("cat", out AppContent.Instance.UserData.SP_Category);
            spDictionary.TryGetValue("edid", out AppContent.Instance.UserData.SP_EDialogID);
            spDictionary.TryGetValue("tp", out AppContent.Instance.UserData.SP_ExperianTrackingParam);
            spDictionary.TryGetValue("nfsp", out AppContent.Instance.UserData.SP_InfoSpaceAccessID);
            spDictionary.TryGetValue("segid", out AppContent.Instance.UserData.SP_OpenXSegID);
            spDictionary.TryGetValue("tsrc", out AppContent.Instance.UserData.SP_TSource);
            spDictionary.TryGetValue("tsrc2", out AppContent.Instance.UserData.SP_TSource2);

            // Saved once, after all seven fields are written.
            AppContent.SaveUserData();
        }
    }
}
