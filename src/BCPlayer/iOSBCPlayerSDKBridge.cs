/*
 * Launches and disposes the native player on iOS through two functions imported from "__Internal",
 * meaning they are linked into the app binary itself. PlayVideo runs the shared setup first and
 * then passes the video id, account id, ad-rules URL, policy key and the listener GameObject's
 * name. CleanUp runs the shared teardown and then the native dispose call.
 */
using System.Runtime.InteropServices;
using DRAVAVAN.Frontpage.Data.Content;

using UnityEngine;

namespace BCPlayer
{
    public class iOSBCPlayerSDKBridge : AbstractBCPlayerSDKBridge
    {
        [DllImport("__Internal")]
        private static extern bool _BCLaunchPlayer(string _videoURL,
                                                   string _accountId,
                                                   string adRulesURL,
                                                   string _policyKey,
                                                   string _gameObjectName);

        [DllImport("__Internal")]
        private static extern bool _BCDispose();


        public iOSBCPlayerSDKBridge(BCPlayerSDK sdk) : base(sdk) { }

        #region DRAVAVAN BrightCove SDK Methods
        public override void PlayVideo(string videoId)
        {
            base.PlayVideo(videoId);
            FPLogger.Log("iOSBCPlayerSDKBridge::PlayVideo()", "#0080ff");

            // The arguments follow the extern's parameter order, which is not Android's order. The
            // bool result is not checked.
            _BCLaunchPlayer(videoId, accountId, adRulesURL, policyKey, m_BCPlayerEventListenerGO.name);

        }

        private void OniOSInitFailure()
        {
            FPLogger.Log("iOSBCPlayerSDKBridge::OniOSInitFailure()", "#0080ff");
            // Null args make HandleOnDone report 0 percent, together with whatever error and
            // completion state were already recorded.
            HandleOnDone(null, null);
        }
        #endregion

        #region Clean Up
        protected override void CleanUp()
        {
            base.CleanUp();

            FPLogger.Log("iOSBCPlayerSDKBridge::CleanUp()", "#0080ff");
            // This runs on every CleanUp call, including the repeated one that follows a done
            // callback.
            _BCDispose();
        }
        #endregion
    }
}
