/*
 * Starts attribution tracking on mobile and, from the first conversion data, decides which of
 * three events to raise: continue, auto-login required or promo-key handling. Init either
 * schedules a plain continue (when disabled or not on mobile) or creates a persistent callbacks
 * GameObject, subscribes to its success and failure events, configures the SDK and requests
 * conversion data. Whichever callback arrives first unsubscribes both, so the decision is made
 * once. The encrypted SSO in the result is compared with the one given to the constructor. Event
 * tracking reaches the SDK only when the manager is enabled, available and running on mobile.
 */
using System;
using System.Collections.Generic;
using DRAVAVAN.Common.Manager;
using UnityEngine;

namespace DRAVAVAN.Common.AppsFlyerSDK
{
    public class AppsFlyerManager : BaseManager
    {
        /// <summary>
        /// This is the encrypted SSO known before launch. When the conversion data carries the same
        /// value, the account is treated as the same one and startup simply continues.
        /// </summary>
        private readonly string m_StoredEncSSO;
        private GameObject m_GameObject;
        private AppsFlyerTrackerCallbacks m_AppsFlyerEventListener;
        private AppsFlyerConversionDataVO m_ConversionVO;

        public string UserGMT;
        public string UserEmail;

        public AppsFlyerManager(bool _isEnabled, string _storedEncSSO) : base(_isEnabled) { m_StoredEncSSO = _storedEncSSO; }

        #region Events

        public event EventHandler OnContinue;
        public event EventHandler OnAutoLoginRequired;
        public event EventHandler OnShouldHandlePromoKey;

        #endregion

        #region Getters/Setters

        /// <summary>
        /// This getter and the next two read m_ConversionVO without a null check, so they need
        /// conversion data to have been received; EncSSO below returns empty instead.
        /// </summary>
        public string PromoKey
        {
            get { return m_ConversionVO.PromoKey; }
        }

        public string MediaSource
        {
            get { return m_ConversionVO.MediaSource; }
        }

        public string Campaign
        {
            get { return m_ConversionVO.Campaign; }
        }

        /// <summary>
        /// Null and empty values both become string.Empty, so callers never get null from this
        /// getter.
        /// </summary>
        public string EncSSO
        {
            get
            {
                if (m_ConversionVO != null &&
                    !string.IsNullOrEmpty(m_ConversionVO.EncSSO))
                {
                    return m_ConversionVO.EncSSO;
                }
                else
                {
                    return string.Empty;
                }
            }
        }
        #endregion

        #region AppsFlyer SDK
        public void Init(string _iOSDevKey, string _appID, string _androidDevKey, string _androidPackageName)
        {
            if (!IsEnabled)
            {
                // OnContinue is deferred by one frame rather than raised inside Init, so
                // subscribers added right after Init returns still receive it.
                Altetia.Util.UpdateUtil.CallLaterFrames(1, DispatchContinue);
                return;
            }

            if (Application.platform == RuntimePlatform.Android ||
                Application.platform == RuntimePlatform.IPhonePlayer)
            {
                // The GameObject name matches the first argument to loadConversionData, which
                // tells the SDK which object receives the conversion callbacks; DontDestroyOnLoad
                // keeps that object alive across scene loads.
                m_GameObject = new GameObject("AppsFlyerTrackerCallbacks");
                GameObject.DontDestroyOnLoad(m_GameObject);
                m_AppsFlyerEventListener = m_GameObject.AddComponent<AppsFlyerTrackerCallbacks>();
                m_AppsFlyerEventListener.OnConversionDataReceivedSuccess += HandleOnConversionDataReceivedSuccess;
                m_AppsFlyerEventListener.OnConversionDataReceivedFailed += HandleOnConversionDataReceivedFailed;
                AppsFlyer.setAppsFlyerKey(_androidDevKey);
                AppsFlyer.setAppID(_androidPackageName);
                AppsFlyer.loadConversionData("AppsFlyerTrackerCallbacks",
                    "didReceiveConversionData",
                    "didReceiveConversionDataWithError");
                AppsFlyer.trackAppLaunch();
            }
            else
            {
                Altetia.Util.UpdateUtil.CallLaterFrames(1, DispatchContinue);
            }
        }

        private void HandleOnConversionDataReceivedSuccess(string _conversionData)
        {
            // Clear event listeners
            m_AppsFlyerEventListener.OnConversionDataReceivedSuccess -= HandleOnConversionDataReceivedSuccess;
            m_AppsFlyerEventListener.OnConversionDataReceivedFailed -= HandleOnConversionDataReceivedFailed;

            // create the value object from the conversion data
            m_ConversionVO = new AppsFlyerConversionDataVO();
            m_ConversionVO.Serialization.DeserializeFromJSONString(_conversionData);
            // The decision order is: organic leads to continue; the same EncSSO as stored leads to
            // continue; otherwise a non-empty EncSSO leads to auto-login, then a non-empty promo
            // key leads to promo handling, and anything else continues. For example, a non-organic
            // result with EncSSO "x" and a stored value of "y" raises OnAutoLoginRequired even
            // when a promo key is also present.
            if (m_ConversionVO.AFStatus == AppsFlyerConversionDataVO.STATUS_ORGANIC)
            {
                DispatchContinue();
            }
            else
            {
                // Check for same account
                if (m_ConversionVO.EncSSO == m_StoredEncSSO)
                {
                    DispatchContinue();
                }
                else // Different account logged in
                {
                    // If the new account has an EncSSO then dispatch that there should be an
                    // auto login
                    if (HandleAutoLoginFlow())
                    {
                        EventUtil.NotifyEvent(OnAutoLoginRequired, this);
                    }
                    // If the new account doesn't have an EncSSO and has a PromoKey then dispatch that
                    // the promo key should be handled
                    else if (ShouldHandlePromoKeyFlow())
                    {
                        EventUtil.NotifyEvent(OnShouldHandlePromoKey, this);
                    }
                    else
                    {
                        DispatchContinue();
                    }
                }
            }
        }

