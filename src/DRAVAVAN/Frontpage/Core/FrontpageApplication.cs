/*
 * Boots the frontpage application and owns its lifecycle handling. Init sets engine-wide values,
 * endpoints and the build number before handing off to base.Init. OnAppInternalsInitialized finds
 * the tagged scene objects, creates the managers stored on AppContent.Instance, subscribes to
 * focus, connection and per-frame events, and shows the preloader after a one-frame delay. On
 * resume, a chain of checks can restart the app; escape handling, debounced connection errors and
 * DisposeSelf, which detaches and disposes the shared services, complete the picture.
 */
using Altetia.AssetManagement;
using Altetia.Audio;
using Altetia.Cache;
using Altetia.Core;
using Altetia.Events;
using Altetia.Locale;
using Altetia.NetworkREST;
using Altetia.Plugins.BuildNumber;
using Altetia.UI;
using Altetia.UGUI.AssetManagement;
using Altetia.Util;
using Altetia.Net;
using Altetia.UI.Startup;
using DRAVAVAN.Frontpage.Data.Constants;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Manager;
using DRAVAVAN.Frontpage.Util;
using DRAVAVAN.Frontpage.UI;
using DRAVAVAN.Frontpage.UI.Controls;
using DRAVAVAN.Frontpage.User;
using FyberPlugin;
using DRAVAVAN.Common.Promo;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.CrashLog;
using DG.Tweening;

namespace DRAVAVAN.Frontpage.Core
{
  [UIRequiredLibrary("LibraryStartupCommonAssets")]
  public class FrontpageApplication : KApplication
	{
		/// <summary>
		/// Set when the quit prompt is shown and cleared only by the cancel button, so a second
		/// prompt cannot stack while one is open.
		/// </summary>
		bool m_IsShowingAndroidConfirm;

		/// <summary>
		/// Seconds from Time.realtimeSinceStartup at the last focus loss; stays 0 until the first
		/// pause.
		/// </summary>
		float m_TimeLastPaused;

		/// <summary>
		/// Date part only, captured once in InitAppLifeCycle and compared on every resume.
		/// </summary>
		DateTime m_DateLastOpened;

		/// <summary>
		/// Handle from UpdateUtil for the single pending connection timer, shared by the lost and
		/// restored paths so each can cancel the other's call.
		/// </summary>
		uint m_TimeoutForNoNetwork;

		/// <summary>
		/// Latch that limits escape handling to once per press, because GetKey stays true on every
		/// frame while the key is held.
		/// </summary>
		bool escapeKeyIsDown = false;

		public FrontpageApplication() {}
		
		// initialize all needed singletons, managers and services
		protected override void Init()
		{
			// limit framerate to 27
			Application.targetFrameRate=27;

			DOTween.useSafeMode 	= true;

			InitEnvironment();
			InitBuildNumber();

			base.Init();
		}

		protected override void OnAppInternalsInitialized()
		{
			// Order matters: InitEventSystem reads the Canvas on the UI manager, and InitUIFactory
			// sets up layer transforms, so InitUIManager must run before both.
			InitCameras();
			InitLocationServices();
			InitUIManager();
			InitEventSystem();
			InitUIFactory();
			
			InitLocaleManager();
			InitAudioManager();
			InitRestManager();
			// Managers are created before InitAppLifeCycle subscribes the resume handlers, which
			// call into NotificationManager and UserData.
			InitAppManagers();
			InitAppLifeCycle();

			// The preloader is shown through CallLaterFrames with a count of 1 rather than
			// directly, after all managers above have been set up.
			UpdateUtil.CallLaterFrames(1, InitPreloader);
		}

		private void InitEnvironment()
		{
			AppContent.Instance.Environment 			= "https://app.example/api/1.0";
			AppContent.Instance.MidTierEnvironment 		= "https://midtier.example/v5";
		}

		private void InitBuildNumber()
		{
			AppContent.Instance.BuildNumber = BuildNumberPlugin.GetBuildNumber();

			string serverEnvironment = string.Empty;

			serverEnvironment = "PROD";

			serverEnvironment += "_" + UnityEngine.Application.platform;
			// Crash reporting is skipped in the Windows and macOS editors; the version string
			// joins the build number, "PROD" and the platform name with underscores.
			if (UnityEngine.Application.platform != RuntimePlatform.WindowsEditor && UnityEngine.Application.platform != RuntimePlatform.OSXEditor)
			{
				CrashReporting.Init("YOUR_CRASHLOG_APP_KEY", AppContent.Instance.BuildNumber + "_" + serverEnvironment, string.Empty);
			}
		}
		
