/*
 * Reads the URL the app was launched with and passes it to the promo and deeplink helpers. When
 * the URL carries both a GMT and an email that differ from the stored user, it replaces the stored
 * user data with them. The command completes synchronously within Start.
 */
using Altetia.Command;
using DRAVAVAN.Frontpage.Net;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Manager;
using DRAVAVAN.Common.Promo;
using UnityEngine;
using Altetia.AssetManagement;
using Altetia.Util;
using DRAVAVAN.Common.AppsFlyerSDK;
using DRAVAVAN.Frontpage.Util;

namespace DRAVAVAN.Frontpage.Preloader
{
	public class CheckLaunchURLCommand : BaseCommand
	{
		public CheckLaunchURLCommand()
		{

		}

		public override void Start()
		{
			CurrentState = CommandState.Running;
			string launchURL = LaunchURLUtil.GetLaunchURL();
			string launchGMT;
			string launchEmail;

			PromoUtil.GetGMTandEmailFromPayload(launchURL, out launchGMT, out launchEmail);
			PromoUtil.AddPotentialPromoKeyViaURL(launchURL);
			DeeplinkUtil.HandleSearchParams(launchURL);

			if (!string.IsNullOrEmpty(launchGMT) && !string.IsNullOrEmpty(launchEmail))
			{
				if (launchGMT != AppContent.Instance.UserData.GMT || launchEmail != AppContent.Instance.UserData.Email)
				{
					Debug.Log("<color=#0080ff>Launch URL User Data Found</color>");
					// A new UserDataVO drops every other stored field of the previous user, such
					// as its UID, before the two launch values are saved.
					AppContent.Instance.UserData = new UserDataVO();
					AppContent.Instance.UserData.GMT = launchGMT;
					AppContent.Instance.UserData.Email = launchEmail;
					AppContent.Instance.UserData.LocalStorage.Save();
				}
			}

			AppContent.Instance.TrackingManager.TrackEvent("DEBUG_CHECK_DEEPLINKS_COMPLETE");
			DispatchComplete();
		}
	}
}
