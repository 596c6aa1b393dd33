using System;
using Altetia.Audio;
using Altetia.AssetManagement;
using Altetia.Core;
using UnityEngine;
using DRAVAVAN.Frontpage.Data.Content;

namespace Outbrain
{
    /// <summary>
    /// Android Outbrain SDK bridge.
    /// </summary>
    public class AndroidOutbrainSDKBridge : AbstractOutbrainSDKBridge
    {
        // java constants:
        private const string UNITY_JAVA_CLASS = "com.unity3d.player.UnityPlayer";
        /// <summary>
        /// Java class that holds the static native entry points; every call below goes to it by
        /// name, so the names and argument order must match its methods.
        /// </summary>
        private const string OUTBRAIN_SDK_ACTIVITY = "com.custompch.OutbrainManager";
        private const string CURRENT_JAVA_ACTIVITY = "currentActivity";

        // Method Names
        /// <summary>
        /// initOutbrain
        /// Params: current_activity (android) , partner key (string), is_testing (bool)
        /// </summary>
        private const string METHOD_INIT_OUTBRAIN = "initOutbrain";

        /// <summary>
        /// fetchRecommendations
        /// Params: current_url (string), widget_id(string), object_name (string)
        /// Obs: the object_name param will be used to dispatch the outbrain status
        /// </summary>
        private const string METHOD_FETCH_RECOMMENDATIONS = "fetchRecommendations";

        /// <summary>
        /// fetchMultipleRecommendations
        /// Params: current_url (string), widget_id(string), widget_idx(int), object_name (string)
        /// Obs: the object_name param will be used to dispatch the outbrain status
        /// </summary>
        private const string METHOD_FETCH_MULTIPLE_RECOMMENDATIONS = "fetchMultipleRecommendations";

        /// <summary>
        /// getContent
        /// Params: idx (int)
        /// </summary>
        private const string METHOD_GET_CONTENT = "getContent";

        /// <summary>
        /// getThumbnailUrl
        /// Params: idx (int)
        /// </summary>
        private const string METHOD_GET_THUMBAIL_URL = "getThumbnailUrl";

        /// <summary>
        /// getSource
        /// Params: idx (int)
        /// </summary>
        private const string METHOD_GET_SOURCE = "getSource";

        /// <summary>
        /// isPaid
        /// Params: idx (int)
        /// </summary>
        private const string METHOD_IS_PAID = "isPaid";

        /// <summary>
        /// isVideo
        /// Params: idx (int)
        /// </summary>
        private const string METHOD_IS_VIDEO = "isVideo";

        /// <summary>
        /// getClickUrl
        /// Params: idx (int)
        /// </summary>
        private const string METHOD_GET_CLICK_URL = "getClickUrl";

        /// <summary>
        /// trackAdShown
        /// Params: current_url (string), widgetId (string)
        /// </summary>
        private const string METHOD_TRACK_AD_SHOWN = "trackAdShown";

        /// <summary>
        /// clickOutbrainAd
        /// Params: idx (int)
        /// </summary>
        private const string METHOD_CLICK_OUTBRAIN_AD = "clickOutbrainAd";

        /// <summary>
        /// getPublishDate
        /// Params: idx (int)
        /// </summary>
        private const string METHOD_GET_PUBLISH_DATE = "getPublishDate";

        /// <summary>
        /// clearRecommendations
        /// The current recommendation, and all associated attributes, are removed
        /// </summary>
        private const string METHOD_CLEAR_RECOMMENDATIONS = "clearRecommendations";

        /// <summary>
        /// disposeNative
        /// </summary>
        private const string METHOD_DISPOSE = "disposeNative";

        private AndroidJavaClass m_UnityJavaClass;
        private AndroidJavaObject m_UnityJavaActivity;
        private AndroidJavaClass m_oubtrainSDKActivity;

        public AndroidOutbrainSDKBridge() { }

