/*
 * Declares the string keys the app uses to look up display copy, plus the variable names that copy
 * can embed, and seeds built-in fallback text for a subset of those keys. Each constant's value is
 * exactly its own identifier, so a key such as CP_BTN_OK is also the text stored and looked up.
 * CP_ keys name whole pieces of copy, CV_ keys name placeholders written inside copy as {CV_...},
 * and the PRECOMPILED_CP_ group names the maintenance, 404 and no-connection messages.
 * InitDefaultCopy takes the LocaleManager from AppContent.Instance and calls SetCopy once per
 * seeded key with English text. Keys it never passes get no text from this class.
 */
using System;

using UnityEngine.Events;
using DRAVAVAN.Frontpage.Data.Content;
using Altetia.Locale;


namespace DRAVAVAN.Frontpage.Data.Constants
{
	/// <summary>
	/// Static 
	/// </summary>
	public static class CopyConstants
	{
		//
		// AD SPECIFIC COPY
		//
		public const string CP_OUTBRAIN_ADS_BY 						= "CP_OUTBRAIN_ADS_BY";
		/// <summary>
		/// Every value in this class repeats its own identifier, and the compiler makes each
		/// identifier unique, so no two keys collide as long as that pattern is kept. Because the
		/// fields are const, C# copies the string into each assembly that references them at
		/// compile time, so changing a value means rebuilding those assemblies as well.
		/// </summary>
		public const string CP_OUTBRAIN_SPONSORED_CONTENT			= "CP_OUTBRAIN_SPONSORED_CONTENT";

        /// <summary>
        /// InitDefaultCopy seeds neither the two ad keys above nor this jackpot key, so this class
        /// supplies no fallback text for any of them.
        /// </summary>
        public const string CP_LOTTO_JACKPOT                        = "CP_LOTTO_JACKPOT";

		//
		// ERROR COPY
		//
		public const string CP_STORIES_NOT_AVAILABLE 				= "CP_STORIES_NOT_AVAILABLE";

		//
		// HOME
		//
		public const string CP_HOME_DONE_EDIT_TILE					= "CP_HOME_DONE_EDIT_TILE";
		/// <summary>
		/// The banners only group the declarations and have no effect at runtime. Related keys are
		/// spread across several banners, so search for a key by its prefix rather than its
		/// section.
		/// </summary>
		public const string CP_HOME_MY_FEED_LBL						= "CP_HOME_MY_FEED_LBL";

		/// <summary>
		/// This key and the weather key below sit under the HOME banner. A second weather location
		/// key appears under GAME, and most weather keys are in the two WEATHER blocks.
		/// </summary>
		public const string CP_SORRY 								= "CP_SORRY";
		/// <summary>
		/// This key is not seeded by InitDefaultCopy.
		/// </summary>
		public const string CP_WEATHER_COULD_BAD_LAT_LONG 			= "CP_WEATHER_COULD_BAD_LAT_LONG";

		//
		// GAME PATH
		//
		public const string CP_BONUS_GAME_PROMPT_COMPLETE_HDR		= "CP_BONUS_GAME_PROMPT_COMPLETE_HDR";
		/// <summary>
		/// Header and body copy for a prompt come in pairs ending in _HDR and _BDY. The caller
		/// looks up each half on its own, so both keys of a pair need text.
		/// </summary>
		public const string CP_BONUS_GAME_PROMPT_COMPLETE_BDY		= "CP_BONUS_GAME_PROMPT_COMPLETE_BDY";
		/// <summary>
		/// The NEXT_PATH pair is declared body first and header second. Declaration order has no
		/// effect, because each key is looked up by its string.
		/// </summary>
		public const string CP_BONUS_GAME_PROMPT_NEXT_PATH_BDY		= "CP_BONUS_GAME_PROMPT_NEXT_PATH_BDY";
		public const string CP_BONUS_GAME_PROMPT_NEXT_PATH_HDR		= "CP_BONUS_GAME_PROMPT_NEXT_PATH_HDR";

        //
        // GAME
        //
        public const string CP_WEATHER_COULD_NOT_DETERMINE_LOC		= "CP_WEATHER_COULD_NOT_DETERMINE_LOC";
		/// <summary>
		/// CP_STORY_NOT_AVAILABLE and CP_STORIES_NOT_AVAILABLE differ only by the plural and are
		/// two separate keys. Passing one where the other is meant looks up different copy.
		/// </summary>
		public const string CP_STORY_NOT_AVAILABLE 					= "CP_STORY_NOT_AVAILABLE";

		/// <summary>
		/// The cash win has both a header and a sub-header key, but the token win declares only a
		/// header here. A shared CP_SCRATCH_CARD_WIN_PROMPT_SUB_HDR is declared further down.
		/// </summary>
		public const string CP_SCRATCH_CARD_CASH_WIN_PROMPT_HDR		= "CP_SCRATCH_CARD_CASH_WIN_PROMPT_HDR";
		public const string CP_SCRATCH_CARD_CASH_WIN_PROMPT_SUB_HDR	= "CP_SCRATCH_CARD_CASH_WIN_PROMPT_SUB_HDR";
		public const string CP_SCRATCH_CARD_TOKEN_WIN_PROMPT_HDR	= "CP_SCRATCH_CARD_TOKEN_WIN_PROMPT_HDR";

		//
		// PRIZE WHEEL
		//
		public const string CP_PRIZE_WHEEL_TOP_PRIZE_LBL			= "CP_PRIZE_WHEEL_TOP_PRIZE_LBL";
		/// <summary>
		/// None of the prize wheel labels gets a default from InitDefaultCopy.
		/// </summary>
		public const string CP_PRIZE_WHEEL_SPIN_BTN					= "CP_PRIZE_WHEEL_SPIN_BTN";
		public const string CP_PRIZE_WHEEL_SPIN_LBL					= "CP_PRIZE_WHEEL_SPIN_LBL";
		public const string CP_PRIZE_WHEEL_TOKEN_LBL				= "CP_PRIZE_WHEEL_TOKEN_LBL";
		public const string CP_PRIZE_WHEEL_CASH_LBL					= "CP_PRIZE_WHEEL_CASH_LBL";
		public const string CP_PRIZE_WHEEL_DISCLAIMER_LBL			= "CP_PRIZE_WHEEL_DISCLAIMER_LBL";

		//
		// PRESS YOUR LUCK
		//
		public const string CP_PRESS_YOUR_LUCK_TOKEN_LBL			= "CP_PRESS_YOUR_LUCK_TOKEN_LBL";
		/// <summary>
		/// Press-your-luck repeats the prize wheel's token, cash and disclaimer label trio under
		/// its own prefix, so the two games can be given different wording.
		/// </summary>
		public const string CP_PRESS_YOUR_LUCK_CASH_LBL				= "CP_PRESS_YOUR_LUCK_CASH_LBL";
		public const string CP_PRESS_YOUR_LUCK_DISCLAIMER_LBL		= "CP_PRESS_YOUR_LUCK_DISCLAIMER_LBL";

		//
		// DRAVAVAN REWARDS
		//
		public const string CP_DRAVAVAN_REWARDS_DESCRIPTION_LBL			= "CP_DRAVAVAN_REWARDS_DESCRIPTION_LBL";
		/// <summary>
		/// None of the DRAVAVAN rewards keys is seeded by InitDefaultCopy.
		/// </summary>
		public const string CP_DRAVAVAN_REWARDS_WINNER_ANNOUNCED_LBL		= "CP_DRAVAVAN_REWARDS_WINNER_ANNOUNCED_LBL";
		public const string CP_DRAVAVAN_REWARDS_TODAY_PRIZE_LBL			= "CP_DRAVAVAN_REWARDS_TODAY_PRIZE_LBL";
		public const string CP_DRAVAVAN_REWARDS_TOMORROW_PRIZE_LBL		= "CP_DRAVAVAN_REWARDS_TOMORROW_PRIZE_LBL";
		public const string CP_DRAVAVAN_REWARDS_DISCLAIMER_LBL			= "CP_DRAVAVAN_REWARDS_DISCLAIMER_LBL";
		public const string CP_DRAVAVAN_REWARDS_TOKENS_LBL				= "CP_DRAVAVAN_REWARDS_TOKENS_LBL";
		public const string CP_DRAVAVAN_REWARDS_ENTER_NOW_LBL			= "CP_DRAVAVAN_REWARDS_ENTER_NOW_LBL";

        /// <summary>
        /// The FEATURE_ variants repeat the tokens and enter-now labels under separate keys, so the
        /// featured placement can use different text from the plain rewards view.
        /// </summary>
        public const string CP_DRAVAVAN_REWARDS_FEATURE_HEADER_LBL       = "CP_DRAVAVAN_REWARDS_FEATURE_HEADER_LBL";
        public const string CP_DRAVAVAN_REWARDS_FEATURE_TOKENS_LBL       = "CP_DRAVAVAN_REWARDS_FEATURE_TOKENS_LBL";
        public const string CP_DRAVAVAN_REWARDS_FEATURE_ENTER_NOW_LBL    = "CP_DRAVAVAN_REWARDS_FEATURE_ENTER_NOW_LBL";

        /// <summary>
        /// This pair follows the same texture-error header and body pattern as the contest and
        /// scratch card texture errors declared later.
        /// </summary>
        public const string CP_GET_DRAVAVAN_REWARDS_TEXTURE_ERROR_HDR	= "CP_GET_DRAVAVAN_REWARDS_TEXTURE_ERROR_HDR";
		public const string CP_GET_DRAVAVAN_REWARDS_TEXTURE_ERROR_BDY	= "CP_GET_DRAVAVAN_REWARDS_TEXTURE_ERROR_BDY";

		/// <summary>
		/// CP_USER_PROFILE_REDEEM_TOKENS sits apart from the USER PROFILE block but shares its
		/// prefix.
		/// </summary>
		public const string CP_USER_PROFILE_REDEEM_TOKENS			= "CP_USER_PROFILE_REDEEM_TOKENS";
		public const string CP_GATE_ONE_MORE_STEP_HDR				= "CP_GATE_ONE_MORE_STEP_HDR";
		public const string CP_GATE_ONE_MORE_STEP_BDY				= "CP_GATE_ONE_MORE_STEP_BDY";
		public const string CP_GATE_DONT_MISS_OUT_HDR				= "CP_GATE_DONT_MISS_OUT_HDR";
		public const string CP_GATE_DONT_MISS_OUT_BDY				= "CP_GATE_DONT_MISS_OUT_BDY";
		public const string CP_LOTTERY_VIEW_HDR						= "CP_LOTTERY_VIEW_HDR";

