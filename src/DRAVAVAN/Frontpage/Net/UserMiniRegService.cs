using System;
using DRAVAVAN.Frontpage.Data.Constants;

namespace DRAVAVAN.Frontpage.Net {
	public class UserMiniRegService : BaseFrontpageService {
		
		private Data.BaseNetDataVO userData;
		
		/// <summary>
		/// The confirm fields go to the server as typed; it checks that they match and reports a
		/// mismatch as a field error.
		/// </summary>
		public UserMiniRegService( string _firstName, string _email, string _confirmEmail, string _password, string _confirmPassword, bool _optIn ) : base()
		{
			URL = Data.Content.AppContent.Instance.Environment + ServerConstants.SERVICE_USER_MINI_REG;
			AddParam("firstName", Uri.EscapeDataString(_firstName));
			AddParam("email", Uri.EscapeDataString(_email));
			AddParam("confirmEmail", Uri.EscapeDataString(_confirmEmail));
			AddParam("password", Uri.EscapeDataString(_password));
			AddParam("confirmPassword", Uri.EscapeDataString(_confirmPassword));
			AddParam("optIn", _optIn);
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
