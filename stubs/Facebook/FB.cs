// Stand-in for the Facebook Unity SDK 7.x entry point (Facebook.Unity.FB): Init and ActivateApp.
// No Facebook service is contacted; Init succeeds at once.
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// Marks the SDK initialized and calls onInitComplete before returning. onHideUnity is
        /// never called (no Facebook dialog is shown).
        /// </summary>
        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            Debug.Log("[FB] Init");
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        public static void ActivateApp()
        {
            Debug.Log("[FB] ActivateApp");
        }
    }
}
