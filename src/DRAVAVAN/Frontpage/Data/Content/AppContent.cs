using System;
using System.Collections.Generic;
using DRAVAVAN.Common.AppsFlyerSDK;
using DRAVAVAN.Common.GoogleAnalytics;
using DRAVAVAN.Common.Promo;
using DRAVAVAN.Common.TRUSTe;
using DRAVAVAN.Frontpage.Controllers;
using DRAVAVAN.Frontpage.Controllers.Views;
using DRAVAVAN.Frontpage.Data.Constants;
using DRAVAVAN.Frontpage.Manager;
using DRAVAVAN.Frontpage.UI;
using DRAVAVAN.Frontpage.UI.HUD;
using DRAVAVAN.Frontpage.User;
using DRAVAVAN.Frontpage.Util;
using UnityEngine;
using Altetia.AssetManagement;
using Outbrain;
using Altetia.Audio;
using Altetia.Core;
using Altetia.Locale;
using Altetia.NetworkREST;
using Altetia.UGUI.AssetManagement;
using Altetia.UI;
using Altetia.Util;
using DRAVAVAN.Common.AdNetworks;
using BCPlayer;
using Prime31;

namespace DRAVAVAN.Frontpage.Data.Content
{
    /// <summary>
    /// The single global access point that all other class should use
    /// to access content, utility classes, and manager classes.
    /// 
    /// Whenever possible, this should be used as the entry point for data.
    /// When not possible, access to data should then be passed through this class
    /// for consistent behavior.
    /// </summary>
    public class AppContent : KAbstractDisposable
    {
        /// <summary>
        /// The Hash Salt key for the UserData local storage
        /// </summary>
        public const string LOCAL_USER_DATA_HASH_KEY = "LOCAL_USER_DATA_HASH_KEY_PLACEHOLDER";

        /// <summary>
        /// The key used to encrypt app_stats payloads on mid tier
        /// </summary>
        public const string MIDTIER_ENCRYPTION_KEY = "MIDTIER_ENCRYPTION_KEY_PLACEHOLDER";

        /// <summary>
        /// The main singleton instance of this class
        /// </summary>
        static private AppContent sz_instance;

        //-------------------------------------
        // MANAGER REFERENCES
        //-------------------------------------

        /// <summary>
        /// The version of the Project (App)
        /// </summary>
        public string BuildNumber;

        /// <summary>
        /// The manager used to load, sort, create, and otherwise support the inflation
        /// management of Unity Prefabs.
        /// </summary>
        public UIManager UIManager;

        /// <summary>
        /// The manager to provide full localization of the entire app.
        /// </summary>
        public LocaleManager LocaleManager;

        /// <summary>
        /// Flag detailing if the app should be in the No Internet view
        /// Not whether the device is actively going to check network settings
        /// or how no internet was determmined
        /// </summary>
        public bool IsNoConnectionShown;

        /// <summary>
        /// Whether a no connetion popup is going to be shown when coming back
        /// from a background state.
        /// </summary>
        public bool IsNoConnectionPending;

        /// <summary>
        /// The manager to provide playback of audio clips, music, and sound effects
        /// </summary>
        public AudioManager AudioManager;

        /// <summary>
        /// Access to the SINGLE 2D-UI camera reference in the App.
        /// </summary>
        public Camera Camera2DUI;

        /// <summary>
        /// Access to a RESfull API Helper to provide serialization, etc. of RESTful
        /// URLs and their return types (JSON, Binary, Auto-Detect)
        /// </summary>
        public RESTManager RestManager;

        /// <summary>
        /// Access to the environment URL that this app has been built to connect
        /// to. Includes all REST paths up to (not including) the method being called.
        /// </summary>
        public string Environment;

        /// <summary>
        /// Access to the mid-tier environment URL
        /// </summary>
        public string MidTierEnvironment;

        /// <summary>
        /// Access to the loader!
        /// </summary>
        public UI.LoaderGeneric GlobalLoader;