		/// <summary>
		/// CP_DAILY_CHECKLIST_DAILY_MISSIONS_COMPLETE and CP_DAILY_MISSIONS_COMPLETE below are
		/// separate keys, even though the names overlap.
		/// </summary>
		public const string CP_TOP_HUD_DRAVAVAN_STATUS					= "CP_TOP_HUD_DRAVAVAN_STATUS";
		public const string CP_DAILY_CHECKLIST_DAILY_MISSIONS_COMPLETE = "CP_DAILY_CHECKLIST_DAILY_MISSIONS_COMPLETE";
		public const string CP_TOP_HUD_TOKEN_BALANCE				= "CP_TOP_HUD_TOKEN_BALANCE";

		//
		// GAME PATH SHUFFLE
		//
		public const string CP_PLAY_NOW 							= "CP_PLAY_NOW";
		/// <summary>
		/// Neither game path shuffle key has a default in InitDefaultCopy.
		/// </summary>
		public const string CP_DAILY_MISSIONS_COMPLETE 				= "CP_DAILY_MISSIONS_COMPLETE";

		//
		// SCRATCH CARD
		//
		public const string CP_SCRATCH_CARD_SCRATCH_OFF_LBL			= "CP_SCRATCH_CARD_SCRATCH_OFF_LBL";
		/// <summary>
		/// No scratch card label from this block is seeded by InitDefaultCopy.
		/// </summary>
		public const string CP_SCRATCH_CARD_TO_SEE_LBL 				= "CP_SCRATCH_CARD_TO_SEE_LBL";
		public const string CP_SCRATCH_CARD_TOP_PRIZE_LBL 			= "CP_SCRATCH_CARD_TOP_PRIZE_LBL";

		public const string CP_SCRATCH_CARD_REVEAL_ALL_BTN 			= "CP_SCRATCH_CARD_REVEAL_ALL_BTN";
		public const string CP_SCRATCH_CARD_MATCH_LBL 				= "CP_SCRATCH_CARD_MATCH_LBL";
		public const string CP_SCRATCH_CARD_WIN_CASH_LBL 			= "CP_SCRATCH_CARD_WIN_CASH_LBL";
		public const string CP_SCRATCH_CARD_DISCLAIMER_LBL 			= "CP_SCRATCH_CARD_DISCLAIMER_LBL";

		//
		// LOADER
		//
		public const string CP_LOADER_LOADING						= "CP_LOADER_LOADING";

		//
		// CATEGORIES
		//
		public const string CP_CATEGORY_LOTTERY 					= "CP_CATEGORY_LOTTERY";
		/// <summary>
		/// Every key in this CATEGORIES block gets a default in InitDefaultCopy: 34 keys and 34
		/// SetCopy calls. The shown text can differ from the key. For example,
		/// CP_CATEGORY_LIFESTYLE shows "Life Style" and CP_CATEGORY_HEALTH_MEDICAL shows
		/// "Health/Medical". Other CP_CATEGORY_ keys further down, such as the select and featured
		/// labels, are not in this set.
		/// </summary>
		public const string CP_CATEGORY_ENTERTAINMENT 				= "CP_CATEGORY_ENTERTAINMENT";
		public const string CP_CATEGORY_CELEBRITY_NEWS				= "CP_CATEGORY_CELEBRITY_NEWS";
		public const string CP_CATEGORY_MOVIES						= "CP_CATEGORY_MOVIES";
		public const string CP_CATEGORY_MUSIC						= "CP_CATEGORY_MUSIC";
		public const string CP_CATEGORY_TV							= "CP_CATEGORY_TV";
		public const string CP_CATEGORY_REVIEWS						= "CP_CATEGORY_REVIEWS";
		public const string CP_CATEGORY_LIFESTYLE					= "CP_CATEGORY_LIFESTYLE";
		public const string CP_CATEGORY_FASHION						= "CP_CATEGORY_FASHION";
		public const string CP_CATEGORY_FOOD						= "CP_CATEGORY_FOOD";
		public const string CP_CATEGORY_HOME_GARDEN					= "CP_CATEGORY_HOME_GARDEN";
		public const string CP_CATEGORY_PETS						= "CP_CATEGORY_PETS";
		public const string CP_CATEGORY_TRAVEL						= "CP_CATEGORY_TRAVEL";
		public const string CP_CATEGORY_PARENTING					= "CP_CATEGORY_PARENTING";
		public const string CP_CATEGORY_SPORTS						= "CP_CATEGORY_SPORTS";
		public const string CP_CATEGORY_BASEBALL					= "CP_CATEGORY_BASEBALL";
		public const string CP_CATEGORY_BASKETBALL					= "CP_CATEGORY_BASKETBALL";
		public const string CP_CATEGORY_BOXING						= "CP_CATEGORY_BOXING";
		public const string CP_CATEGORY_COLLEGE_SPORTS				= "CP_CATEGORY_COLLEGE_SPORTS";
		public const string CP_CATEGORY_FOOTBALL					= "CP_CATEGORY_FOOTBALL";
		public const string CP_CATEGORY_GOLF						= "CP_CATEGORY_GOLF";
		public const string CP_CATEGORY_HOCKEY						= "CP_CATEGORY_HOCKEY";
		public const string CP_CATEGORY_RACING						= "CP_CATEGORY_RACING";
		public const string CP_CATEGORY_SOCCER						= "CP_CATEGORY_SOCCER";
		public const string CP_CATEGORY_BUSINESS					= "CP_CATEGORY_BUSINESS";
		public const string CP_CATEGORY_NEWS						= "CP_CATEGORY_NEWS";
		public const string CP_CATEGORY_HEALTH_MEDICAL				= "CP_CATEGORY_HEALTH_MEDICAL";
		public const string CP_CATEGORY_US_NEWS						= "CP_CATEGORY_US_NEWS";
		public const string CP_CATEGORY_WORLD_NEWS					= "CP_CATEGORY_WORLD_NEWS";
		public const string CP_CATEGORY_POLITICS					= "CP_CATEGORY_POLITICS";
		public const string CP_CATEGORY_SCIENCE						= "CP_CATEGORY_SCIENCE";
		public const string CP_CATEGORY_TECHNOLOGY					= "CP_CATEGORY_TECHNOLOGY";
		public const string CP_CATEGORY_STRANGE						= "CP_CATEGORY_STRANGE";
		public const string CP_CATEGORY_HOROSCOPES					= "CP_CATEGORY_HOROSCOPES";

		//
		// CONTENT
		//
		public const string CP_CONTENT_REWARD_BUTTON				= "CP_CONTENT_REWARD_BUTTON";
		/// <summary>
		/// CP_NEXT_ARTICLE and CP_CONTENT_REWARD_BUTTON are seeded, but the two presentation keys
		/// below are not.
		/// </summary>
		public const string CP_NEXT_ARTICLE							= "CP_NEXT_ARTICLE";
		
		public const string CP_PRESENTATION_DETAILED				= "CP_PRESENTATION_DETAILED";
		public const string CP_PRESENTATION_THUMBNAIL				= "CP_PRESENTATION_THUMBNAIL";

		//
		// HOMEPAGE
		//
		public const string CP_ADD_CATEGORY							= "CP_ADD_CATEGORY";

		//
		// DELETE TILE POPUP
		//
		public const string CP_DELETE_TILE_POPUP_HEADER 			= "CP_DELETE_TILE_POPUP_HEADER";
		/// <summary>
		/// The body default quotes {CV_CATEGORY_NAME}, which matches the CV_CATEGORY_NAME key
		/// declared under CONTENT VARIABLES. The braces mark where the category name is meant to be
		/// filled in.
		/// </summary>
		public const string CP_DELETE_TILE_POPUP_BODY 				= "CP_DELETE_TILE_POPUP_BODY";
		/// <summary>
		/// The delete and cancel buttons are seeded with "Yes" and "No" under their own keys,
		/// separate from the generic CP_BTN_YES and CP_BTN_NO.
		/// </summary>
		public const string CP_DELETE_TILE_POPUP_DELETE_BTN			= "CP_DELETE_TILE_POPUP_DELETE_BTN";
		public const string CP_DELETE_TILE_POPUP_CANCEL_BTN 		= "CP_DELETE_TILE_POPUP_CANCEL_BTN";

		//
		// INPUT POPUP
		//
		public const string CP_INPUT_FIRST_NAME						= "CP_INPUT_FIRST_NAME";
		/// <summary>
		/// InitDefaultCopy seeds the email, confirm-email, password and confirm-password labels,
		/// but not CP_INPUT_FIRST_NAME.
		/// </summary>
		public const string CP_INPUT_EMAIL							= "CP_INPUT_EMAIL";
		public const string CP_INPUT_CONFIRM_EMAIL					= "CP_INPUT_CONFIRM_EMAIL";
		public const string CP_INPUT_PASSWORD						= "CP_INPUT_PASSWORD";
		public const string CP_INPUT_CONFIRM_PASSWORD				= "CP_INPUT_CONFIRM_PASSWORD";

		//
		// USER PROFILE
		public const string CP_USER_PROFILE_HEADER					= "CP_USER_PROFILE_HEADER";
		/// <summary>
		/// All six USER PROFILE keys in this block are seeded. CP_USER_PROFILE_SELECT_FEATURES
		/// shows "Customize My Frontpage", not wording taken from its name.
		/// </summary>
		public const string CP_USER_PROFILE_DRAVAVAN_STATUS				= "CP_USER_PROFILE_DRAVAVAN_STATUS";
		public const string CP_USER_PROFILE_TOKEN_BALANCE			= "CP_USER_PROFILE_TOKEN_BALANCE";
		public const string CP_USER_PROFILE_TOKEN_INFO_BTN			= "CP_USER_PROFILE_TOKEN_INFO_BTN";
		public const string CP_USER_PROFILE_SELECT_FEATURES			= "CP_USER_PROFILE_SELECT_FEATURES";
		public const string CP_USER_PROFILE_COMPLETE_REGISTRATION	= "CP_USER_PROFILE_COMPLETE_REGISTRATION";

