/*
 * Claims the daily bonus and keeps the reply in Response as a plain BaseNetDataVO, created anew on
 * each validation.
 */
using UnityEngine;
using System;

namespace DRAVAVAN.Frontpage.Net {	
	public class UserClaimDailyBonusService : BaseFrontpageService {
		
		public Data.BaseNetDataVO Response;
		
		public UserClaimDailyBonusService() : base()
		{
			URL = Data.Content.AppContent.Instance.Environment + "/app/claim-daily-bonus";
		}
		
		protected override bool ValidateResponseData()
		{
			Response = new Data.BaseNetDataVO();
			
			bool success = ValidateBaseNetDataVO( ref Response);
			
			return success;
		}
		
		protected override void DisposeSelf()
		{
			base.DisposeSelf();
		}
	}

}