		private void InitCameras()
		{
			// GetComponent is called on the result of FindWithTag, so a missing tagged object
			// throws before the null check below is reached.
			var camera2DUI = AppContent.Instance.Camera2DUI = GameObject.FindWithTag("UI2D").GetComponent<Camera>();
			if (camera2DUI != null)
			{
				DontDestroyOnLoad(camera2DUI);
			}
			else
			{
				Debug.LogError("[APP STARTUP] - Camera with tag UI2D was not found.");
			}

			Screen.orientation = ScreenOrientation.LandscapeLeft;
			Screen.orientation = ScreenOrientation.Portrait;
		}

		private void InitEventSystem()
		{
			var eventSystem = GameObject.FindWithTag("EVENTSYSTEM").GetComponent<EventSystem>();
			if (eventSystem != null)
			{
				// this flag prevents destroying the eventysystem whenever a new scene (application) loads
				// since we don't really need more than one EventSystem and its not purged on scene loads, set the dont destroy on load flag
				// more information is here http://unity3d.com/support/documentation/Manual/UpgradeGuide49toUnity48.html
				DontDestroyOnLoad(eventSystem);

				// do all the setup we used to do when this was prefabbed into the scene
				// our pixel thresholds have been set in RC to just work for our screenshot, so we are making the different platform normalized in code
				eventSystem.pixelDragThreshold = (int)(5 * AppContent.Instance.UIManager.GetComponent<Canvas>().scaleFactor * 3 * AssetManager.Instance.AssetMultiplier);
			}
			else
			{
				Debug.LogError("[APP STARTUP] - EventSystem with tag EVENTSYSTEM was not found.");
			}
		}
		
		protected override void InitTweenEngine()
		{
			base.InitTweenEngine();

			// This call passes useSafeMode false, whereas Init sets DOTween.useSafeMode to true
			// directly.
			DOTween.Init(recycleAllByDefault: true, useSafeMode: false, logBehaviour: LogBehaviour.Default);
		}

		private void InitUIManager()
		{
			Debug.Log("[APP STARTUP] - Init UI Manager");

			var uiManager = AppContent.Instance.UIManager = GameObject.FindWithTag("UIManager").GetComponent<UIManager>();
			if (uiManager != null)
			{
				DontDestroyOnLoad(uiManager);

				// The swapper is added at runtime and AdjustScaling is called once here, with 100
				// pixels per unit as the reference value.
				var canvasScalerPlatformSwapper = uiManager.gameObject.AddComponent<CanvasScalerPlatformSwapper>();
				canvasScalerPlatformSwapper.OriginalPixelsPerUnit 	= 100.0f;
				canvasScalerPlatformSwapper.AdjustScaling();

				// Each layer gets a name and a depth value, and the values fall steadily from VIEW
				// at 0 to ANDROID QUIT ERROR at -850. Two pairs share a value: HUDBottom and HUD
				// at -200, and the two side menus at -350.
				uiManager.AddLayer("VIEW", 0);
				uiManager.AddLayer("MODAL", -100);
				uiManager.AddLayer("HUDBottom", -200);
				uiManager.AddLayer("HUD", -200);
				uiManager.AddLayer("GameBlocker", -225);
				uiManager.AddLayer("Games", -250);
				uiManager.AddLayer("PROMPT", -300);
				uiManager.AddLayer("SIDE MENU LEFT", -350);
				uiManager.AddLayer("SIDE MENU RIGHT", -350);
				uiManager.AddLayer("UPPER PROMPT", -390);
				uiManager.AddLayer("USER_PROMPT", -420);
				uiManager.AddLayer("USER_PROMPT_WEBVIEW", -460);
				uiManager.AddLayer("TUTORIAL", -500);
				uiManager.AddLayer("WEBVIEW", -550);
				uiManager.AddLayer("BLOCKER", -590);
				uiManager.AddLayer("INFO ERROR", -600);
				uiManager.AddLayer("REWARD HUD", -650);
				uiManager.AddLayer("LOADER", -700);
				uiManager.AddLayer("FATAL ERROR", -750);
				uiManager.AddLayer("NO CONNECTION ERROR", -800);
				uiManager.AddLayer("ANDROID QUIT ERROR", -850);
			}
			else
			{
				Debug.LogError("[APP STARTUP] - UIManager with tag UIManager was not found.");
			}
		}

		private void InitUIFactory()
		{
			AppContent.Instance.InitUIFactory();

			// this is needed for NotificationView since we have to do all animations on the hud layer
			AppContent.UIFactory.InitLayerTransforms();
		}

