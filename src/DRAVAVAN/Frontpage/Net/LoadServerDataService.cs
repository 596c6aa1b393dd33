/*
 * Fetches the app configuration from the config endpoint. The reply arrives Base64-encoded and
 * encrypted, and DecryptResponse turns it back into text before ValidateResponseData parses it
 * into an AppDataVO. OverridePopulateSuccessData instead builds a complete AppDataVO in code. It
 * fills in API switches and identifiers, launch settings, config limits, UI copy strings,
 * horoscope sign names and lottery states. AppData casts the stored object back, and DisposeSelf
 * drops it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace DRAVAVAN.Frontpage.Net {
	public class  LoadServerDataService : BaseFrontpageService
	{

		/// <summary>
		/// Base-typed so it can go by ref into ValidateBaseNetDataVO; AppData casts it back.
		/// </summary>
		public Data.BaseNetDataVO appData;  
		
		
		public LoadServerDataService() : base()
		{
			URL = Data.Content.AppContent.Instance.Environment + "/app/config";
		}
		
		/// <summary>
		/// Returns null while appData is unassigned, or when it holds another BaseNetDataVO
		/// subtype, as the as-cast does.
		/// </summary>
		public Data.AppDataVO AppData { get { return appData as Data.AppDataVO; } }
		
		protected override string DecryptResponse( string _input )
		{
			string toDecrypt = _input;
			
			// Base64 needs a length that is a multiple of four, so missing '=' padding is
			// restored. A 10-character input has remainder 2 and gets two '=' to reach 12. A
			// remainder of 1 cannot be repaired this way, and FromBase64String then throws
			// FormatException.
			if( toDecrypt.Length % 4 != 0 )
	            toDecrypt = toDecrypt.PadRight( toDecrypt.Length + ( 4 - toDecrypt.Length % 4 ), '=' );
	            
			byte[] data = Convert.FromBase64String( toDecrypt);
			
			// Decrypts the raw bytes in ECB mode with the cipher held in ServerConstants; the
			// result is then read as UTF-8.
			byte[] decryptedData = Data.Constants.ServerConstants.ENCRYPTION_SERVER_DECRYPT.Decrypt_ECB( data );
			
			string decryptedString = System.Text.Encoding.UTF8.GetString( decryptedData );
			
			toDecrypt = decryptedString;
			
			return toDecrypt;
		}
		
		protected override bool ValidateResponseData()
		{
			// A new AppDataVO on each call, so validation does not start from values left by an
			// earlier reply.
			appData = new Data.AppDataVO();
			
			bool success = ValidateBaseNetDataVO( ref appData );

			return success;
		}
		
		protected override void OverridePopulateSuccessData()
		{
			// Builds the whole configuration by hand rather than parsing a reply; each part is
			// made empty first and filled below.
			appData = new Data.AppDataVO();

			Data.ApiVO api= new Data.ApiVO();
			Data.LaunchVO launch= new Data.LaunchVO();
			Data.ConfigVO config= new Data.ConfigVO();
			Dictionary<string, string> copy = new Dictionary<string, string>();
			List<string> hs = new List<string>();
			List<Data.StateDataVO> sdv = new List<Data.StateDataVO>();

			// Article font sizes span 45 to 70; the daily bonus list holds seven amounts rising
			// from 500 to 5000.
			config.MaxArticleFontSize = 70;
			config.MinArticleFontSize = 45;
			config.DailyBonusRewards = new List<int>(new int[]{500, 1000, 1500, 2000, 2500, 3000, 5000});

			// The parts are attached before they are filled; since they are reference objects, the
			// assignments below still reach the AppDataVO through these same references.
			AppData.Api = api;
			AppData.Launch = launch;
			AppData.Config = config;
			AppData.Copy = copy;
			AppData.HoroscopeSigns = hs;
			AppData.LotteryStates = sdv;

			// No aggregate manifest is set, and both the minimum and recommended app versions are
			// "0.0".
			launch.AggregateLibraryManifest = null;
			launch.ExternalBundleHostURL = "http://video.frontpage.example/large_files/play_and_win/DRAVAVANFrontpage/v0.0/DEV/AssetBundles/";
			launch.MinAppVersion = "0.0";
			launch.RecAppVersion = "0.0";

			//API
			api.IsLeanplumEnabled = true;
			// Every integration in this block has its enable flag set to true and its identifiers
			// given as fixed strings; one of them carries separate production and staging tokens
			// and app ids.
			api.LeanplumAppID = "YOUR_LEANPLUM_APP_ID";
			api.LeanplumKey = "YOUR_LEANPLUM_KEY";
			api.LeanplumGcmSenderId = "YOUR_GCM_SENDER_ID";

			api.IsAppsFlyerEnabled = true;
			api.AppsFlyeriOSDevKey = "YOUR_APPSFLYER_DEV_KEY";
			api.AppsFlyerAndroidDevKey = "YOUR_APPSFLYER_DEV_KEY";

			api.IsGoogleAnalyticsEnabled = true;
			api.GATrackingCode = "YOUR_GA_TRACKING_CODE";

			api.IsTRUSTeEnabled = true;
			api.TRUSTeProdAccessToken = "YOUR_TRUSTE_PROD_ACCESS_TOKEN";
			api.TRUSTeProdAppId = "YOUR_TRUSTE_PROD_APP_ID";
			api.TRUSTeProdRefreshToken = "YOUR_TRUSTE_PROD_REFRESH_TOKEN";
			api.TRUSTeStagingAccessToken = "YOUR_TRUSTE_STAGING_ACCESS_TOKEN";
			api.TRUSTeStagingAppId = "YOUR_TRUSTE_STAGING_APP_ID";
			api.TRUSTeStagingRefreshToken = "YOUR_TRUSTE_STAGING_REFRESH_TOKEN";

			api.IsGoogleConversionEnabled = true;
			api.GoogleConversionID = "YOUR_GOOGLE_CONVERSION_ID";

			api.IsFyberEnabled = true;
			api.GoogleConversionStartUpID = "YOUR_GOOGLE_CONVERSION_STARTUP_ID";
			api.FyberAppID = "YOUR_FYBER_APP_ID";
			api.FyberSecurityToken = "YOUR_FYBER_SECURITY_TOKEN";

			//CONFIG
			config.RestartTimeoutThreshold = 14400;
			config.StoreURL = "http://google.ca";
			config.AppleAppID = "YOUR_APPLE_APP_ID";
			config.AndroidPackageName = "com.dravavan.frontpage";
			config.ProductName = "DRAVAVAN Frontpage";
			config.LocalCachingKeepAliveDays = 1;
			// 10485760 is 10 × 1024 × 1024, so the local caching cap is 10 MiB.
			config.LocalCachingMaxBytes = 10485760;

			// Copy maps UI text keys to English strings; Dictionary.Add throws ArgumentException
			// on a repeated key, so each key may appear only once in this list.
			copy.Add("CP_LOADER_LOADING", 				"LOADING...");

			copy.Add("CP_CATEGORY_LOTTERY", 			"Lottery");
			copy.Add("CP_CATEGORY_ENTERTAINMENT", 		"Entertainment");
			copy.Add("CP_CATEGORY_CELEBRITY_NEWS", 		"Celebrity News");
			copy.Add("CP_CATEGORY_MOVIES", 				"Movies");
			copy.Add("CP_CATEGORY_MUSIC", 				"Music");
			copy.Add("CP_CATEGORY_TV", 					"TV");
			copy.Add("CP_CATEGORY_REVIEWS", 			"Reviews");

			copy.Add("CP_CATEGORY_LIFESTYLE", 			"Life Style");
			copy.Add("CP_CATEGORY_FASHION", 			"Fashion");
			copy.Add("CP_CATEGORY_FOOD", 				"Food");
			copy.Add("CP_CATEGORY_HOME_GARDEN", 		"Home & Garden");
			copy.Add("CP_CATEGORY_PETS", 				"Pets");
			copy.Add("CP_CATEGORY_TRAVEL", 				"Travel");
			copy.Add("CP_CATEGORY_PARENTING", 			"Parenting");

			copy.Add("CP_CATEGORY_SPORTS", 				"Sports");
			copy.Add("CP_CATEGORY_BASEBALL", 			"Baseball");
			copy.Add("CP_CATEGORY_BASKETBALL", 			"Basketball");
			copy.Add("CP_CATEGORY_BOXING", 				"Boxing");
			copy.Add("CP_CATEGORY_COLLEGE_SPORTS", 		"College Sports");
			copy.Add("CP_CATEGORY_FOOTBALL", 			"Football");
			copy.Add("CP_CATEGORY_GOLF", 				"Golf");
			copy.Add("CP_CATEGORY_HOCKEY", 				"Hockey");
			copy.Add("CP_CATEGORY_RACING", 				"Racing");
			copy.Add("CP_CATEGORY_SOCCER", 				"Soccer");

			copy.Add("CP_CATEGORY_BUSINESS", 			"Business");
			copy.Add("CP_CATEGORY_NEWS", 				"News");
			copy.Add("CP_CATEGORY_HEALTH_MEDICAL", 		"Health/Medical");
			copy.Add("CP_CATEGORY_US_NEWS", 			"US News");
			copy.Add("CP_CATEGORY_WORLD_NEWS", 			"World News");
			copy.Add("CP_CATEGORY_POLITICS", 			"Politics");
			copy.Add("CP_CATEGORY_SCIENCE", 			"Science");
			copy.Add("CP_CATEGORY_TECHNOLOGY", 			"Technology");
			copy.Add("CP_CATEGORY_STRANGE", 			"Strange");
			copy.Add("CP_CATEGORY_HOROSCOPES", 			"Horoscopes");

			copy.Add("CP_CONTENT_REWARD_BUTTON", 		"Claim Token Reward");
			copy.Add("CP_NEXT_ARTICLE", 				"Next Article");

			// $category here, and {CV_CATEGORY_NAME} and {CV_TOPIC_NAME} below, stay as literal
			// text; nothing in this method substitutes them.
			copy.Add("CP_ADD_CATEGORY", 				"Add $category to your Frontpage");

			copy.Add("CP_DELETE_TILE_POPUP_HEADER", 	"Whoa!");
			copy.Add("CP_DELETE_TILE_POPUP_BODY", 		"Are you sure you want to remove \"{CV_CATEGORY_NAME}\" from your homepage?");
			copy.Add("CP_DELETE_TILE_POPUP_DELETE_BTN", "Yes");
			copy.Add("CP_DELETE_TILE_POPUP_CANCEL_BTN", "No");

			copy.Add("CP_INPUT_EMAIL", 					"Enter email");
			copy.Add("CP_INPUT_CONFIRM_EMAIL", 			"Confirm email");
			copy.Add("CP_INPUT_PASSWORD", 				"Enter password");
			copy.Add("CP_INPUT_CONFIRM_PASSWORD", 		"Confirm password");

			copy.Add("CP_USER_PROFILE_HEADER", 				"User Profile");
			copy.Add("CP_USER_PROFILE_DRAVAVAN_STATUS", 			"DRAVAVAN Status");
			copy.Add("CP_USER_PROFILE_TOKEN_BALANCE", 		"Token Balance");
			copy.Add("CP_USER_PROFILE_TOKEN_INFO_BTN", 		"Token Information");
			copy.Add("CP_USER_PROFILE_SELECT_FEATURES",		"Customize My Frontpage");
			copy.Add("CP_USER_PROFILE_COMPLETE_REGISTRATION","Complete Registration");

			copy.Add("CP_SETTINGS_HEADER",	"Settings");
			copy.Add("CP_SETTINGS_SFX", 	"Sound FX");
			copy.Add("CP_SETTINGS_SUPPORT_BTN", 	"Support");
			copy.Add("CP_SETTINGS_PRIVACY_POLICY_BTN", 	"Privacy Policy");
			copy.Add("CP_SETTINGS_TERMS_OF_USE_BTN", 	"Terms Of Use");
			copy.Add("CP_SETTINGS_SHOW_AD_PREFERENCES","Show Ad Preferences");

			copy.Add("CP_SEARCH_PLACEHOLDER_INPUT",	"Search The Web");
			copy.Add("CP_SEARCH_SEARCH_BTN",		"Search");
			copy.Add("CP_SEARCH_TOPIC_HEADER", 		"or Search these Hot Topics...");
			copy.Add("CP_SEARCH_CELL_TOPIC", 		"Search for {CV_TOPIC_NAME}");

			copy.Add("CP_WEATHER_HUMIDITY", 		"Humidity");
			copy.Add("CP_WEATHER_PRESSURE", 		"Pressure");
			copy.Add("CP_WEATHER_UV_INDEX", 		"UV Index");
			copy.Add("CP_WEATHER_CLOUD_COVER", 		"Cloud Cover");
			copy.Add("CP_WEATHER_CEILING", 			"Ceiling");
			copy.Add("CP_WEATHER_WIND", 			"Wind");
			copy.Add("CP_WEATHER_VISIBILITY",		"Visibility");
			copy.Add("CP_WEATHER_SUNRISE_SUNSET",	"Sunrise/Sunset");
			copy.Add("CP_WEATHER_MOONRISE_MOONSET",	"Moonrise/Moonset");
			copy.Add("CP_WEATHER_HEADER",			"Weather");

			copy.Add("CP_HUD_MENU", 				"Menu");
			copy.Add("CP_HUD_WEATHER", 				"Weather");
			copy.Add("CP_HUD_VIDEOS", 				"Videos");
			copy.Add("CP_HUD_TOKENS", 				"Tokens");
			copy.Add("CP_HUD_SEARCH", 				"Search");

			copy.Add("CP_LOGIN_USER_WELCOME", 		"Welcome to Frontpage");
			copy.Add("CP_LOGIN_USER_CONNECT_DRAVAVAN_ACCOUNT_BTN","Connect with DRAVAVAN Account");
			copy.Add("CP_LOGIN_USER_CONTINUE_GUEST_BTN","Continue as Guest");
			copy.Add("CP_LOGIN_USER_DISCLAIMER",	"By entering, I understand and agree to the Privacy Policy of Frontpage.");

			copy.Add("CP_SIGN_OUT_HEADER", 			"Are You Sure You Want To Leave?");
			copy.Add("CP_SIGN_OUT_BODY_NORMAL", 	"Sign in anytime to get more of the news you love!");
			copy.Add("CP_SIGN_OUT_BODY_GUEST", 		"This will delete your account, are you sure you want to do this?");

			copy.Add("CP_ANDROID_BACK_HEADER", 		"Are you sure?");
			copy.Add("CP_ANDROID_BACK_BODY", 		"Are you sure you want to quit the app?");

			copy.Add("CP_FATAL_ERROR", 				"ERRROR");
			copy.Add("CP_CANT_LOGIN_USER", 			"Unable to login user.");
			copy.Add("CP_UNABLE_TO_SYNC_WITH_SERVER","Unable to sync with server.");
			copy.Add("CP_FOR_YOUR_INFO_HEADER", 	"FYI");

			copy.Add("CP_BTN_RESTART", 				"RESTART");
			copy.Add("CP_BTN_QUIT", 				"QUIT");
			copy.Add("CP_BTN_OK", 					"OK");
			copy.Add("CP_BTN_CANCEL", 				"CANCEL");
			copy.Add("CP_BTN_SIGN_OUT", 			"SIGN OUT");
			copy.Add("CP_BTN_NO", 					"NO");
			copy.Add("CP_BTN_YES", 					"YES");

			copy.Add("CP_NOT_IMPLEMENTED",			"NOT IMPLEMENTED");

			// Twelve zodiac sign names, added in the usual order from Aries to Pisces.
			hs.Add("Aries");
			hs.Add("Taurus");
			hs.Add("Gemini");
			hs.Add("Cancer");
			hs.Add("Leo");
			hs.Add("Virgo");
			hs.Add("Libra");
			hs.Add("Scorpio");
			hs.Add("Sagittarius");
			hs.Add("Capricorn");
			hs.Add("Aquarius");
			hs.Add("Pisces");

			// Four lottery states, each a new StateDataVO. Reusing _state without new instances
			// would leave the list holding one object four times, all showing the last values.
			Data.StateDataVO _state = new Data.StateDataVO();
			_state.StateName = "Arkansas";
			_state.StateShortName = "AR";
			_state.Country = "USA";
			sdv.Add(_state);

			_state = new Data.StateDataVO();
			_state.StateName = "Arizona";
			_state.StateShortName = "AZ";
			_state.Country = "USA";
			sdv.Add(_state);

			_state = new Data.StateDataVO();
			_state.StateName = "California";
			_state.StateShortName = "CA";
			_state.Country = "USA";
			sdv.Add(_state);

			_state = new Data.StateDataVO();
			_state.StateName = "New York";
			_state.StateShortName = "NY";
			_state.Country = "USA";
			sdv.Add(_state);

		}
		
		protected override void DisposeSelf()
		{
			// Drops the configuration object before the base class disposes the rest.
			appData = null;
			
			base.DisposeSelf();
		}

	}

}
