/*
 * Collects string keys for tracking events, and every value is spelled identically to its
 * constant's name. The constants fall into groups: initialize and failure pairs for startup
 * services, sign-in and registration keys, tutorial and bonus-path step sequences, lobby and
 * navigation taps, content views, video and ad outcomes, error screens, and debug milestones.
 * Because these are const, their values are compiled into each caller, so changing a value
 * requires rebuilding every assembly that uses it.
 */
using UnityEngine;

namespace DRAVAVAN.Frontpage.Constants
{
    /// <summary>
    /// The class is static, so it cannot be instantiated, and callers read members as
    /// TrackingConstants.NAME.
    /// </summary>
    public static class TrackingConstants
    {
        /// <summary>
        /// Startup service keys come in initialize and failure pairs; keep both halves of a pair
        /// when adding or renaming a service.
        /// </summary>
        public const string APPSFLYER_INITIALIZE		= "APPSFLYER_INITIALIZE";
        public const string APPSFLYER_FAILURE			= "APPSFLYER_FAILURE";

        public const string LEANPLUM_INITIALIZE			= "LEANPLUM_INITIALIZE";
        public const string LEANPLUM_FAILURE			= "LEANPLUM_FAILURE";

        public const string TRUSTE_INITIALIZE			= "TRUSTE_INITIALIZE";
        public const string TRUSTE_FAILURE				= "TRUSTE_FAILURE";

        public const string FYBER_INITIALIZE			= "FYBER_INITIALIZE";
        public const string FYBER_FAILURE				= "FYBER_FAILURE";
		
        public const string BRIGHTCOVE_INITIALIZE		= "BRIGHTCOVE_INITIALIZE";
        public const string BRIGHTCOVE_FAILURE			= "BRIGHTCOVE_FAILURE";

        /// <summary>
        /// In this pair the prefixes differ, SERVICE in the initialize key and SERVICES in the
        /// failure key, so refer to each by its constant rather than deriving one from the other by
        /// swapping suffixes.
        /// </summary>
        public const string FRONTPAGESERVICE_INITIALIZE	= "FRONTPAGESERVICE_INITIALIZE";
        public const string FRONTPAGESERVICES_FAILURE	= "FRONTPAGESERVICES_FAILURE";

        public const string GOOGLE_CONVERSION_INITIALIZE= "GOOGLE_CONVERSION_INITIALIZE";
        public const string GOOGLE_CONVERSION_FAILURE 	= "GOOGLE_CONVERSION_FAILURE";

        /// <summary>
        /// Sign-in outcomes end in SUCCESS and FAIL, not FAILURE as in the startup pairs above.
        /// </summary>
        public const string AUTOLOGIN_SUCCESS			= "AUTOLOGIN_SUCCESS";
        public const string AUTOLOGIN_FAIL				= "AUTOLOGIN_FAIL";

        /// <summary>
        /// Promo keys give a launch key plus success and fail outcome keys.
        /// </summary>
        public const string PROMO_LAUNCH				= "PROMO_LAUNCH";
        public const string PROMO_SUCCESS				= "PROMO_SUCCESS";
        public const string PROMO_FAIL					= "PROMO_FAIL";

        /// <summary>
        /// Activation keys cover opening, the sign-in and register taps, a forgotten password, and
        /// three success outcomes.
        /// </summary>
        public const string ACTIVATE_OPEN				= "ACTIVATE_OPEN";
        public const string ACTIVATE_DRAVAVAN_SIGN_IN_TAP	= "ACTIVATE_DRAVAVAN_SIGN_IN_TAP";
        public const string ACTIVATE_DRAVAVAN_REGISTER_TAP	= "ACTIVATE_DRAVAVAN_REGISTER_TAP";
        public const string ACTIVATE_PCHACCOUNT_FORGOTPASSWORD = "ACTIVATE_PCHACCOUNT_FORGOTPASSWORD";
        public const string ACTIVATE_REGISTER_MINIREG_SUCCESS = "ACTIVATE_REGISTER_MINIREG_SUCCESS";
        public const string ACTIVATE_REGISTER_GUEST_SUCCESS = "ACTIVATE_REGISTER_GUEST_SUCCESS";
        public const string ACTIVATE_SIGN_IN_SUCCESS = "ACTIVATE_SIGN_IN_SUCCESS";

        /// <summary>
        /// Catch-all keys cover a sign-in, a cash win, two upgrade kinds, and an open and success
        /// pair for the full-registration webview.
        /// </summary>
        public const string CATCHALL_PCHACCOUNT_SIGN_IN	= "CATCHALL_PCHACCOUNT_SIGN_IN";
        public const string CATCHALL_WINCASH			= "CATCHALL_WINCASH";
        public const string CATCHALL_GUEST_UPGRADE		= "CATCHALL_GUEST_UPGRADE";
        public const string CATCHALL_MINIREG_UPGRADE	= "CATCHALL_MINIREG_UPGRADE";
        public const string CATCHALL_WEBVIEW_FULLREG_OPEN = "CATCHALL_WEBVIEW_FULLREG_OPEN";
        public const string CATCHALL_WEBVIEW_FULLREG_SUCCESS = "CATCHALL_WEBVIEW_FULLREG_SUCCESS";

