using System;
using Altetia.Core;
using UnityEngine;
using Altetia.AssetManagement;


/// <summary>
/// Outbrain SDK Unity wrapper
/// </summary>
namespace Outbrain
{
    public class OutbrainSDK : IDisposable
    {
        public event EventHandler OnOutbrainAdAvailable;
        public event EventHandler OnOutbrainAdNotAvailable;

        private AbstractOutbrainSDKBridge outbrainSDKBridge;

        public OutbrainSDK(bool isEnabled)
        {
            IsOubtrainEnabled = isEnabled;

#if UNITY_ANDROID
            outbrainSDKBridge = new AndroidOutbrainSDKBridge();
#endif
            if (outbrainSDKBridge == null)
                IsOubtrainEnabled = false;
        }

        public bool IsOubtrainEnabled { get; private set; }

        /// <summary>
        /// Init the Outbrain SDK on the native parts
        /// </summary>
        /// <param name="partnetKey">The Outbrain key</param>
        public void Init(string partnetKey, bool isTesting = false)
        {
            if (!IsOubtrainEnabled)
                return;
                    
            FPLogger.Log("OutbrainSDK::Init is in test mode? " + (isTesting == true ? "YES" : "NO"), "#0080ff");
            outbrainSDKBridge.SetOnSuccessCallback(DispatchOnOutbrainAdAvailable);
            outbrainSDKBridge.SetOnFailureCallback(DispatchOnOutbrainAdNotAvailable);
            outbrainSDKBridge.Init(partnetKey, isTesting);
        }

        /// <summary>
        /// Fetch the outbrain ad on the currentUrl with the widgetId
        /// The SDK will dispatch and OnOutbrainAdAvailable and OnOutbrainAdNotAvailable events.
        /// </summary>
        public void FetchRecommendations(string currentUrl, string widgetId)
        {
            if (!IsOubtrainEnabled || string.IsNullOrEmpty(currentUrl) || string.IsNullOrEmpty(widgetId))
            {
                DispatchOnOutbrainAdNotAvailable();
                return;
            }

            FPLogger.Log("OutbrainSDK::FetchRecommendations currentUrl: " + currentUrl + " widgetID: " + widgetId, "#0080ff");
            outbrainSDKBridge.FetchRecommendations(currentUrl, widgetId);
        }

        /// <summary>
        /// Fetch multiple ads from the same widget
        /// </summary>
        /// <param name="currentUrl">The current url of the widget</param>
        /// <param name="widgetId">The widget id</param>
        /// <param name="widgetIdx">The index of the widget result. If there are 4 results for the widget, this could be any number from 0 to 3.</param>
        public void FetchMultipleRecommendations(string currentUrl, string widgetId, int widgetIdx)
        {
            if (!IsOubtrainEnabled || string.IsNullOrEmpty(currentUrl) || string.IsNullOrEmpty(widgetId))
            {
                DispatchOnOutbrainAdNotAvailable();
                return;
            }

            FPLogger.Log("OutbrainSDK::FetchRecommendations currentUrl: " + currentUrl + " widgetID: " + widgetId + " indx: " + widgetIdx, "#0080ff");
            outbrainSDKBridge.FetchMultipleRecommendations(currentUrl, widgetId, widgetIdx);
        }

        /// <summary>
        /// Get the current recommendation.
        /// This is meant to be used after the FetchRecommendations has been successfull(after the OnOutbrainAdAvailable)
        /// </summary>
        public OutbrainRecommendation GetRecommendation()
        {
            return outbrainSDKBridge.GetRecommendation();
        }

        /// <summary>
        /// Track the outbrain ad has been displayed.
        /// </summary>
        public void TrackAdShow(string currentUrl, string widgetId)
        {
            if (!IsOubtrainEnabled || string.IsNullOrEmpty(currentUrl) || string.IsNullOrEmpty(widgetId))
                return;

            outbrainSDKBridge.TrackAdShow(currentUrl, widgetId);
        }

        /// <summary>
        /// Dispatch the OnOutbrainAdAvailable to the registered methods
        /// </summary>
        private void DispatchOnOutbrainAdAvailable()
        {
            if (OnOutbrainAdAvailable != null)
            {
                OnOutbrainAdAvailable(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Dispatch the OnOutbrainAdNotAvailable to the registered methods
        /// </summary>
        private void DispatchOnOutbrainAdNotAvailable()
        {
            if (OnOutbrainAdNotAvailable != null)
            {
                OnOutbrainAdNotAvailable(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Click an outbrain ad.
        /// </summary>
        public void ClickAd(OutbrainRecommendation rec)
        {
            if (!IsOubtrainEnabled)
                return;

            outbrainSDKBridge.ClickAd(rec);
        }

        /// <summary>
        /// Clear the current recommendation, and all associated attributes.
        /// </summary>
        public void ClearRecommendations()
        {
            if (!IsOubtrainEnabled)
                return;

            outbrainSDKBridge.ClearRecommendations();
        }

        public void Dispose()
        {
            if (outbrainSDKBridge != null)
            {
                outbrainSDKBridge.Dispose();
                outbrainSDKBridge = null;
            }
            OnOutbrainAdAvailable = null;
            OnOutbrainAdNotAvailable = null;
        }
    }
}