        /// <summary>
        /// Access to the loader's blocker!
        /// </summary>
        public BlockerGeneric GlobalBlocker;

        /// <summary>
        /// Factory that can generate controllers with views!
        /// </summary>
        private UIFactory m_uiFactory;

        //-------------------------------------
        // NON-UI MANAGERS
        //-------------------------------------

        /// <summary>
        /// Manager that handles the native plugin WebView for Android. 
        /// </summary>
        public UniWebViewManager UniWebViewManager;

        /// <summary>
        /// Manager that handles LeanPlum A/B Testing and new messaging feature
        /// </summary>
        public LeanplumManager LeanplumManager;

        /// <summary>
        /// Manager that handles research tracking events
        /// </summary>
        public TrackingManager TrackingManager;

        /// <summary>
        /// Manager that handles all push notification
        /// </summary>
        public NotificationManager NotificationManager;

        /// <summary>
        /// Manager that handles Tune to AppsFlyer to GA conversions
        /// </summary>
        public AppsFlyerManager AppsFlyerManager;

        /// <summary>
        /// Stored AppsFlyer conversion data
        /// </summary>
        public StoredAppsFlyerConversionDataVO storedAppsFlyerConversionDataVO;

        /// <summary>
        /// Manager that handles data persistence from server
        /// </summary>
        public MemCacheManager MemCacheManager;

        /// <summary>
        /// Manager that handles TRUSTe Mobile SDK
        /// </summary>
        public TRUSTeSDK TRUSTeSDK;

        /// <summary>
        /// Manager that handles Ad Networks Integration
        /// </summary>
        public AdNetworkManager AdNetworkManager;
        
        /// <summary>
        /// Manager that handles BrightCove JWPlayer integration
        /// </summary>
        public BCPlayerSDK BCPlayer;
       
        /// <summary>
        /// Manager for location services
        /// </summary>
        public LocationServiceManager LocationServiceManager;

        /// <summary>
        /// ONLY use to route broadcast where a redirection flows maybe require
        /// keypobroadcast methods to be called.
        /// </summary>
        private BroadcastUtil broadcastUtil;

        /// <summary>
        /// Manager that handles Google Analytic event tracking, social tracking, 
        /// and user demographic tracking.
        /// </summary>
        public GoogleAnalyticsManager GoogleAnalyticsManager;

        /// <summary>
        /// Manager that handles User Profile & Login methods and calls.
        /// </summary>
        public UserUtil UserUtil;
        
        #region Public manager data
        //-------------------------------------
        // MODELS & MEMENTOS
        //-------------------------------------

        /// <summary>
        /// Access to the Cached App Data
        /// </summary>
        public AppDataVO AppData;

        /// <summary>
        /// Access to the user data
        /// </summary>
        public UserDataVO UserData;

        /// <summary>
        /// Local user data specifically for rewards
        /// </summary>
        public RemoteUserDataVO RemoteUserDataVO;

        /// <summary>
        /// Access to the server data cached locally
        /// </summary>
        public CachedServerDataVO CachedServerData;
        
        /// <summary>
        /// Manager that handles Outbrain SDK integration
        /// </summary>
        public OutbrainSDK OutbrainSDK;
        
        #endregion
        
        public String AppStatsHex;

        public bool HasSeenLobby;

        public bool HasSeenSearch;

        public bool IsShowingLoginUserPrompts;

        /// <summary>
        /// Access to game path utility
        /// </summary>
        GamePathUtil m_gamePathUtil = new GamePathUtil();

        /// <summary>
        /// A dictionary of already loaded sprites by its original filename
        /// </summary>
        private Dictionary<string, Sprite> m_dicLoadedSprites;

        /// <summary>
        /// This is the active transaction being carried out
        /// </summary>
        private TransactionDataVO m_ActiveTransactionDataVO;

        /// <summary>
        /// We want to use the internal web view for URL that are mobile friendly
        /// with the FP branding
        /// </summary>
        private Action m_InternalURLCallback;
        private string m_InternalURL;

        //-------------------------------------
        // LISTENER METHODS
        //-------------------------------------

