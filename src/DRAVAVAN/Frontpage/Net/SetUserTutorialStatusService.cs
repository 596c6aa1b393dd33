/*
 * Saves tutorial progress by posting values and states to the 1.1 API's save-user-tutorial
 * endpoint, then reads a token count from the reply. A nested response type adds a tokens field to
 * the standard response data. ValidateResponseData copies that field into the service's Tokens.
 */
using Altetia.NetworkREST;

namespace DRAVAVAN.Frontpage.Net
{

    public class SetUserTutorialStatusService : BaseFrontpageService
    {
        public class SetUserTutorialStatusServiceResponse : Data.BaseNetDataVO
        {
            public int Tokens;

            public SetUserTutorialStatusServiceResponse() 
				: base() 
			{
                OptInSerialization();
            }

            public override void DeserializeData()
            {
                // Reads tokens before handing the rest of the data to the base deserializer.
                Tokens = Serialization.DeserializeElement<int>("tokens");

                base.DeserializeData();
            }

            protected override void DisposeSelf()
            {
                base.DisposeSelf();
            }

        }

        public Data.BaseNetDataVO Response;
        public int Tokens;

        public SetUserTutorialStatusService(int tutorialStep, bool status)
        {
            // Points the request at version 1.1 by swapping /api/1.0 in the environment base; a
            // base without that segment is used unchanged.
            var urlbase = Data.Content.AppContent.Instance.Environment.Replace("/api/1.0", "/api/1.1");
            URL = urlbase + "/app/save-user-tutorial";

            RequestMethod = RESTRequestMethod.POST;

            // Step 3 becomes the single value "IsCompleteTutorialStep_3", with the bool status as
            // its state.
            AddParam("values", "IsCompleteTutorialStep_" + tutorialStep);
            AddParam("states", status);
            Tokens = 0;
        }

        public SetUserTutorialStatusService(string value, string states)
        {
            var urlbase = Data.Content.AppContent.Instance.Environment.Replace("/api/1.0", "/api/1.1");
            URL = urlbase + "/app/save-user-tutorial";

            RequestMethod = RESTRequestMethod.POST;
            AddParam("values", value);
            AddParam("states", states);
            Tokens = 0;
        }

        protected override bool ValidateResponseData()
        {
            Data.BaseNetDataVO dvo = new SetUserTutorialStatusServiceResponse();

            bool success = ValidateBaseNetDataVO(ref dvo);

            // Copied whether or not validation succeeded.
            Tokens = (dvo as SetUserTutorialStatusServiceResponse).Tokens;

            return success;
        }
    }
}