		//
		// SETTINGS
		//
		public const string CP_SETTINGS_HEADER						= "CP_SETTINGS_HEADER";
		/// <summary>
		/// Of the settings keys, only CP_SETTINGS_HEADLINE_ALERT_OPTIN gets no default.
		/// </summary>
		public const string CP_SETTINGS_HEADLINE_ALERT_OPTIN		= "CP_SETTINGS_HEADLINE_ALERT_OPTIN";
		public const string CP_SETTINGS_SFX							= "CP_SETTINGS_SFX";
		
		public const string CP_SETTINGS_SUPPORT_BTN					= "CP_SETTINGS_SUPPORT_BTN";
		public const string CP_SETTINGS_PRIVACY_POLICY_BTN			= "CP_SETTINGS_PRIVACY_POLICY_BTN";
		public const string CP_SETTINGS_TERMS_OF_USE_BTN			= "CP_SETTINGS_TERMS_OF_USE_BTN";
		public const string CP_SETTINGS_SHOW_AD_PREFERENCES			= "CP_SETTINGS_SHOW_AD_PREFERENCES";

		//
		// SEARCH
		//
		public const string CP_SEARCH_PLACEHOLDER_INPUT 			= "CP_SEARCH_PLACEHOLDER_INPUT";
		/// <summary>
		/// CP_SEARCH_CELL_TOPIC defaults to "Search for {CV_TOPIC_NAME}". The braced name matches
		/// the CV_TOPIC_NAME placeholder key.
		/// </summary>
		public const string CP_SEARCH_SEARCH_BTN 					= "CP_SEARCH_SEARCH_BTN";
		public const string CP_SEARCH_TOPIC_HEADER					= "CP_SEARCH_TOPIC_HEADER";
		public const string CP_SEARCH_CELL_TOPIC					= "CP_SEARCH_CELL_TOPIC";
		
		//
		// WEATHER
		//
		public const string CP_WEATHER_HUMIDITY						= "CP_WEATHER_HUMIDITY";
		/// <summary>
		/// All ten weather labels in this block are seeded with short English names in
		/// InitDefaultCopy.
		/// </summary>
		public const string CP_WEATHER_PRESSURE						= "CP_WEATHER_PRESSURE";
		public const string CP_WEATHER_UV_INDEX						= "CP_WEATHER_UV_INDEX";
		public const string CP_WEATHER_CLOUD_COVER					= "CP_WEATHER_CLOUD_COVER";
		public const string CP_WEATHER_CEILING						= "CP_WEATHER_CEILING";
		public const string CP_WEATHER_WIND							= "CP_WEATHER_WIND";
		public const string CP_WEATHER_VISIBILITY					= "CP_WEATHER_VISIBILITY";
		public const string CP_WEATHER_SUNRISE_SUNSET				= "CP_WEATHER_SUNRISE_SUNSET";
		public const string CP_WEATHER_MOONRISE_MOONSET				= "CP_WEATHER_MOONRISE_MOONSET";
		public const string CP_WEATHER_HEADER						= "CP_WEATHER_HEADER";

		//
		// DRAVAVAN
		//
		public const string CP_HUD_MENU								= "CP_HUD_MENU";
		/// <summary>
		/// The HUD keys share the CP_HUD_ prefix even though the banner above them is DRAVAVAN.
		/// </summary>
		public const string CP_HUD_MY_FEED							= "CP_HUD_MY_FEED";
		/// <summary>
		/// InitDefaultCopy seeds menu, weather, videos, tokens and search, but not CP_HUD_MY_FEED.
		/// </summary>
		public const string CP_HUD_WEATHER							= "CP_HUD_WEATHER";
		public const string CP_HUD_VIDEOS							= "CP_HUD_VIDEOS";
		public const string CP_HUD_TOKENS							= "CP_HUD_TOKENS";
		public const string CP_HUD_SEARCH 							= "CP_HUD_SEARCH";
		
		/// <summary>
		/// This key is not seeded by InitDefaultCopy.
		/// </summary>
		public const string CP_DAILY_BONUS_PROMPT_REWARD_BUTTON	    = "CP_DAILY_BONUS_PROMPT_REWARD_BUTTON";

        public const string CP_LOGIN_USER_WELCOME                   = "CP_LOGIN_USER_WELCOME";
        /// <summary>
        /// The four login keys are all seeded, including the disclaimer sentence.
        /// </summary>
        public const string CP_LOGIN_USER_CONNECT_DRAVAVAN_ACCOUNT_BTN   = "CP_LOGIN_USER_CONNECT_DRAVAVAN_ACCOUNT_BTN";
        public const string CP_LOGIN_USER_CONTINUE_GUEST_BTN        = "CP_LOGIN_USER_CONTINUE_GUEST_BTN";
        public const string CP_LOGIN_USER_DISCLAIMER                = "CP_LOGIN_USER_DISCLAIMER";

        /// <summary>
        /// This header and body pair is seeded with a leave-confirmation message.
        /// </summary>
        public const string CP_ANDROID_BACK_HEADER					= "CP_ANDROID_BACK_HEADER";
		public const string CP_ANDROID_BACK_BODY					= "CP_ANDROID_BACK_BODY";

		/// <summary>
		/// These three daily mission keys are used as they stand and get no default text.
		/// </summary>
		public const string CP_DAILY_MISSION_GS_CR					= "CP_DAILY_MISSION_GS_CR";
		
		public const string CP_DAILY_MISSION_GS						= "CP_DAILY_MISSION_GS";
		public const string CP_DAILY_MISSION_CR						= "CP_DAILY_MISSION_CR";
		
		public const string CP_DEFAULT_MY_FEED_LBL					= "CP_DEFAULT_MY_FEED_LBL";
		
		public const string CP_SIGN_OUT_HEADER 						= "CP_SIGN_OUT_HEADER";
		/// <summary>
		/// The sign-out body comes in two variants. The guest text warns that the account will be
		/// deleted, so the caller must pick the key that matches the user type.
		/// </summary>
		public const string CP_SIGN_OUT_BODY_NORMAL 				= "CP_SIGN_OUT_BODY_NORMAL";
		public const string CP_SIGN_OUT_BODY_GUEST 					= "CP_SIGN_OUT_BODY_GUEST";
		
		/// <summary>
		/// CP_FATAL_ERROR defaults to "We're Sorry!", and CP_UNABLE_TO_SYNC_WITH_SERVER asks the
		/// user to restart the app.
		/// </summary>
		public const string CP_FATAL_ERROR 							= "CP_FATAL_ERROR";
		public const string CP_CANT_LOGIN_USER 						= "CP_CANT_LOGIN_USER";
		public const string CP_UNABLE_TO_SYNC_WITH_SERVER			= "CP_UNABLE_TO_SYNC_WITH_SERVER";

		public const string CP_FOR_YOUR_INFO_HEADER					= "CP_FOR_YOUR_INFO_HEADER";
		public const string CP_OOPS									= "CP_OOPS";
		/// <summary>
		/// CP_MINIMUM_CATEGORIES defaults to a message asking for at least one category.
		/// CP_ERROR_MIN_TILE_HOME further down is a separate key with no default.
		/// </summary>
		public const string CP_MINIMUM_CATEGORIES					= "CP_MINIMUM_CATEGORIES";
		
		/// <summary>
		/// The CP_BTN_ buttons are all seeded with upper-case labels. CP_BTN_RESTART and
		/// CP_BUTTON_RESTART are different keys that happen to share the text "RESTART".
		/// </summary>
		public const string CP_BTN_RESTART 							= "CP_BTN_RESTART";
		public const string CP_BTN_QUIT 							= "CP_BTN_QUIT";
		public const string CP_BTN_OK 								= "CP_BTN_OK";
		public const string CP_BTN_SIGN_OUT 						= "CP_BTN_SIGN_OUT";
		public const string CP_BTN_CANCEL 							= "CP_BTN_CANCEL";
		public const string CP_BTN_YES 								= "CP_BTN_YES";
		public const string CP_BTN_NO 								= "CP_BTN_NO";

		/// <summary>
		/// The update-required and update-recommended bodies are seeded with identical text. Only
		/// the headers tell the two prompts apart.
		/// </summary>
		public const string CP_BUTTON_UPDATE						= "CP_BUTTON_UPDATE";
		public const string CP_BUTTON_NO_THANKS 					= "CP_BUTTON_NO_THANKS";
		public const string CP_UPDATE_REQUIRED_HEADER 				= "CP_UPDATE_REQUIRED_HEADER";
		public const string CP_UPDATE_REQUIRED_BODY 				= "CP_UPDATE_REQUIRED_BODY";
		public const string CP_UPDATE_RECOMMENDED_HEADER 			= "CP_UPDATE_RECOMMENDED_HEADER";
		public const string CP_UPDATE_RECOMMENDED_BODY 				= "CP_UPDATE_RECOMMENDED_BODY";
		
		/// <summary>
		/// The CP_BUTTON_ keys are seeded in a different order from their declarations. Order is
		/// irrelevant because each call names its key.
		/// </summary>
		public const string CP_SHOULD_REGISTER_HEADER 				= "CP_SHOULD_REGISTER_HEADER";
		public const string CP_SHOULD_REGISTER_BODY 				= "CP_SHOULD_REGISTER_BODY";
		public const string CP_BUTTON_REGISTER 						= "CP_BUTTON_REGISTER";
		public const string CP_BUTTON_SIGN_IN 						= "CP_BUTTON_SIGN_IN";
		public const string CP_BUTTON_REMIND_ME_LATER 				= "CP_BUTTON_REMIND_ME_LATER";
		public const string CP_BUTTON_DONT_SHOW_AGAIN 				= "CP_BUTTON_DONT_SHOW_AGAIN";

