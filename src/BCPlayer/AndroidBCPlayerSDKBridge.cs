/*
 * Launches the native player on Android by calling a static Java method on the app's main activity
 * class. It passes the current Unity activity, the listener GameObject's name, the configured keys
 * and the video id. The base PlayVideo runs first, so the listener exists before its name is
 * handed over. On other platforms the Java calls are skipped and only the listener setup happens.
 * Teardown releases the three Java handles before the shared cleanup runs.
 */
using DRAVAVAN.Frontpage.Data.Content;
using UnityEngine;

namespace BCPlayer
{
    public class AndroidBCPlayerSDKBridge : AbstractBCPlayerSDKBridge
    {
        private AndroidJavaClass m_UnityJavaClass;
        private AndroidJavaObject m_UnityJavaActivity;
        private AndroidJavaClass m_BCPlayerSDKActivity;

        public AndroidBCPlayerSDKBridge(BCPlayerSDK sdk) : base(sdk)
        {
        }

        #region DRAVAVAN BrightCove SDK Methods
        public override void PlayVideo(string videoId)
        {
            base.PlayVideo(videoId);
            FPLogger.Log("AndroidBCPlayerSDKBridge::PlayVideo()", "#0080ff");

            // AndroidJavaClass and AndroidJavaObject only work on an Android device, so this guard
            // keeps them from being used anywhere else.
            if (Application.platform == RuntimePlatform.Android)
            {
                // Setup our Java activites
                m_UnityJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                // UnityPlayer.currentActivity is how Unity code reaches the running Android
                // activity.
                m_UnityJavaActivity = m_UnityJavaClass.GetStatic<AndroidJavaObject>("currentActivity");

                m_BCPlayerSDKActivity = new AndroidJavaClass("com.custompch.DRAVAVANFrontpageMainActivity");
                // The array order must match the Java method's parameters: activity, listener
                // name, policy key, video id, ad-rules URL, account id.
                m_BCPlayerSDKActivity.CallStatic("launchBCPlayer",
                                                 new object[]
                                                 {
                                                     m_UnityJavaActivity,
                                                     m_BCPlayerEventListenerGO.name,
                                                     policyKey,
                                                     videoId,
                                                     adRulesURL,
                                                     accountId
                                                 });
            }
        }
        #endregion

        #region Clean Up
        protected override void CleanUp()
        {
            FPLogger.Log("AndroidBCPlayerSDKBridge::CleanUp()", "#0080ff");

            // Each handle is disposed and then nulled, so the repeated CleanUp after a done
            // callback finds nothing left to release.
            if (m_UnityJavaClass != null)
            {
                m_UnityJavaClass.Dispose();
                m_UnityJavaClass = null;
            }

            if (m_UnityJavaActivity != null)
            {
                m_UnityJavaActivity.Dispose();
                m_UnityJavaActivity = null;
            }

            if (m_BCPlayerSDKActivity != null)
            {
                m_BCPlayerSDKActivity.Dispose();
                m_BCPlayerSDKActivity = null;
            }

            // The base cleanup runs last, after the Java references are gone.
            base.CleanUp();
        }
        #endregion
    }
}