        /// <summary>
        /// Get (and load if needed) the singleton instance of the global Model & Access
        /// layer.
        /// </summary>
        static public AppContent Instance
        {
            get
            {
                // Created lazily on first access. DisposeSelf clears sz_instance, so the next
                // access builds a new object whose managers stay unset until they are assigned
                // again.
                if (sz_instance == null)
                {
                    sz_instance = new AppContent();
                }

                return sz_instance;
            }
        }

        /// <summary>
        /// The EnvironmentID
        /// </summary>
        public string EnvironmentID
        {
            get
            {
                // Matching is by exact string. Production and any unrecognised Environment both
                // yield an empty ID.
                if (this.Environment == ServerConstants.ENVIRONMENT_DEV)
                {
                    return "DEV";
                }
                else if (this.Environment == ServerConstants.ENVIRONMENT_QA)
                {
                    return "QA";
                }
                else if (this.Environment == ServerConstants.ENVIRONMENT_STG)
                {
                    return "STAGE";
                }
                else if (this.Environment == ServerConstants.ENVIRONMENT_LOCAL)
                {
                    return "LOCAL";
                }
                else if (this.Environment == ServerConstants.ENVIRONMENT_PROD)
                {
                    return "";
                }

                return "";
            }
        }

        /// <summary>
        /// Access to retrieve the localized version of any text
        /// </summary>
        static public LocaleManager LocaleManagerInstance { get { return Instance.LocaleManager; } }

        /// <summary>
        /// Access to UI instance finder.
        /// </summary>
        /// <returns></returns>
        static public UIFactory UIFactory { get { return Instance.m_uiFactory; } }

        /// <summary>
        /// Utility class for game mode progression path
        /// </summary>
        /// <returns></returns>
        public static GamePathUtil GamePathUtil()
        {
            // The field is initialised at construction, so this never returns null for a live
            // instance.
            return Instance.m_gamePathUtil;
        }

        /// <summary>
        /// Am I currently showing a keyboard? So we know if the native back button
        /// should be handled to retact the keyboard, or go to the previous view.
        /// </summary>
        public bool IsKeyboardShown { get; private set; }
        static public void OnKeyboardShow(bool isShowing)
        {
            Instance.IsKeyboardShown = isShowing;
        }

        public void InitUIFactory()
        {
            // Must run before the static UIFactory property is used; until then it returns null.
            m_uiFactory = new UIFactory();
        }

        #region Workflow Related methods

        /// <summary>
        /// The moment & user is entering "their content" from the signin.
        /// </summary>
        public void TriggerEntry()
        {
            // Clear out all the logins from the system because we have already logged in
            // this is to handle logging back IN (or out)
            Instance.UIManager.ClearLayer( "USER_PROMPT" );
            
            // Both of these read AppData.Api and UserData.UID, so app config and user data must be
            // loaded before TriggerEntry. Each entry creates fresh managers and subscribes
            // handlers to them.
            EnableAdNetworks();
            EnableBCPlayer();
            // Categories refresh with no callback, so the user flow waits only on headlines.
            // Categories may still be loading when the flow starts.
            Instance.MemCacheManager.RefreshCategories(null);
            Instance.MemCacheManager.RefreshHeadlines( OnHeadlinesRefreshed );

            Instance.TrackingManager.TrackEvent("DEBUG_APP_TRIGGER_ENTRY_COMPLETE", null);
        }

        private void OnHeadlinesRefreshed()
        {
            // Only TriggerEntryReturningUserFlow clears IsFirstTimeUser, so the user counts as
            // first-time until that flow runs.
            if (UserData.IsFirstTimeUser)
            {
                TriggerEntryNewUserFlow();
            }
            else
            {
                TriggerEntryReturningUserFlow();
            }
        }


        /// <summary>
        /// The moment & user is entering "their content" from the signin.
        /// </summary>
        public void TriggerEntryNewUserFlow()
        {
            FPLogger.Log("Triggering new user flow.", "#0080ff");
            
            UIFactory.Create(new IntroViewController());
        }