        /// <summary>
        /// Must run before any other call; until then the Java class reference is null and every
        /// other method would throw.
        /// </summary>
        public override void Init(string partnetKey, bool isTesting)
        {
            FPLogger.Log("OutbrainSDK::Init is in test mode? " + (isTesting == true ? "YES" : "NO"), "#0080ff");
            m_UnityJavaClass = new AndroidJavaClass(UNITY_JAVA_CLASS);
            m_UnityJavaActivity = m_UnityJavaClass.GetStatic<AndroidJavaObject>(CURRENT_JAVA_ACTIVITY);
            m_oubtrainSDKActivity = new AndroidJavaClass(OUTBRAIN_SDK_ACTIVITY);
            // The Unity activity is passed so the native side has an Android context.
            m_oubtrainSDKActivity.CallStatic(METHOD_INIT_OUTBRAIN, m_UnityJavaActivity, partnetKey, isTesting);
        }

        public override void FetchRecommendations(string currentUrl, string widgetId)
        {
            //use the listener game object name so that OutbrainSDKEventListener will dispatch the message
            m_oubtrainSDKActivity.CallStatic(METHOD_FETCH_RECOMMENDATIONS, currentUrl, widgetId, outbrainEventListenerGO.name);
        }

        public override void FetchMultipleRecommendations(string currentUrl, string widgetId, int widgetIdx)
        {
            //use the listener game object name so that OutbrainSDKEventListener will dispatch the message
            m_oubtrainSDKActivity.CallStatic(METHOD_FETCH_MULTIPLE_RECOMMENDATIONS, currentUrl, widgetId, widgetIdx, outbrainEventListenerGO.name);
        }

        /// <summary>
        /// Reads each field from native storage at the index of the last success, so calling it
        /// before a successful fetch reads whatever sits at that index. The native side reports the
        /// flags as ints, and only 1 counts as true.
        /// </summary>
        public override OutbrainRecommendation GetRecommendation()
        {
            OutbrainRecommendation rec = new OutbrainRecommendation();
            rec.Content = m_oubtrainSDKActivity.CallStatic<string>(METHOD_GET_CONTENT, recommendationIndex);
            rec.ThumbnailUrl = m_oubtrainSDKActivity.CallStatic<string>(METHOD_GET_THUMBAIL_URL, recommendationIndex);
            rec.Source = m_oubtrainSDKActivity.CallStatic<string>(METHOD_GET_SOURCE, recommendationIndex);
            rec.IsPaid = m_oubtrainSDKActivity.CallStatic<int>(METHOD_IS_PAID, recommendationIndex) == 1;
            rec.IsVideo = m_oubtrainSDKActivity.CallStatic<int>(METHOD_IS_VIDEO, recommendationIndex) == 1;
            rec.ClickUrl = m_oubtrainSDKActivity.CallStatic<string>(METHOD_GET_CLICK_URL, recommendationIndex);
            rec.Index = recommendationIndex;
            return rec;
        }

        public override void TrackAdShow(string currentUrl, string widgetId)
        {
            FPLogger.Log("AndroidOutbrainSDKBridge::TrackAdShow currentUrl: " + currentUrl + " widgetId " + widgetId, "#0080ff");
            m_oubtrainSDKActivity.CallStatic(METHOD_TRACK_AD_SHOWN, currentUrl, widgetId);
        }

        /// <summary>
        /// Paid items go through the native click call so the click is attributed; all others open
        /// their click URL directly.
        /// </summary>
        public override void ClickAd(OutbrainRecommendation rec)
        {
            if (rec.IsPaid)
            {
                m_oubtrainSDKActivity.CallStatic(METHOD_CLICK_OUTBRAIN_AD, rec.Index);
            }
            else
            {
                //It is not a paid content from outbrain. Just open the sponsored publisher link
                AppContent.Instance.OpenExternalURL(rec.ClickUrl);
            }
        }

        public override void ClearRecommendations()
        {
            m_oubtrainSDKActivity.CallStatic(METHOD_CLEAR_RECOMMENDATIONS);
        }

        /// <summary>
        /// After this the Java reference is null, so any further call on this bridge throws until
        /// Init runs again. A bridge never initialised (Outbrain off) has nothing native to release.
        /// </summary>
        public override void DisposeNative()
        {
            if (m_oubtrainSDKActivity != null)
                m_oubtrainSDKActivity.CallStatic(METHOD_DISPOSE);
            m_UnityJavaClass = null;
            m_UnityJavaActivity = null;
            m_oubtrainSDKActivity = null;
        }

    }
}