		/// <summary>
		/// The guest gate header and body are seeded with exactly the same text as
		/// CP_SHOULD_REGISTER_HEADER and CP_SHOULD_REGISTER_BODY, but they stay separate keys.
		/// </summary>
		public const string CP_GUEST_GATE_HEADER 					= "CP_GUEST_GATE_HEADER";
		public const string CP_GUEST_GATE_BODY 						= "CP_GUEST_GATE_BODY";

		/// <summary>
		/// None of the gate promo keys is seeded.
		/// </summary>
		public const string CP_GATE_PROMO_HDR						= "CP_GATE_PROMO_HDR";
		public const string CP_GATE_PROMO_BDY						= "CP_GATE_PROMO_BDY";
		public const string CP_GATE_PROMO_CONTEST_HDR				= "CP_GATE_PROMO_CONTEST_HDR";
		public const string CP_GATE_PROMO_CONTEST_BDY				= "CP_GATE_PROMO_CONTEST_BDY";

		public const string CP_UPGRADE_LINK_ACCOUNT_HEADER 			= "CP_UPGRADE_LINK_ACCOUNT_HEADER";
		public const string CP_UPGRADE_LINK_ACCOUNT_BODY 			= "CP_UPGRADE_LINK_ACCOUNT_BODY";
		
		/// <summary>
		/// CP_INSTRUCTIONS_MINI_REG is seeded with rich-text size and bold tags and a \n line
		/// break. The widget that shows it needs rich text enabled, or the tags appear as literal
		/// text.
		/// </summary>
		public const string CP_BUTTON_MINI_REG						= "CP_BUTTON_MINI_REG";
		public const string CP_INSTRUCTIONS_MINI_REG				= "CP_INSTRUCTIONS_MINI_REG";

		/// <summary>
		/// This key defaults to a tab followed by {CAT}. {CAT} is not one of the CV_ constants in
		/// this class.
		/// </summary>
		public const string CP_PUSH_TOGGLE_CAT 						= "CP_PUSH_TOGGLE_CAT";

		public const string CP_NOT_IMPLEMENTED 						= "CP_NOT_IMPLEMENTED";
		public const string CP_USER_MUST_BE_FULL_REGISTERED			= "CP_USER_MUST_BE_FULL_REGISTERED";
		/// <summary>
		/// CP_WEBVIEW_LOAD_FAILED's default has a \n that splits the apology from the retry advice.
		/// </summary>
		public const string CP_WEBVIEW_LOAD_FAILED 					= "CP_WEBVIEW_LOAD_FAILED";

		//
		// CONTENT VARIABLES
		//
		public const string CV_CATEGORY_NAME						= "CV_CATEGORY_NAME";
		/// <summary>
		/// CV_ keys name placeholders that appear inside other copy in braces, such as
		/// {CV_TOPIC_NAME}. They are not copy themselves and get no SetCopy call.
		/// </summary>
		public const string CV_TOPIC_NAME							= "CV_TOPIC_NAME";

		//
		// WEATHER VARIABLES
		//
		public const string CV_TEMPERATURE							= "CV_TEMPERATURE";
		/// <summary>
		/// The temperature, forecast and precipitation placeholder names are declared here. No
		/// seeded default text in this class uses them.
		/// </summary>
		public const string CV_FORECAST_DESC						= "CV_FORECAST_DESC";
		public const string CV_PRECIPITATION						= "CV_PRECIPITATION";
		public const string CV_TEMP_HIGH							= "CV_TEMP_HIGH";
		public const string CV_TEMP_LOW								= "CV_TEMP_LOW";
		
		public const string CV_DAY_AMT								= "CV_DAY_AMT";

		//
		// REWARD VARIABLES
		//
		public const string CV_CONSECUTIVE_DAYS						= "CV_CONSECUTIVE_DAYS";
		/// <summary>
		/// CV_CONSECUTIVE_DAYS and CV_TOKEN_AMT are not used in any of the default texts set below.
		/// </summary>
		public const string CV_TOKEN_AMT							= "CV_TOKEN_AMT";

		//
		// BUILD VARIABLES
		//
		public const string CV_BUILD_NUMBER							= "CV_BUILD_NUMBER";
		/// <summary>
		/// Both build placeholder names are declared for use inside copy. InitDefaultCopy does not
		/// use them.
		/// </summary>
		public const string CV_BUILD_ENV							= "CV_BUILD_ENV";

		// GAME VARIABLES

		public const string CV_GAME_CURRENT_PROGRESS				= "CV_GAME_CURRENT_PROGRESS";
		/// <summary>
		/// The current and total progress placeholders come as a pair, naming two values that copy
		/// can show side by side.
		/// </summary>
		public const string CV_GAME_TOTAL_PROGRESS					= "CV_GAME_TOTAL_PROGRESS";
		
		//
		// COPY VARIABLES
		//
		public const string PRECOMPILED_CP_MAINTENANCE_HEADER		= "PRECOMPILED_CP_MAINTENANCE_HEADER";
		/// <summary>
		/// Every PRECOMPILED_CP_ key in this group is seeded in InitDefaultCopy. The maintenance
		/// body uses \n\n for a blank line before "Please check back later."
		/// </summary>
		public const string PRECOMPILED_CP_MAINTENANCE_BODY			= "PRECOMPILED_CP_MAINTENANCE_BODY";
		public const string PRECOMPILED_CP_404_HEADER				= "PRECOMPILED_CP_404_HEADER";
		public const string PRECOMPILED_CP_404_BODY					= "PRECOMPILED_CP_404_BODY";
		public const string PRECOMPILED_CP_NO_CONNECTION_HEADER		= "PRECOMPILED_CP_NO_CONNECTION_HEADER";
		public const string PRECOMPILED_CP_NO_CONNECTION_BODY		= "PRECOMPILED_CP_NO_CONNECTION_BODY";

		/// <summary>
		/// None of the zip code keys, nor CP_ERROR_MIN_TILE_HOME, is seeded.
		/// </summary>
		public const string CP_ENTER_ZIPCODE_INSTRUCTIONS			= "CP_ENTER_ZIPCODE_INSTRUCTIONS";
		public const string CP_ENTER_ZIPCODE_DEFAULT_LBL			= "CP_ENTER_ZIPCODE_DEFAULT_LBL";
		public const string CP_ENTER_ZIPCODE_INVALID				= "CP_ENTER_ZIPCODE_INVALID";

		public const string CP_ERROR_MIN_TILE_HOME					= "CP_ERROR_MIN_TILE_HOME";

		// TUTORIAL
		public const string CP_TUTORIAL_HEADER_SLIDE_1				= "CP_TUTORIAL_HEADER_SLIDE_1";
		/// <summary>
		/// The tutorial slide headers and sub-headers are numbered 1 to 3, one pair per slide.
		/// Adding a slide needs both a header and a sub-header key.
		/// </summary>
		public const string CP_TUTORIAL_HEADER_SLIDE_2				= "CP_TUTORIAL_HEADER_SLIDE_2";
		public const string CP_TUTORIAL_HEADER_SLIDE_3				= "CP_TUTORIAL_HEADER_SLIDE_3";
		public const string CP_TUTORIAL_SUBHEADER_SLIDE_1			= "CP_TUTORIAL_SUBHEADER_SLIDE_1";
		public const string CP_TUTORIAL_SUBHEADER_SLIDE_2			= "CP_TUTORIAL_SUBHEADER_SLIDE_2";
		public const string CP_TUTORIAL_SUBHEADER_SLIDE_3			= "CP_TUTORIAL_SUBHEADER_SLIDE_3";
		public const string CP_TUTORIAL_NEXT_BTN_LBL				= "CP_TUTORIAL_NEXT_BTN_LBL";
		public const string CP_TUTORIAL_LETS_GO_BTN_LBL				= "CP_TUTORIAL_LETS_GO_BTN_LBL";

		// WEATHER
		public const string CP_WEATHER_DAILY_FORECAST_RANGE_3		= "CP_WEATHER_DAILY_FORECAST_RANGE_3";
		/// <summary>
		/// The forecast range keys carry the day counts 3, 4 and 5 in their names. The popup key is
		/// spelled as it stands, so callers must use that exact spelling.
		/// </summary>
		public const string CP_WEATHER_DAILY_FORECAST_RANGE_4		= "CP_WEATHER_DAILY_FORECAST_RANGE_4";
		public const string CP_WEATHER_DAILY_FORECAST_RANGE_5		= "CP_WEATHER_DAILY_FORECAST_RANGE_5";
		public const string CP_WEATHER_DAILY_FORECASE_RANGE_POPUP	= "CP_WEATHER_DAILY_FORECASE_RANGE_POPUP";

		public const string CP_WEATHER_ERROR_NOT_AVAILABLE			= "CP_WEATHER_ERROR_NOT_AVAILABLE";

		public const string CP_DAILY_BONUS_TOKENS					= "CP_DAILY_BONUS_TOKENS";
		public const string CP_HOME_ADD_CATEGORY_TILE				= "CP_HOME_ADD_CATEGORY_TILE";

		/// <summary>
		/// None of the weather high, low and degree keys has a default in this class.
		/// </summary>
		public const string CP_WEATHER_HIGH							= "CP_WEATHER_HIGH";
		public const string CP_WEATHER_LOW							= "CP_WEATHER_LOW";
		public const string CP_DEGREE_SYMBOL						= "CP_DEGREE_SYMBOL";

