/*
 * Holds the shared half of the video player bridge. It reads the account, policy and ad-rules
 * settings from app config, creates a listener GameObject for each playback, and turns listener
 * callbacks into dispatches on the owning BCPlayerSDK. PlayVideo must run first because it resets
 * per-playback state and wires the five listener events; platform subclasses call base.PlayVideo
 * and then launch their native player with the listener's GameObject name. The error and complete
 * callbacks only record state, while the done callback reports that state and tears everything
 * down through the same CleanUp that Dispose uses.
 */
using System;
using DRAVAVAN.Frontpage.Data.Content;
using UnityEngine;

namespace BCPlayer
{
    public class AbstractBCPlayerSDKBridge : IDisposable
    {
        protected GameObject m_BCPlayerEventListenerGO;
        protected BCPlayerSDKEventListener m_BCPlayerEventListener;

        /// <summary>
        /// These are field initializers, so they are read once when the bridge is constructed and
        /// need AppContent.Instance to be ready at that point; later config changes do not reach
        /// this instance.
        /// </summary>
        protected readonly string accountId = AppContent.Instance.AppData.Config.BrightcoveAccountID;
        protected readonly string policyKey = AppContent.Instance.AppData.Config.BrightcovePolicyKey;
        protected readonly string adRulesURL = AppContent.Instance.AppData.Config.BrightcoveAdRulesURL;

        /// <summary>
        /// This is the owner that receives every dispatch. It is set only by the public
        /// constructor, since the constructor without a modifier is private and would leave it
        /// null.
        /// </summary>
        private BCPlayerSDK bcPlayerSDK;

        /// <summary>
        /// The error text and completion flag are reset in PlayVideo, filled by the error and
        /// complete handlers, and read when the done callback reports.
        /// </summary>
        protected string m_ErrorMessage;
        protected bool m_WasVideoCompleted;
        /// <summary>
        /// This is set only in HandleOnDone and is not reset by PlayVideo.
        /// </summary>
        protected double m_percentageWatched;

        AbstractBCPlayerSDKBridge()
        {
        }

        public AbstractBCPlayerSDKBridge(BCPlayerSDK sdk)
        {
            this.bcPlayerSDK = sdk;
        }

        #region Bridge
        public virtual void PlayVideo(string videoId)
        {
            FPLogger.Log("AbstractBCPlayerSDKBridge::PlayVideo()", "#0080ff");
            FPLogger.Log("videoId: " + videoId, "#0080ff");
            FPLogger.Log("accountId: " + accountId, "#0080ff");
            // Only whether the policy key is present is logged, never its value.
            FPLogger.Log("policyKey: " + (string.IsNullOrEmpty(policyKey) ? "<empty>" : "<set>"), "#0080ff");
            FPLogger.Log("adRulesURL: " + adRulesURL, "#0080ff");

            // The reset keeps a previous playback's error or completion from leaking into this
            // playback's done report.
            m_ErrorMessage = string.Empty;
            m_WasVideoCompleted = false;

            // Setup various events and listeners.
            m_BCPlayerEventListenerGO = new GameObject("BCPlayer Event Listener");
            // A fresh listener GameObject is made on every call, and subclasses hand its name to
            // the native player.
            m_BCPlayerEventListener = m_BCPlayerEventListenerGO.AddComponent<BCPlayerSDKEventListener>();
            m_BCPlayerEventListener.OnError += HandleOnError;
            m_BCPlayerEventListener.OnComplete += HandleOnComplete;
            m_BCPlayerEventListener.OnDone += HandleOnDone;
            m_BCPlayerEventListener.OnExitExperience += HandleOnExitExperience;
            m_BCPlayerEventListener.OnResumeExperience += HandleOnResumeExperience;
        }
        #endregion

        #region Event Listeners
        protected void HandleOnDone(object sender, BCPlayerEventArgs e)
        {
            FPLogger.Log("AbstractBCPlayerSDKBridge::HandleOnDone()", "#0080ff");
            // Null args, as on the iOS init-failure path, report 0 percent watched.
            m_percentageWatched = e != null ? e.PercentageWatched : 0;

            // The SDK's dispatch disposes this bridge, which already runs CleanUp. The CleanUp
            // call below therefore runs a second time, so every CleanUp override has to stay
            // harmless when repeated.
            bcPlayerSDK.DispatchOnVideoDone(m_ErrorMessage, m_WasVideoCompleted, m_percentageWatched);

            //Clean up
            CleanUp();
        }

        protected void HandleOnResumeExperience(object sender, EventArgs e)
        {
            FPLogger.Log("AbstractBCPlayerSDKBridge::HandleOnResumeExperience()", "#0080ff");
            bcPlayerSDK.DispatchOnResumeExperience();
        }

        protected void HandleOnExitExperience(object sender, EventArgs e)
        {
            FPLogger.Log("AbstractBCPlayerSDKBridge::HandleOnExitExperience()", "#0080ff");
            bcPlayerSDK.DispatchOnExitExperience();
        }

        protected void HandleOnComplete(object sender, BCPlayerEventArgs e)
        {
            // This handler only records the flag; reporting waits for the done callback.
            m_WasVideoCompleted = e.WasVideoCompleted;
            FPLogger.Log("AbstractBCPlayerSDKBridge::HandleOnComplete() m_WasVideoCompleted: " + m_WasVideoCompleted + " m_percentageWatched: " + m_percentageWatched, "#0080ff");
        }

        protected void HandleOnError(object sender, BCPlayerEventArgs e)
        {
            FPLogger.Log("AbstractBCPlayerSDKBridge::HandleOnError() error: " + e.ErrorMessage, "#0080ff");
            // A later error overwrites an earlier one. The listener always raises errors with a
            // completed flag of false, so an error also marks the playback as not completed.
            m_ErrorMessage = e.ErrorMessage;
            m_WasVideoCompleted = e.WasVideoCompleted;
        }
        #endregion

        #region Clean Up
        protected virtual void CleanUp()
        {
            FPLogger.Log("AbstractBCPlayerSDKBridge::CleanUp()", "#0080ff");
            // The null check turns repeated teardown into a no-op for the listener part.
            if (m_BCPlayerEventListener != null)
            {
                // Handlers are removed before the GameObject is destroyed. Destroying it also runs
                // the listener's OnDestroy, which clears all of its events.
                m_BCPlayerEventListener.OnError -= HandleOnError;
                m_BCPlayerEventListener.OnComplete -= HandleOnComplete;
                m_BCPlayerEventListener.OnDone -= HandleOnDone;
                m_BCPlayerEventListener.OnExitExperience -= HandleOnExitExperience;
                m_BCPlayerEventListener.OnResumeExperience -= HandleOnResumeExperience;

                if (m_BCPlayerEventListenerGO != null)
                {
                    GameObject.Destroy(m_BCPlayerEventListenerGO);
                    m_BCPlayerEventListenerGO = null;
                }

                m_BCPlayerEventListener = null;
            }

            if (Application.platform == RuntimePlatform.OSXEditor ||
                Application.platform == RuntimePlatform.WindowsEditor)
            {
                return;
            }
        }

        /// <summary>
        /// Dispose only runs the teardown; it leaves the reference to the owning SDK in place.
        /// </summary>
        public void Dispose()
        {
            FPLogger.Log("AbstractBCPlayerSDKBridge::Dispose()", "#0080ff");
            CleanUp();
        }
        #endregion
    }
}
