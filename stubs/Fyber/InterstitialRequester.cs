// Stand-in for FyberPlugin.InterstitialRequester: a request never finds an ad; one frame later it
// reports AdNotAvailable(INTERSTITIAL), as the plugin does when the network has nothing to show.
using System;
using System.Collections;
using UnityEngine;

namespace FyberPlugin
{
    public class InterstitialRequester
    {
        private InterstitialRequester()
        {
        }

        public static InterstitialRequester Create()
        {
            return new InterstitialRequester();
        }

        public void Request()
        {
            FyberFrameHost.CallNextFrame(delegate() { FyberCallback.ReportAdNotAvailable(AdFormat.INTERSTITIAL); });
        }
    }

    /// <summary>
    /// Hidden component that runs the plugin's callbacks on a later engine frame.
    /// </summary>
    internal class FyberFrameHost : MonoBehaviour
    {
        private static FyberFrameHost sz_Instance;

        internal static void CallNextFrame(Action action)
        {
            if (sz_Instance == null)
            {
                GameObject go = new GameObject("[Fyber]");
                DontDestroyOnLoad(go);
                sz_Instance = go.AddComponent<FyberFrameHost>();
            }
            sz_Instance.StartCoroutine(CallAfterFrame(action));
        }

        private static IEnumerator CallAfterFrame(Action action)
        {
            yield return null;
            action();
        }
    }
}
