/*
 * Fetches the user's settings from the remote API. The constructor builds the endpoint URL, and
 * response validation parses the reply into a RemoteUserSettingsDataVO kept in remoteUserData,
 * reading its "tutorials" element before base deserialization.
 */
namespace DRAVAVAN.Frontpage.Net
{

    public class GetRemoteUserSettingsService : BaseFrontpageService
    {
        public Data.BaseNetDataVO remoteUserData;


        public GetRemoteUserSettingsService() 
			: base()
        {
			// Switches the version segment to 1.1; if the environment address lacks "/api/1.0",
			// the URL stays unchanged.
			string URLbase = Data.Content.AppContent.Instance.Environment.Replace("/api/1.0","/api/1.1");
			URL = URLbase + "/app/get-user-settings";
        }

        protected override bool ValidateResponseData()
        {
            // A new instance on each validation replaces any earlier result.
            remoteUserData = new RemoteUserSettingsDataVO();
            bool success = ValidateBaseNetDataVO(ref remoteUserData);
            return success;
        }

    }

    public class RemoteUserSettingsDataVO : Data.BaseNetDataVO
    {
        public Data.UserTutorialDataVO TutorialDataVO;

        public RemoteUserSettingsDataVO()
        {
            OptInSerialization();
        }

        public override void DeserializeData()
        {
            TutorialDataVO = this.Serialization.DeserializeElementVO<Data.UserTutorialDataVO>("tutorials");

            base.DeserializeData();

        }

        protected override void DisposeSelf()
        {


            base.DisposeSelf();
        }

    }

}
