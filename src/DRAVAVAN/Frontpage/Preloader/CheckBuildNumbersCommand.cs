/*
 * Gates startup on the installed build number. Below the launch data's minimum version it shows an
 * update-required dialog whose only button is update, so the command cannot complete from that
 * dialog. Below the recommended version it offers update or skip, and otherwise it completes at
 * once. Choosing update opens the store URL and runs the check again when the app resumes.
 */
using System;
using UnityEngine;
using Altetia.Command;
using DRAVAVAN.Frontpage.Manager;
using DRAVAVAN.Frontpage.UI;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using Altetia.Plugins.BuildNumber;
using System.Collections.Generic;

namespace DRAVAVAN.Frontpage.Preloader
{
	public class CheckBuildNumbersCommand : BaseCommand
	{
		public CheckBuildNumbersCommand()
		{

		}

		public override void Start()
		{
			CurrentState = CommandState.Running;
			CheckBuildNumbers();
		}

		private void CheckBuildNumbers()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("Build Number", AppContent.Instance.BuildNumber);

			AppContent.Instance.TrackingManager.TrackEvent("DEBUG_CHECK_BUILD_NUMBERS", data);

			// A compare result of -1 is taken as the installed build being behind. For example, if
			// the plugin ranks build 1.2 below a minimum of 1.3, the required dialog is shown, and
			// the recommended check is reached only once the minimum is met.
			if (BuildNumberPlugin.CompareBuildNumbers(AppContent.Instance.BuildNumber, AppContent.Instance.AppData.Launch.MinAppVersion) == -1)
			{
				AppContent.UIFactory.ShowInfoError(
					Data.GenericErrorDataVO.Create()
						.AddHeader("CP_UPDATE_REQUIRED_HEADER")
						.AddMessage("CP_UPDATE_REQUIRED_BODY")
						.AddButton("CP_BUTTON_UPDATE", HandleOnUpgradeAppMin));
			} else if (BuildNumberPlugin.CompareBuildNumbers(AppContent.Instance.BuildNumber, AppContent.Instance.AppData.Launch.RecAppVersion) == -1)
			{
				AppContent.UIFactory.ShowInfoError(
					Data.GenericErrorDataVO.Create()
						.AddHeader("CP_UPDATE_RECOMMENDED_HEADER")
						.AddMessage("CP_UPDATE_RECOMMENDED_BODY")
						.AddButton("CP_BUTTON_UPDATE", HandleOnUpgradeAppRec)
						.AddButton("CP_BUTTON_NO_THANKS", HandleOnSkipUpgradeAppRec));
			}
			else
			{
				DispatchComplete();
			}
		}

		private void HandleOnSkipUpgradeAppRec()
		{
			DispatchComplete();
		}

		private void HandleOnUpgradeAppRec()
		{
			HandleOnUpgradeApp();
		}

		private void HandleOnUpgradeAppMin()
		{
			HandleOnUpgradeApp();
		}
		
		private void HandleOnUpgradeApp()
		{
			// Subscribed before leaving for the store. The resume handler unsubscribes itself, so
			// each update tap yields one re-check, and that re-check shows the dialog again if the
			// build is still behind.
			Altetia.Core.KApplication.OnAppResumed += HandleOnAppResumed;
			Application.OpenURL(AppContent.Instance.AppData.Config.StoreURL);
		}

		private void HandleOnAppResumed(object sender, EventArgs e)
		{
			Altetia.Core.KApplication.OnAppResumed -= HandleOnAppResumed;
			CheckBuildNumbers();
		}

		protected override void DisposeSelf()
		{
			Altetia.Core.KApplication.OnAppResumed -= HandleOnAppResumed;
			base.DisposeSelf();
		}
	}
}
