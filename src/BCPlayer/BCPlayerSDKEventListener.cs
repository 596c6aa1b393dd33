/*
 * Receives callbacks from the native player through public lower-case methods on a MonoBehaviour;
 * each method logs, and some re-raise C# events that the bridge subscribes to. Of the native
 * callbacks, only error, complete and done become events, and they carry BCPlayerEventArgs. Ad
 * events and the other playback states are only logged, except that the first ad play and the
 * first video play also send tracking events. Unity's application pause and resume are forwarded
 * as the exit and resume experience events. OnDestroy clears every subscriber, so destroying the
 * GameObject detaches the bridge.
 */
using System;
using System.Collections.Generic;
using DRAVAVAN.Frontpage.Data.Content;
using UnityEngine;

namespace BCPlayer
{
    public class BCPlayerSDKEventListener : MonoBehaviour
    {
        public event EventHandler<BCPlayerEventArgs> OnError;
        public event EventHandler<BCPlayerEventArgs> OnComplete;
        public event EventHandler OnExitExperience;
        public event EventHandler OnResumeExperience;
        public event EventHandler<BCPlayerEventArgs> OnDone;

        /// <summary>
        /// These flags live per instance. The bridge creates a new listener for each playback, so
        /// each kind of tracking fires at most once per playback.
        /// </summary>
        bool hasTrackedOnAdPlay = false;
        bool hasTrackedOnVideoPlay = false;

        #region BC Player Event Callbacks
        public void onAdSkipped(String _tag)
        {
            FPLogger.Log("BCPlayerSDKEventListener: Ad Skipped " + _tag, "#0080ff");
        }

        public void onAdPlay(String _tag)
        {
            FPLogger.Log("BCPlayerSDKEventListener: Ad Play " + _tag, "#0080ff");

            // Repeated onAdPlay calls are still logged but are not tracked again.
            if (hasTrackedOnAdPlay)
            {
                return;
            }

            hasTrackedOnAdPlay = true;

            var trackingData = new Dictionary<string, string>();
            trackingData.Add("Source", "Video");
            // Two events are sent: the ad-displayed event with Source set to Video, and a
            // catch-all event with no data.
            AppContent.Instance.TrackingManager.TrackEvent("BRIGHTCOVE_VIDEOAD_DISPLAYED", trackingData);
            AppContent.Instance.TrackingManager.TrackEvent("VIDEOAD_CATCHALL", null);
        }

        public void onAdPause(String _tag)
        {
            FPLogger.Log("BCPlayerSDKEventListener: Ad Pause " + _tag, "#0080ff");
        }

        public void onAdImpression(String _tag)
        {
            FPLogger.Log("BCPlayerSDKEventListener: Ad Impression " + _tag, "#0080ff");
        }

        public void onAdIdle(String _tag)
        {
            FPLogger.Log("BCPlayerSDKEventListener: Ad Idle " + _tag, "#0080ff");
        }

        /// <summary>
        /// Ad errors are only logged and do not raise OnError, so an ad failure never sets the
        /// bridge's error message.
        /// </summary>
        public void onAdError(String _error)
        {
            FPLogger.Log("BCPlayerSDKEventListener: Ad Error " + _error, "#0080ff");
        }

        public void onAdComplete(String _tag)
        {
            FPLogger.Log("BCPlayerSDKEventListener: Ad Complete " + _tag, "#0080ff");
        }

        public void onAdClick(String _tag)
        {
            FPLogger.Log("BCPlayerSDKEventListener: Ad Click " + _tag, "#0080ff");
        }

        public void onAdBuffer(String _tag)
        {
            FPLogger.Log("BCPlayerSDKEventListener: Ad Buffer " + _tag, "#0080ff");
        }

        public void onPlay()
        {
            FPLogger.Log("BCPlayerSDKEventListener: Play", "#0080ff");

            // As with ad play, only the first onPlay is tracked.
            if (hasTrackedOnVideoPlay)
            {
                return;
            }

            hasTrackedOnVideoPlay = true;

            var trackingData = new Dictionary<string, string>();
            trackingData.Add("Source", "Video");
            AppContent.Instance.TrackingManager.TrackEvent("BRIGHTCOVE_VIDEOCONTENT_DISPLAYED", trackingData);
        }

        public void onMediaSelected()
        {
            FPLogger.Log("BCPlayerSDKEventListener: Media Selected", "#0080ff");
        }

        public void onIdle()
        {
            FPLogger.Log("BCPlayerSDKEventListener: Idle", "#0080ff");
        }

        public void onError(String _error)
        {
            FPLogger.Log("BCPlayerSDKEventListener: Error " + _error, "#0080ff");

            if (OnError != null)
            {
                // The event carries completed false and the text "0", so the bridge records the
                // error and marks the playback as not completed.
                OnError(this, new BCPlayerEventArgs(_error, false, "0"));
            }
        }

        public void onComplete()
        {
            FPLogger.Log("BCPlayerSDKEventListener: Complete", "#0080ff");

            if (OnComplete != null)
            {
                // The percentage here is "0"; the real value arrives only with onDone.
                OnComplete(this, new BCPlayerEventArgs(null, true, "0"));
            }
        }

        public void onBuffer()
        {
            FPLogger.Log("BCPlayerSDKEventListener: Buffer", "#0080ff");
        }

        public void onPause()
        {
            FPLogger.Log("BCPlayerSDKEventListener: Pause", "#0080ff");
        }

        public void onDone(String percentage)
        {
            FPLogger.Log("BCPlayerSDKEventListener: Done percentage: `" + percentage + "`", "#0080ff");

            if (OnDone != null)
            {
                // The raw text is parsed by BCPlayerEventArgs, so "inf" reports 1.0 and unparsable
                // text reports 0. The completed flag is always true here, but the bridge's done
                // handler reads only the percentage and reports its own recorded completion state.
                OnDone(this, new BCPlayerEventArgs(null, true, percentage));
            }
        }
        #endregion

        #region Destroy
        /// <summary>
        /// This runs when the bridge destroys the GameObject in CleanUp. Dropping the subscribers
        /// here means nothing raised afterwards reaches the bridge.
        /// </summary>
        public void OnDestroy()
        {
            OnError = null;
            OnDone = null;
            OnComplete = null;
            OnExitExperience = null;
            OnResumeExperience = null;
        }
        #endregion

        #region Application Pause/Resume
        /// <summary>
        /// Unity calls this with true when the app goes to the background and with false when it
        /// comes back.
        /// </summary>
        public void OnApplicationPause(bool isPaused)
        {
            if (isPaused)
            {
                FPLogger.Log("BCPlayerSDKEventListener: Exit Experience", "#0080ff");
                if (OnExitExperience != null)
                {
                    OnExitExperience(this, EventArgs.Empty);
                }
            }
            else
            {
                FPLogger.Log("BCPlayerSDKEventListener: Resume Experience", "#0080ff");
                if (OnResumeExperience != null)
                {
                    OnResumeExperience(this, EventArgs.Empty);
                }
            }
        }
        #endregion
    }
}
