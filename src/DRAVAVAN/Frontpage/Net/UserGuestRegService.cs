/*
 * Registers a guest user and parses the reply into a UserDataVO. UserData returns it once
 * ValidateResponseData has run and is null before that.
 */
namespace DRAVAVAN.Frontpage.Net {
	public class UserGuestRegService : BaseFrontpageService {
		
		private Data.BaseNetDataVO userData;
		
		public UserGuestRegService() : base()
		{
			URL = Data.Content.AppContent.Instance.Environment + "/auth/register/guest";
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
			base.DisposeSelf();
		}

	}

}
