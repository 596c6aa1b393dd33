/*
 * Obtains a mid-tier access token with a client-credentials POST and keeps the parsed auth data
 * until disposal. GetAccessToken reads the token from that stored object after a successful call.
 */
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using Altetia.NetworkREST;

namespace DRAVAVAN.Frontpage.Net
{
	public class GetMidTierAccessTokenService : BaseFrontpageService
	{
		private MidTierAuthDataVO authDataVO;

		public GetMidTierAccessTokenService ()
		{
			// Starting with an empty object lets GetAccessToken be read before a response arrives
			// without touching a null field.
			authDataVO = new MidTierAuthDataVO();

			URL = AppContent.Instance.MidTierEnvironment + "/authserver/getaccesstoken";
			RequestMethod = RESTRequestMethod.POST;

			AddParam("grant_type", "client_credentials");
			AddParam("client_id", AppContent.Instance.AppData.Config.MidTierClientId);
			AddParam("client_secret", AppContent.Instance.AppData.Config.MidTierClientSecret);
		}

		protected override bool ValidateResponseData()
		{
			BaseNetDataVO midTierAuthDataVO = new MidTierAuthDataVO();
			bool isValid = ValidateBaseNetDataVO(ref midTierAuthDataVO);

			// Only a valid response replaces the stored auth data, so a failed call keeps the
			// previous value.
			if (isValid) {
				authDataVO = (MidTierAuthDataVO)midTierAuthDataVO;
			}

			return isValid;
		}

		public string GetAccessToken()
		{
			return authDataVO.AccessToken;
		}

		protected override void DisposeSelf()
		{
			// GetAccessToken must be read before disposal, since the field it reads is cleared
			// here.
			authDataVO = null;
			base.DisposeSelf();
		}
	}
}
