/*
 * Posts a debug message to debug/log through the plain REST base class and treats every reply as
 * valid.
 */
using System;
using Altetia.NetworkREST;

namespace DRAVAVAN.Frontpage.Net
{

    public class UserDebugLogService : RESTService
    {
        public UserDebugLogService(string _message)
        {
            URL = Data.Content.AppContent.Instance.Environment + "/debug/log";
            RequestMethod = RESTRequestMethod.POST;
            // EscapeUriString leaves reserved characters such as & and = unescaped.
            AddParam("value", Uri.EscapeUriString(_message));
        }

        protected override bool ValidateResponseData()
        {
            return true;
        }

        protected override void DisposeSelf()
        {
            base.DisposeSelf();
        }
    }
}
