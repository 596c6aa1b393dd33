/*
 * Returns the advertising ID, or null when it is unavailable. On Android it calls static methods
 * of the app's Java activity class and fetches the ID only when limited ad tracking is off; every
 * other platform gets a fixed test string.
 */
using DRAVAVAN.Frontpage.Data.Constants;
using UnityEngine;

namespace DRAVAVAN.Frontpage.Util
{
    public static class DeviceIDUtil
    {
        

        public static string GetDeviceID()
        {

            string aID = null;
            if (Application.platform == RuntimePlatform.Android)
            {

                AndroidJavaClass playerClass = new AndroidJavaClass("com.custompch.DRAVAVANFrontpageMainActivity");

                bool isLimitedAdTrackingEnabled = playerClass.CallStatic<bool>("GetIsLimitedAdTrackingEnabled");
                if (!isLimitedAdTrackingEnabled)
                {
                    aID = playerClass.CallStatic<string>("GetGoogleAID");
                }
                else
                {
                    aID = null;
                }

                playerClass.Dispose();
            }
            else
            {
                aID = "LocalTesting";
            }


            return aID;
        }
    }
}
