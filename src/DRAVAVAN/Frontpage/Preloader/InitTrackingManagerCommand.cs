/*
 * Creates the shared tracking, Leanplum and Google Analytics managers and stores them on
 * AppContent. The TrackingManager is assigned first, and other preloader commands call TrackEvent
 * on it, so this command has to run before them. Completion waits only on Leanplum's availability:
 * success tracks LEANPLUM_INITIALIZE and completes, while failure completes without tracking.
 * Either handler unhooks both, so only the first result counts. Google Analytics is initialized
 * without waiting for any result.
 */
using System;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Manager;
using DRAVAVAN.Frontpage.UI;
using Altetia.Net;
using Altetia.Command;
using Altetia.Events;
using Altetia.Util;
using Altetia.Data;
using DRAVAVAN.Frontpage.Util;
using DRAVAVAN.Common.Promo;
using DRAVAVAN.Common.GoogleAnalytics;

namespace DRAVAVAN.Frontpage.Preloader
{
	public class InitTrackingManagerCommand : BaseCommand
	{
		/// <summary>
		/// Kept so the handlers and DisposeSelf unhook from the same instance that AppContent
		/// holds.
		/// </summary>
		private LeanplumManager m_LeanplumManager;
		private GoogleAnalyticsManager m_GoogleAnalyticsManager;

		public InitTrackingManagerCommand()
		{

		}

		public override void Start()
		{
			CurrentState = CommandState.Running;
			AppContent.Instance.TrackingManager = new TrackingManager(true);
			m_LeanplumManager = AppContent.Instance.LeanplumManager = new LeanplumManager(AppContent.Instance.AppData.Api.IsLeanplumEnabled);
			// Hooked before Init so that an availability result raised during Init is still seen.
			m_LeanplumManager.OnAvailableFailed += HandleLeanplumOnAvailableFailed;
			m_LeanplumManager.OnAvailableSuccess += HandleLeanplumOnAvailableSuccess;

			string appVersion = AppContent.Instance.BuildNumber;
			string leanplumAppID = AppContent.Instance.AppData.Api.LeanplumAppID;
			string leanplumKey = AppContent.Instance.AppData.Api.LeanplumKey;
			string deviceID = DeviceIDUtil.GetDeviceID();
			string leanplumGcmSenderId = AppContent.Instance.AppData.Api.LeanplumGcmSenderId;
			m_LeanplumManager.Init(appVersion, leanplumAppID, leanplumKey, deviceID, leanplumGcmSenderId);

			m_GoogleAnalyticsManager = AppContent.Instance.GoogleAnalyticsManager = new GoogleAnalyticsManager(AppContent.Instance.AppData.Api.IsGoogleAnalyticsEnabled);
			m_GoogleAnalyticsManager.InitGoogleAnalytics(AppContent.Instance.AppData.Api.GATrackingCode,
 														AppContent.Instance.AppData.Config.AndroidPackageName,
 														AppContent.Instance.BuildNumber,
 														AppContent.Instance.AppData.Config.ProductName);
		}

		private void HandleLeanplumOnAvailableSuccess(object _sender, EventArgs _args)
		{
			m_LeanplumManager.OnAvailableFailed -= HandleLeanplumOnAvailableFailed;
			m_LeanplumManager.OnAvailableSuccess -= HandleLeanplumOnAvailableSuccess;
			AppContent.Instance.TrackingManager.TrackEvent("LEANPLUM_INITIALIZE");

			DispatchComplete();
		}

		private void HandleLeanplumOnAvailableFailed(object _sender, EventArgs _args)
		{
			m_LeanplumManager.OnAvailableFailed -= HandleLeanplumOnAvailableFailed;
			m_LeanplumManager.OnAvailableSuccess -= HandleLeanplumOnAvailableSuccess;
			DispatchComplete();
		}

		protected override void DisposeSelf()
		{
			// Null when the command is disposed before Start; removing a handler that was already
			// removed has no effect on a C# event.
			if (m_LeanplumManager != null)
			{
				m_LeanplumManager.OnAvailableFailed -= HandleLeanplumOnAvailableFailed;
				m_LeanplumManager.OnAvailableSuccess -= HandleLeanplumOnAvailableSuccess;
				m_LeanplumManager = null;
			}
		}
	}
}
