/*
 * Posts the remote user settings to save-user-settings, serialized to a JSON string, and accepts
 * any reply as valid.
 */
using Altetia.NetworkREST;

namespace DRAVAVAN.Frontpage.Net
{

    public class SetRemoteUserSettingsService : BaseFrontpageService
    {
        public Data.BaseNetDataVO Response;


        public SetRemoteUserSettingsService()
            : base()
        {
            URL = Data.Content.AppContent.Instance.Environment + "/app/save-user-settings";
            RequestMethod = RESTRequestMethod.POST;
            // The JSON is taken when the service is constructed, so later changes to
            // RemoteUserDataVO are not sent.
            AddParam("value", Data.Content.AppContent.Instance.RemoteUserDataVO.Serialization.SerializeToJSONString());
        }

        protected override bool ValidateResponseData()
        {
            return true;
        }


    }


}
