/*
 * Simulates a playback in the editor without any native player. After the base setup it runs three
 * steps, each scheduled with CallLaterFrames(1, ...) from the one before: exit experience, resume
 * experience, then a done report of full completion with no error.
 */
using UnityEngine;

namespace BCPlayer
{
    public class EditorBCPlayerSDKBridge : AbstractBCPlayerSDKBridge
    {
        public EditorBCPlayerSDKBridge(BCPlayerSDK sdk) : base(sdk) { }

        #region DRAVAVAN BrightCove SDK Methods
        public override void PlayVideo(string videoId)
        {
            base.PlayVideo(videoId);
            FPLogger.Log("EditorBCPlayerSDKBridge::PlayVideo()", "#0080ff");

            Altetia.Util.UpdateUtil.CallLaterFrames(1, FakeSuccess);
        }

        void FakeSuccess()
        {
            FPLogger.Log("EditorBCPlayerSDKBridge::FakeSuccess()", "#0080ff");
            HandleOnExitExperience(null, null);
            Altetia.Util.UpdateUtil.CallLaterFrames(1, FakeSuccess2);
        }

        void FakeSuccess2()
        {
            FPLogger.Log("EditorBCPlayerSDKBridge::FakeSuccess2()", "#0080ff");
            HandleOnResumeExperience(null, null);

            Altetia.Util.UpdateUtil.CallLaterFrames(1, FakeSuccess3);
        }

        void FakeSuccess3()
        {
            FPLogger.Log("EditorBCPlayerSDKBridge::FakeSuccess3()", "#0080ff");
            // These are set directly because the fake path skips the error and complete handlers
            // that normally fill them. Together with "1.0" from the args, the SDK receives an
            // empty error, completed true and a percentage of 1.0.
            m_ErrorMessage = string.Empty;
            m_WasVideoCompleted = true;
            HandleOnDone(null, new BCPlayerEventArgs(string.Empty, true, "1.0"));
        }
        #endregion

        #region Clean Up
        protected override void CleanUp()
        {
            // The base cleanup runs before this override logs.
            base.CleanUp();

            FPLogger.Log("EditorBCPlayerSDKBridge::CleanUp()", "#0080ff");
        }
        #endregion
    }
}
