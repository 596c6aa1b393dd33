/*
 * Drains the pending push notifications queued under promo and then under broadcast. Each promo
 * payload is registered as a possible promo key and may switch the stored user through its GMT and
 * email. Each broadcast payload is registered as a possible broadcast, and the command then
 * completes synchronously.
 */
using Altetia.AssetManagement;
using Altetia.Command;
using Altetia.Data;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Manager;
using DRAVAVAN.Frontpage.Net;
using DRAVAVAN.Common.Promo;
using UnityEngine;

namespace DRAVAVAN.Frontpage.Preloader
{
	public class CheckPushNotificationsCommand : BaseCommand
	{
		public CheckPushNotificationsCommand()
		{

		}

		public override void Start()
		{
			CurrentState = CommandState.Running;
			AppContent.Instance.CheckForPushNotifications();
			string payload = string.Empty;
			string gmt = string.Empty;
			string email = string.Empty;

			// HasNext and RemoveNotification are paired, so the loop ends once the promo queue is
			// empty. Payloads are handled in removal order, so a later payload's GMT and email
			// override an earlier one's.
			while (AppContent.Instance.NotificationManager.HasNext("promo"))
			{
				payload = AppContent.Instance.NotificationManager.RemoveNotification("promo");
				PromoUtil.GetGMTandEmailFromPayload(payload, out gmt, out email);
				PromoUtil.AddPotentialPromoKey(payload, string.Empty);
				HandleGMTEmail(gmt, email);
			}

			while (AppContent.Instance.NotificationManager.HasNext("broadcast"))
			{
				payload = AppContent.Instance.NotificationManager.RemoveNotification("broadcast");
				PromoUtil.AddPotentialBroadcast(payload);
			}
	

			AppContent.Instance.TrackingManager.TrackEvent("DEBUG_CHECK_PUSH_COMPLETE");
			DispatchComplete();
		}

		public void HandleGMTEmail(string gmt, string email)
		{
			if (!string.IsNullOrEmpty(gmt) && !string.IsNullOrEmpty(email))
			{
				// The user data is only replaced, losing its other fields, when both values are
				// present and at least one of them differs from what is stored.
				if (gmt != AppContent.Instance.UserData.GMT || email != AppContent.Instance.UserData.Email)
				{
					Debug.Log("<color=#0080ff>Launch URL User Data Found</color>");
					AppContent.Instance.UserData = new UserDataVO();
					AppContent.Instance.UserData.GMT = gmt;
					AppContent.Instance.UserData.Email = email;
					AppContent.Instance.UserData.LocalStorage.Save();
				}
			}
		}
	}
}
