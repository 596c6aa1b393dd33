// Stand-in for the AppsFlyer Unity plugin (4.x, global AppsFlyer): the tracker calls, logged.
// loadConversionData answers once, a frame later, through the named AppsFlyerTrackerCallbacks
// object, with StandInConversionData (an organic install unless a test has set other data).
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class AppsFlyer
{
    private const string ORGANIC_INSTALL_DATA = "{\"af_status\":\"Organic\",\"af_message\":\"organic install\",\"is_first_launch\":\"true\"}";

    private static string sz_ConversionData;

    /// <summary>
    /// Stand-in only: the conversion data JSON the next loadConversionData delivers. Null (the
    /// default) means an organic install, with no SSO and no promo key.
    /// </summary>
    public static string StandInConversionData
    {
        get { return sz_ConversionData ?? ORGANIC_INSTALL_DATA; }
        set { sz_ConversionData = value; }
    }

    public static void setAppsFlyerKey(string devKey)
    {
        Debug.Log("[AppsFlyer] setAppsFlyerKey: " + devKey);
    }

    public static void setAppID(string appID)
    {
        Debug.Log("[AppsFlyer] setAppID: " + appID);
    }

    /// <summary>
    /// As the plugin does with UnitySendMessage: calls successMethod(conversion data JSON) on the
    /// AppsFlyerTrackerCallbacks of the active GameObject named callbackObject, a frame later.
    /// failMethod is never called.
    /// </summary>
    public static void loadConversionData(string callbackObject, string successMethod, string failMethod)
    {
        Debug.Log("[AppsFlyer] loadConversionData for " + callbackObject);
        string conversionData = StandInConversionData;
        foreach (AppsFlyerTrackerCallbacks callbacks in Object.FindObjectsOfType<AppsFlyerTrackerCallbacks>())
        {
            if (callbacks.gameObject.name == callbackObject)
            {
                callbacks.StartCoroutine(SendNextFrame(callbacks, successMethod, conversionData));
                return;
            }
        }
        Debug.LogWarning("[AppsFlyer] no callback object named " + callbackObject);
    }

    public static void trackAppLaunch()
    {
        Debug.Log("[AppsFlyer] trackAppLaunch");
    }

    public static void trackEvent(string eventName, string eventValue)
    {
        Debug.Log("[AppsFlyer] trackEvent: " + eventName + " = " + eventValue);
    }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        Debug.Log("[AppsFlyer] trackRichEvent: " + eventName + " (" + eventValues.Count + " values)");
    }

    private static IEnumerator SendNextFrame(AppsFlyerTrackerCallbacks callbacks, string methodName, string message)
    {
        yield return null;
        MethodInfo method = typeof(AppsFlyerTrackerCallbacks).GetMethod(methodName, new System.Type[] { typeof(string) });
        if (method == null)
        {
            Debug.LogWarning("[AppsFlyer] AppsFlyerTrackerCallbacks has no method " + methodName);
            yield break;
        }
        method.Invoke(callbacks, new object[] { message });
    }
}
