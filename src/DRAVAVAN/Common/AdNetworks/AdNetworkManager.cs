/*
 * Shows one ad of a chosen type by walking a caller-supplied fallback list of provider keys and
 * contexts, trying each registered provider until one reports the ad available and then reports a
 * result. Providers are registered under one or more string keys. A provider that requests
 * reinitialization is disposed and replaced by a fresh instance of the same type, using the same
 * keys and settings. A show call blocks interaction, then the active provider's events are
 * relayed: success ends the run, failure or an unknown error moves to the next list entry, and
 * running out of entries allows interaction and dispatches failure. The list, index, ad type and
 * active provider live in shared fields, so a new show call overwrites the state of any run in
 * progress.
 */
using Altetia.Core;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DRAVAVAN.Common.AdNetworks
{
    public class AdNetworkManager : KAbstractDisposable
    {
        /// <summary>
        /// Raised once the fallback list is exhausted without a successful ad, always after
        /// OnAllowInteraction.
        /// </summary>
        public event EventHandler OnFailure;

        /// <summary>
        /// Raised when the active provider reports success, after its listeners are removed and
        /// interaction is allowed.
        /// </summary>
        public event EventHandler OnSuccess;

        // LISTEN TO THIS TO BLOCK USER INTERACTION
        public event EventHandler OnBlockInteraction;

        /// <summary>
        /// Raised when a provider attempt ends, when the list runs out, and on disposal, so it can
        /// fire more than once in one run.
        /// </summary>
        public event EventHandler OnAllowInteraction;

        /// <summary>
        /// Relayed from the active provider while its ad is being shown, when it leaves the app
        /// experience.
        /// </summary>
        public event EventHandler OnExitExperience;

        /// <summary>
        /// Relayed from the active provider when it returns to the app experience.
        /// </summary>
        public event EventHandler OnResumeExperience;

        #region public:

        public AdNetworkManager ()
        {
            // The map must exist before AddProvider is called; DisposeSelf later sets it to null.
            m_ProvidersByKey = new Dictionary<string, BaseAdNetworkProvider>();
        }

        /// <summary>
        /// The new() constraint lets the manager create the provider itself. It also guarantees the
        /// parameterless constructor that reinitialization later uses through
        /// Activator.CreateInstance. Example: AddProvider&lt;FyberAdNetworkProvider&gt;(vo, "a",
        /// "b") registers one instance under both keys.
        /// </summary>
        public void AddProvider <T>(BaseAdNetworkProviderVO _providerVO, params string[] _providerLookupKeys) where T : BaseAdNetworkProvider, new()
        {
            T provider = new T();
            CreateProvider(provider, _providerVO, _providerLookupKeys);
        }

        /// <summary>
        /// Initializes the provider and subscribes to its reinitialize requests before mapping it,
        /// so it is ready before any key can reach it. With an empty key array, the provider is set
        /// up but never looked up.
        /// </summary>
        void CreateProvider(BaseAdNetworkProvider _provider, BaseAdNetworkProviderVO _providerVO, string[] _keys)
        {
            _provider.InitializeProvider(_providerVO);
            _provider.OnRequestReinitializeProvider += HandleOnRequestReinitializeProvider;
            
            
            
            for (int i = 0, length = _keys.Length; i < length; i++)
            {
                string key = _keys[i];
                Debug.Log("[AD NETWORK MANAGER] - Adding new provider with key " + key + " and type " + _provider);
                // Dictionary.Add throws ArgumentException for a key that is already mapped; keys
                // earlier in the array stay registered.
                m_ProvidersByKey.Add(key, _provider);
            }
        }

        /// <summary>
        /// Replaces the sending provider: it finds every key mapped to it, removes them, disposes
        /// it and registers a new instance of the same runtime type with the same settings VO under
        /// those keys.
        /// </summary>
        void HandleOnRequestReinitializeProvider (object _sender, EventArgs _args)
        {
            BaseAdNetworkProvider provider = (BaseAdNetworkProvider)_sender;
            BaseAdNetworkProviderVO providerVO = provider.ProviderVO;
            Type type = provider.GetType();

            // Keys are collected first because the dictionary cannot be changed while it is being
            // enumerated.
            List<string> keys = new List<string>();

            foreach (KeyValuePair<string, BaseAdNetworkProvider> entry in m_ProvidersByKey)
            {
                // Matches by reference, so one instance registered under two keys yields both
                // keys.
                if (entry.Value == provider)
                {
                    keys.Add(entry.Key);
                }
            }

            for (int i = 0, length = keys.Count; i < length; i++)
            {
                string key = keys[i];
                Debug.Log("[AD NETWORK MANAGER] - Reinitializing Provider with key " + key + " and type " + type);
                m_ProvidersByKey.Remove(keys[i]);
            }

            // Disposing clears the old provider's events, including this manager's subscription,
            // so it cannot request reinitialization again.
            provider.Dispose();

            // Uses the runtime type, so a subclass is rebuilt as that subclass; AddProvider's
            // constraint ensures it has a parameterless constructor.
            BaseAdNetworkProvider newProvider = (BaseAdNetworkProvider)Activator.CreateInstance(type);
            CreateProvider(newProvider, providerVO, keys.ToArray());
        }

        /// <summary>
        /// Each public show method only records the ad type and starts the shared ShowAd flow. The
        /// type decides which availability check and show call the providers receive.
        /// </summary>
        public void ShowRewardedVideo(List<AdNetworkVO> _networkFallbackList)
        {
            m_ActiveAdType = AdType.REWARDED_VIDEO;
            ShowAd(_networkFallbackList);
        }

        public void ShowNormalVideo(List<AdNetworkVO> _networkFallbackList)
        {
            m_ActiveAdType = AdType.NORMAL_VIDEO;
            ShowAd(_networkFallbackList);
        }

        public void ShowInterstitial(List<AdNetworkVO> _networkFallbackList)
        {
            m_ActiveAdType = AdType.INTERSTITIAL;
            ShowAd(_networkFallbackList);
        }

        public void ShowOfferwall(List<AdNetworkVO> _networkFallbackList)
        {
            m_ActiveAdType = AdType.OFFERWALL;
            ShowAd(_networkFallbackList);
        }

        /// <summary>
        /// Stores the list by reference and restarts at index 0. Interaction is blocked before the
        /// first attempt and allowed again by whichever handler ends the attempt.
        /// </summary>
        void ShowAd(List<AdNetworkVO> _networkFallbackList)
        {
            m_NetworkFallbackList = _networkFallbackList;
            m_NetworkFallbackIndex = 0;
            DispatchBlockInteraction();
            ShowInternalAd();
        }

        void ShowInternalAd()
        {
            // Reached at once with an empty list: 0 >= 0, so Fallback moves to index 1 and,
            // because 1 >= 0, reports failure.
            if (m_NetworkFallbackIndex >= m_NetworkFallbackList.Count)
            {
                Fallback();
                return;
            }

            AdNetworkVO vo = m_NetworkFallbackList[m_NetworkFallbackIndex];
            // Cleared first so an unmapped key does not leave the previous entry's provider
            // active.
            m_ActiveProvider = null;
            string key = vo.ProviderKey;
            // A missing key is treated like an unavailable ad and skipped.
            if (m_ProvidersByKey.ContainsKey(key))
            {
                m_ActiveProvider = m_ProvidersByKey[key];
            }

            if (m_ActiveProvider == null)
            {
                Debug.Log("[AD NETWORK MANAGER] - No provider for ProviderKey " + key + ", trying to fallback.");
                Fallback();
                return;
            }

            Debug.Log("[AD NETWORK MANAGER] - Checking if ad is available for provider "+ key + " for ad type: " + m_ActiveAdType);
            bool isAvailable = false;
            // Both this check and the later show call are chosen by m_ActiveAdType, so a provider
            // is asked about the same ad type it is then asked to show.
            switch (m_ActiveAdType)
            {
            case AdType.REWARDED_VIDEO:
                isAvailable = m_ActiveProvider.IsRewardedVideoAvailable(vo.ContextVO);
                break;
            case AdType.NORMAL_VIDEO:
                isAvailable = m_ActiveProvider.IsNormalVideoAvailable(vo.ContextVO);
                break;
            case AdType.INTERSTITIAL:
                isAvailable = m_ActiveProvider.IsInterstitialAvailable(vo.ContextVO);
                break;
            case AdType.OFFERWALL:
                isAvailable = m_ActiveProvider.IsOfferWallAvailable(vo.ContextVO);
                break;
            default:
                break;
            }

            // Listeners are attached only when the ad will be shown, and before the show call, so
            // a provider that reports its result from inside Show is still heard.
            if (isAvailable)
            {
                m_ActiveProvider.OnExitExperience += HandleProviderOnExitExperience;
                m_ActiveProvider.OnResumeExperience += HandleProviderOnResumeExperience;
                m_ActiveProvider.OnFailure += HandleProviderOnFailure;
                m_ActiveProvider.OnSuccess += HandleProviderOnSuccess;
                m_ActiveProvider.OnUnknownError += HandleProviderOnUnknownError;

                Debug.Log("[AD NETWORK MANAGER] - Showing Ad with type " + m_ActiveAdType + " for provider " + m_ActiveProvider);
                switch (m_ActiveAdType)
                {
                case AdType.REWARDED_VIDEO:
                    m_ActiveProvider.ShowRewardedVideo(vo.ContextVO);
                    break;
                case AdType.NORMAL_VIDEO:
                    m_ActiveProvider.ShowNormalVideo(vo.ContextVO);
                    break;
                case AdType.INTERSTITIAL:
                    m_ActiveProvider.ShowInterstitial(vo.ContextVO);
                    break;
                case AdType.OFFERWALL:
                    m_ActiveProvider.ShowOfferWall(vo.ContextVO);
                    break;
                default:
                    break;
                }
            }
            else
            {
                // No listeners were attached on this path, so Fallback can move on without
                // removing any.
                Debug.Log("[AD NETWORK MANAGER] - Ad with type " + m_ActiveAdType + " for provider " + m_ActiveProvider + " is not available, trying to fallback.");
                Fallback();
            }
        }

        /// <summary>
        /// Detaches from the failed provider before falling back, so later events from it do not
        /// reach the next attempt; unknown errors take the same path. Example: with list [A, B], if
        /// A fails the index becomes 1 and B is tried; if B also fails, the index becomes 2,
        /// reaches Count, and OnFailure fires.
        /// </summary>
        void HandleProviderOnFailure (object _sender, EventArgs _args)
        {
            RemoveActiveProviderListeners();
            DispatchAllowInteraction();
            Debug.Log("[AD NETWORK MANAGER] - Ad failed with provider " + m_ActiveProvider + " trying to fallback.");
            Fallback();
        }

        /// <summary>
        /// Ends the run: no further entries are tried after one success.
        /// </summary>
        void HandleProviderOnSuccess (object _sender, EventArgs _args)
        {
            RemoveActiveProviderListeners();
            DispatchAllowInteraction();
            Debug.Log("[AD NETWORK MANAGER] - Ad successful with provider " + m_ActiveProvider);
            DispatchSuccess();
        }

        void HandleProviderOnUnknownError(object _sender, EventArgs _args)
        {
            HandleProviderOnFailure(_sender, _args);
        }

        void HandleProviderOnExitExperience (object _sender, EventArgs _args)
        {
            DispatchExitExperience();
        }

        void HandleProviderOnResumeExperience (object _sender, EventArgs _args)
        {
            DispatchResumeExperience();
        }

        /// <summary>
        /// Expects m_ActiveProvider to be the provider subscribed in ShowInternalAd; only the
        /// failure and success handlers call it.
        /// </summary>
        void RemoveActiveProviderListeners()
        {
            m_ActiveProvider.OnExitExperience -= HandleProviderOnExitExperience;
            m_ActiveProvider.OnResumeExperience -= HandleProviderOnResumeExperience;
            m_ActiveProvider.OnFailure -= HandleProviderOnFailure;
            m_ActiveProvider.OnSuccess -= HandleProviderOnSuccess;
            m_ActiveProvider.OnUnknownError -= HandleProviderOnUnknownError;
        }

        /// <summary>
        /// Always advances the index before testing it, so the entry just tried is never retried.
        /// </summary>
        void Fallback()
        {
            m_NetworkFallbackIndex++;
            Debug.Log("[AD NETWORK MANAGER] - Falling back with index " + m_NetworkFallbackIndex);

            if (m_NetworkFallbackIndex >= m_NetworkFallbackList.Count)
            {
                Debug.Log("[AD NETWORK MANAGER] - Ran out of Video Providers with index " + m_NetworkFallbackIndex + " and provider count " + m_NetworkFallbackList.Count);
                // Interaction is allowed before failure is reported, so failure listeners see the
                // unblocked state.
                DispatchAllowInteraction();
                DispatchFailure();
            }
            else
            {
                Debug.Log("[AD NETWORK MANAGER] - Playing the next fallback ad");
                ShowInternalAd();
            }
        }

        /// <summary>
        /// Each Dispatch method checks for subscribers first and logs only when there is at least
        /// one.
        /// </summary>
        void DispatchSuccess()
        {
            if (OnSuccess != null)
            {
                Debug.Log("[AD NETWORK MANAGER] - Dispatching OnSuccess Event");
                EventUtil.NotifyEvent(OnSuccess, this);
            }
        }

        void DispatchFailure()
        {
            if (OnFailure != null)
            {
                Debug.Log("[AD NETWORK MANAGER] - Dispatching OnFailure Event");
                EventUtil.NotifyEvent(OnFailure, this);
            }
        }

        void DispatchBlockInteraction()
        {
            if (OnBlockInteraction != null)
            {
                Debug.Log("[AD NETWORK MANAGER] - Dispatching OnBlockInteraction Event");
                EventUtil.NotifyEvent(OnBlockInteraction, this);
            }
        }

        void DispatchAllowInteraction()
        {
            if (OnAllowInteraction != null)
            {
                Debug.Log("[AD NETWORK MANAGER] - Dispatching OnAllowInteraction Event");
                EventUtil.NotifyEvent(OnAllowInteraction, this);
            }
        }

        void DispatchExitExperience()
        {
            if (OnExitExperience != null)
            {
                Debug.Log("[AD NETWORK MANAGER] - Dispatching OnExitExperience Event");
                EventUtil.NotifyEvent(OnExitExperience, this);
            }
        }

        void DispatchResumeExperience()
        {
            if (OnResumeExperience != null)
            {
                Debug.Log("[AD NETWORK MANAGER] - Dispatching OnResumeExperience Event");
                EventUtil.NotifyEvent(OnResumeExperience, this);
            }
        }

        #endregion

        #region disposable:

        /// <summary>
        /// Allows interaction first so a UI blocked by an unfinished run is released before the
        /// events are cleared.
        /// </summary>
        protected override void DisposeSelf ()
        {
            DispatchAllowInteraction();

            OnAllowInteraction = null;
            OnBlockInteraction = null;
            OnExitExperience = null;
            OnFailure = null;
            OnResumeExperience = null;
            OnSuccess = null;

            m_ActiveProvider = null;

            if (m_ProvidersByKey != null)
            {
                // A provider mapped under several keys appears several times here; the IsDisposed
                // check disposes it once.
                foreach (KeyValuePair<string, BaseAdNetworkProvider> entry in m_ProvidersByKey)
                {
                    if (entry.Value != null && !entry.Value.IsDisposed)
                    {
                        entry.Value.Dispose();
                    }
                }

                m_ProvidersByKey.Clear();
                m_ProvidersByKey = null;
            }

            m_NetworkFallbackList = null;

            base.DisposeSelf();
        }

        #endregion

        // ============================================================================== //
        // PRIVATE                                                                        //
        // ============================================================================== //

        #region private:

        private Dictionary<string, BaseAdNetworkProvider> m_ProvidersByKey;
        /// <summary>
        /// Set by ShowAd and read by ShowInternalAd and Fallback for the current run.
        /// </summary>
        private List<AdNetworkVO> m_NetworkFallbackList;
        /// <summary>
        /// Index of the entry being tried; it reaches Count only when the run has ended in failure.
        /// </summary>
        private int m_NetworkFallbackIndex;
        /// <summary>
        /// Provider of the current attempt, or null when its key is unmapped; its events are
        /// subscribed only while its ad is being shown.
        /// </summary>
        private BaseAdNetworkProvider m_ActiveProvider;
        private AdType m_ActiveAdType;

        enum AdType
        {
            REWARDED_VIDEO,
            NORMAL_VIDEO,
            INTERSTITIAL,
            OFFERWALL
        }

        #endregion
    }
}