		private void InitLocaleManager()
		{
			Debug.Log("[APP STARTUP] - Init Locale Manager");

			AppContent.Instance.LocaleManager = new LocaleManager();
			CopyConstants.InitDefaultCopy();
		}

		private void InitAudioManager()
		{
			Debug.Log("[APP STARTUP] - Init Audio Manager");

			AppContent.Instance.AudioManager = AudioManager.Create();
		}

		private void InitRestManager()
		{
			Debug.Log("[APP STARTUP] - Init Comms Manager");
			
			AppContent.Instance.RestManager = new RESTManager();
		}

		private void InitLocationServices()
		{
			Debug.Log("[APP STARTUP] - Init Location Services");

			AppContent.Instance.LocationServiceManager = new LocationServiceManager();
			// The location manager is created and asked for a fresh GPS reading before the UI is
			// set up.
			AppContent.Instance.LocationServiceManager.RefreshGPSLocation();
		}

		private void InitAppLifeCycle()
		{
			m_DateLastOpened = DateTime.Now.Date;

			// These handlers are removed again in DisposeSelf, except the cache-save failure
			// handler, which is never removed.
			KApplication.OnAppLostFocus += HandleOnAppPaused;
			KApplication.OnAppGainedFocus += HandleOnAppResumed;
			AssetManager.Instance.OnLibraryLoaderLoadFailure += HandleOnLibraryLoaderLoadFailure;
			AssetManager.Instance.OnLibraryLoaderCacheSaveFailure += HandleOnLibraryLoaderCacheSaveFailure;

			InternetConnectionManager.Instance.OnConnectionLost += HandleOnInternetConnectionLost;
			InternetConnectionManager.Instance.OnConnectionRestored += HandleOnInternetConnectionRestored;
			InternetConnectionManager.Instance.StartMonitoringConnection();

			UpdateUtil.OnUpdate += HandleCheckForAndroidKeyBack;
		}

		private void InitAppManagers()
		{
			AppContent.Instance.UniWebViewManager = new UniWebViewManager(true);	
			AppContent.Instance.NotificationManager = new NotificationManager(true, new string[] { "promo", "broadcast" });
			AppContent.Instance.UserUtil = new UserUtil();
			AppContent.Instance.MemCacheManager = new MemCacheManager();	
		}

		private void InitPreloader()
		{
			AppContent.Instance.UIManager.Show<ViewPreloader>(
				"ViewPreloader.prefab",
				null,
				false);
		}

		void HandleOnAppPaused(object _sender, EventArgs _args)
		{
			m_TimeLastPaused = Time.realtimeSinceStartup;
		}
		
		void HandleOnAppResumed(object _sender, EventArgs _args)
		{
			// No checks run while a restart is already underway or while the on-screen keyboard is
			// shown, since showing the keyboard can also cause a focus change.
			if (AppContent.Instance.IsRestarting)
				return;
			
			if (AppContent.Instance.IsKeyboardShown == true) {
				return;
			}
			
			bool tRestart 	= false;

			// Each check runs only while tRestart is still false, so the first true result skips
			// the rest. That matters because CheckForPromoKeys removes queued promo and broadcast
			// notifications, and it therefore consumes nothing when an earlier check already chose
			// to restart.
			if (!tRestart && CheckIfShouldReSync())
				tRestart 	= true;

			if (!tRestart && CheckIfNextDay())
				tRestart 	= true;

			if (!tRestart && CheckLaunchURLForAutoLogin())
				tRestart 	= true;

			if (!tRestart && CheckForPushNotificationsForAutoLogin())
				tRestart 	= true;

			if (!tRestart && CheckForPromoKeys())
				tRestart	= true;

			if (tRestart)
			{
				AppContent.Instance.RestartApplication();
			} else {
				// Queued notifications are cleared only when no check asked for a restart.
				AppContent.Instance.NotificationManager.ClearNotifications();
			}
		}

		private bool CheckIfShouldReSync()
		{	
			if (AppContent.Instance.AppData != null)
			{
				var tTimeCurrent 	= Time.realtimeSinceStartup;
				// Example: paused at 120 s and resumed at 900 s gives 780 s elapsed, which
				// triggers a restart when Config.RestartTimeoutThreshold is 780 or less. The check
				// is skipped while AppData is still null.
				var tTimeElapsed 	= tTimeCurrent - m_TimeLastPaused;
				if (tTimeElapsed >= AppContent.Instance.AppData.Config.RestartTimeoutThreshold)
				{
					// A true result lets HandleOnAppResumed call RestartApplication once.
					return true;
				}
			}

			return false;
		}

