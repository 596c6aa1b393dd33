/*
 * Runs the AppsFlyer step of the preloader. It builds the AppsFlyer manager from the enabled flag
 * and from the EncSSO that LoadLocalAppsFlyerDataCommand stored earlier, keeps it on AppContent,
 * and waits for one of three manager events. A continue or promo-key event completes the command
 * directly. An auto-login event first calls UserAppsFlyerAutoLoginService and completes on that
 * service's success or failure. Every handler unhooks the manager events first, so only the first
 * event the manager raises is acted on.
 */
using System;
using UnityEngine;
using Altetia.Command;
using Altetia.Events;
using Altetia.NetworkREST;
using DRAVAVAN.Frontpage.Manager;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Net;

namespace DRAVAVAN.Frontpage.Preloader
{
	public class CheckAppsFlyerAutoLoginCommand : BaseCommand
	{
		/// <summary>
		/// Kept alongside AppContent's copy so the handlers can read EncSSO, PromoKey, MediaSource
		/// and Campaign; it is set to null on continue and on dispose.
		/// </summary>
		private Common.AppsFlyerSDK.AppsFlyerManager m_AppsFlyerManager;

		public CheckAppsFlyerAutoLoginCommand()
		{

		}

		public override void Start()
		{
			CurrentState = CommandState.Running;

			m_AppsFlyerManager = AppContent.Instance.AppsFlyerManager = new Common.AppsFlyerSDK.AppsFlyerManager(AppContent.Instance.AppData.Api.IsAppsFlyerEnabled, AppContent.Instance.storedAppsFlyerConversionDataVO.EncSSO);
			// Attached before Init is called, so events raised from inside Init still reach these
			// handlers.
			m_AppsFlyerManager.OnContinue += HandleOnContinue;
			m_AppsFlyerManager.OnAutoLoginRequired += HandleOnAutoLoginRequired;
			m_AppsFlyerManager.OnShouldHandlePromoKey += HandlePromoKey;

			AppContent.Instance.TrackingManager.TrackEvent("APPSFLYER_INITIALIZE");
			m_AppsFlyerManager.Init(
				AppContent.Instance.AppData.Api.AppsFlyeriOSDevKey,
				AppContent.Instance.AppData.Config.AppleAppID,
				AppContent.Instance.AppData.Api.AppsFlyerAndroidDevKey,
				AppContent.Instance.AppData.Config.AndroidPackageName
			);
		}

		private void RemoveListeners()
		{
			if(m_AppsFlyerManager != null)
			{
				m_AppsFlyerManager.OnContinue -= HandleOnContinue;
				m_AppsFlyerManager.OnAutoLoginRequired -= HandleOnAutoLoginRequired;
				m_AppsFlyerManager.OnShouldHandlePromoKey -= HandlePromoKey;
			}
		}

		private void HandleOnAutoLoginRequired(object _sender, EventArgs _args)
		{
			RemoveListeners();
			Debug.Log("Auto Login required");
			// The request carries the EncSSO the manager was built with; from here on, completion
			// waits on the service callbacks rather than on the manager.
			UserAppsFlyerAutoLoginService service = new UserAppsFlyerAutoLoginService(m_AppsFlyerManager.EncSSO);
			service.OnSuccess += HandleOnSuccess;
			service.OnFailure += HandleOnFailure;
			AppContent.Instance.RestManager.CallService(service, false);
		}

		private void HandlePromoKey(object _sender, EventArgs _args)
		{
			RemoveListeners();
			AppContent.Instance.TrackingManager.TrackPromoOnLaunch(m_AppsFlyerManager.PromoKey, m_AppsFlyerManager.MediaSource, m_AppsFlyerManager.Campaign);
			Common.Promo.PromoUtil.AddPotentialPromoKey(m_AppsFlyerManager.PromoKey, string.Empty, false);
			DispatchComplete();
		}

		private void HandleOnFailure(object sender, RESTServiceEventArgs e)
		{
			RemoveListeners();
			e.Service.Dispose();
			DispatchComplete();
		}

		private void HandleOnSuccess(object sender, RESTServiceEventArgs e)
		{
			RemoveListeners();
			UserAppsFlyerAutoLoginService service = e.CastService<UserAppsFlyerAutoLoginService>();
			// A fresh UserDataVO replaces the current user data before saving, so only the
			// returned UID carries over and every other stored field starts from its defaults.
			AppContent.Instance.UserData = new DRAVAVAN.Frontpage.Data.UserDataVO();
			AppContent.Instance.UserData.UID = service.UserData.UID;
			AppContent.Instance.UserData.LocalStorage.Save();
			service.Dispose();
			DispatchComplete();
		}

		private void HandleOnContinue(object _sender, EventArgs _args)
		{
			RemoveListeners();
			m_AppsFlyerManager = null;
			DispatchComplete();
		}

		protected override void DisposeSelf()
		{
			RemoveListeners();
			m_AppsFlyerManager = null;
		}
	}
}
