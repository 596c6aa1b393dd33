using System;
using UnityEngine;

namespace BCPlayer
{
    public class BCPlayerSDK : IDisposable
    {
        private AbstractBCPlayerSDKBridge bcPlayerBridge;

        public BCPlayerSDK()
        {
        }

        #region Events
        public event EventHandler OnExitExperience;
        public event EventHandler OnResumeExperience;
        public event EventHandler<BCPlayerEventArgs> OnVideoDone;
        #endregion

        #region BC Player SDK 
        public void PlayVideo(string videoId)
        {
#if UNITY_IPHONE && !UNITY_EDITOR
			bcPlayerBridge = new iOSBCPlayerSDKBridge(this);
#endif
#if UNITY_ANDROID && !UNITY_EDITOR
			bcPlayerBridge = new AndroidBCPlayerSDKBridge(this);
#endif
#if UNITY_EDITOR
            bcPlayerBridge = new EditorBCPlayerSDKBridge(this);
#endif
            bcPlayerBridge.PlayVideo(videoId);
        }
        #endregion

        #region Dispatchers
        public void DispatchOnExitExperience()
        {
            if (OnExitExperience != null)
            {
                OnExitExperience(this, EventArgs.Empty);
            }
        }

        public void DispatchOnResumeExperience()
        {
            if (OnResumeExperience != null)
            {
                OnResumeExperience(this, EventArgs.Empty);
            }
        }

        public void DispatchOnVideoDone(string errorMessage, bool wasVideoComplete, double percentageWatched)
        {
            if (OnVideoDone != null)
            {
                OnVideoDone(this, new BCPlayerEventArgs(errorMessage, wasVideoComplete, percentageWatched));
            }
            bcPlayerBridge.Dispose();
            bcPlayerBridge = null;
        }
        #endregion

        #region Dispose
        public void Dispose()
        {

            OnExitExperience = null;
            OnResumeExperience = null;
            OnVideoDone = null;
            bcPlayerBridge = null;

        }
        #endregion

    }
}
