/*
 * Sends the current user data as a JSON string to save-user-settings, using the base class's
 * default request method, and accepts any reply.
 */
using UnityEngine;
using System;

namespace DRAVAVAN.Frontpage.Net
{
    public class SetUserSettingsService : BaseFrontpageService
    {
        public Data.BaseNetDataVO Response;


        public SetUserSettingsService()
            : base()
        {
            URL = Data.Content.AppContent.Instance.Environment + "/app/save-user-settings";
            // Serialized once, at construction.
            AddParam("value", Data.Content.AppContent.Instance.UserData.Serialization.SerializeToJSONString());
        }

        protected override bool ValidateResponseData()
        {
            return true;
        }

    }

}
