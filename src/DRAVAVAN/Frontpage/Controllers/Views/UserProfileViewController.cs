/*
 * Drives the user profile screen. Once the view loads it is refreshed and animated in. The buttons
 * lead to settings, category customisation, the token information and redeem URLs, or the
 * registration web view. When registration completes, the callback refreshes the view so it shows
 * the updated user.
 */
using UnityEngine;
using Altetia.Events;
using DRAVAVAN.Frontpage.Net;
using DRAVAVAN.Frontpage.UI;
using DRAVAVAN.Frontpage.Util;
using DRAVAVAN.Frontpage.Data.Content;

namespace DRAVAVAN.Frontpage.Controllers.Views
{
	public class UserProfileViewController : AbstractViewController
	{
		public UserProfileViewController() : base()
		{
			
		}

		public override void Show()
		{
			Show("ViewUserProfile.prefab",
				null,
				new string[] { "LibraryAudio", "LibraryCommonUIAssets", "LibraryUserProfileUIAssets" });
		}

		protected override void HandleViewOnComplete(object sender, UILoaderEventArgs<AbstractView> e)
		{
			base.HandleViewOnComplete(sender, e);

			(m_abstractView as ViewUserProfile).RefreshUI();

			AppContent.Instance.GlobalLoader.Hide();

			this.m_abstractView.AnimateUIIn();
		}

		public void HandleBackBtnOnClick()
		{
			AppContent.UIFactory.GoBack();
		}

		public void HandleSettingsBtnOnClick()
		{
			AppContent.UIFactory.Create(new SettingsViewController());
		}

		public void HandleTokenInfoBtnOnClick()
		{
			AppContent.Instance.TrackingManager.TrackEvent("TOKENS_HISTORY_TAP");

			AppContent.Instance.OpenInternalURL(AppContent.Instance.AppData.Config.TokenInformationURL);
		}

		public void HandleCustomizeFrontpageBtnOnClick()
		{
			// Passes false, where the intro tutorial passes true for first-time users.
			AppContent.UIFactory.Create(new CategorySelectViewController(false));
		}

		public void HandleCompleteRegistrationBtnOnClick()
		{
			// HandleCompleteRegister is passed as the callback, which runs RefreshUI on the view
			// again.
			AppContent.Instance.UserUtil.ShowRegisterWebView(HandleCompleteRegister);
		}

		public void HandleRedeemTokensOnClick()
		{
			// When UserType is 0, returns without tracking or opening the redeem URL.
			if(AppContent.Instance.UserData.UserType == 0)
			{
				return;
			}

			AppContent.Instance.TrackingManager.TrackEvent("TOKENS_REDEEMNOW_TAP");

			AppContent.Instance.OpenInternalURL(AppContent.Instance.AppData.Config.RedeemTokenURL);
		}

		private void HandleCompleteRegister()
		{
			RefreshUI();
		}

		private void RefreshUI()
		{
			(m_abstractView as ViewUserProfile).RefreshUI();
		}


		protected override void CleanupController()
		{
			base.CleanupController();
		}
	}
}
