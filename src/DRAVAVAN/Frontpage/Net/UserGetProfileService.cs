/*
 * Fetches the user profile into a UserDataVO, exposed through UserData, and clears that reference
 * on dispose.
 */
using UnityEngine;
using System;

namespace DRAVAVAN.Frontpage.Net {
	public class  UserGetProfileService : BaseFrontpageService
	{
		
		private Data.BaseNetDataVO userData;
		
		public UserGetProfileService() : base()
		{
			URL = Data.Content.AppContent.Instance.Environment + "/auth/profile";
		}
		
		public Data.UserDataVO UserData { get { return userData as Data.UserDataVO; } }
		
		protected override bool ValidateResponseData()
		{
			
			// A fresh object for each validation, so a second reply does not build on the first.
			userData = new Data.UserDataVO();
			
			bool success = ValidateBaseNetDataVO(ref userData);

			return success;
		}
		
		protected override void DisposeSelf()
		{
			userData = null;
			
			base.DisposeSelf();
		}
	}

}
