/*
 * Fetches the user's token data into a UserDataVO held in the public userData field. UserData
 * gives the same object cast to UserDataVO, or null before validation.
 */
using UnityEngine;
using System;

namespace DRAVAVAN.Frontpage.Net {
	public class  UserGetTokensService : BaseFrontpageService
	{
		
		public Data.BaseNetDataVO userData;
		
		public UserGetTokensService() : base()
		{
			URL = Data.Content.AppContent.Instance.Environment + "/auth/tokens";
		}
		
		public Data.UserDataVO UserData { get { return userData as Data.UserDataVO; } }
		
		protected override bool ValidateResponseData()
		{
			
			userData = new Data.UserDataVO();
			
			bool success = ValidateBaseNetDataVO( ref userData);
				
			return success;
		}
		
		protected override void DisposeSelf()
		{
			base.DisposeSelf();
		}

	}

}