        /// <summary>
        /// The welcome tutorial has only start and complete keys, while the how-to tutorial adds a
        /// skip key and five numbered steps, STEP1 through STEP5.
        /// </summary>
        public const string TUTORIAL_WELCOME_START      = "TUTORIAL_WELCOME_START";
        public const string TUTORIAL_WELCOME_COMPLETE   = "TUTORIAL_WELCOME_COMPLETE";
        public const string TUTORIAL_HOWTO_START		= "TUTORIAL_HOWTO_START";
        public const string TUTORIAL_HOWTO_COMPLETE		= "TUTORIAL_HOWTO_COMPLETE";
        public const string TUTORIAL_HOWTO_SKIP			= "TUTORIAL_HOWTO_SKIP";
        public const string TUTORIAL_HOWTO_STEP1		= "TUTORIAL_HOWTO_STEP1";
        public const string TUTORIAL_HOWTO_STEP2		= "TUTORIAL_HOWTO_STEP2";
        public const string TUTORIAL_HOWTO_STEP3		= "TUTORIAL_HOWTO_STEP3";
        public const string TUTORIAL_HOWTO_STEP4		= "TUTORIAL_HOWTO_STEP4";
        public const string TUTORIAL_HOWTO_STEP5		= "TUTORIAL_HOWTO_STEP5";

        /// <summary>
        /// This key is the only one in its group.
        /// </summary>
        public const string DAILYBONUS_COLLECT			= "DAILYBONUS_COLLECT";

        /// <summary>
        /// Lobby keys end in _TAP, and the three navigation keys after them use the same suffix.
        /// </summary>
        public const string LOBBY_HERO_TAP				= "LOBBY_HERO_TAP";
        public const string LOBBY_SEARCHBANNER_TAP		= "LOBBY_SEARCHBANNER_TAP";
        public const string LOBBY_VIDEOBANNER_TAP		= "LOBBY_VIDEOBANNER_TAP";
        public const string LOBBY_PCHREWARDSBANNER_TAP	= "LOBBY_PCHREWARDSBANNER_TAP";
        public const string LOBBY_WEATHERMODULE_TAP		= "LOBBY_WEATHERMODULE_TAP";
        public const string LOBBY_CATEGORYTILE_TAP		= "LOBBY_CATEGORYTILE_TAP";
        public const string BOTTOMNAV_TAP				= "BOTTOMNAV_TAP";
        public const string SLIDENAV_TAP				= "SLIDENAV_TAP";
        public const string TOPNAV_TAP					= "TOPNAV_TAP";

        /// <summary>
        /// View keys end in _VIEW, except CONTENT_COLLECT_TOKENS, which sits in this group without
        /// that suffix.
        /// </summary>
        public const string ARTICLE_VIEW				= "ARTICLE_VIEW";
        public const string WEATHER_VIEW				= "WEATHER_VIEW";
        public const string HOROSCOPES_VIEW				= "HOROSCOPES_VIEW";
        public const string LOTTERY_VIEW				= "LOTTERY_VIEW";
        public const string CONTENT_COLLECT_TOKENS		= "CONTENT_COLLECT_TOKENS";
        public const string VIDEOLOBBY_VIEW				= "VIDEOLOBBY_VIEW";
       
        /// <summary>
        /// The number here is the mission, not the step: two missions have one unlock-step key
        /// each.
        /// </summary>
        public const string MISSION_1_UNLOCK_STEP       = "MISSION_1_UNLOCK_STEP";
        public const string MISSION_2_UNLOCK_STEP       = "MISSION_2_UNLOCK_STEP";

        /// <summary>
        /// Each bonus path has a START key, five STEP keys numbered 1 to 5, and a COMPLETE key. The
        /// path number follows BONUSGAMEPATH_ in the start and complete keys but BONUSGAME_ in the
        /// step keys.
        /// </summary>
        public const string BONUSGAMEPATH_1_START		= "BONUSGAMEPATH_1_START";
        public const string BONUSGAME_1_STEP_1			= "BONUSGAME_1_STEP_1";
        public const string BONUSGAME_1_STEP_2			= "BONUSGAME_1_STEP_2";
        public const string BONUSGAME_1_STEP_3			= "BONUSGAME_1_STEP_3";
        public const string BONUSGAME_1_STEP_4			= "BONUSGAME_1_STEP_4";
        public const string BONUSGAME_1_STEP_5			= "BONUSGAME_1_STEP_5";
        public const string BONUSGAMEPATH_1_COMPLETE	= "BONUSGAMEPATH_1_COMPLETE";