        /// <summary>
        /// The moment & user is entering "their content" from the signin.
        /// </summary>
        public void TriggerEntryReturningUserFlow()
        {
            FPLogger.Log("Triggering returning user normal flow.", "#0080ff");

            LocationServiceManager.RequestUserGPSLocationAuthorization();

            //Check IsFirstTimeUser to flip state to false
            if (UserData.IsFirstTimeUser)
            {
                // The flag is saved at once, so a restart after this point takes the returning
                // path.
                UserData.IsFirstTimeUser = false;
                SaveUserData();
            }

            Instance.UIManager.Show<HUDTop>("HUDTop.prefab", null, false, null, "LibraryAudio", "LibraryCommonUIAssets", "LibraryUserProfileUIAssets", "LibrarySearchUIAssets");
            Instance.UIManager.Show<HUDReward>("HUDReward.prefab", null, false, null, "LibraryCommonUIAssets", "LibraryUserProfileUIAssets");
            Instance.UIManager.Show<HUDBottom>("HUDBottom.prefab", null, false, null, "LibraryCommonUIAssets");

            string szIGUID = string.Empty;
            if (!string.IsNullOrEmpty(Instance.UserData.UID))
            {
                // The stored UID is decrypted with the shared Blowfish instance in ECB mode. The
                // plaintext is '~'-separated, and its first segment becomes GMT; for example,
                // "A~B" sets GMT to "A".
                szIGUID = ServerConstants.ENCRYPTION_SERVER_DECRYPT.Decrypt_ECB(Instance.UserData.UID);
            }
            // An empty UID, or one that decrypts to empty, leaves the previously stored GMT in
            // place.
            if (!string.IsNullOrEmpty(szIGUID))
            {
                string[] arrSegments = szIGUID.Split('~');
                // Split always returns at least one element. A leading '~' (e.g. "~B") gives an
                // empty first segment, which leaves GMT unchanged.
                if (arrSegments.Length > 0 && !string.IsNullOrEmpty(arrSegments[0]))
                {
                    Instance.UserData.GMT = arrSegments[0];
                }
            }
            // GMT must be extracted before these calls, because both the handled-marking and promo
            // processing use the value just set.
            PromoUtil.MarkGMTandEmailAsHandled(Instance.UserData.GMT, Instance.UserData.Email);
            SaveEncSSO();
            PromoUtil.ProcessPendingPromo(Instance.UserData.GMT, Instance.AppData.Api.PromoBusinessUnitID, ProcessPendingPromoOnComplete);
        }

        private void SaveEncSSO()
        {
            // With no manager or no EncSSO, nothing is written, and any previously stored value
            // stays as it was.
            if (null == AppsFlyerManager || string.IsNullOrEmpty(AppsFlyerManager.EncSSO))
            {
                return;
            }
            StoredAppsFlyerConversionDataVO model = new StoredAppsFlyerConversionDataVO()
            {
                EncSSO = AppsFlyerManager.EncSSO
            };
            model.LocalStorage.Save();
        }

        private void ProcessPendingPromoOnComplete(IEnumerator<PromoResponseVO> resIt)
        {
            // Launch activities are handled only until one response reports success; later
            // responses' launch activities are then skipped. Transactions are still gathered from
            // every response.
            bool hasLaunchActivitiesProcessed = false;

            List<PromoTransactionVO> pendingTransactions = new List<PromoTransactionVO>();
            while (resIt.MoveNext())
            {
                if (!hasLaunchActivitiesProcessed)
                {
                    DeeplinkUtil deeplinkUtil = new DeeplinkUtil(resIt.Current.GetLaunchActivities());
                    hasLaunchActivitiesProcessed = deeplinkUtil.ProcessLaunchActivities();
                }

                IEnumerator<PromoTransactionVO> transIt = resIt.Current.GetTransactions();
                while (transIt.MoveNext())
                {
                    pendingTransactions.Add(transIt.Current);
                }
            }

            // Navigation happens only when no launch activity was processed. Pending broadcasts
            // take precedence; home is the fallback.
            if (!hasLaunchActivitiesProcessed)
            {
                if (PromoUtil.PendingBraodcasts())
                {
                    // Kept in a field so DisposeSelf can dispose it.
                    broadcastUtil = new BroadcastUtil();
                    broadcastUtil.ProcessPendingBroadcasts();
                }
                else
                {
                    UIFactory.GoBackToHome();
                }
            }

            // Transactions run after navigation is decided, in response order across all
            // responses.
            TransactionUtil transactionUtil = new TransactionUtil(pendingTransactions.GetEnumerator());
            transactionUtil.ProcessTransactions();

            // Clear all prev notifications when activity is resumed
            NotificationManager.ClearNotifications();
        }

