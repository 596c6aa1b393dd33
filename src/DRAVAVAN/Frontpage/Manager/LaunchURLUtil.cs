using UnityEngine;

namespace DRAVAVAN.Frontpage.Manager
{
	public static class LaunchURLUtil
    {
		/// <summary>
		/// When not null this value takes precedence over the real launch URL; null means no
		/// override.
		/// </summary>
		private static string sz_FakedLaunchURL;

        /// <summary>
        /// Provides a way test applications to fake/override the launch URL
        /// </summary>
        /// <param name="_fakedLaunchURL"></param>
        public static void OverrideWithFakedLaunchURL(string _fakedLaunchURL)
        {
            sz_FakedLaunchURL = _fakedLaunchURL;
        }

        public static void ClearFakedLaunchURL()
        {
            OverrideWithFakedLaunchURL(null);
        }

        /// <summary>
        /// Attempts to fetch the app launch URL (if launch was from a URL),
        /// otherwise returns empty string
        /// </summary>
        /// <returns></returns>
		public static string GetLaunchURL()
		{
			// An empty string still counts as an override, so only ClearFakedLaunchURL restores
			// the real lookup.
			if (sz_FakedLaunchURL != null)
			{
				Debug.Log("<color=#FFA500>[LAUNCH URL UTIL] - WARNING - Returning Faked Launch URL " + sz_FakedLaunchURL + "</color>");

				return sz_FakedLaunchURL;
			}

			return GetLaunchURLAndroid();
		}

        /// <summary>
        /// Performs the Android specific call to fetch the launch url and return it
        /// </summary>
        /// <returns></returns>
		private static string GetLaunchURLAndroid()
        {
			// The Java class is disposed as soon as the call returns so no JNI reference is held
			// between calls.
			AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.custompch.DRAVAVANFrontpageMainActivity");
			string launchURL = androidJavaClass.CallStatic<string>("getLaunchURL");
			androidJavaClass.Dispose();
			return launchURL;
        }
    }
}
