/*
 * Sends the email and password, each escaped with Uri.EscapeDataString, to the login endpoint of
 * the current environment; ValidateResponseData parses the reply into a UserDataVO, which UserData
 * returns until DisposeSelf drops it.
 */
using System;
using DRAVAVAN.Frontpage.Data.Constants;

namespace DRAVAVAN.Frontpage.Net {
	public class UserLoginService : BaseFrontpageService {
		
		private Data.BaseNetDataVO userData;
		
		public UserLoginService( string _email, string _password ) : base()
		{
			URL = Data.Content.AppContent.Instance.Environment + ServerConstants.SERVICE_USER_LOGIN;
			AddParam("email", Uri.EscapeDataString(_email));
			AddParam("password", Uri.EscapeDataString(_password));
		}
		
		/// <summary>
		/// Null until ValidateResponseData has run, and again after DisposeSelf.
		/// </summary>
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