        #endregion Workflow Related methods

        #region General Util methods.

        /// <summary>
        /// There are two Unix time length - 10 char and 13 char.
        /// 10 char lengths have no ms. 13 char lengths have ms. 
        /// We may be comparing these lengths so we need to work in
        /// terms of seconds when converting.
        /// </summary>
        /// <param name="seconds"></param>
        /// <returns></returns>
        public DateTime ConvertUnixTimeToDateTime(int seconds, bool toLocalTime = true)
        {
            // Seconds are counted from the UTC Unix epoch. A 13-digit millisecond timestamp must
            // first be divided by 1000, since it does not fit in int. For example, 1000000000 is
            // 2001-09-09 01:46:40 UTC, and int.MaxValue reaches 2038-01-19.
            DateTime dateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            if (toLocalTime)
            {
                return dateTime.AddSeconds(seconds).ToLocalTime();
            }

            return dateTime.AddSeconds(seconds);
        }

        /// <summary>
        /// There are two Unix time length - 10 char and 13 char.
        /// 10 char lengths have no ms. 13 char lengths have ms. 
        /// We may be comparing these lengths so we need to work in
        /// terms of seconds when converting.
        /// </summary>
        /// <param name="seconds"></param>
        /// <returns></returns>
        public string ConvertUnixTimeToString(int seconds)
        {
            DateTime dateTimeStart = ConvertUnixTimeToDateTime(seconds, true);

            // This gives, for example, "Sunday, September 09, 2001, 1:46 AM " followed by the
            // zone's daylight or standard name. Day and month names follow the current culture,
            // and daylight saving is judged for the converted local time.
            return dateTimeStart.ToString("dddd, MMMM dd, yyyy, h:mm tt ") +
                   (TimeZone.CurrentTimeZone.IsDaylightSavingTime(dateTimeStart) ? TimeZone.CurrentTimeZone.DaylightName : TimeZone.CurrentTimeZone.StandardName);
        }

        #region Sprite Atlas

        /// <summary>
        /// Load a sprite from a dynamic loaded sprite atlas
        /// </summary>
        public Sprite LoadSpriteFromAtlas(string assetKey, string spriteName)
        {
            // The cache is keyed by sprite name only, not by assetKey. The same name requested
            // from a different atlas returns the sprite cached first.
            if (null == m_dicLoadedSprites)
            {
                m_dicLoadedSprites = new Dictionary<string, Sprite>();
            }

            //First Load the more used assets by the UI
            if (m_dicLoadedSprites.ContainsKey(spriteName))
            {
                return m_dicLoadedSprites[spriteName];
            }

            SpriteAtlasLookup spriteAtlas = null;

            spriteAtlas = AssetManager.Instance.GetManagedAssetComponent<SpriteAtlasLookup>(assetKey);

            // A null result is cached too, so later calls with that name return null without
            // asking the atlas again.
            Sprite tmpSprite = spriteAtlas.GetSpriteByName(spriteName);
            m_dicLoadedSprites.Add(spriteName, tmpSprite);

            return tmpSprite;
        }

        #endregion

        /// <summary>
        /// Flag to tell if we are currently restarting the application.
        /// If so, then the app will block all calls to "try restarting again".
        /// </summary>
        public bool IsRestarting;

