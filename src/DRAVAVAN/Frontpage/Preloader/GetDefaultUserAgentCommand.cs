/*
 * Prepares browser context for webviews. It serializes device and build stats into a hex string
 * stored on AppContent, then, if no default user agent is stored yet, opens a hidden webview to
 * read one. Completion comes from CleanUp, which is reached by whichever of the four webview
 * events fires first, since CleanUp unhooks all four. When a user agent is already stored, the
 * command completes at once.
 */
using UnityEngine;
using Altetia.Command;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.UI;
using System;
using Altetia.Events;
using DRAVAVAN.Frontpage.Manager;
using DRAVAVAN.Frontpage.Data;

namespace DRAVAVAN.Frontpage.Preloader
{
	public class GetDefaultUserAgentCommand : BaseCommand
	{
		public GetDefaultUserAgentCommand()
		{

		}

		public override void Start()
		{
			CurrentState = CommandState.Running;

			WebviewAppStatsVO appStats = new WebviewAppStatsVO();
			appStats.Platform = "android";
			appStats.AppVersion = AppContent.Instance.BuildNumber;
			appStats.DeviceModel = SystemInfo.deviceModel;
			appStats.OperatingSystem = SystemInfo.operatingSystem;

			string appStatsContent = appStats.Serialization.SerializeToJSONString();
			var encoding = new System.Text.UTF8Encoding();
			byte[] contentAsBytes = encoding.GetBytes(appStatsContent);
			// BitConverter yields dash-separated hex pairs, and removing the dashes leaves an
			// unbroken string; for example, the bytes 0x7B 0x22 become "7B-22" and then "7B22".
			string contentAsHex = BitConverter.ToString(contentAsBytes);
			AppContent.Instance.AppStatsHex = contentAsHex.Replace("-", string.Empty);

			if (string.IsNullOrEmpty(AppContent.Instance.UserData.DefaultUserAgent))
			{
				AppContent.Instance.UniWebViewManager.OnUniWebViewBeingShown += HandleOnUniWebViewBeingShown;
				AppContent.Instance.UniWebViewManager.OnUniWebViewCancelled += HandleOnUniWebViewCancelled;
				AppContent.Instance.UniWebViewManager.OnUniWebViewClosed += HandleOnUniWebViewClosed;
				AppContent.Instance.UniWebViewManager.OnUniWebViewFailed += HandleOnUniWebViewFailed;

				// The view has zero size and its alpha is set to 0 after launch, so it stays
				// unseen; it exists only to read the user agent once it is shown.
				AppContent.Instance.UniWebViewManager.LaunchWebView("http://google.com", 0, 0, 0, 0, false);
				AppContent.Instance.UniWebViewManager.WebViewAlpha = 0;
			}
			else
			{
				DispatchComplete();
			}
		}

		private void HandleOnUniWebViewFailed(object sender, EventArgs e)
		{
			CleanUp();
		}

		private void HandleOnUniWebViewClosed(object sender, EventArgs e)
		{
			CleanUp();
		}

		private void HandleOnUniWebViewCancelled(object sender, EventArgs e)
		{
			CleanUp();
		}

		private void HandleOnUniWebViewBeingShown(object sender, EventArgs e)
		{
			string userAgent = AppContent.Instance.UniWebViewManager.GetWebViewUserAgent();
			// Saved so that later launches find a stored user agent and skip the webview.
			AppContent.Instance.UserData.DefaultUserAgent = userAgent;
			AppContent.Instance.UserData.LocalStorage.Save();
			CleanUp();
		}

		private void CleanUp()
		{
			AppContent.Instance.UniWebViewManager.OnUniWebViewBeingShown -= HandleOnUniWebViewBeingShown;
			AppContent.Instance.UniWebViewManager.OnUniWebViewCancelled -= HandleOnUniWebViewCancelled;
			AppContent.Instance.UniWebViewManager.OnUniWebViewClosed -= HandleOnUniWebViewClosed;
			AppContent.Instance.UniWebViewManager.OnUniWebViewFailed -= HandleOnUniWebViewFailed;
			AppContent.Instance.UniWebViewManager.CloseWebView();

			DispatchComplete();
		}

		protected override void DisposeSelf()
		{
			base.DisposeSelf();
		}
	}
}