		//
		// ERROR POPUP
		//
		public const string CP_CLAIM_DAILY_BONUS_ERROR_HEADER		= "CP_CLAIM_DAILY_BONUS_ERROR_HEADER";
		/// <summary>
		/// The error popup keys pair a _HEADER and a _BODY for each failed operation. A caller
		/// showing the popup needs both halves to have text.
		/// </summary>
		public const string CP_CLAIM_DAILY_BONUS_ERROR_BODY			= "CP_CLAIM_DAILY_BONUS_ERROR_BODY";
		public const string CP_SEARCH_ERROR_HEADER					= "CP_SEARCH_ERROR_HEADER";
		public const string CP_SEARCH_ERROR_BODY					= "CP_SEARCH_ERROR_BODY";
		public const string CP_SET_CATEGORIES_ERROR_HEADER			= "CP_SET_CATEGORIES_ERROR_HEADER";
		public const string CP_SET_CATEGORIES_ERROR_BODY			= "CP_SET_CATEGORIES_ERROR_BODY";
		public const string CP_HOME_SET_CATEGORIES_ERROR_HEADER		= "CP_HOME_SET_CATEGORIES_ERROR_HEADER";
		public const string CP_HOME_SET_CATEGORIES_ERROR_BODY		= "CP_HOME_SET_CATEGORIES_ERROR_BODY";
		public const string CP_GET_HOROSCOPES_ERROR_HEADER			= "CP_GET_HOROSCOPES_ERROR_HEADER";
		public const string CP_GET_HOROSCOPES_ERROR_BODY			= "CP_GET_HOROSCOPES_ERROR_BODY";
		public const string CP_GET_VIDEOS_ERROR_HEADER				= "CP_GET_VIDEOS_ERROR_HEADER";
		public const string CP_GET_VIDEOS_ERROR_BODY				= "CP_GET_VIDEOS_ERROR_BODY";
		public const string CP_GET_LOTTERY_ERROR_HEADER				= "CP_GET_LOTTERY_ERROR_HEADER";
		public const string CP_GET_LOTTERY_ERROR_BODY				= "CP_GET_LOTTERY_ERROR_BODY";

		//
		// CONTEST
		//
		public const string CP_BONUS_GAME_CONTEST_HDR				= "CP_BONUS_GAME_CONTEST_HDR";

		/// <summary>
		/// This pair matches the texture-error pattern used for DRAVAVAN rewards and the scratch
		/// card.
		/// </summary>
		public const string CP_GET_CONTEST_TEXTURE_ERROR_HDR		= "CP_GET_CONTEST_TEXTURE_ERROR_HDR";
		public const string CP_GET_CONTEST_TEXTURE_ERROR_BDY		= "CP_GET_CONTEST_TEXTURE_ERROR_BDY";

		//
		// GAME
		//
		public const string CP_BONUS_GAME_PRIZE_WHEEL_PROGRESS			= "CP_BONUS_GAME_PRIZE_WHEEL_PROGRESS";
		/// <summary>
		/// One progress key is declared for each bonus game. The scratch card has an extra _DEL
		/// variant, a separate key left as it stands.
		/// </summary>
		public const string CP_BONUS_GAME_PRESS_YOUR_LUCK_PROGRESS		= "CP_BONUS_GAME_PRESS_YOUR_LUCK_PROGRESS";
		public const string CP_BONUS_GAME_SCRATCH_CARD_PROGRESS			= "CP_BONUS_GAME_SCRATCH_CARD_PROGRESS";
		public const string CP_BONUS_GAME_SCRATCH_CARD_PROGRESS_DEL		= "CP_BONUS_GAME_SCRATCH_CARD_PROGRESS_DEL";

		public const string CP_GET_SCRATCH_CARD_TEXTURE_ERROR_HDR	= "CP_GET_SCRATCH_CARD_TEXTURE_ERROR_HDR";
		public const string CP_GET_SCRATCH_CARD_TEXTURE_ERROR_BDY	= "CP_GET_SCRATCH_CARD_TEXTURE_ERROR_BDY";
		
		public const string CP_PHOTO_GALLERY_TITLE					= "CP_PHOTO_GALLERY_TITLE";
		
		public const string CP_INPUT_POPUP_CONFIRM					= "CP_INPUT_POPUP_CONFIRM";
		
		/// <summary>
		/// The token info popup keys are not seeded.
		/// </summary>
		public const string CP_TOKEN_INFO_POPUP_HDR					= "CP_TOKEN_INFO_POPUP_HDR";
		public const string CP_TOKEN_INFO_POPUP_STATUS_HDR			= "CP_TOKEN_INFO_POPUP_STATUS_HDR";
		public const string CP_TOKEN_INFO_POPUP_BALANCE_HDR			= "CP_TOKEN_INFO_POPUP_BALANCE_HDR";
		public const string CP_TOKEN_INFO_POPUP_TOKEN_HISTORY_BTN	= "CP_TOKEN_INFO_POPUP_TOKEN_HISTORY_BTN";
		public const string CP_TOKEN_INFO_POPUP_REDEEM_TOKEN_BTN	= "CP_TOKEN_INFO_POPUP_REDEEM_TOKEN_BTN";

		/// <summary>
		/// Eight status tier keys are declared, from bronze to black diamond. A caller that maps a
		/// tier to its key must cover all eight. SAPHIRE is spelled as it stands.
		/// </summary>
		public const string CP_DRAVAVAN_STATUS_BRONZE					= "CP_DRAVAVAN_STATUS_BRONZE";
		public const string CP_DRAVAVAN_STATUS_SILVER					= "CP_DRAVAVAN_STATUS_SILVER";
		public const string CP_DRAVAVAN_STATUS_GOLD						= "CP_DRAVAVAN_STATUS_GOLD";
		public const string CP_DRAVAVAN_STATUS_PLATINUM					= "CP_DRAVAVAN_STATUS_PLATINUM";
		public const string CP_DRAVAVAN_STATUS_EMERALD					= "CP_DRAVAVAN_STATUS_EMERALD";
		public const string CP_DRAVAVAN_STATUS_SAPHIRE					= "CP_DRAVAVAN_STATUS_SAPHIRE";
		public const string CP_DRAVAVAN_STATUS_DIAMOND					= "CP_DRAVAVAN_STATUS_DIAMOND";
		public const string CP_DRAVAVAN_STATUS_BLACK_DIAMOND				= "CP_DRAVAVAN_STATUS_BLACK_DIAMOND";
		
		/// <summary>
		/// The claim keys carry a _V2 suffix on the header only. The reward and has-claimed buttons
		/// have no suffix.
		/// </summary>
		public const string CP_CLAIM_TOKEN_HDR_V2 					= "CP_CLAIM_TOKEN_HDR_V2";
		public const string CP_CLAIM_REWARD_BTN						= "CP_CLAIM_REWARD_BTN";
		public const string CP_CLAIM_HAS_CLAIMED_BTN				= "CP_CLAIM_HAS_CLAIMED_BTN";

		public const string CP_WEATHER_NA							= "CP_WEATHER_NA";
		
		public const string CP_WEATHER_DAILY_FORECAST_PANEL_HDR		= "CP_WEATHER_DAILY_FORECAST_PANEL_HDR";
		/// <summary>
		/// The daily forecast panel keys, including the description and temperature format keys,
		/// are not seeded.
		/// </summary>
		public const string CP_WEATHER_DAILY_FORECAST_PANEL_MORE_LESS_DAYS = "CP_WEATHER_DAILY_FORECAST_PANEL_MORE_LESS_DAYS";
		public const string CP_WEATHER_DAILY_FORECAST_DESC_FRMT		= "CP_WEATHER_DAILY_FORECAST_DESC_FRMT";
		public const string CP_WEATHER_DAILY_FORECAST_TEMP_FRMT		= "CP_WEATHER_DAILY_FORECAST_TEMP_FRMT";
		public const string CP_WEATHER_DAILY_FORECAST_DAYS			= "CP_WEATHER_DAILY_FORECAST_DAYS";
		
		public const string CP_WEATHER_FORECAST_PANEL_HDR			= "CP_WEATHER_FORECAST_PANEL_HDR";
		
		public const string CP_WEATHER_HOURLY_TEMP_BTN				= "CP_WEATHER_HOURLY_TEMP_BTN";
		public const string CP_WEATHER_HOURLY_PRECIPITATION_BTN		= "CP_WEATHER_HOURLY_PRECIPITATION_BTN";
		public const string CP_WEATHER_HOURLY_HUMIDITY_BTN			= "CP_WEATHER_HOURLY_HUMIDITY_BTN";
		
		/// <summary>
		/// The daily bonus prompt keys have no defaults here.
		/// </summary>
		public const string CP_DAILY_BONUS_PROMPT_HDR				= "CP_DAILY_BONUS_PROMPT_HDR";
		public const string CP_DAILY_BONUS_PROMPT_TOKEN_VALUE		= "CP_DAILY_BONUS_PROMPT_TOKEN_VALUE";
		public const string CP_DAILY_BONUS_PROMPT_DAYS_RETURNED		= "CP_DAILY_BONUS_PROMPT_DAYS_RETURNED";
		public const string CP_DAILY_BONUS_PROMPT_TOKEN_AMOUNT		= "CP_DAILY_BONUS_PROMPT_TOKEN_AMOUNT";
		public const string CP_DAILY_BONUS_PROMPT_DAYS_MAX			= "CP_DAILY_BONUS_PROMPT_DAYS_MAX";

		/// <summary>
		/// CP_SCRATCH_CARD_WIN_PROMPT_SUB_HDR is shared, unlike the cash-only sub-header declared
		/// under GAME.
		/// </summary>
		public const string CP_SCRATCH_CARD_WIN_PROMPT_SUB_HDR		= "CP_SCRATCH_CARD_WIN_PROMPT_SUB_HDR";
		public const string CP_SCRATCH_CARD_WIN_PROMPT_CONFIRM_BTN	= "CP_SCRATCH_CARD_WIN_PROMPT_CONFIRM_BTN";
		public const string CP_SCRATCH_CARD_WIN_PROMPT_CASH 		= "CP_SCRATCH_CARD_WIN_PROMPT_CASH";
		public const string CP_SCRATCH_CARD_WIN_PROMPT_TOKENS 		= "CP_SCRATCH_CARD_WIN_PROMPT_TOKENS";
		public const string CP_SCRATCH_CARD_WIN_PROMPT_CLAIM_BTN 	= "CP_SCRATCH_CARD_WIN_PROMPT_CLAIM_BTN";
		