		private bool CheckIfNextDay()
		{
			var tCurrentDate 	= DateTime.Now.Date;
			// Only calendar dates are compared, so a resume just after midnight counts as a new
			// day even after a short pause.
			if (tCurrentDate > m_DateLastOpened)
			{
				return true;
			}
			return false;
		}

		private bool CheckLaunchURLForAutoLogin()
		{
			var url = LaunchURLUtil.GetLaunchURL();
			
			if (string.IsNullOrEmpty(url))
				return false;

			// An empty or missing launch URL never forces a restart; otherwise the URL is parsed
			// like a notification payload.
			return CanExtractUserGmtEmailFromPayload(url);
		}

		private bool CheckForPushNotificationsForAutoLogin()
		{
			AppContent.Instance.CheckForPushNotifications();

			bool tRestart = false;
			// The notifications are read without being removed, so CheckForPromoKeys can still
			// consume them later. The result is true if any one payload names a different user.
			IEnumerator<string> notifications = AppContent.Instance.NotificationManager.GetNotifcationsForKey("promo");
			string notification = string.Empty;
			while (notifications != null && notifications.MoveNext())
			{
				notification = notifications.Current;

				if (CanExtractUserGmtEmailFromPayload(notification))
					tRestart = true;
			}

			return tRestart;
		}

		bool CheckForPromoKeys()
		{
			AppContent.Instance.CheckForPushNotifications();

			string payload = string.Empty;
			bool added = false;

			// Every queued "promo" entry is removed and offered to PromoUtil, and added becomes
			// true if any one is accepted.
			while (AppContent.Instance.NotificationManager.HasNext("promo"))
			{
				payload = AppContent.Instance.NotificationManager.RemoveNotification("promo");
				
				if (PromoUtil.AddPotentialPromoKey(payload, string.Empty, true))
					added = true;
			}

			FPLogger.Log("FrontpageApplication::CheckForPromoKeys() has next? " + AppContent.Instance.NotificationManager.HasNext("broadcast"), "#0080ff");

			// The "broadcast" queue is drained the same way, through AddPotentialBroadcast.
			while (AppContent.Instance.NotificationManager.HasNext("broadcast"))
			{
				payload = AppContent.Instance.NotificationManager.RemoveNotification("broadcast");
				
				FPLogger.Log("FrontpageApplication::CheckForPromoKeys() payload: " + payload, "#0080ff");

				if (PromoUtil.AddPotentialBroadcast(payload))
					added = true;
			}

			// also just check for the promokey in the launch URL
			payload = LaunchURLUtil.GetLaunchURL();
			// The launch URL is checked every time, even when it is empty, and the queues above
			// have no effect on this check.
			if (PromoUtil.AddPotentialPromoKeyViaURL(payload))
				added = true;

			return added;
		}

		private bool CanExtractUserGmtEmailFromPayload(string payload)
		{
			var gmt = string.Empty;
			var email = string.Empty;

			PromoUtil.GetGMTandEmailFromPayload(payload, out gmt, out email);

			// If either field is missing, the result is false, so an incomplete payload never
			// forces a restart.
			if (string.IsNullOrEmpty(gmt) || string.IsNullOrEmpty(email))
				return false;

			// Example: the payload carries the current user's GMT but a different email, so the
			// result is true. If both fields match, the result is false because the app is already
			// signed in as that user.
			if (gmt != AppContent.Instance.UserData.GMT || email != AppContent.Instance.UserData.Email)
				return true;

			return false;
		}
		private void HandleOnLibraryLoaderLoadFailure(object _sender, AssetLibraryLoaderEventArgs _args)
		{
			// The handler removes itself, so only the first library load failure reaches it.
			AssetManager.Instance.OnLibraryLoaderLoadFailure -= HandleOnLibraryLoaderLoadFailure;
		}

		private void HandleOnLibraryLoaderCacheSaveFailure(object _sender, AssetLibraryLoaderEventArgs _args)
		{
		}
		
