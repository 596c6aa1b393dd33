/*
 * Looks up a user id by email and gmt through get-uid. It keeps both inputs on the service and
 * parses the reply into a UserDataVO.
 */
using UnityEngine;
using System;

namespace DRAVAVAN.Frontpage.Net {
	public class UserAutoLoginService : BaseFrontpageService {
		
		public Data.BaseNetDataVO userData;
		public string Email { get; private set; }
		public string GMT { get; private set; }
		
		public UserAutoLoginService( string _email, string _gmt) : base()
		{
			Email = _email;
			GMT =_gmt;
			
			URL = Data.Content.AppContent.Instance.Environment + "/auth/get-uid";
			// Unescaping first means an email already holding %40 and one holding @ are both
			// escaped exactly once, to the same parameter.
			AddParam("email", Uri.EscapeDataString( Uri.UnescapeDataString(_email) ) );
			AddParam("gmt", _gmt);
		}
		
		public Data.UserDataVO UserData { get { return userData as Data.UserDataVO; } }
		
		protected override bool ValidateResponseData()
		{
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
