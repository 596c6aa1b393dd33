/*
 * Creates the TRUSTe SDK from its enabled flag and stores it on AppContent. It initializes the SDK
 * with the production access token, refresh token, app ID, signed client ID and client-preference
 * flag, then completes synchronously.
 */
using Altetia.Command;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Manager;
using DRAVAVAN.Frontpage.UI;
using UnityEngine;
using DRAVAVAN.Common.TRUSTe;
using Altetia.Util;

namespace DRAVAVAN.Frontpage.Preloader
{
	public class InitTRUSTeCommand : BaseCommand
	{
		public InitTRUSTeCommand()
		{

		}

		public override void Start()
		{
			CurrentState = CommandState.Running;
			AppContent.Instance.TRUSTeSDK = new TRUSTeSDK(AppContent.Instance.AppData.Api.IsTRUSTeEnabled);
			string accessToken = AppContent.Instance.AppData.Api.TRUSTeProdAccessToken;
			string refreshToken = AppContent.Instance.AppData.Api.TRUSTeProdRefreshToken;
			string appID = AppContent.Instance.AppData.Api.TRUSTeProdAppId;
			string privacyPolicyCode;
			string env = "PROD";
			string signedClientId = AppContent.Instance.AppData.Api.TRUSTeProdSignedClientId;
			bool hasClientPrefUrl = AppContent.Instance.AppData.Api.TRUSTeProdHasClientPrefUrl;
			// No privacy policy code is supplied; InitSDK receives null for it, alongside the
			// fixed PROD environment string.
			privacyPolicyCode = null;
			AppContent.Instance.TRUSTeSDK.InitSDK(accessToken, appID, refreshToken, privacyPolicyCode, env, signedClientId, hasClientPrefUrl);
			DispatchComplete();
		}

		protected override void DisposeSelf()
		{
			base.DisposeSelf();
		}
	}
}