        /// <summary>
        /// A "restart" completely destroys the existing assets and memory references
        /// in the app, and then starts everything up again from the begining -- at the
        /// opening splash screen. 
        /// 
        /// This is not the same thing as closing and reopening the application, which
        /// would just state the Activity off where it left off.
        /// </summary>
        public void RestartApplication()
        {
            // Repeat calls are no-ops until IsRestarting is cleared, which only DisposeSelf does.
            if (Instance.IsRestarting)
            {
                return;
            }
            Instance.IsRestarting = true;

            if (Instance.GlobalBlocker != null)
            {
                Instance.GlobalBlocker.Show();
            }

            // The 0.3 s delay gives the blocker a chance to appear before the scene reload starts.
            UpdateUtil.CallLaterSeconds(.3f, HandleActualRestartApplication);
        }

        /// <summary>
        /// Wait a few seconds for the transition animations to finish before actually
        /// starting the new app instance launch.
        /// </summary>
        private void HandleActualRestartApplication()
        {
            // "SceneReset" must be a scene included in the build for LoadLevel to find it.
            Application.LoadLevel("SceneReset");
        }

        /// <summary>
        /// Completely exits the application (and also kills it).
        /// 
        /// NOTE: this will only run if the Application.platform == Android or iPhone on device!
        /// This will NOT exit in Editor mode.
        /// </summary>
        public void QuitApplication()
        {
            Application.Quit();
        }

        /// <summary>
        /// Save to device
        /// </summary>
        static public void SaveUserData()
        {
            // Requires UserData to be set; DisposeSelf sets it to null.
            Instance.UserData.LocalStorage.Save();
        }

        /// <summary>
        /// Everytime we start the app or come from a background state
        /// Check for new push notifications
        /// </summary>
        public void CheckForPushNotifications()
        {
            Debug.Log("[Push Notifications] - Checking Push Notifications");

            NotificationManager.RefreshNotifications();
        }

        #endregion General Util methods.

        #region AdNetworks related method

        private void EnableAdNetworks()
        {
            Instance.AdNetworkManager = new AdNetworkManager();

            // UserID is the stored encrypted UID, not the decrypted GMT.
            FyberAdNetworkProviderVO fyberVo = new FyberAdNetworkProviderVO()
            {
                AppID = Instance.AppData.Api.FyberAppID,
                IsEnabled = Instance.AppData.Api.IsFyberEnabled,
                SecurityToken = Instance.AppData.Api.FyberSecurityToken,
                UserID = Instance.UserData.UID
            };

            AdNetworkManager.AddProvider<FyberAdNetworkProvider>(fyberVo, "fyber");

            // The events split the overlay: BlockInteraction shows loader and blocker,
            // AllowInteraction hides only the blocker, and ResumeExperience hides only the loader.
            AdNetworkManager.OnAllowInteraction += HandleOnAdNetworkAllowInteraction;
            AdNetworkManager.OnBlockInteraction += HandleOnAdNetworkBlockInteraction;
            AdNetworkManager.OnExitExperience += HandleOnAdNetworkExitExperience;
            AdNetworkManager.OnResumeExperience += HandleOnAdNetworkResumeExperience;
        }

        private void EnableBCPlayer()
        {
            Instance.BCPlayer = new BCPlayerSDK();

            BCPlayer.OnExitExperience += HandleOnJWPlayerExitExperience;
            BCPlayer.OnResumeExperience += HandleOnJWPlayerResumeExperience;
        }

        /// <summary>
        /// Mirrors the exit handler, which shows both loader and blocker, so both are hidden here.
        /// </summary>
        private void HandleOnJWPlayerResumeExperience(object sender, EventArgs e)
        {
            //Turn off blocker for takeover ads (such as adcolony)
            GlobalBlocker.Hide();
            GlobalLoader.Hide();
        }

        private void HandleOnJWPlayerExitExperience(object sender, EventArgs e)
        {
            //Turn on blocker for takeover ads (such as adcolony)
            GlobalLoader.Show();
            GlobalBlocker.Show();
        }

