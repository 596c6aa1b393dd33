/*
 * Adapts the Fyber plugin to the provider contract for interstitial ads only. Initialization
 * starts the SDK, subscribes to its static callbacks and schedules a first interstitial request
 * ten seconds later. Availability callbacks cache the ready interstitial Ad,
 * IsInterstitialAvailable reports whether one is cached, and ShowInterstitial starts it. Start and
 * finish callbacks become exit, resume and success or failure dispatches, and each finish requests
 * the next interstitial. Errors are logged and sent to the tracking manager, and native errors
 * also dispatch an unknown error.
 */
using UnityEngine;
using FyberPlugin;
using System;
using DRAVAVAN.Frontpage.Data.Content;
using System.Collections.Generic;

namespace DRAVAVAN.Common.AdNetworks
{
    public class FyberAdNetworkProvider : BaseAdNetworkProvider
    {
        /// <summary>
        /// Of these values, OnAdFinished compares only CLOSE_FINISHED, ReasonUserClickedOnAd and
        /// ReasonUserClosedAd as successes; any other message counts as failure.
        /// </summary>
        public const string REASON_USER_CLOSED_FINISHED_VIDEO_AD = "CLOSE_FINISHED";
        public const string REASON_USER_CLOSED_ABORTED_VIDEO_AD = "CLOSE_ABORTED";
        public const string REASON_USER_CLOSED_ERROR_VIDEO_AD = "ERROR";

        public const string REASON_USER_CLICKED_INTERSTITIAL_AD = "ReasonUserClickedOnAd";
        public const string REASON_USER_CLOSED_INTERSTITIAL_AD = "ReasonUserClosedAd";
        public const string REASON_UNKNOWN_INTERSTITIAL_AD = "ReasonUnknown";
        public const string REASON_ERROR_INTERSTITIAL_AD = "ReasonError";

        #region initialize

        internal override void InitializeProvider(BaseAdNetworkProviderVO _vo)
        {
            base.InitializeProvider(_vo);
            // The cast happens before the enabled check, so even a disabled provider needs a
            // FyberAdNetworkProviderVO or an InvalidCastException is thrown.
            m_DataVO = (FyberAdNetworkProviderVO)_vo;

            // A disabled provider returns before subscribing or starting the SDK; the availability
            // and show methods check IsEnabled again.
            if (IsEnabled == false)
            {
                return;
            }

            Dictionary<string, string> paramsDictionary = new Dictionary<string, string>();
            paramsDictionary.Add("Version", "8.7.0");
            AppContent.Instance.TrackingManager.TrackEvent("FYBER_INITIALIZE", paramsDictionary);
            
            // No interstitial is cached until an AdAvailable callback supplies one.
            m_FyberInterstitialAd = null;

            // Register callbacks
            FyberCallback.AdAvailable += OnAdAvailable;
            FyberCallback.AdNotAvailable += OnAdNotAvailable;
            FyberCallback.RequestFail += OnRequestFail;
            FyberCallback.AdStarted += OnAdStarted;
            FyberCallback.AdFinished += OnAdFinished;
            FyberCallback.NativeError += HandleOnNativeExceptionReceived;

            // Configure Fyber with your app ID
            fyberSettings = Fyber.With(m_DataVO.AppID)
                .WithUserId(m_DataVO.UserID)
                .WithSecurityToken(m_DataVO.SecurityToken)
                .Start();

            // The first interstitial request is deferred ten seconds; later requests come from
            // IsInterstitialAvailable and OnAdFinished.
            Altetia.Util.UpdateUtil.CallLaterSeconds(10, delegate() {
                InterstitialRequester.Create().Request();
            });
            
            #endregion
        }

