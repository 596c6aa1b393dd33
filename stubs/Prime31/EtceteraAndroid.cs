// Stand-in for Prime31 Etcetera (Android): the native web view is not opened; the URL is logged
// and kept in LastWebViewUrl.
using UnityEngine;

namespace Prime31
{
    public static class EtceteraAndroid
    {
        public static string LastWebViewUrl;

        public static void showWebView(string url)
        {
            LastWebViewUrl = url;
            Debug.Log("[EtceteraAndroid] showWebView: " + url);
        }
    }
}
