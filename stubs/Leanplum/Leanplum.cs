// Stand-in for the Leanplum Unity SDK 1.x (LeanplumSDK): setup, Start, Track and user attributes.
// No Leanplum server is contacted: Start succeeds a frame later (Started(true), then
// VariablesChanged), and every variable keeps its default value but those that the setting
// LEANPLUM_VARIABLES ("name=value;name=value") gives as the server's.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LeanplumSDK
{
    public delegate void StartHandler(bool success);
    public delegate void VariablesChangedHandler();

    public static class Leanplum
    {
        public static event StartHandler Started;
        public static event VariablesChangedHandler VariablesChanged;

        public static void SetAppVersion(string version)
        {
            Debug.Log("[Leanplum] SetAppVersion: " + version);
        }

        public static void SetAppIdForProductionMode(string appId, string accessKey)
        {
            Debug.Log("[Leanplum] SetAppIdForProductionMode: " + appId);
        }

        public static void SetDeviceId(string deviceId)
        {
            Debug.Log("[Leanplum] SetDeviceId: " + deviceId);
        }

        public static void SetGcmSenderId(string senderId)
        {
            Debug.Log("[Leanplum] SetGcmSenderId: " + senderId);
        }

        public static void Start()
        {
            Debug.Log("[Leanplum] Start");
            LeanplumUnityHelper.Instance.StartCoroutine(ReportStart());
        }

        public static void Track(string eventName, IDictionary<string, object> parameters)
        {
            Debug.Log("[Leanplum] Track: " + eventName + Describe(parameters));
        }

        public static void SetUserAttributes(IDictionary<string, object> attributes)
        {
            Debug.Log("[Leanplum] SetUserAttributes:" + Describe(attributes));
        }

        public static void SetUserId(string userId)
        {
            Debug.Log("[Leanplum] SetUserId: " + userId);
        }

        private static IEnumerator ReportStart()
        {
            yield return null;
            foreach (string pair in (Environment.GetEnvironmentVariable("LEANPLUM_VARIABLES") ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // In this stub each entry splits at its first '=' and both sides are trimmed, so "
                // a = x=y " gives name a and value "x=y". An entry with no '=' passes a null
                // value.
                string[] nameValue = pair.Split(new[] { '=' }, 2);
                Var.SetServerValue(nameValue[0].Trim(), nameValue.Length == 2 ? nameValue[1].Trim() : null);
            }
            if (Started != null)
            {
                Started(true);
            }
            if (VariablesChanged != null)
            {
                VariablesChanged();
            }
        }

        private static string Describe(IDictionary<string, object> values)
        {
            if (values == null)
            {
                return string.Empty;
            }
            string text = string.Empty;
            foreach (KeyValuePair<string, object> pair in values)
            {
                text += " [" + pair.Key + " : " + pair.Value + "]";
            }
            return text;
        }
    }

    /// <summary>
    /// The SDK's helper component; Start runs its callbacks on it.
    /// </summary>
    public class LeanplumUnityHelper : MonoBehaviour
    {
        private static LeanplumUnityHelper sz_Instance;

        public static LeanplumUnityHelper Instance
        {
            get
            {
                if (sz_Instance == null)
                {
                    sz_Instance = new GameObject("LeanplumUnityHelper").AddComponent<LeanplumUnityHelper>();
                }
                return sz_Instance;
            }
        }
    }

    /// <summary>
    /// The platform back end the SDK runs on (native in the editor, Android on a device).
    /// </summary>
    public abstract class LeanplumSDKObject
    {
    }

    public class LeanplumNative : LeanplumSDKObject
    {
    }

    public class LeanplumAndroid : LeanplumSDKObject
    {
    }

    public static class LeanplumFactory
    {
        /// <summary>
        /// Nothing in this stub reads SDK, so setting it picks no back end. In the SDK, the static
        /// Leanplum calls go through the object set here.
        /// </summary>
        public static LeanplumSDKObject SDK { get; set; }
    }

    public interface ISocketUtils
    {
    }

    public class SocketUtils : ISocketUtils
    {
    }

    public static class SocketUtilsFactory
    {
        public static ISocketUtils Utils { get; set; }
    }
}