		/// <summary>
		/// None of the side menu labels is seeded. CP_SIDE_MENU_SIGN_OUT and
		/// CP_SIDE_MENU_SIGN_OUT_GUEST follow the same normal/guest split as the sign-out bodies.
		/// </summary>
		public const string CP_SIDE_MENU_MY_ACCOUNT					= "CP_SIDE_MENU_MY_ACCOUNT";
		public const string CP_SIDE_MENU_HOME						= "CP_SIDE_MENU_HOME";
		public const string CP_SIDE_MENU_TRENDING_NOW				= "CP_SIDE_MENU_TRENDING_NOW";
		public const string CP_SIDE_MENU_MY_FEED					= "CP_SIDE_MENU_MY_FEED";
		public const string CP_SIDE_MENU_SHOW_TUTORIAL				= "CP_SIDE_MENU_SHOW_TUTORIAL";
		public const string CP_SIDE_MENU_SETTINGS					= "CP_SIDE_MENU_SETTINGS";
		public const string CP_SIDE_MENU_SELECT_FEATURES			= "CP_SIDE_MENU_SELECT_FEATURES";
		public const string CP_SIDE_MENU_TOKEN_BALANCE				= "CP_SIDE_MENU_TOKEN_BALANCE";
		public const string CP_SIDE_MENU_REDEEM_TOKENS				= "CP_SIDE_MENU_REDEEM_TOKENS";
		public const string CP_SIDE_MENU_UPGRADE_LINK_ACCOUNT		= "CP_SIDE_MENU_UPGRADE_LINK_ACCOUNT";
		public const string CP_SIDE_MENU_SIGN_OUT					= "CP_SIDE_MENU_SIGN_OUT";
		public const string CP_SIDE_MENU_SIGN_OUT_GUEST				= "CP_SIDE_MENU_SIGN_OUT_GUEST";
		public const string CP_SIDE_MENU_OFFICIAL_RULES				= "CP_SIDE_MENU_OFFICIAL_RULES";
		public const string CP_SIDE_MENU_SWEEPSTAKES_FACTS			= "CP_SIDE_MENU_SWEEPSTAKES_FACTS";
		public const string CP_SIDE_MENU_PRIVACY_POLICY				= "CP_SIDE_MENU_PRIVACY_POLICY";
		public const string CP_SIDE_MENU_TERMS_OF_SERVICE			= "CP_SIDE_MENU_TERMS_OF_SERVICE";
		public const string CP_SIDE_MENU_AD_PREFERENCES				= "CP_SIDE_MENU_AD_PREFERENCES";
		public const string CP_SIDE_MENU_ABOUT_FRONTPAGE			= "CP_SIDE_MENU_ABOUT_FRONTPAGE";
		public const string CP_SIDE_MENU_ABOUT_DRAVAVAN					= "CP_SIDE_MENU_ABOUT_DRAVAVAN";
		public const string CP_SIDE_MENU_BUILD_INFO					= "CP_SIDE_MENU_BUILD_INFO";
		
		//
		// DAILY CHECKLIST
		//
		public const string CP_DAILY_CHECKLIST_HDR					= "CP_DAILY_CHECKLIST_HDR";
		/// <summary>
		/// The daily checklist keys have no default text.
		/// </summary>
		public const string CP_DAILY_CHECKLIST_BDY					= "CP_DAILY_CHECKLIST_BDY";
		public const string CP_DAILY_CHECKLIST_STEP_COMPLETE		= "CP_DAILY_CHECKLIST_STEP_COMPLETE";
		
		//
		// LEVEL UP
		//
		public const string CP_LEVEL_UP_PROMPT_HDR					= "CP_LEVEL_UP_PROMPT_HDR";
		/// <summary>
		/// The level-up prompt has two status keys, CP_LEVEL_UP_PROMPT_DRAVAVAN_STATUS and
		/// CP_LEVEL_UP_PROMPT_STATUS, which are distinct.
		/// </summary>
		public const string CP_LEVEL_UP_PROMPT_SUB_HDR				= "CP_LEVEL_UP_PROMPT_SUB_HDR";
		public const string CP_LEVEL_UP_PROMPT_DRAVAVAN_STATUS			= "CP_LEVEL_UP_PROMPT_DRAVAVAN_STATUS";
		public const string CP_LEVEL_UP_PROMPT_STATUS				= "CP_LEVEL_UP_PROMPT_STATUS";
		
		//
		// SIGN IN REGISTER
		//
		public const string CP_SIGNIN_REG_SIGNIN_BTN				= "CP_SIGNIN_REG_SIGNIN_BTN";
		/// <summary>
		/// The sign-in/register buttons and the sign-in panel buttons use different keys, so the
		/// same action can be labelled differently on each screen.
		/// </summary>
		public const string CP_SIGNIN_REG_REGISTER_BTN				= "CP_SIGNIN_REG_REGISTER_BTN";

		public const string CP_SIGNIN_PANEL_SIGNIN_BTN				= "CP_SIGNIN_PANEL_SIGNIN_BTN";
		public const string CP_SIGNIN_PANEL_FORGOT_PASS_BTN			= "CP_SIGNIN_PANEL_FORGOT_PASS_BTN";
		
		/// <summary>
		/// These CP_CATEGORY_ keys label the category selection screen. Unlike the CATEGORIES
		/// block, they are not seeded.
		/// </summary>
		public const string CP_CATEGORY_SELECT_HDR					= "CP_CATEGORY_SELECT_HDR";
		public const string CP_CATEGORY_SELECT_INFO					= "CP_CATEGORY_SELECT_INFO";
		public const string CP_CATEGORY_SELECT_DONE_BTN				= "CP_CATEGORY_SELECT_DONE_BTN";
		public const string CP_CATEGORY_SELECT_SKIP_BTN				= "CP_CATEGORY_SELECT_SKIP_BTN";
		
		public const string CP_CATEGORY_MY_FEATURED_HEADER			= "CP_CATEGORY_MY_FEATURED_HEADER";
		public const string CP_CATEGORY_MY_FEATURED_SUBHEADER		= "CP_CATEGORY_MY_FEATURED_SUBHEADER";
		public const string CP_CATEGORY_RECOMENDED					= "CP_CATEGORY_RECOMENDED";
		
		/// <summary>
		/// The video keys are not seeded.
		/// </summary>
		public const string CP_VIDEO_HDR							= "CP_VIDEO_HDR";
		public const string CP_VIDEO_PREVIOUS_VIDEO_BTN				= "CP_VIDEO_PREVIOUS_VIDEO_BTN";
		public const string CP_VIDEO_NEXT_VIDEO_BTN 				= "CP_VIDEO_NEXT_VIDEO_BTN";
		public const string CP_VIDEO_WATCHED_VIDEO_HDR 				= "CP_VIDEO_WATCHED_VIDEO_HDR";
		public const string CP_VIDEO_NOT_WATCH_VIDEO_HDR			= "CP_VIDEO_NOT_WATCH_VIDEO_HDR";
		
		public const string CP_WEATHER_EDIT_BTN 					= "CP_WEATHER_EDIT_BTN";
		
		/// <summary>
		/// The game path load and scratch card claim errors follow the _HDR/_BDY pairing.
		/// </summary>
		public const string CP_GAME_PATH_LOAD_ERROR_HDR				= "CP_GAME_PATH_LOAD_ERROR_HDR";
		public const string CP_GAME_PATH_LOAD_ERROR_BDY				= "CP_GAME_PATH_LOAD_ERROR_BDY";
		
		public const string CP_GAME_PATH_CLAIM_SCRATCH_CARD_ERROR_HDR = "CP_GAME_PATH_CLAIM_SCRATCH_CARD_ERROR_HDR";
		public const string CP_GAME_PATH_CLAIM_SCRATCH_CARD_ERROR_BDY = "CP_GAME_PATH_CLAIM_SCRATCH_CARD_ERROR_BDY";
		
		public const string CP_TOP_HUD_BONUS_GAME_VALUE				= "CP_TOP_HUD_BONUS_GAME_VALUE";
		public const string CP_TOP_HUD_BONUS_GAME_HEADER			= "CP_TOP_HUD_BONUS_GAME_HEADER";
		
		public const string CP_OFFICIAL_RULES_BTN					= "CP_OFFICIAL_RULES_BTN";
		public const string CP_SWEEPSTAKES_FACTS_BTN				= "CP_SWEEPSTAKES_FACTS_BTN";
		
		//
		// ARTICLE
		public const string CP_ARTICLE_GALLERY_POSITION_TXT			= "CP_ARTICLE_GALLERY_POSITION_TXT";
		
		//
		// SIGN IN REG
		public const string CP_SIGNIN_REG_HDR						= "CP_SIGNIN_REG_HDR";
		/// <summary>
		/// The sign-in and registration header and instruction keys come in pairs per screen:
		/// combined, sign-in only and mini registration.
		/// </summary>
		public const string CP_SIGNIN_REG_INSTRUCTION				= "CP_SIGNIN_REG_INSTRUCTION";

		public const string CP_SIGNIN_HDR							= "CP_SIGNIN_HDR";
		public const string CP_SIGNIN_INSTRUCTION					= "CP_SIGNIN_INSTRUCTION";

		public const string CP_SIGNIN_MINI_REG_HDR					= "CP_SIGNIN_MINI_REG_HDR";
		public const string CP_SIGNIN_MINI_REG_SUB_INSTRUCTION		= "CP_SIGNIN_MINI_REG_SUB_INSTRUCTION";
		
		/// <summary>
		/// The lottery drawing and jackpot keys have no defaults.
		/// </summary>
		public const string CP_LOTTERY_NEXT_DRAWING					= "CP_LOTTERY_NEXT_DRAWING";
		public const string CP_LOTTERY_NEXT_JACKPOT					= "CP_LOTTERY_NEXT_JACKPOT";

		/// <summary>
		/// CP_REFRESH_USER_RESTART_HEADER, CP_REFRESH_USER_RESTART_BODY and CP_BUTTON_RESTART are
		/// seeded first in InitDefaultCopy. CP_BUTTON_CONTINUE is declared alongside but never
		/// seeded.
		/// </summary>
		public const string CP_REFRESH_USER_RESTART_HEADER			= "CP_REFRESH_USER_RESTART_HEADER";
		public const string CP_REFRESH_USER_RESTART_BODY			= "CP_REFRESH_USER_RESTART_BODY";
		public const string CP_BUTTON_CONTINUE						= "CP_BUTTON_CONTINUE";
		public const string CP_BUTTON_RESTART						= "CP_BUTTON_RESTART";
		
