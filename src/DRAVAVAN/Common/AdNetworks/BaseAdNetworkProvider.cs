/*
 * Defines the provider contract the manager drives: four availability checks, four show calls, and
 * events for success, failure, unknown error, reinitialization request, and leaving or returning
 * to the app experience. Unless a subclass overrides them, availability checks return false and
 * show calls do nothing, so the manager skips a provider for any ad type it does not support.
 * Subclasses report through the protected Dispatch methods. These track whether an exit was
 * announced and send the missing resume before any success, failure, error or reinitialization
 * request. InitializeProvider must run before ProviderVO or IsEnabled reflect the settings.
 */
using Altetia.Core;
using System;
using UnityEngine;

namespace DRAVAVAN.Common.AdNetworks
{
    public class BaseAdNetworkProvider : KAbstractDisposable
    {
        public event EventHandler OnFailure;

        public event EventHandler OnSuccess;

        public event EventHandler OnRequestReinitializeProvider;

        public event EventHandler OnExitExperience;

        public event EventHandler OnResumeExperience;

        public event EventHandler OnUnknownError;

        /// <summary>
        /// Null until InitializeProvider runs; the manager reuses it to rebuild the provider on
        /// reinitialization.
        /// </summary>
        public BaseAdNetworkProviderVO ProviderVO
        {
            get {return m_ProviderVO; }
        }

        /// <summary>
        /// Seeded from the settings VO at initialization; changing it later does not alter the VO.
        /// </summary>
        public bool IsEnabled
        {
            get {return m_IsEnabled; }
            set {m_IsEnabled = value; }
        }

        #region initialize:

        /// <summary>
        /// FyberAdNetworkProvider calls this first, so ProviderVO and IsEnabled are set before its
        /// own setup reads them.
        /// </summary>
        internal virtual void InitializeProvider (BaseAdNetworkProviderVO _vo)
        {
            m_ProviderVO = _vo;
            IsEnabled = m_ProviderVO.IsEnabled;
        }

        #endregion

        #region checking availibility:

        /// <summary>
        /// Defaults to false; overrides decide per ad type.
        /// </summary>
        internal virtual bool IsRewardedVideoAvailable(AdNetworkContextVO _context)
        {
            return false;
        }

        internal virtual bool IsNormalVideoAvailable(AdNetworkContextVO _context)
        {
            return false;
        }

        internal virtual bool IsInterstitialAvailable(AdNetworkContextVO _context)
        {
            return false;
        }

        internal virtual bool IsOfferWallAvailable(AdNetworkContextVO _context)
        {
            return false;
        }

        #endregion

        #region request:

        internal virtual void ShowRewardedVideo(AdNetworkContextVO _context)
        {
        }

        internal virtual void ShowNormalVideo(AdNetworkContextVO _context)
        {
        }

        internal virtual void ShowInterstitial(AdNetworkContextVO _context)
        {
        }

        internal virtual void ShowOfferWall(AdNetworkContextVO _context)
        {
        }

        #endregion

        #region disposable:

        /// <summary>
        /// Clearing the events drops every subscriber, including the manager's handlers, so no one
        /// is left to receive later dispatches.
        /// </summary>
        protected override void DisposeSelf ()
        {
            OnFailure = null;
            OnSuccess = null;
            OnRequestReinitializeProvider = null;
            OnExitExperience = null;
            OnResumeExperience = null;
            OnUnknownError = null;
            base.DisposeSelf();
        }

        #endregion

        // ============================================================================== //
        // PRIVATE                                                                        //
        // ============================================================================== //

        #region private:

        private BaseAdNetworkProviderVO m_ProviderVO;
        private bool m_IsEnabled;
        /// <summary>
        /// True between DispatchExitExperience and the next DispatchResumeExperience.
        /// </summary>
        private bool m_IsOutOfExperience;

        /// <summary>
        /// If an exit was announced without a resume, listeners get the resume before the result,
        /// so the app returns to its experience even when a subclass reports only the outcome.
        /// </summary>
        protected void DispatchFailure()
        {
            if(m_IsOutOfExperience)
            {
                DispatchResumeExperience();
            }
            EventUtil.NotifyEvent(OnFailure, this);
        }

        protected void DispatchSuccess()
        {
            if(m_IsOutOfExperience)
            {
                DispatchResumeExperience();
            }
            EventUtil.NotifyEvent(OnSuccess, this);
        }

        protected void DispatchRequestReinitializeProvider()
        {
            if(m_IsOutOfExperience)
            {
                DispatchResumeExperience();
            }
            EventUtil.NotifyEvent(OnRequestReinitializeProvider, this);
        }

        /// <summary>
        /// Sets the flag so a later result dispatch sends the missing resume.
        /// </summary>
        protected void DispatchExitExperience()
        {
            m_IsOutOfExperience = true;
            EventUtil.NotifyEvent(OnExitExperience, this);
        }

        /// <summary>
        /// Clears the flag, so a result dispatched after an explicit resume does not send a second
        /// one.
        /// </summary>
        protected void DispatchResumeExperience()
        {
            m_IsOutOfExperience = false;
            EventUtil.NotifyEvent(OnResumeExperience, this);
        }

        protected void DispatchUnknownError()
        {
            if(m_IsOutOfExperience)
            {
                DispatchResumeExperience();
            }
            EventUtil.NotifyEvent(OnUnknownError, this);
        }

        #endregion
    }
}
