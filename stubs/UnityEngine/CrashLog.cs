// Stand-in for UnityEngine.CrashLog (Unity's cloud crash reporting): Init only logs.
namespace UnityEngine.CrashLog
{
    public static class CrashReporting
    {
        public static void Init(string cloudProjectId, string appVersion, string userMetadata)
        {
            Debug.Log("CrashReporting.Init(" + cloudProjectId + ", " + appVersion + ", " + userMetadata + ")");
        }
    }
}
