/*
 * Fetches the user's gmt and email into a UserDataVO and logs the uid and whether a gmt arrived.
 */
using UnityEngine;
using System;

namespace DRAVAVAN.Frontpage.Net {
	public class  UserGetGMTEmailService : BaseFrontpageService
	{

		private Data.BaseNetDataVO userData;


		public UserGetGMTEmailService() : base()
		{
			URL = Data.Content.AppContent.Instance.Environment + "/auth/gmt-email";
		}
		
		public Data.UserDataVO UserData { get { return userData as Data.UserDataVO; } }
		
		protected override bool ValidateResponseData()
		{
			
			userData = new Data.UserDataVO();
			
			bool success = ValidateBaseNetDataVO(ref userData);

			// Read and logged even when validation failed, at error level; only the presence of
			// gmt is logged, not its value.
			string gmt = (userData as Data.UserDataVO).GMT;

			Debug.LogError("uid: " + (userData as Data.UserDataVO).UID );
			Debug.LogError("gmt: " + ( string.IsNullOrEmpty( gmt ) ? "missing" : "received" ) );

			return success;
		}

		protected override void DisposeSelf()
		{
			
			base.DisposeSelf();
		}

	}

}