        /// <summary>
        /// Logs and tracks the native message, then dispatches an unknown error, which the manager
        /// handles like a failure and falls back on.
        /// </summary>
        private void HandleOnNativeExceptionReceived(string _message)
        {
            FPLogger.Log("[AD NETWORK PROVIDER - FYBER] - Native Exception: " + _message, "#0080ff");

            Dictionary<string, string> paramsDictionary = new Dictionary<string, string>() ;
            paramsDictionary.Add("Error", "Native exception msg:" + _message);
            paramsDictionary.Add("debug", "3");
            AppContent.Instance.TrackingManager.TrackEvent("FYBER_VIDEO_ERROR", paramsDictionary);

            DispatchUnknownError();
        }

        #region requested

        /// <summary>
        /// Called when an ad is available for a given format
        /// </summary>
        private void OnAdAvailable(Ad ad)
        {
            string adType = string.Empty;
            // Only interstitial ads are cached; any other format just logs an empty type.
            switch (ad.AdFormat)
            {
                case AdFormat.INTERSTITIAL:
                    m_FyberInterstitialAd = ad;
                    adType = "INTERSTITIAL";
                    break;
            }

            FPLogger.Log("[AD NETWORK PROVIDER - FYBER] - OnAdAvailable adType: " + adType, "#0080ff");
        }

        /// <summary>
        /// Called when there's no ad available for a given format
        /// </summary>
        private void OnAdNotAvailable(AdFormat adFormat)
        {
            string adType = string.Empty;
            switch (adFormat)
            {
                case AdFormat.INTERSTITIAL:
                    // Dropping the cached ad makes the next IsInterstitialAvailable call return
                    // false and request again.
                    m_FyberInterstitialAd = null;
                    adType = "INTERSTITIAL";
                    break;
            }
            
            FPLogger.Log("[AD NETWORK PROVIDER - FYBER] - OnAdNotAvailable adType: " + adType, "#0080ff");
        }

        /// <summary>
        /// Called when a request goes wrong
        /// </summary>
        private void OnRequestFail(RequestError error)
        {
            // Only logs and tracks; the cached ad is left as it is and no provider event is
            // dispatched.
            FPLogger.Log("[AD NETWORK PROVIDER - FYBER] - OnRequestFail error: " + error.Description, "#0080ff");

            Dictionary<string, string> paramsDictionary = new Dictionary<string, string>();
            paramsDictionary.Add("OnRequestFail error description: ", error.Description);
            AppContent.Instance.TrackingManager.TrackEvent("FYBER_VIDEO_ERROR", paramsDictionary);
        }

        #endregion

        #region presented

        /// <summary>
        /// Called once an ad was opened and displayed to the user
        /// </summary>
        private void OnAdStarted(Ad ad)
        {
            // Signal to the UI manager (if there is any) that it should hide itself to show the ad
            DispatchExitExperience();

            string adType = string.Empty;

            switch (ad.AdFormat)
            {
                case AdFormat.INTERSTITIAL:
                    // The started ad leaves the cache, so ShowInterstitial cannot start it again
                    // and availability stays false until a new AdAvailable callback.
                    m_FyberInterstitialAd = null;
                    adType = "INTERSTITIAL";
                    break;
            }

            FPLogger.Log("[AD NETWORK PROVIDER - FYBER] - OnAdStarted adType: " + adType, "#0080ff");
        }