        /// <summary>
        /// Path 2 repeats path 1's seven-key layout with 2 in place of 1, for example
        /// BONUSGAME_2_STEP_3.
        /// </summary>
        public const string BONUSGAMEPATH_2_START		= "BONUSGAMEPATH_2_START";
        public const string BONUSGAME_2_STEP_1			= "BONUSGAME_2_STEP_1";
        public const string BONUSGAME_2_STEP_2			= "BONUSGAME_2_STEP_2";
        public const string BONUSGAME_2_STEP_3			= "BONUSGAME_2_STEP_3";
        public const string BONUSGAME_2_STEP_4			= "BONUSGAME_2_STEP_4";
        public const string BONUSGAME_2_STEP_5			= "BONUSGAME_2_STEP_5";
        public const string BONUSGAMEPATH_2_COMPLETE	= "BONUSGAMEPATH_2_COMPLETE";

        /// <summary>
        /// Token screen taps cover history, about, redeem now and enter now.
        /// </summary>
        public const string TOKENS_HISTORY_TAP			= "TOKENS_HISTORY_TAP";
        public const string TOKENS_ABOUT_TAP			= "TOKENS_ABOUT_TAP";
        public const string TOKENS_REDEEMNOW_TAP		= "TOKENS_REDEEMNOW_TAP";
        public const string TOKENS_ENTERNOW_TAP			= "TOKENS_ENTERNOW_TAP";

        /// <summary>
        /// Video keys report display and error outcomes per video provider, and the group ends with
        /// a catch-all key.
        /// </summary>
        public const string FYBER_VIDEO_DISPLAYED		= "FYBER_VIDEO_DISPLAYED";
        public const string FYBER_VIDEO_ERROR			= "FYBER_VIDEO_ERROR";

        /// <summary>
        /// This provider has separate keys for ad displays and content displays but a single shared
        /// error key.
        /// </summary>
        public const string BRIGHTCOVE_VIDEOAD_DISPLAYED= "BRIGHTCOVE_VIDEOAD_DISPLAYED";
        public const string BRIGHTCOVE_VIDEOCONTENT_DISPLAYED = "BRIGHTCOVE_VIDEOCONTENT_DISPLAYED";
        public const string BRIGHTCOVE_VIDEO_ERROR		= "BRIGHTCOVE_VIDEO_ERROR";
        public const string VIDEOAD_CATCHALL			= "VIDEOAD_CATCHALL";

        /// <summary>
        /// This is the only search key.
        /// </summary>
        public const string SEARCH_CATCHALL				= "SEARCH_CATCHALL";

        /// <summary>
        /// Promoted-content keys pair a display event with a tap event.
        /// </summary>
        public const string OUTBRAIN_PROMOTED_DISPLAYED	= "OUTBRAIN_PROMOTED_DISPLAYED";
        public const string OUTBRAIN_PROMOTED_TAP		= "OUTBRAIN_PROMOTED_TAP";
        
        /// <summary>
        /// Error screen keys cover a critical error and the no-internet screen being shown.
        /// </summary>
        public const string CRITICAL_ERROR              = "CRITICAL_ERROR";
        public const string NOINTERNET_SHOWN            = "NOINTERNET_SHOWN";

        /// <summary>
        /// The upgrade nag modal has a base key plus two outcome keys, one for dismissal and one
        /// for the complete-registration tap.
        /// </summary>
        public const string MODAL_UPGRADENAG            = "MODAL_UPGRADENAG";
        public const string MODAL_UPGRADENAG_COMPLETE_DISMISS = "MODAL_UPGRADENAG_COMPLETE_DISMISS";
        public const string MODAL_UPGRADENAG_COMPLETEREGISTRATION_TAP = "MODAL_UPGRADENAG_COMPLETEREGISTRATION_TAP";
	
        /// <summary>
        /// Every debug key except the first and last ends in _COMPLETE; the last one ends in
        /// ERROR_LOADSYSTEM.
        /// </summary>
        public const string DEBUG_CHECK_BUILD_NUMBERS = "DEBUG_CHECK_BUILD_NUMBERS";
        public const string DEBUG_CHECK_DEEPLINKS_COMPLETE = "DEBUG_CHECK_DEEPLINKS_COMPLETE";
        public const string DEBUG_CHECK_PUSH_COMPLETE = "DEBUG_CHECK_PUSH_COMPLETE";
        public const string DEBUG_LOCAL_CACHING_COMPLETE = "DEBUG_LOCAL_CACHING_COMPLETE";
        public const string DEBUG_LOAD_EXTERNAL_BUNDLES_COMPLETE = "DEBUG_LOAD_EXTERNAL_BUNDLES_COMPLETE";
        public const string DEBUG_MAIN_SCENE_LOAD_COMPLETE = "DEBUG_MAIN_SCENE_LOAD_COMPLETE";
        public const string DEBUG_APP_TRIGGER_ENTRY_COMPLETE = "DEBUG_APP_TRIGGER_ENTRY_COMPLETE";
        public const string DEBUG_ERROR_LOADSYSTEM = "DEBUG_ERROR_LOADSYSTEM";
    }
}