		private void HandleCheckForAndroidKeyBack(object _sender, UpdateEventArgs _args)
		{
			// Holding the key satisfies GetKey on every frame; escapeKeyIsDown keeps that from
			// repeating the action until GetKeyUp resets it below. Escape is ignored while the
			// quit prompt or the login prompts are shown.
			if (Input.GetKeyDown (KeyCode.Escape) || Input.GetKey(KeyCode.Escape)) {
				if (m_IsShowingAndroidConfirm == false && escapeKeyIsDown == false && AppContent.Instance.IsShowingLoginUserPrompts == false) {
					escapeKeyIsDown = true;
					// If the UI factory can step back a screen, that use of escape is spent and
					// the quit prompt is not shown.
					if (AppContent.UIFactory.GoBack())
						return;

					m_IsShowingAndroidConfirm = true;
					AppContent.UIFactory.ShowAndroidQuitError(GenericErrorDataVO.Create()
											.AddHeader("CP_ANDROID_BACK_HEADER", true)
											.AddMessage("CP_ANDROID_BACK_BODY", true)
											.AddButton("CP_BTN_YES", HandleAndroidQuitConfirm, true)
											.AddButton("CP_BTN_NO", HandleAndroidQuitCancel, true));
					return;
				}
			}

			if (escapeKeyIsDown && Input.GetKeyUp(KeyCode.Escape))
			{
				escapeKeyIsDown = false;
			}
		}
		
		private void HandleAndroidQuitConfirm()
		{
			// m_IsShowingAndroidConfirm is not reset here because the application quits.
			AppContent.Instance.QuitApplication();
		}

		private void HandleAndroidQuitCancel()
		{
			m_IsShowingAndroidConfirm = false;
		}
		
		private void HandleOnInternetConnectionLost(object _sender, EventArgs _args)
		{
			// wait a bit to check for loss of connection..
			// on iOS we get two events occasionally when the connection reestablishes hence delay a bit before we evaulate the mode
			if (!AppContent.Instance.IsNoConnectionShown && !AppContent.Instance.IsNoConnectionPending)
			{
				AppContent.Instance.IsNoConnectionPending = true;
				m_TimeoutForNoNetwork = UpdateUtil.CallLaterSeconds (0.5f, HandleOnInternetConnectionLostActual);
			}
		}
		
		private void HandleOnInternetConnectionLostActual()
		{
			UpdateUtil.CancelCall (m_TimeoutForNoNetwork);
			AppContent.Instance.IsNoConnectionPending = false;
			AppContent.Instance.IsNoConnectionShown = true;
			AppContent.UIFactory.ShowNoConnectionError();
		}
		
		private void HandleOnInternetConnectionRestored(object _sender, EventArgs _args)
		{
			// wait a bit to check for restored connection..
			// on iOS we get two events occasionally when the connection reestablishes hence delay a bit before we evaluate the mode
			UpdateUtil.CancelCall (m_TimeoutForNoNetwork);
			AppContent.Instance.IsNoConnectionPending = false;
			if (AppContent.Instance.IsNoConnectionShown)
			{
				AppContent.Instance.IsNoConnectionPending = true;
				m_TimeoutForNoNetwork = UpdateUtil.CallLaterSeconds (0.5f, HandleOnInternetConnectionRestoredActual);
			}
		}
		
		private void HandleOnInternetConnectionRestoredActual()
		{
			UpdateUtil.CancelCall (m_TimeoutForNoNetwork);
			AppContent.Instance.IsNoConnectionPending = false;
			AppContent.Instance.IsNoConnectionShown = false;
			AppContent.UIFactory.HideNoConnectionError();
		}

		protected override void DisposeSelf()
		{
			// DOTween is cleared before the services are disposed, and base.DisposeSelf runs last,
			// after every handler added in InitAppLifeCycle has been detached from its event
			// source.
			DOTween.Clear(destroy: true);

			LocalCacheManager.Instance.Dispose();

			UpdateUtil.CancelCall(m_TimeoutForNoNetwork);

			InternetConnectionManager.Instance.OnConnectionLost -= HandleOnInternetConnectionLost;
			InternetConnectionManager.Instance.OnConnectionRestored -= HandleOnInternetConnectionRestored;
			InternetConnectionManager.Instance.StopMonitoringConnection();
			InternetConnectionManager.Instance.Dispose();
			UpdateUtil.OnUpdate -= HandleCheckForAndroidKeyBack;
			AssetManager.Instance.OnLibraryLoaderLoadFailure -= HandleOnLibraryLoaderLoadFailure;
			
			KApplication.OnAppLostFocus -= HandleOnAppPaused;
			KApplication.OnAppGainedFocus -= HandleOnAppResumed;

			ClaimRewardUtil.Instance.Dispose();
			// AppContent.Instance is disposed after ClaimRewardUtil and the connection manager,
			// and no handler that uses it remains subscribed by then.
			AppContent.Instance.Dispose();
			
			base.DisposeSelf();
		}
	}
}
