/*
 * Wraps a static Java class through Unity's Android bridge. InitSDK records a tracking event,
 * loads the class and passes it the current Unity activity with the caller's settings.
 * ShowPreferences and Dispose reuse that class handle. Every call does nothing when the SDK is
 * disabled or not on Android, and the later two also do nothing before InitSDK, so InitSDK must
 * run first.
 */
using System;
using UnityEngine;

using DRAVAVAN.Frontpage.Data.Content;

namespace DRAVAVAN.Common.TRUSTe
{
	public class TRUSTeSDK : IDisposable
	{
		public const string ENDPOINT_STAGING = "STAGING";
		public const string ENDPOINT_PROD = "PROD";

		AndroidJavaClass m_AJC_TRUSTe = null;

		public TRUSTeSDK (bool _isEnabled)
		{
			IsEnabled = _isEnabled;
		}

		private bool m_IsEnabled;
		public bool IsEnabled {
			get { 
				return m_IsEnabled; 
			}
			private set {
				m_IsEnabled = value; 
			}
		}

		public void InitSDK(string _accessToken, string _appId, string _refreshToken, string _returnURL, string _endPoint, string _signedClientId, bool _hasClientPrefUrl)
		{
			if(!IsEnabled || Application.platform != RuntimePlatform.Android)
			{
				return;
			}

			AppContent.Instance.TrackingManager.TrackEvent("TRUSTE_INITIALIZE", null);

			m_AJC_TRUSTe = new AndroidJavaClass("com.truste.unity.TRUSTe");
			// The activity is looked up on each call and released by the using blocks; only the
			// class handle is kept.
			using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) 
			{
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) 
				{
					m_AJC_TRUSTe.CallStatic("InitSDK", jo, _accessToken, _appId, _refreshToken, _returnURL, _endPoint, _signedClientId, _hasClientPrefUrl);
				}
			}
		}

		public void ShowPreferences()
		{
			if(!IsEnabled || Application.platform != RuntimePlatform.Android || m_AJC_TRUSTe == null)
			{
				return;
			}

			using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) 
			{
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) 
				{
					m_AJC_TRUSTe.CallStatic("ShowPreferences", jo);
				}
			}
		}

		public void Dispose()
		{
			if(!IsEnabled || Application.platform != RuntimePlatform.Android || m_AJC_TRUSTe == null)
			{
				return;
			}

			m_AJC_TRUSTe.CallStatic("DisposeSDK");
			m_AJC_TRUSTe.Dispose();
			m_AJC_TRUSTe = null;
		}
	}
}
