using System;

namespace DRAVAVAN.Frontpage.Data.Constants
{
    /// <summary>
    /// Header names, REST paths, error codes, user types and host roots shared by all requests.
    /// Service paths start with '/' and are appended to an environment root that already ends in an
    /// API version segment.
    /// </summary>
    public static class ServerConstants
    {
        //---------------------------------------
        // HEADERS
        //---------------------------------------
        /// <summary>
        /// Sends an existing User ID key from the device.
        /// If does not exist, the server generates a new UID.
        /// </summary>
        public const string HEADER_X_DRAVAVAN_UID = "X-dravavan-uid";

        /// <summary>
        /// Authentication methods
        /// </summary>
        public const string HEADER_X_DRAVAVAN_AT = "X-dravavan-at";

        /// <summary>
        /// Sent to the HTTP request one time in client-server calls, but then is 
        /// stored by the server for a later user identification method.
        /// 
        /// Possible options: FRONTPAGEIOS or FRONTPAGEANDROID
        /// </summary>
        public const string HEADER_X_DRAVAVAN_PLATFORM = "X-dravavan-platform";

        /// <summary>
        /// Always SENDS the device's operating system and hardware type in requests to 
        /// the server.
        /// 
        /// Values are Android, iPhone 5, etc.
        /// </summary>
        public const string HEADER_X_DRAVAVAN_USER_AGENT = "X-dravavan-ua";

        /// <summary>
        /// Sends the value FRONTPAGE if the client (desktop) initiated the API call. 
        /// Sends the value MIDTIER if the Mid-Tier Adapter system initiated the API all.
        /// </summary>
        public const string HEADER_X_DRAVAVAN_API_REQUESTOR = "X-dravavan-api-requestor";

        /// <summary>
        /// The authentication token used by the Fyber API call to identify our IDentity
        /// with Fyber.
        /// </summary>
        public const string HEADER_X_DRAVAVAN_API_AUTH_TOKEN = "X-dravavan-api-auth-token";

        /// <summary>
        /// Should match the native app api version number.
        /// </summary>
        public const string HEADER_SERVER_VERSION = "serverVersion";

        //---------------------------------------
        // GET SERVICES
        //---------------------------------------

        /// <seealso cref="GetHoroscopeRequest"/>
        public const string SERVICE_GET_HOROSCOPE_BY_SIGN = "/content/horoscope";

        /// <seealso cref="GetHoroscopeRequest"/>
        public const string SERVICE_GET_CELEBRITY_HOROSCOPE_BY_SIGN = "/content/celebrity-horoscope";
        
        public const string SERVICE_GET_INITIAL_CONFIG = "/app/config";
        public const string SERVICE_GET_CATEGORIES = "/content/tiles-and-categories";        
        public const string SERVICE_GET_HEADLINES = "/content/customize-categories";
        public const string SERVICE_GET_HOME_FEATURE_TILES = "/content/get-home-feature-tiles";
        public const string SERVICE_GET_STORY_PREVIEW = "/content/stories";
        public const string SERVICE_GET_TRENDING_NOW_STORY_PREVIEW = "/content/trending-now";
        public const string SERVICE_GET_CONTENT = "/content/story";
        public const string SERVICE_GET_WEATHER_BY_LAT_LONG = "/content/weather";
        public const string SERVICE_GET_WEATHER_BY_ZIPCODE = "/content/weather-by-postal";
        public const string SERVICE_GET_LOTTERY_BY_STATE = "/content/state-lotteries";
        public const string SERVICE_GET_GUIDED_SEARCH = "/content/guided-search";
        public const string SERVICE_GET_REWARD = "/app/claim-reward";
        public const string SERVICE_GET_GAME_PATH = "/bonus/load-path";

        public const string SERVICE_GET_DAILY_CHECKLIST = "/bonus/daily-checklist";
        public const string SERVICE_GET_TRENDING_NOW_TILES = "/content/trending-carousel";
        /// <summary>
        /// Same path as SERVICE_GET_HOME_FEATURE_TILES, so both constants address one endpoint and
        /// must change together.
        /// </summary>
        public const string SERVICE_GET_FEATURE_TILES = "/content/get-home-feature-tiles";
        public const string SERVICE_GET_VIDEOS = "/content/videos"; 
        public const string SERVICE_GET_VIDEO_CATEGORIES = "/content/video-categories"; 

        public const string SERVICE_GET_PRIZES = "/content/prizes";
        
