/*
 * Handles taps on the left side menu's cells. Most handlers record a SLIDENAV_TAP event naming the
 * tapped option, clear this controller through the UI factory, and then create another controller,
 * go back home or open a configured internal URL. Account-related cells first pass through the
 * user gate and finish in a callback that checks the current user type.
 */
using UnityEngine;

using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.UI;
using DRAVAVAN.Frontpage.Util;
using DRAVAVAN.Frontpage.Controllers.Views;
using DRAVAVAN.Frontpage.UI.Controls;
using DRAVAVAN.Frontpage.Controllers.Modals;
using DRAVAVAN.Frontpage.Controllers.Tutorials;

namespace DRAVAVAN.Frontpage.Controllers.SideMenu
{
	public class SideMenuLeftController : AbstractSideMenuLeftController
	{
		/// <summary>
		/// User type captured when the upgrade/link flow starts; HandleUpgradeLinkAccountComplete
		/// compares against it to see whether the gate changed the type.
		/// </summary>
		private int m_PreviousUserType;

		public SideMenuLeftController() : base() { }

		public override void Show()
		{
			Show("SideMenuLeft.prefab", null, new string[] { "LibraryAudio" });
		}

		protected override void HandleViewOnComplete(object sender, Altetia.Events.UILoaderEventArgs<AbstractSideMenuLeft> e)
		{
			base.HandleViewOnComplete(sender, e);
		}

		/// <summary>
		/// Maps the cell's action string to a view controller. An unknown action keeps the
		/// NullController, which SwitchTo still receives, so the panel closes either way, and
		/// "lottery" switches without tracking. Example: action "articles" with id 7 and name
		/// "Sports" tracks "Category Sports" and opens ArticleSelectViewController(true, 7,
		/// "Sports", false).
		/// </summary>
		public void HandleCategoryCellOnClick(int categoryId, string categoryName, string action)
		{
			AbstractController newController = new NullController();

			switch(action)
			{
				case "lottery":
					newController = new LotteryResultsViewController();
					break;
				case "articles":
					TrackSlideNavEvent("Category " + categoryName);
					newController = new ArticleSelectViewController(true, categoryId, categoryName, false);
					break;
				case "horoscopes":
					TrackSlideNavEvent("Horoscopes");
					newController = new HoroscopeViewController();
					break;
				case "videos":
					TrackSlideNavEvent("Videos");
					newController = new VideoCategorySelectViewController(true);
					break;
				case "weather":
					TrackSlideNavEvent("Weather");
					newController = new WeatherViewController();
					break;
				default:
					break;
			}

			SwitchTo(newController);
		}

		/// <summary>
		/// The panel is cleared before the gate opens; SwitchToUserProfile runs as the gate's
		/// callback.
		/// </summary>
		public void HandleMyAccountCellOnClick()
		{
			TrackSlideNavEvent("My Account");
			AppContent.UIFactory.Clear(this);
			AppContent.Instance.UserUtil.ShowUserGate(SwitchToUserProfile, 3, false, "CP_GUEST_GATE_HEADER", "CP_GUEST_GATE_BODY", 3, "CP_GUEST_GATE_HEADER", "CP_GUEST_GATE_BODY");
        }

		/// <summary>
		/// Sends one SLIDENAV_TAP event whose only parameter, Option, names the tapped cell.
		/// </summary>
		private void TrackSlideNavEvent(string option)
		{
			System.Collections.Generic.Dictionary<string, string> trackParams = new System.Collections.Generic.Dictionary<string, string>();
            trackParams.Add("Option", option);

            AppContent.Instance.TrackingManager.TrackEvent("SLIDENAV_TAP", trackParams);
		}

		public void SettingsCellOnClick()
		{
			TrackSlideNavEvent("Settings");
			AppContent.UIFactory.Clear(this);
			SwitchTo(new SettingsViewController());
		}

		/// <summary>
		/// Gate callback: when the user type is 0 it opens and tracks nothing, otherwise it tracks
		/// and creates the profile view.
		/// </summary>
		private void SwitchToUserProfile()
		{
			int currentUserType = AppContent.Instance.UserData.UserType;

			if(currentUserType == 0)
			{
				return;
			}

			TrackSlideNavEvent("User profile");

			AppContent.UIFactory.Create(new UserProfileViewController());
		}

		public void HandleUpgradeLinkAccountCellOnClick()
		{
			AppContent.UIFactory.Clear(this);
			TrackSlideNavEvent("Upgrade Account");
			// Recorded before the gate is shown so the callback compares against the type from
			// before the flow.
			m_PreviousUserType = AppContent.Instance.UserData.UserType;

			AppContent.Instance.UserUtil.ShowUserGate(HandleUpgradeLinkAccountComplete, 1, false, "CP_UPGRADE_LINK_ACCOUNT_HEADER", "CP_UPGRADE_LINK_ACCOUNT_BODY", 0, null, null);
		}

		/// <summary>
		/// Goes home only when the user type differs from the recorded one; if it is unchanged
		/// nothing more happens, as the panel was already cleared.
		/// </summary>
		private void HandleUpgradeLinkAccountComplete()
		{
			if(AppContent.Instance.UserData.UserType != m_PreviousUserType)
			{
				AppContent.UIFactory.Clear(this);
				AppContent.UIFactory.GoBackToHome();
			}
		}

		public void HandleHomeNavigationCellOnClick()
		{
			TrackSlideNavEvent("Home");
			AppContent.UIFactory.Clear(this);
			AppContent.UIFactory.GoBackToHome();
		}
		
