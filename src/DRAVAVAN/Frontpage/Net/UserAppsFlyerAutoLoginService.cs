/*
 * Logs a user in from an encsso token via auto-login and parses the reply into a UserDataVO, which
 * UserData returns.
 */
using System;
using UnityEngine;
using Altetia.NetworkREST;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;

namespace DRAVAVAN.Frontpage.Net {
	public class UserAppsFlyerAutoLoginService : BaseFrontpageService {
		
		private Data.BaseNetDataVO userData;

		public UserAppsFlyerAutoLoginService( string _encSSO) : base() {
			URL = Data.Content.AppContent.Instance.Environment + "/auth/auto-login";
			// The token is added as given, with no escaping in this class.
			AddParam("encsso", _encSSO);
		}
		
		public Data.UserDataVO UserData { get { return userData as Data.UserDataVO; } }
		
		protected override bool ValidateResponseData() {
			
			userData = new Data.UserDataVO();
			
			bool success = ValidateBaseNetDataVO( ref userData);
			
			return success;
		}
		
		protected override void DisposeSelf() {
			
			base.DisposeSelf();
		}
	}
}
