// Stand-in for the app's modified AppsFlyerTrackerCallbacks component (global): the plugin's
// message targets, raised again as C# events.
using System;
using UnityEngine;

public class AppsFlyerTrackerCallbacks : MonoBehaviour
{
    public event Action<string> OnConversionDataReceivedSuccess;
    public event Action<string> OnConversionDataReceivedFailed;

    public void didReceiveConversionData(string conversionData)
    {
        Debug.Log("[AppsFlyer] didReceiveConversionData: " + conversionData);
        if (OnConversionDataReceivedSuccess != null)
        {
            OnConversionDataReceivedSuccess(conversionData);
        }
    }

    public void didReceiveConversionDataWithError(string error)
    {
        Debug.Log("[AppsFlyer] didReceiveConversionDataWithError: " + error);
        if (OnConversionDataReceivedFailed != null)
        {
            OnConversionDataReceivedFailed(error);
        }
    }
}
