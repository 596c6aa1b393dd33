using System;
using System.Collections.Generic;
using Altetia.NetworkREST;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Data.GamePath;

namespace DRAVAVAN.Frontpage.Net
{
	public class ClaimScratchCardPrizeService : BaseFrontpageService
	{
		public int Type;
		public GameResultDataVO ScratchCardResultDataVO;
		public List<string> Advertisements;
		
		public ClaimScratchCardPrizeService (int bonusGamePathItemId) : base()
		{
			URL = AppContent.Instance.Environment + "/bonus/redeem-scratch-card";
			
			// The item id becomes part of the URL cache key, so each item has its own entry.
			AddParam("bonusGamePathItemId", bonusGamePathItemId);
		}
	

		// NOTE that NO base call is being made, this is meant to override the BaseFrontpageService
		protected override bool ValidateResponseData ()
		{
			
			// Always true: the body is never parsed, error codes are ignored, and nothing is
			// cached.
			return true;
		}
	}
}