        public const string SERVICE_CLAIM_TRANSACTION = "/app/claim-transaction";
        /// <summary>
        /// Unlike the other services, this path has no /app, /content, /auth or /bonus prefix.
        /// </summary>
        public const string SERVICE_INTERCEPT_PROMO = "/intercepted-promo";

        public const string SERVICE_GET_USER_SETTINGS = "/app/get-user-settings";

        public const string SERVICE_GET_POPULAR_SEARCH_TERMS = "/content/popular-search-terms";

        //---------------------------------------
        // POST AND PUT SERVICES
        //---------------------------------------
        public const string SERVICE_SET_CATEGORIES  = "/app/save-categories";
        public const string SERVICE_SET_CATEGORY  = "/app/save-category";
        public const string SERVICE_SET_HEADLINE = "/app/save-headline-categories";
        public const string SERVICE_SET_CATEGORY_TILES = "/app/save-tile-positions";
        public const string SERVICE_SET_REDEEM_SCRATCH_CARD = "/bonus/redeem-scratch-card";
        public const string SERVICE_SET_REDEEM_PRIZE_WHEEL = "/bonus/redeem-spin-wheel";
        public const string SERVICE_SET_REDEEM_PRESS_YOUR_LUCK = "/bonus/redeem-press-your-luck";
        public const string SERVICE_SET_CLAIM_DAILY_BONUS = "/app/claim-daily-bonus";
        public const string SERVICE_SET_USER_SETTINGS = "/app/save-user-settings";
        public const string SERVICE_SET_USER_TUTORIAL = "/app/save-user-tutorial";

        /// <summary>
        /// Login and registration paths share the /auth prefix with the web view pages below, so
        /// one environment root serves both.
        /// </summary>
        public const string SERVICE_USER_LOGIN  = "/auth/login";
        public const string SERVICE_USER_AUTO_LOGIN  = "/auth/get-uid";
        public const string SERVICE_USER_MINI_REG = "/auth/register/mini";
        public const string SERVICE_USER_GET_GMT_EMAIL  = "/auth/gmt-email";
        public const string SERVICE_USER_GET_TOKENS  = "/auth/tokens";
        public const string SERVICE_USER_GET_PROFILE  = "/auth/profile";
        public const string SERVICE_USER_GUEST_REG  = "/auth/register/guest";
        public const string SERVICE_USER_DEBUG_LOG = "/debug/log";
        /// <summary>
        /// Same path as SERVICE_SET_CLAIM_DAILY_BONUS, so both constants address one endpoint and
        /// must change together.
        /// </summary>
        public const string SERVICE_USER_CLAIM_DAILY_BONUS = "/app/claim-daily-bonus";

        public const string SERVICE_USER_APPSFLYER_AUTO_LOGIN = "/auth/auto-login";

        //---------------------------------------
        // WEBVIEW URLS
        //---------------------------------------

        public const string WEBVIEW_SEARCH = "/app/app-search";
        /// <summary>
        /// These paths are relative to an environment root, like the service paths above.
        /// </summary>
        public const string WEBVIEW_POPULAR_SEARCH = "/app/app-popular-search";
        public const string WEBVIEW_FULL_REG = "/auth/register/full";
        public const string WEBVIEW_LOGIN = "/auth/login-dravavan";
        public const string WEBVIEW_FORGOT_PASSWORD = "/auth/register/forgot-password";
        public const string WEBVIEW_LOGOUT = "/auth/logout";

        //---------------------------------------------
        /// <summary>
        /// Callback results for promo web view registation login,
        /// or resending email.
        /// </summary>
        public const string WEBVIEW_MESSAGE_REG_COMPLETE = "regComplete";
        /// <summary>
        /// These values must match the callback names exactly, because they are plain string keys
        /// with no normalisation here.
        /// </summary>
        public const string WEBVIEW_MESSAGE_FORGOT_PASSWORD_COMPLETE = "forgotPasswordComplete";
        public const string WEBVIEW_MESSAGE_LOGIN_COMPLETE = "loginComplete";

        //---------------------------------------------
        // DATA CONSTANTS
        //---------------------------------------------
        public const int ERROR_CODE_NONE = 0;
        /// <summary>
        /// ERROR_CODE_NONE (0) is the success value; the numbers here are codes that come back from
        /// the server and must not be renumbered.
        /// </summary>
        public const int ERROR_CODE_FIELD_VALIDATION = 51;
        public const int ERROR_CODE_SERVER_DOWN = 102;
        public const int ERROR_CODE_UNKNOWN_USER = 200; //1st time user
        public const int ERROR_CODE_ALREADY_CLAIMED = 208;

