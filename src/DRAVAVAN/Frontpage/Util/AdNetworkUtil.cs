/*
 * Decides whether to show an interstitial ad and reports back through a single completion
 * callback. PlayRandomAd skips the ad once after SkipNextAd, or by chance against a threshold, and
 * otherwise calls PlayAd, which builds a network list from type names and subscribes to the ad
 * manager's result events. Success or failure unsubscribes both handlers, hides the global loader
 * and calls DispatchComplete. The callback and location live in static fields, so only one request
 * is tracked at a time, and a new request replaces the callback of one still pending.
 */
using System;
using System.Collections.Generic;
using DRAVAVAN.Common.AdNetworks;
using DRAVAVAN.Frontpage.Data.Content;

namespace DRAVAVAN.Frontpage.Util
{
    public static class AdNetworkUtil
    {
        private static Action sz_OnComplete;
        /// <summary>
        /// Set by SkipNextAd and consumed by the next PlayRandomAd call, which completes at once
        /// without an ad.
        /// </summary>
        private static bool shouldSkipNextAd = false;
        /// <summary>
        /// Stored only when PlayRandomAd actually requests an ad; cleared after either result.
        /// </summary>
        private static string adLocation;
        public static List<AdNetworkVO> GetAdNetworkFallbackList(List<string> _adTypes)
        {
            int i;
            int length = _adTypes.Count;
            List<AdNetworkVO> adNetworkVOs = new List<AdNetworkVO>();
            for (i = 0; i < length; i++)
            {
                string type = _adTypes[i];
                // Only "fyber" is recognised; other types are logged and left out, so a list with
                // no known type yields an empty list. Example: ["fyber", "x", "fyber"] gives two
                // entries in that order.
                if (type == "fyber")
                {
                    FyberAdNetworkContextVO contextVO = new FyberAdNetworkContextVO();
                    AdNetworkVO adNetwork = new AdNetworkVO();
                    adNetwork.ContextVO = contextVO;
                    adNetwork.ProviderKey = "fyber";
                    adNetworkVOs.Add(adNetwork);
                }
                else
                {
                    UnityEngine.Debug.LogError("[ERROR] - No support for adType " + type);
                }
            }
            return adNetworkVOs;
        }

        public static void PlayRandomAd(float _threshold, List<string> _adTypes, Action _onComplete, string location = "")
        {
            sz_OnComplete = _onComplete;

            if (shouldSkipNextAd)
            {
                shouldSkipNextAd = false;
                DispatchComplete();
                return;
            }

            // Unity's float Range includes both ends, and the ad plays when chance <= threshold: a
            // threshold of 0.3 plays about 30% of the time, 1 always plays, and a negative
            // threshold never does.
            var chance = UnityEngine.Random.Range(0f, 1f);
            if (chance > _threshold)
            {
                DispatchComplete();
                return;
            }
            adLocation = location;
            PlayAd(_adTypes, _onComplete);
        }
        public static void PlayAd(List<string> _adTypes, Action _onComplete)
        {
            sz_OnComplete = _onComplete;
            List<AdNetworkVO> adNetworkFallbackList = GetAdNetworkFallbackList(_adTypes);
            // Handlers are added on every call and removed only when the manager reports a result.
            AppContent.Instance.AdNetworkManager.OnSuccess += HandleVideoSuccess;
            AppContent.Instance.AdNetworkManager.OnFailure += HandleVideoFailure;
            AppContent.Instance.AdNetworkManager.ShowInterstitial(adNetworkFallbackList);

            // Tracked as soon as the ad is requested, whatever the outcome.
            AppContent.Instance.TrackingManager.TrackEvent("VIDEOAD_CATCHALL", null);
        }

        private static void HandleVideoSuccess(object _sender, EventArgs _args)
        {
            AppContent.Instance.GlobalLoader.Hide();

            Dictionary<string, string> data = new Dictionary<string, string>();
            // The Source entry is added only when a location was given.
            if (!string.IsNullOrEmpty(adLocation))
            {
                data.Add("Source", adLocation);
            }
            AppContent.Instance.TrackingManager.TrackEvent("FYBER_VIDEO_DISPLAYED", data);
            adLocation = string.Empty;
            AppContent.Instance.AdNetworkManager.OnSuccess -= HandleVideoSuccess;
            AppContent.Instance.AdNetworkManager.OnFailure -= HandleVideoFailure;
            DispatchComplete();
        }

        private static void HandleVideoFailure(object _sender, EventArgs _args)
        {
            AppContent.Instance.GlobalLoader.Hide();
            adLocation = string.Empty;
            AppContent.Instance.AdNetworkManager.OnSuccess -= HandleVideoSuccess;
            AppContent.Instance.AdNetworkManager.OnFailure -= HandleVideoFailure;
            DispatchComplete();
        }

        public static void SkipNextAd()
        {
            shouldSkipNextAd = true;
        }

        private static void DispatchComplete()
        {
            // Does nothing when no callback is pending.
            if (sz_OnComplete != null)
            {
                Action onComplete = sz_OnComplete;
                // Cleared before invoking, so the callback runs at most once per request.
                sz_OnComplete = null;
                onComplete();
            }
        }
    }
}
