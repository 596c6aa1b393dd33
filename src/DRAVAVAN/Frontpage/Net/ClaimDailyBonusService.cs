using System;
using Altetia.NetworkREST;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Data.GamePath;

namespace DRAVAVAN.Frontpage.Net
{
	public class ClaimDailyBonusService : BaseFrontpageService
	{
		public ClaimDailyBonusService () : base()
		{
			URL = AppContent.Instance.Environment + "/app/claim-daily-bonus";
		}

		
		// NOTE that NO base call is being made, this is meant to override the BaseFrontpageService
		protected override bool ValidateResponseData ()
		{
			// The response body is never parsed, error codes are ignored, and nothing is cached.
			return true;
		}
	}
}