        /// <summary>
        /// Called when an ad is closed with the users' reason of closing it
        /// </summary>
        /// <param name="result"></param>
        private void OnAdFinished(AdResult result)
        {
            FPLogger.Log("[AD NETWORK PROVIDER - FYBER] - FyberAdNetworkProvider::OnAdFinished Ad " + result.AdFormat + " finished with status: " + result.Status + " and message: " + result.Message, "#0080ff");
            // Resume is dispatched first, so the following success or failure finds the
            // out-of-experience flag cleared and sends no second resume.
            DispatchResumeExperience();

            switch (result.AdFormat)
            {
                case AdFormat.INTERSTITIAL:

                    FPLogger.Log("[AD NETWORK PROVIDER - FYBER] - Interstitial closed with result: " + result.Status + " and message: " + result.Message, "#0080ff");

                    // The next interstitial is requested before the result is reported, whatever
                    // the outcome.
                    InterstitialRequester.Create().Request(); // request for next interstitial video

                    // Example: message ReasonUserClosedAd dispatches success, while CLOSE_ABORTED
                    // or ReasonError dispatches failure and tracks the message.
                    if (result.Message == REASON_USER_CLICKED_INTERSTITIAL_AD || result.Message == REASON_USER_CLOSED_INTERSTITIAL_AD || result.Message == REASON_USER_CLOSED_FINISHED_VIDEO_AD)
                    {
                        DispatchSuccess();
                    } else {
                        DispatchFailure();

                        Dictionary<string, string> paramsDictionary = new Dictionary<string, string>() ;
                        paramsDictionary.Add("Error", "OnAdFinished msg:" + result.Message);
                        AppContent.Instance.TrackingManager.TrackEvent("FYBER_VIDEO_ERROR", paramsDictionary);
                    }
                    break;
                default:
                    // A finish for any other format is reported as a failure without tracking.
                    DispatchFailure();
                    break;
            }
        }

        #endregion

        #region availability
        internal override bool IsRewardedVideoAvailable(AdNetworkContextVO _context)
        {
            // ShowRewardedVideo is not overridden, so Fyber never reports rewarded video as
            // available and the manager uses another provider.
            return false;
        }
            
        internal override bool IsInterstitialAvailable(AdNetworkContextVO _context)
        {
            if (this.IsEnabled == false)
            {
                return false;
            }

            // With no cached ad this fires a new request and reports unavailable, so the manager
            // moves to its next entry now, and a later run can find the ad ready.
            if (m_FyberInterstitialAd == null) {
                InterstitialRequester.Create().Request(); // request for next interstitial video
                return false;
            }
            return true;
        }

        #endregion

        #region request

        internal override void ShowInterstitial(AdNetworkContextVO _context)
        {
            FPLogger.Log("[AD NETWORK PROVIDER - FYBER] - ShowInterstitial (request)", "#0080ff");

            // A disabled provider returns without starting an ad or dispatching any event; the
            // manager only calls this after IsInterstitialAvailable, which returns false when
            // disabled.
            if (this.IsEnabled == false)
            {
                return;
            }

            // With no cached ad, failure is dispatched at once, so the manager falls back within
            // this call; otherwise the result arrives later through OnAdStarted and OnAdFinished.
            if (m_FyberInterstitialAd != null) {
                m_FyberInterstitialAd.Start();
            } else {
                DispatchFailure();

                Dictionary<string, string> paramsDictionary = new Dictionary<string, string>() ;
                paramsDictionary.Add("Error", "ShowInterstitial");
                AppContent.Instance.TrackingManager.TrackEvent("FYBER_VIDEO_ERROR", paramsDictionary);

            }
        }
        #endregion

        #region disposable
        protected override void DisposeSelf()
        {
            FPLogger.Log("[AD NETWORK PROVIDER - FYBER] - DisposeSelf", "#0080ff");
            // The plugin callbacks are static events, so the same handlers must be removed here,
            // or a disposed instance would still be called by them.
            FyberCallback.AdAvailable -= OnAdAvailable;
            FyberCallback.AdNotAvailable -= OnAdNotAvailable;
            FyberCallback.RequestFail -= OnRequestFail;
            FyberCallback.AdStarted -= OnAdStarted;
            FyberCallback.AdFinished -= OnAdFinished;
            FyberCallback.NativeError -= HandleOnNativeExceptionReceived;
            m_DataVO = null;

            base.DisposeSelf();
        }
        #endregion

        // ============================================================================== //
        // PRIVATE                                                                        //
        // ============================================================================== //

        #region private:

        private FyberPlugin.Ad m_FyberInterstitialAd;
        private FyberPlugin.Settings fyberSettings;
        /// <summary>
        /// Typed view of the settings VO, set in InitializeProvider and cleared on disposal.
        /// </summary>
        private FyberAdNetworkProviderVO m_DataVO;
        
        #endregion
    }
}