        /// <summary>
        /// These field names key error details by form field and are compared as exact lowercase
        /// strings.
        /// </summary>
        public const string ERROR_NAME_KEY_PASSWORD = "password";
        public const string ERROR_NAME_KEY_EMAIL = "email";
        public const string ERROR_NAME_KEY_POSITIONS = "positions";

        /// <summary>
        /// User type numbers are shared with the server, so their values, not their order here, are
        /// what matters.
        /// </summary>
        public const int USER_TYPE_GUEST = 0;
        public const int USER_TYPE_FULL_REG_GOLD = 1;
        public const int USER_TYPE_MINI_REG_SILVER = 2;
        public const int USER_TYPE_MINI_REG = 3;
        public const int USER_TYPE_FACEBOOK_ONLY = 4;

        //---------------------------------------------
        // ENVIRONMENT URLS
        //---------------------------------------------
        //API ENVS
        public const string API_ENV_1_0 = "/api/1.0";
        /// <summary>
        /// Every host root below uses API_ENV_1_0; the later version segments appear in no root in
        /// this class.
        /// </summary>
        public const string API_ENV_1_1 = "/api/1.1";
        public const string API_ENV_1_2 = "/api/1.2";
        public const string API_ENV_1_3 = "/api/1.3";

        //HOST ENVIRONMENTS
        public const string ENVIRONMENT_LOCAL = "http://fpapp-local.example:8080" + API_ENV_1_0;
        /// <summary>
        /// AppContent.EnvironmentID compares Environment to these roots by exact string. Changing a
        /// root without rebuilding Environment makes the ID fall through to the empty default.
        /// </summary>
        public const string ENVIRONMENT_DEV = "http://fpapp-dev.example" + API_ENV_1_0;
        public const string ENVIRONMENT_QA = "http://fpapp-qa.example" + API_ENV_1_0;
        public const string ENVIRONMENT_STG = "http://fpapp-stg.example" + API_ENV_1_0;
        /// <summary>
        /// Production is the only root here using https.
        /// </summary>
        public const string ENVIRONMENT_PROD = "https://fpapp.example" + API_ENV_1_0;

        public const string MID_TIER_URL_DEV = "https://midtier-dev.example/v5";
        public const string MID_TIER_URL_QA = "https://midtier-qa.example/v5";
        /// <summary>
        /// Stage points at the same mid-tier host as QA.
        /// </summary>
        public const string MID_TIER_URL_STG = "https://midtier-qa.example/v5";
        public const string MID_TIER_URL_PROD = "https://midtier.example/v5";

        /// <summary>
        /// These mid-tier paths are relative and carry no API version segment of their own; the
        /// MID_TIER_URL roots end in /v5.
        /// </summary>
        public const string MID_TIER_GET_ACCESS_TOKEN = "/authserver/getaccesstoken";
        public const string MID_TIER_CONTENT_PASSTHROUGH = "/content/passthrough";

        /// <summary>
        /// App Version read by CMS, for matching campaigns.
        /// </summary>
        public const string CMS_APP_VERSION = "0.0";

        /// <summary>
        /// The API Version of the server to use.
        /// </summary>
        public const string SERVER_API_VERSION = "1.0";

        /// <summary>
        /// See Field.
        /// </summary>
        public const string HEADER_PLATFORM_ANDROID = "FRONTPAGEANDROID";

        /// <summary>
        /// See Field.
        /// </summary>
        public const string HEADER_PLATFORM_IOS = "FRONTPAGEIOS";

        /// <summary>
        /// UNTIL APP INSTANCE LEVEL ENCRYPTION, THIS IS THE KEY USED TO SECURE ACCESS TO THE SERVER.
        /// </summary>
        public const string ENCRYPTION_SERVER_KEY = "ENCRYPTION_SERVER_KEY_PLACEHOLDER";

        /// <summary>
        /// HEX representation of the encrption server key.
        /// </summary>
        public const string ENCRYPTION_SERVER_KEY_HEX = "454e4352595054494f4e5f5345525645525f4b45595f504c414345484f4c444552";

        /// <summary>
        /// Standard usage decrpytion for producing the ENCRYPTION_SERVER_KEY from the ENCRYPTION_SERVER_KEY_HEX.
        /// </summary>
        public static Blowfish ENCRYPTION_SERVER_DECRYPT = new Blowfish(ENCRYPTION_SERVER_KEY_HEX);
    }
}