        private void HandleOnConversionDataReceivedFailed(string _error)
        {
            // Clear event listeners
            m_AppsFlyerEventListener.OnConversionDataReceivedSuccess -= HandleOnConversionDataReceivedSuccess;
            m_AppsFlyerEventListener.OnConversionDataReceivedFailed -= HandleOnConversionDataReceivedFailed;
            Debug.Log("Conversion Data Failed");
            // On failure the app continues without conversion data, and m_ConversionVO stays null.
            DispatchContinue();
        }
        #endregion

        #region Analytics Methods

        /// <summary>
        /// Both overloads silently drop the event unless the manager is enabled, available and on
        /// Android or iOS. This one sends a single value, and the next sends a dictionary as a rich
        /// event.
        /// </summary>
        public void TrackEvent(string _event, string _eventValue)
        {
            if (IsEnabled &&
                IsAvailable)
            {
                if (Application.platform == RuntimePlatform.Android ||
                    Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    AppsFlyer.trackEvent(_event, _eventValue);
                }
            }
        }

        public void TrackEvent(string _event, Dictionary<string, string> _eventValues)
        {
            if (IsEnabled &&
               IsAvailable)
            {
                if (Application.platform == RuntimePlatform.Android ||
                    Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    AppsFlyer.trackRichEvent(_event, _eventValues);
                }
            }
        }
        #endregion

        #region Auto Login flow

        /// <summary>
        /// Returns true when the conversion data carries a non-empty EncSSO.
        /// </summary>
        private bool HandleAutoLoginFlow()
        {
            return !string.IsNullOrEmpty(m_ConversionVO.EncSSO);
        }

        #endregion

        #region Promo Key flow
        private bool ShouldHandlePromoKeyFlow()
        {
            return !string.IsNullOrEmpty(m_ConversionVO.PromoKey);
        }
        #endregion

        #region Base64 utils
        /// <summary>
        /// Restores missing '=' padding before decoding: a 6-character input gets 2 added (6 % 4 =
        /// 2, 4 - 2 = 2) to reach 8. Invalid input, and a null string, end in the catch, which logs
        /// the error and returns null.
        /// </summary>
        private string Base64Decode(string str)
        {
            var data = str;
            string decodedString = null;

            try
            {
                if (data.Length % 4 != 0)
                {

                    data = data.PadRight(data.Length + (4 - data.Length % 4), '=');
                }
                decodedString = System.Text.Encoding.UTF8.GetString(
                    System.Convert.FromBase64String(data)
                    );
            }
            catch (Exception e)
            {
                Debug.Log("error base64 decoding string");
                Debug.LogError(e);
            }

            return decodedString;
        }

        /// <summary>
        /// Uses the same padding and error handling as Base64Decode but returns the raw bytes
        /// instead of UTF-8 text.
        /// </summary>
        private byte[] Base64DecodeBytes(string str)
        {
            var data = str;
            byte[] decodedBytes = null;

            try
            {
                if (data.Length % 4 != 0)
                {
                    data = data.PadRight(data.Length + (4 - data.Length % 4), '=');
                }
                decodedBytes = System.Convert.FromBase64String(data);
            }
            catch (Exception e)
            {
                Debug.Log("error base64 decoding string");
                Debug.LogError(e);
            }

            return decodedBytes;
        }
        #endregion

        #region DispatchContinue
        /// <summary>
        /// Every path that lets startup go on without auto-login or promo-key handling ends here.
        /// </summary>
        private void DispatchContinue()
        {
            EventUtil.NotifyEvent(OnContinue, this);
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Subscribers are cleared first so nothing is raised during teardown; then the handlers
        /// are removed from the callbacks object and the object is destroyed.
        /// </summary>
        protected override void DisposeSelf()
        {
            m_ConversionVO = null;

            OnContinue = null;
            OnAutoLoginRequired = null;
            OnShouldHandlePromoKey = null;

            if (m_AppsFlyerEventListener != null)
            {
                m_AppsFlyerEventListener.OnConversionDataReceivedSuccess -= HandleOnConversionDataReceivedSuccess;
                m_AppsFlyerEventListener.OnConversionDataReceivedFailed -= HandleOnConversionDataReceivedFailed;
                GameObject.Destroy(m_AppsFlyerEventListener.gameObject);
                m_AppsFlyerEventListener = null;
            }
            if (m_GameObject != null)
            {
                GameObject.Destroy(m_GameObject);
                m_GameObject = null;
            }

            // The base disposal runs last, after this class's own resources are released.
            base.DisposeSelf();
        }
        #endregion
    }
}
