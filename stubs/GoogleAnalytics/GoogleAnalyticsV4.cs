// Stand-in for the Google Analytics Plugin for Unity v4 (global GoogleAnalyticsV4 component).
// Hits are not sent anywhere; each call is written to the log.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public enum DebugMode
    {
        VERBOSE
    }

    public string androidTrackingCode;
    public string IOSTrackingCode;
    public string otherTrackingCode;
    public string productName;
    public string bundleIdentifier;
    public string bundleVersion;
    public int dispatchPeriod;
    public int sampleFrequency;
    public DebugMode logLevel;
    public bool anonymizeIP;
    public bool dryRun;

    public void StartSession()
    {
        Debug.Log("[GoogleAnalyticsV4] StartSession (tracking code " + androidTrackingCode + ")");
    }

    public void LogScreen(string title)
    {
        Debug.Log("[GoogleAnalyticsV4] LogScreen: " + title);
    }

    public void Dispose()
    {
        Debug.Log("[GoogleAnalyticsV4] Dispose");
    }
}
