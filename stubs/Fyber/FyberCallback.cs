// Stand-in for FyberPlugin.FyberCallback: the static events through which the plugin reports back.
using System;

namespace FyberPlugin
{
    public static class FyberCallback
    {
        /// <summary>
        /// This stub never raises AdAvailable, RequestFail, AdStarted or NativeError; the plugin
        /// does.
        /// </summary>
        public static event Action<Ad> AdAvailable;
        public static event Action<AdFormat> AdNotAvailable;
        public static event Action<RequestError> RequestFail;
        public static event Action<Ad> AdStarted;
        public static event Action<AdResult> AdFinished;
        public static event Action<string> NativeError;

        internal static void ReportAdNotAvailable(AdFormat adFormat)
        {
            if (AdNotAvailable != null)
            {
                AdNotAvailable(adFormat);
            }
        }

        internal static void ReportAdFinished(AdResult result)
        {
            if (AdFinished != null)
            {
                AdFinished(result);
            }
        }
    }
}
