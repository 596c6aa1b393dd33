// Stand-in for Prime31 Etcetera (Android): the native web view is not opened; the URL is logged.
using UnityEngine;

namespace Prime31
{
    public static class EtceteraAndroid
    {
        public static void showWebView(string url)
        {
            Debug.Log("[EtceteraAndroid] showWebView: " + url);
        }
    }
}