		public void TrendingNowNavigationCellOnClick()
		{
			TrackSlideNavEvent("My Feed");
			AppContent.UIFactory.Clear(this);
			AppContent.UIFactory.Create(new ArticleSelectViewController(true, 0, "My Feed", true));
		}

		/// <summary>
		/// The reset happens before TutorialController is created, so the new tutorial starts from
		/// the reset data.
		/// </summary>
		public void ShowTutorialCellOnClick()
		{
			TrackSlideNavEvent("Show Tutorial");
			AppContent.Instance.RemoteUserDataVO.TutorialDataVO.ResetTutorial();
			AppContent.UIFactory.Clear(this);
			AppContent.UIFactory.Create(new TutorialController());
		}

		/// <summary>
		/// Here the clear happens only inside SwitchTo.
		/// </summary>
		public void CustomizeFrontpageNavigationCellOnClick()
		{
			TrackSlideNavEvent("Customize Frontpage");
			SwitchTo(new CategorySelectViewController(false));
		}

		public void TokenBalanceNavigationCellOnClick()
		{
			TrackSlideNavEvent("Token info");
			// The panel is not cleared here but in the ShowTokenBalance callback.
			AppContent.Instance.UserUtil.ShowUserGate(ShowTokenBalance, 3, false, "CP_GUEST_GATE_HEADER", "CP_GUEST_GATE_BODY", 3, "CP_GATE_ONE_MORE_STEP_HDR", "CP_GATE_ONE_MORE_STEP_BDY");
		}

		/// <summary>
		/// Clears the panel first, then opens the token modal unless the user type is 0.
		/// </summary>
		private void ShowTokenBalance()
		{
			AppContent.UIFactory.Clear(this);

			int currentUserType = AppContent.Instance.UserData.UserType;

			if(currentUserType == 0)
			{
				return;
			}

			AppContent.UIFactory.Create(new TokenInfoModalController());
		}

		public void RedeemTokensNavigationCellOnClick()
		{
			// Sends no tracking event; ShowRedeemTokens clears the panel and opens the redeem URL
			// only when the user type is exactly 1.
			AppContent.Instance.UserUtil.ShowUserGate(ShowRedeemTokens, 1, false, "CP_GUEST_GATE_HEADER", "CP_GUEST_GATE_BODY", 1, "CP_GATE_DONT_MISS_OUT_HDR", "CP_GATE_DONT_MISS_OUT_BDY");
		}

		private void ShowRedeemTokens()
		{
			AppContent.UIFactory.Clear(this);

			int currentUserType = AppContent.Instance.UserData.UserType;

			if(currentUserType != 1)
			{
				return;
			}

			AppContent.Instance.OpenInternalURL(AppContent.Instance.AppData.Config.RedeemTokenURL, null);
		}

		public void OfficialRulesNavigationCellOnClick()
		{
			TrackSlideNavEvent("Official Rules");
			AppContent.UIFactory.Clear(this);
			AppContent.Instance.OpenInternalURL(AppContent.Instance.AppData.Config.OfficialRulesURL, null);
		}
		
		public void SweepstakesFactsNavigationCellOnClick()
		{
			TrackSlideNavEvent("Sweepstakes Facts");
			AppContent.UIFactory.Clear(this);
			AppContent.Instance.OpenInternalURL(AppContent.Instance.AppData.Config.SweepstakesFactsURL, null);
		}

		public void PrivacyPolicyNavigationCellOnClick()
		{
			TrackSlideNavEvent("Privacy Policy");
			AppContent.UIFactory.Clear(this);
			AppContent.Instance.OpenInternalURL(AppContent.Instance.AppData.Config.PrivacyPolicyURL, null);
		}
		
		public void TermsOfServiceNavigationCellOnClick()
		{
			TrackSlideNavEvent("Terms Of Service");
			AppContent.UIFactory.Clear(this);
			AppContent.Instance.OpenInternalURL(AppContent.Instance.AppData.Config.TermsOfUseURL, null);
		}

		/// <summary>
		/// Opens the ad preferences screen through the SDK object held by AppContent instead of a
		/// URL.
		/// </summary>
		public void AdPreferencesNavigationCellOnClick()
		{
			TrackSlideNavEvent("Ad Preferences");
			AppContent.UIFactory.Clear(this);
			AppContent.Instance.TRUSTeSDK.ShowPreferences();
		}
		
		public void AboutDRAVAVANNavigationCellOnClick()
		{
			TrackSlideNavEvent("About DRAVAVAN");
			AppContent.UIFactory.Clear(this);
			AppContent.Instance.OpenInternalURL(AppContent.Instance.AppData.Config.AboutPCHURL, null);
		}
		
		public void AboutFrontpageNavigationCellOnClick()
		{
			TrackSlideNavEvent("About Frontpage");
			AppContent.UIFactory.Clear(this);
			AppContent.Instance.OpenInternalURL(AppContent.Instance.AppData.Config.AboutFrontpageURL, null);
		}

		/// <summary>
		/// Tracks and signs out without clearing this controller.
		/// </summary>
		public void SignOutNavigationCellOnClick()
		{
			TrackSlideNavEvent("Sign out");

            AppContent.Instance.UserUtil.SignOut();
		}

		/// <summary>
		/// Clears this controller before creating the next one, so the menu goes away before the
		/// new view is made.
		/// </summary>
		private void SwitchTo(AbstractController controller)
		{
			AppContent.UIFactory.Clear(this);
			AppContent.UIFactory.Create(controller);
		}

		public void CloseSidePanel()
		{
			AppContent.UIFactory.Clear(this);
		}

		protected override void CleanupController()
		{		
			base.CleanupController();
		}
	}
}
