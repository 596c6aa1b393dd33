using System;
using Altetia.Core;
using UnityEngine;
using Altetia.AssetManagement;

namespace Outbrain
{
    /// <summary>
    /// This class is the bridge between the Unity Wrapper and the 
    /// native lib.
    /// NOTE: Even though it is not necessary to have this class, it eases out the
    /// import as new platforms are added later. Plus, it is a good place to handle the 
    /// platform specific stuff.
    /// </summary>
    public abstract class AbstractOutbrainSDKBridge : IDisposable
    {
        /// <summary>
        /// Created in the constructor, so every bridge owns one listener object until Dispose
        /// destroys it.
        /// </summary>
        protected GameObject outbrainEventListenerGO;
        protected OutbrainSDKEventListener outbrainSDKEventListener;

        //action methods
        System.Action onSuccessCallback = null;
        System.Action onFailCallback = null;

        // the index of the last recommendation fetched
        protected int recommendationIndex = 0;

        // Abstract methods
        public abstract void Init(string partnetKey, bool isTesting);
        public abstract void FetchRecommendations(string currentUrl, string widgetId);
        public abstract void FetchMultipleRecommendations(string currentUrl, string widgetId, int widgetIdx);
        public abstract OutbrainRecommendation GetRecommendation();
        public abstract void ClickAd(OutbrainRecommendation rec);
        public abstract void TrackAdShow(string currentUrl, string widgetId);
        public abstract void ClearRecommendations();
        public abstract void DisposeNative();

        public AbstractOutbrainSDKBridge()
        {
            //TFF-345 [memory][outbrain] Create a script attached to a GameObject to track events, leaving Int classes behind
            outbrainEventListenerGO = new GameObject("Outbrain Event Listener");
            outbrainSDKEventListener = outbrainEventListenerGO.AddComponent<OutbrainSDKEventListener>();
            outbrainSDKEventListener.OnError += HandleOnError;
            outbrainSDKEventListener.OnSuccess += HandleOnSuccess;
            outbrainSDKEventListener.OnFailure += HandleOnFailure;
        }

        public void SetOnSuccessCallback(System.Action onSuccess)
        {
            onSuccessCallback = onSuccess;
        }

        public void SetOnFailureCallback(System.Action onFailure)
        {
            onFailCallback = onFailure;
        }

        #region Event Handlers

        /// <summary>
        /// A native error is reported to the owner the same way as a failure, through the failure
        /// callback.
        /// </summary>
        protected void HandleOnError(object sender, System.EventArgs e)
        {
            FPLogger.Log("error", "#0080ff");
            HandleOnFailure(null, null);
        }

        protected void HandleOnSuccess(object sender, OutbrainSDKEventArgs e)
        {
            recommendationIndex = e.Index;

            if (onSuccessCallback != null)
            {
                onSuccessCallback();
            }
        }

        protected void HandleOnFailure(object sender, System.EventArgs e)
        {
            if (onFailCallback != null)
            {
                onFailCallback();
            }
        }

        /// <summary>
        /// Native resources are released first, then the callbacks are dropped so late native
        /// messages reach no owner, then the listener object is destroyed.
        /// </summary>
        public void Dispose()
        {
            DisposeNative();
            onSuccessCallback = null;
            onFailCallback = null;

            if (outbrainSDKEventListener != null)
            {
                //TFF-345 [memory][outbrain] Create a script attached to a GameObject to track events, leaving Int classes behind
                outbrainSDKEventListener.OnError -= HandleOnError;
                outbrainSDKEventListener.OnSuccess -= HandleOnSuccess;
                outbrainSDKEventListener = null;
            }

            if (outbrainEventListenerGO != null)
            {
                UnityEngine.Object.Destroy(outbrainEventListenerGO);
                outbrainEventListenerGO = null;
            }
        }

        #endregion
    }
}