        private void HandleOnAdNetworkResumeExperience(object sender, EventArgs e)
        {
            GlobalLoader.Hide();
        }

        private void HandleOnAdNetworkExitExperience(object sender, EventArgs e)
        {
        }

        private void HandleOnAdNetworkBlockInteraction(object sender, EventArgs e)
        {
            //Turn on blocker for takeover ads (such as adcolony)
            GlobalLoader.Show();
            GlobalBlocker.Show();
        }

        private void HandleOnAdNetworkAllowInteraction(object sender, EventArgs e)
        {
            //Turn off blocker for takeover ads (such as adcolony)
            GlobalBlocker.Hide();
        }

        #endregion AdNetworks related method

        #region URL Handler Utils

        /// <summary>
        /// Shows LoaderGeneric(spinner) until closing/opening the external url
        /// </summary>
        /// <param name="_url"></param>
        public void OpenExternalURL(string _url)
        {
            // The handler removes itself, so the loader is hidden on the first resume after
            // opening and not on later ones.
            KApplication.OnAppResumed += HandleOnAppResumed;
            Instance.GlobalLoader.Show();
            // Spaces and non-ASCII characters are escaped (' ' becomes %20), while '/', '?', '&'
            // and '=' are kept as they are.
            string szEncodedUrl = Uri.EscapeUriString(_url);
            Application.OpenURL(szEncodedUrl);
        }

        private void HandleOnAppResumed(object sender, EventArgs e)
        {
            KApplication.OnAppResumed -= HandleOnAppResumed;
            Instance.GlobalLoader.Hide();
        }

        public void OpenInternalURL(string url, Action _onCloseCallback = null)
        {
            m_InternalURLCallback = _onCloseCallback;
            // Every "{uid}" token is replaced with the stored UID. A null UID removes the token,
            // and a null url throws here.
            m_InternalURL = url.Replace("{uid}", Instance.UserData.UID);
            // Only one URL and callback are held. A second call within 0.5 s overwrites both, and
            // each pending delayed call opens the latest URL.
            UpdateUtil.CallLaterSeconds(0.5f, OpenInternalURLActual);
        }

        private void OpenInternalURLActual()
        {
            // In the editor no web view opens; the callback runs immediately instead.
            if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
            {
                if (null != m_InternalURLCallback)
                {
                    m_InternalURLCallback();
                }
            }
            else
            {
                string szEncodedUrl = Uri.EscapeUriString(m_InternalURL);
                Debug.Log("Opening Internal URL " + szEncodedUrl);
                // The next app resume is taken as the web view closing and triggers the callback.
                KApplication.OnAppResumed += HandleInternalURLResumed;
                EtceteraAndroid.showWebView(szEncodedUrl);
            }
        }

        public bool HasSearchTimestampExpired()
        {
            DateTime originDateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // Both sides are Unix milliseconds, so LastSearchTimestamp must be stored in ms.
            // SearchTimeExpiry is in minutes; for example, 30 gives 1,800,000 ms. Reaching the
            // limit exactly counts as expired, and a timestamp of 0 reads as long expired.
            long currentTimeMilliseconds = (long)(DateTime.UtcNow.Subtract(originDateTime).TotalMilliseconds);

            long elapsedTimeInMilliseconds = (currentTimeMilliseconds - UserData.LastSearchTimestamp);

            bool isExpired = (elapsedTimeInMilliseconds >= (60L * 1000L * AppData.Config.SearchTimeExpiry));

            return isExpired;

        }

        private void HandleInternalURLResumed(object sender, EventArgs e)
        {
            // Unsubscribing first keeps a later resume from running the callback again.
            KApplication.OnAppResumed -= HandleInternalURLResumed;
            if (null != m_InternalURLCallback)
            {
                m_InternalURLCallback();
            }
        }
        #endregion

        #region external web events