		// SEQUENCE CONTROLLER
		public const string CP_TUTORIAL_SEQUENCE_HEADER_CATEGORIES				= "CP_TUTORIAL_SEQUENCE_HEADER_CATEGORIES";
		/// <summary>
		/// The tutorial sequence keys are separate from the slide tutorial keys above. Their next
		/// and lets-go buttons duplicate the slide button names under another prefix.
		/// </summary>
		public const string CP_TUTORIAL_SEQUENCE_HEADER_CLAIM_REWARD			= "CP_TUTORIAL_SEQUENCE_HEADER_CLAIM_REWARD";
		public const string CP_TUTORIAL_SEQUENCE_HEADER_SEARCH_TOPICS			= "CP_TUTORIAL_SEQUENCE_HEADER_SEARCH_TOPICS";
		public const string CP_TUTORIAL_SEQUENCE_HEADER_TOP_HUD					= "CP_TUTORIAL_SEQUENCE_HEADER_TOP_HUD";
		public const string CP_TUTORIAL_SEQUENCE_HEADER_BOTTOM_HUD				= "CP_TUTORIAL_SEQUENCE_HEADER_BOTTOM_HUD";
		public const string CP_TUTORIAL_SEQUENCE_HEADER_CALENDAR				= "CP_TUTORIAL_SEQUENCE_HEADER_CALENDAR";
		public const string CP_TUTORIAL_SEQUENCE_SEARCH_TOPICS_REWARD			= "CP_TUTORIAL_SEQUENCE_SEARCH_TOPICS_REWARD";
		public const string CP_TUTORIAL_SEQUENCE_CLAIM_REWARD					= "CP_TUTORIAL_SEQUENCE_CLAIM_REWARD";
		public const string CP_TUTORIAL_SEQUENCE_LIST_SEARCH_TOPICS				= "CP_TUTORIAL_SEQUENCE_LIST_SEARCH_TOPICS";
		public const string CP_TUTORIAL_SEQUENCE_BUTTON_NEXT					= "CP_TUTORIAL_SEQUENCE_BUTTON_NEXT";
		public const string CP_TUTORIAL_SEQUENCE_BUTTON_LETS_GO					= "CP_TUTORIAL_SEQUENCE_BUTTON_LETS_GO";

