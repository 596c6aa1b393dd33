/*
 * Handles the settings screen. The link buttons open the configured support, privacy and terms
 * URLs inside the app. The two toggles write straight to UserData and save local storage. Showing
 * ad preferences hands control to the TRUSTe SDK: view listeners are removed first and added back
 * on the next app resume through a one-shot OnAppResumed subscription.
 */
using UnityEngine;
using Altetia.Events;
using DRAVAVAN.Frontpage.Net;
using DRAVAVAN.Frontpage.UI;
using DRAVAVAN.Frontpage.Util;
using DRAVAVAN.Frontpage.Data.Content;
using System;

namespace DRAVAVAN.Frontpage.Controllers.Views
{
	public class SettingsViewController : AbstractViewController
	{
		public SettingsViewController() : base()
		{
			
		}

		public override void Show()
		{
			Show("ViewSettings.prefab", null, new string[] { "LibraryAudio", "LibraryCommonUIAssets" });
		}

		protected override void HandleViewOnComplete(object sender, UILoaderEventArgs<AbstractView> e)
		{
			base.HandleViewOnComplete(sender, e);

			AppContent.Instance.GlobalLoader.Hide();

			this.m_abstractView.AnimateUIIn();
		}

		public void HandleBackBtnOnClick()
		{
			AppContent.UIFactory.GoBack();
		}

		public void HandleSupportBtnOnClick()
		{
			OpenURL(AppContent.Instance.AppData.Config.SupportURL);
		}

		public void HandlePrivacyPolicyBtnOnClick()
		{
			OpenURL(AppContent.Instance.AppData.Config.PrivacyPolicyURL);
		}

		public void HandleTermsOfUseOnClick()
		{
			OpenURL(AppContent.Instance.AppData.Config.TermsOfUseURL);
		}

		private void OpenURL(string url)
		{
			AppContent.Instance.OpenInternalURL(url);
		}

		public void HandleShowAdPreferencesOnClick()
		{
			(this.m_abstractView as ViewSettings).RemoveListeners();

			// Subscribes before the preferences are shown, so the resume after leaving them is
			// caught.
			Altetia.Core.KApplication.OnAppResumed += HandleOnAppResumed;

			AppContent.Instance.TRUSTeSDK.ShowPreferences();
		}

		private void HandleOnAppResumed(object sender, EventArgs e)
		{
			// Unsubscribes first, so the handler runs once for each visit to the preferences.
			Altetia.Core.KApplication.OnAppResumed -= HandleOnAppResumed;

			HandleOnAppResumedActual();
		}

		private void HandleOnAppResumedActual()
		{
			(this.m_abstractView as ViewSettings).AddListeners();
		}

		public void HandleNotificationsToggled(bool value)
		{
			AppContent.Instance.UserData.HeadlineAlertsOptIn = value;
			// The choice is also reported as a user attribute, sent as the bool's string form.
			AppContent.Instance.LeanplumManager.TrackUserAttribute("UHeadLineAlertPref", value.ToString());
			AppContent.Instance.UserData.LocalStorage.Save();
		}

		public void HandleSFXToggled(bool value)
		{
			// The toggle means sound on, so master mute is its inverse: true gives IsMasterMuted
			// false.
			AppContent.Instance.AudioManager.IsMasterMuted = !value;
			
			AppContent.Instance.UserData.IsSFXOn = value;
			AppContent.Instance.UserData.LocalStorage.Save();
		}

		protected override void CleanupController()
		{
			// Removes the resume handler in case the screen closes while the preferences are still
			// open.
			Altetia.Core.KApplication.OnAppResumed -= HandleOnAppResumed;

			base.CleanupController();
		}
	}
}