        private void HandleOnUniWebViewClosed(object sender, EventArgs e)
        {
            // Remove the listeners
            Instance.UniWebViewManager.OnUniWebViewClosed -= HandleOnUniWebViewClosed;
            // Close and cancel share this handler, so both subscriptions are removed together.
            Instance.UniWebViewManager.OnUniWebViewCancelled -= HandleOnUniWebViewClosed;

            Instance.UniWebViewManager.CloseWebView();
            Instance.GlobalLoader.Hide();
        }

        #endregion

        /// <summary>
        /// See super.
        /// </summary>
        protected override void DisposeSelf()
        {
            // Event handlers are detached before any manager is disposed. Instance still resolves
            // to this object here because sz_instance is cleared last.
            TutorialSequencer.DisposeEvent();

            Instance.UniWebViewManager.OnUniWebViewClosed -= HandleOnUniWebViewClosed;
            Instance.UniWebViewManager.OnUniWebViewCancelled -= HandleOnUniWebViewClosed;
            KApplication.OnAppResumed -= HandleOnAppResumed;
            KApplication.OnAppResumed -= HandleInternalURLResumed;

            if (CachedServerData != null)
            {
                // Cached server data is saved before the reference is dropped, so it survives a
                // restart.
                CachedServerData.LocalStorage.Save();
                CachedServerData = null;
            }

            if (LocationServiceManager != null)
            {
                LocationServiceManager = null;
            }

            if (m_uiFactory != null)
            {
                m_uiFactory.Dispose();
                m_uiFactory = null;
            }

            if (null != m_dicLoadedSprites)
            {
                m_dicLoadedSprites.Clear();
                m_dicLoadedSprites = null;
            }

            if (AdNetworkManager != null)
            {
                AdNetworkManager.Dispose();
                AdNetworkManager = null;
            }

            if (UIManager != null)
            {
                UIManager.Dispose();
                UIManager = null;
            }

            if (LocaleManager != null)
            {
                LocaleManager.Dispose();
                LocaleManager = null;
            }

            if (AudioManager != null)
            {
                AudioManager.Dispose();
                AudioManager = null;
            }

            if (RestManager != null)
            {
                RestManager.Dispose();
                RestManager = null;
            }

            if (UniWebViewManager != null)
            {
                UniWebViewManager.Dispose();
                UniWebViewManager = null;
            }

            if (LeanplumManager != null)
            {
                LeanplumManager.Dispose();
                LeanplumManager = null;
            }

            if (TrackingManager != null)
            {
                TrackingManager.Dispose();
                TrackingManager = null;
            }

            if (broadcastUtil != null)
            {
                broadcastUtil.Dispose();
                broadcastUtil = null;
            }

            if (NotificationManager != null)
            {
                NotificationManager.Dispose();
                NotificationManager = null;
            }

            if (AppsFlyerManager != null)
            {
                AppsFlyerManager.Dispose();
                AppsFlyerManager = null;
            }

            if (MemCacheManager != null)
            {
                MemCacheManager.Dispose();
                MemCacheManager = null;
            }

            if (BCPlayer != null)
            {
                BCPlayer.Dispose();
                BCPlayer = null;
            }

            if (UserData != null)
            {
                // User data is saved before Dispose, since the save needs a live object.
                UserData.LocalStorage.Save();
                UserData.Dispose();
                UserData = null;
            }

            if (AppData != null)
            {
                AppData.Dispose();
                AppData = null;
            }

            if (GoogleAnalyticsManager != null)
            {
                GoogleAnalyticsManager.Dispose();
                GoogleAnalyticsManager = null;
            }

            if (TRUSTeSDK != null)
            {
                TRUSTeSDK.Dispose();
            }

            if (OutbrainSDK != null)
            {
                OutbrainSDK.Dispose();
                OutbrainSDK = null;
            }

            // Cleared so a restart can run again once a new instance exists.
            IsRestarting = false;

            Camera2DUI = null;
            GlobalLoader = null;
            GlobalBlocker = null;
            // Cleared last, so every Instance access above still reaches this object; the next
            // access creates a new one.
            sz_instance = null;

            base.DisposeSelf();
        }
    }
}