		/// <summary>
		/// Writes English fallback text into the LocaleManager for a fixed subset of the keys
		/// above. It makes one SetCopy(key, text) call per key and returns nothing.
		/// AppContent.Instance and its LocaleManager must already exist when this runs, because a
		/// null at either step makes the first dereference throw NullReferenceException before any
		/// copy is written. Keys it never passes, such as the prize wheel, side menu and tutorial
		/// keys, get no text from this method.
		/// </summary>
		public static void InitDefaultCopy()
		{
			// The manager is read once into a local variable and reused for every call below.
			LocaleManager localeMgr = AppContent.Instance.LocaleManager;

			// The restart prompt's header, body and button are seeded together so the prompt has
			// all three pieces of text.
			localeMgr.SetCopy( CP_REFRESH_USER_RESTART_HEADER, 
				"Registration Complete!" );
			localeMgr.SetCopy( CP_REFRESH_USER_RESTART_BODY, 
				"Click below to restart your app and begin enjoying all the ways to win we have to offer!" );
			localeMgr.SetCopy( CP_BUTTON_RESTART, 
				"RESTART" );

			// The continuation line is indented further than the others. Whitespace inside a call
			// has no effect in C#.
			localeMgr.SetCopy( CP_BUTTON_MINI_REG, 
					"I'm Ready!" );
			// The \n inside the string starts the second line of text below the bold, enlarged
			// title.
			localeMgr.SetCopy( CP_INSTRUCTIONS_MINI_REG, 
				"<size=125%><b>Create An Account</b></size>\nYou'll be enjoying the news in just a few seconds!" );

			// The default is a literal tab character (\t) followed by the {CAT} token, so whatever
			// replaces {CAT} is shown after that leading tab.
			localeMgr.SetCopy( CP_PUSH_TOGGLE_CAT,	
				"\t{CAT}" );

			// CP_BUTTON_NO_THANKS shows "I'LL MISS OUT FOR NOW", which is not wording derived from
			// its name.
			localeMgr.SetCopy( CP_BUTTON_UPDATE, 
				"UPDATE" );
			localeMgr.SetCopy( CP_BUTTON_NO_THANKS, 
				"I'LL MISS OUT FOR NOW" );

			// The required and recommended update prompts get different headers but the same body
			// sentence.
			localeMgr.SetCopy( CP_UPDATE_REQUIRED_HEADER, 
				"Update Required!" );
			localeMgr.SetCopy( CP_UPDATE_REQUIRED_BODY, 
				"Please tap below to download the new and improved version of the DRAVAVAN Frontpage App!" );
			localeMgr.SetCopy( CP_UPDATE_RECOMMENDED_HEADER, 
				"New Update Available!" );
			localeMgr.SetCopy( CP_UPDATE_RECOMMENDED_BODY, 
				"Please tap below to download the new and improved version of the DRAVAVAN Frontpage App!" );

			// The loader text is seeded so the loading screen has a label.
			localeMgr.SetCopy( CP_LOADER_LOADING, 
				"LOADING..." );

			// This run of 34 calls covers every key in the CATEGORIES block in declaration order.
			// Adding a category key without a call here leaves it without fallback text.
			localeMgr.SetCopy( CP_CATEGORY_LOTTERY, 
				"Lottery" );
			localeMgr.SetCopy( CP_CATEGORY_ENTERTAINMENT, 
				"Entertainment" );
			localeMgr.SetCopy( CP_CATEGORY_CELEBRITY_NEWS, 
				"Celebrity News" );
			localeMgr.SetCopy( CP_CATEGORY_MOVIES, 
				"Movies" );
			localeMgr.SetCopy( CP_CATEGORY_MUSIC, 
				"Music" );
			localeMgr.SetCopy( CP_CATEGORY_TV, 
				"TV" );
			localeMgr.SetCopy( CP_CATEGORY_REVIEWS, 
				"Reviews" );
			localeMgr.SetCopy( CP_CATEGORY_LIFESTYLE, 
				"Life Style" );
			localeMgr.SetCopy( CP_CATEGORY_FASHION, 
				"Fashion" );
			localeMgr.SetCopy( CP_CATEGORY_FOOD, 
				"Food" );
			localeMgr.SetCopy( CP_CATEGORY_HOME_GARDEN, 
				"Home & Garden" );
			localeMgr.SetCopy( CP_CATEGORY_PETS, 
				"Pets" );
			localeMgr.SetCopy( CP_CATEGORY_TRAVEL, 
				"Travel" );
			localeMgr.SetCopy( CP_CATEGORY_PARENTING, 
				"Parenting" );
			localeMgr.SetCopy( CP_CATEGORY_SPORTS, 
				"Sports" );
			localeMgr.SetCopy( CP_CATEGORY_BASEBALL, 
				"Baseball" );
			localeMgr.SetCopy( CP_CATEGORY_BASKETBALL, 
				"Basketball" );
			localeMgr.SetCopy( CP_CATEGORY_BOXING, 
				"Boxing" );
			localeMgr.SetCopy( CP_CATEGORY_COLLEGE_SPORTS, 
				"College Sports" );
			localeMgr.SetCopy( CP_CATEGORY_FOOTBALL, 
				"Football" );
			localeMgr.SetCopy( CP_CATEGORY_GOLF, 
				"Golf" );
			localeMgr.SetCopy( CP_CATEGORY_HOCKEY, 
				"Hockey" );
			localeMgr.SetCopy( CP_CATEGORY_RACING, 
				"Racing" );
			localeMgr.SetCopy( CP_CATEGORY_SOCCER, 
				"Soccer" );
			localeMgr.SetCopy( CP_CATEGORY_BUSINESS, 
				"Business" );
			localeMgr.SetCopy( CP_CATEGORY_NEWS, 
				"News" );
			localeMgr.SetCopy( CP_CATEGORY_HEALTH_MEDICAL, 
				"Health/Medical" );
			localeMgr.SetCopy( CP_CATEGORY_US_NEWS, 
				"US News" );
			localeMgr.SetCopy( CP_CATEGORY_WORLD_NEWS, 
				"World News" );
			localeMgr.SetCopy( CP_CATEGORY_POLITICS, 
				"Politics" );
			localeMgr.SetCopy( CP_CATEGORY_SCIENCE, 
				"Science" );
			localeMgr.SetCopy( CP_CATEGORY_TECHNOLOGY, 
				"Technology" );
			localeMgr.SetCopy( CP_CATEGORY_STRANGE, 
				"Strange" );
			localeMgr.SetCopy( CP_CATEGORY_HOROSCOPES, 
				"Horoscopes" );

			// The content reward button and next-article label are seeded with short labels.
			localeMgr.SetCopy( CP_CONTENT_REWARD_BUTTON, 
				"Claim Token Reward" );
			localeMgr.SetCopy( CP_NEXT_ARTICLE, 
				"Next Article" );

			// This default marks its variable as $category rather than the brace form, and no CV_
			// key in this class matches it.
			localeMgr.SetCopy( CP_ADD_CATEGORY, 
				"Add $category to your Frontpage" );

			localeMgr.SetCopy( CP_DELETE_TILE_POPUP_HEADER,
				"Whoa!" );
			// The escaped quotes (\") put the {CV_CATEGORY_NAME} placeholder inside quotation
			// marks in the shown text.
			localeMgr.SetCopy( CP_DELETE_TILE_POPUP_BODY,
				"Are you sure you want to remove \"{CV_CATEGORY_NAME}\" from your homepage?" );
			localeMgr.SetCopy( CP_DELETE_TILE_POPUP_DELETE_BTN,
				"Yes" );
			localeMgr.SetCopy( CP_DELETE_TILE_POPUP_CANCEL_BTN,
				"No" );

			// CP_INPUT_FIRST_NAME is skipped here, so of the input labels only the email and
			// password fields get defaults.
			localeMgr.SetCopy( CP_INPUT_EMAIL, 
				"Email Address" );
			localeMgr.SetCopy( CP_INPUT_CONFIRM_EMAIL, 
				"Confirm Email" );
			localeMgr.SetCopy( CP_INPUT_PASSWORD, 
				"Password" );
			localeMgr.SetCopy( CP_INPUT_CONFIRM_PASSWORD, 
				"Confirm Password" );

			localeMgr.SetCopy( CP_USER_PROFILE_HEADER, 
				"User Profile" );
			localeMgr.SetCopy( CP_USER_PROFILE_DRAVAVAN_STATUS, 
				"DRAVAVAN Status" );
			localeMgr.SetCopy( CP_USER_PROFILE_TOKEN_BALANCE, 
				"Token Balance" );
			localeMgr.SetCopy( CP_USER_PROFILE_TOKEN_INFO_BTN, 
				"Token Information" );
			localeMgr.SetCopy( CP_USER_PROFILE_SELECT_FEATURES, 
				"Customize My Frontpage" );
			localeMgr.SetCopy( CP_USER_PROFILE_COMPLETE_REGISTRATION, 
				"Complete Registration" );

			// CP_SETTINGS_HEADLINE_ALERT_OPTIN is not among the settings keys seeded here.
			localeMgr.SetCopy( CP_SETTINGS_HEADER, 
				"Settings" );
			localeMgr.SetCopy( CP_SETTINGS_SFX, 
				"Sound FX" );
			
			localeMgr.SetCopy( CP_SETTINGS_SUPPORT_BTN, 
				"Support" );
			localeMgr.SetCopy( CP_SETTINGS_PRIVACY_POLICY_BTN, 
				"Privacy Policy" );
			localeMgr.SetCopy( CP_SETTINGS_TERMS_OF_USE_BTN, 
				"Terms Of Use" );
			localeMgr.SetCopy( CP_SETTINGS_SHOW_AD_PREFERENCES, 
				"Show Ad Preferences" );
			
			localeMgr.SetCopy( CP_SEARCH_PLACEHOLDER_INPUT, 
				"Search The Web" );
			localeMgr.SetCopy( CP_SEARCH_SEARCH_BTN, 
				"Search" );
			localeMgr.SetCopy( CP_SEARCH_TOPIC_HEADER, 
				"or Search these Hot Topics..." );
			// The {CV_TOPIC_NAME} placeholder is kept literally in the stored text. The braced
			// name matches the CV_TOPIC_NAME constant.
			localeMgr.SetCopy( CP_SEARCH_CELL_TOPIC, 
				"Search for {CV_TOPIC_NAME}" );

			localeMgr.SetCopy( CP_WEATHER_HUMIDITY, 
				"Humidity" );
			localeMgr.SetCopy( CP_WEATHER_PRESSURE, 
				"Pressure" );
			localeMgr.SetCopy( CP_WEATHER_UV_INDEX, 
				"UV Index" );
			localeMgr.SetCopy( CP_WEATHER_CLOUD_COVER, 
				"Cloud Cover" );
			localeMgr.SetCopy( CP_WEATHER_CEILING, 
				"Ceiling" );
			localeMgr.SetCopy( CP_WEATHER_WIND, 
				"Wind" );
			localeMgr.SetCopy( CP_WEATHER_VISIBILITY, 
				"Visibility" );
			localeMgr.SetCopy( CP_WEATHER_SUNRISE_SUNSET, 
				"Sunrise/Sunset" );
			localeMgr.SetCopy( CP_WEATHER_MOONRISE_MOONSET, 
				"Moonrise/Moonset" );
			localeMgr.SetCopy( CP_WEATHER_HEADER, 
				"Weather" );

			// CP_HUD_MY_FEED is skipped in this run, so it has no fallback text from this method.
			localeMgr.SetCopy( CP_HUD_MENU, 
				"Menu" );
			localeMgr.SetCopy( CP_HUD_WEATHER, 
				"Weather" );
			localeMgr.SetCopy( CP_HUD_VIDEOS, 
				"Videos" );
			localeMgr.SetCopy( CP_HUD_TOKENS, 
				"Tokens" );
			localeMgr.SetCopy( CP_HUD_SEARCH, 
				"Search" );

			localeMgr.SetCopy( CP_LOGIN_USER_WELCOME, 
				"Welcome to Frontpage" );
			localeMgr.SetCopy( CP_LOGIN_USER_CONNECT_DRAVAVAN_ACCOUNT_BTN, 
				"Connect with DRAVAVAN Account" );
			localeMgr.SetCopy( CP_LOGIN_USER_CONTINUE_GUEST_BTN, 
				"Continue as Guest" );
			// The disclaimer default is one sentence ending in a period, unlike the button labels
			// around it.
			localeMgr.SetCopy( CP_LOGIN_USER_DISCLAIMER, 
				"By entering, I understand and agree to the Privacy Policy of Frontpage." );

			localeMgr.SetCopy( CP_SIGN_OUT_HEADER, 
				"Sign out of DRAVAVAN Frontpage?" );
			localeMgr.SetCopy( CP_SIGN_OUT_BODY_NORMAL, 
				"You can always access your content by signing back in." );
			// The guest body tells the user that signing out deletes their account, so it should
			// only be shown where that applies.
			localeMgr.SetCopy( CP_SIGN_OUT_BODY_GUEST, 
				"This will delete your account, are you sure you want to do this?" );
			
			// The leave prompt's header and body are seeded as a pair.
			localeMgr.SetCopy( CP_ANDROID_BACK_HEADER, 
				"Are You Sure You Want To Leave?" );
			localeMgr.SetCopy( CP_ANDROID_BACK_BODY, 
				"Come back anytime to get more of the news you love!" );
			
			// The three error messages are seeded together. CP_UNABLE_TO_SYNC_WITH_SERVER asks for
			// a restart, which pairs with the CP_BTN_RESTART label set below.
			localeMgr.SetCopy( CP_FATAL_ERROR, 
				"We're Sorry!" );
			localeMgr.SetCopy( CP_CANT_LOGIN_USER, 
				"Unable to login user." );
			localeMgr.SetCopy( CP_UNABLE_TO_SYNC_WITH_SERVER,	
				"Something went wrong. Please restart your app now." );
			
			// CP_FOR_YOUR_INFO_HEADER shows "FYI", and CP_OOPS shows "OOPS!".
			localeMgr.SetCopy( CP_FOR_YOUR_INFO_HEADER, 
				"FYI" );
			localeMgr.SetCopy( CP_OOPS, 
				"OOPS!" );
			localeMgr.SetCopy( CP_MINIMUM_CATEGORIES, 
				"You need to select at least one category." );
			
			// The generic button labels are all upper case. NO is set before YES, which has no
			// effect.
			localeMgr.SetCopy( CP_BTN_RESTART, 
				"RESTART" );
			localeMgr.SetCopy( CP_BTN_QUIT, 
				"QUIT" );
			localeMgr.SetCopy( CP_BTN_OK, 
				"OK" );
			localeMgr.SetCopy( CP_BTN_SIGN_OUT, 
				"SIGN OUT" );
			localeMgr.SetCopy( CP_BTN_CANCEL, 
				"CANCEL" );
			localeMgr.SetCopy( CP_BTN_NO, 
				"NO" );
			localeMgr.SetCopy( CP_BTN_YES, 
				"YES" );

			// CP_BUTTON_SIGN_IN is seeded last in this group, even though it is declared before
			// the remind buttons.
			localeMgr.SetCopy( CP_SHOULD_REGISTER_HEADER, 
				"Complete your Registration!" );
			localeMgr.SetCopy( CP_SHOULD_REGISTER_BODY, 
				"In just a few seconds you'll have full access to all our ways to win!" );
			localeMgr.SetCopy( CP_BUTTON_REGISTER, 
				"COMPLETE REGISTRATION" );
			localeMgr.SetCopy( CP_BUTTON_REMIND_ME_LATER, 
				"REMIND ME LATER" );
			localeMgr.SetCopy( CP_BUTTON_DONT_SHOW_AGAIN, 
				"DON'T REMIND ME AGAIN" );
			localeMgr.SetCopy( CP_BUTTON_SIGN_IN, 
				"SIGN IN" );

			// The guest gate repeats the should-register text word for word. Editing one pair does
			// not change the other.
			localeMgr.SetCopy( CP_GUEST_GATE_HEADER, 
				"Complete your Registration!" );
			localeMgr.SetCopy( CP_GUEST_GATE_BODY, 
				"In just a few seconds you'll have full access to all our ways to win!" );

			localeMgr.SetCopy( CP_UPGRADE_LINK_ACCOUNT_HEADER, 
				"Upgrade or Link your Account" );
			localeMgr.SetCopy( CP_UPGRADE_LINK_ACCOUNT_BODY, 
				"Sign In or Register for more ways to win!" );

			// CP_NOT_IMPLEMENTED is seeded with its own name in capitals.
			localeMgr.SetCopy( CP_USER_MUST_BE_FULL_REGISTERED, 
				"Sorry, you must be a fully registered user for this feature.");
			// The \n breaks the apology and the retry advice onto separate lines.
			localeMgr.SetCopy( CP_WEBVIEW_LOAD_FAILED, 
				"Sorry, something's not right.\nPlease try again in a few minutes.");
			localeMgr.SetCopy( CP_NOT_IMPLEMENTED, 
				"NOT IMPLEMENTED");

			// The last six calls seed the PRECOMPILED_CP_ error screens. Their \n and \n\n
			// sequences lay the body text out on separate lines.
			localeMgr.SetCopy( PRECOMPILED_CP_MAINTENANCE_HEADER,
			                  "Down For Maintenance" );
			localeMgr.SetCopy( PRECOMPILED_CP_MAINTENANCE_BODY,
			                  "We are currently updating our servers to provide you with the best possible experience.\n\nPlease check back later.");
			localeMgr.SetCopy( PRECOMPILED_CP_404_HEADER,
			                  "Error" );
			localeMgr.SetCopy( PRECOMPILED_CP_404_BODY,
			                  "404 File not found." );
			localeMgr.SetCopy( PRECOMPILED_CP_NO_CONNECTION_HEADER,
			                  "No Connection" );
			// The \n splits the no-connection body into two lines.
			localeMgr.SetCopy( PRECOMPILED_CP_NO_CONNECTION_BODY,
			                  "Hey, it looks like you aren't connected to the internet.\nPlease try again later.");
		}
	}
}
