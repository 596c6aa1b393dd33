/*
 * Creates a GameObject that survives scene loads and carries a GoogleAnalyticsV4 component,
 * configures it, then starts a session and logs the product name as the first screen. Nothing
 * happens unless the manager was built enabled. DisposeSelf releases the component and destroys
 * its GameObject before the base disposal runs.
 */
using UnityEngine;
using DRAVAVAN.Common.Manager;

namespace DRAVAVAN.Common.GoogleAnalytics{
	public class GoogleAnalyticsManager : BaseManager
	{
		private GameObject m_GameObject;
		private GoogleAnalyticsV4 m_GoogleAnalytics;

		public GoogleAnalyticsManager(bool _isEnabled) : base(_isEnabled){

		}

		public void InitGoogleAnalytics(string _trackingCode, string _bundleIdentifier, string _bundleVersion, string _productName){
			if(!IsEnabled){
				return;
			}

			m_GameObject = new GameObject("[GOOGLE ANALTYICS MANAGER]");
			GameObject.DontDestroyOnLoad(m_GameObject);
			// The object stays inactive while the fields are set and is activated afterwards, so
			// the component's activation callbacks see the configured values rather than defaults.
			m_GameObject.SetActive(false);
				m_GoogleAnalytics = m_GameObject.AddComponent<GoogleAnalyticsV4>();
				// The chained assignment gives the Android, iOS and other targets the same
				// tracking code.
				m_GoogleAnalytics.androidTrackingCode = m_GoogleAnalytics.IOSTrackingCode = m_GoogleAnalytics.otherTrackingCode = _trackingCode;
				m_GoogleAnalytics.anonymizeIP = false;
				m_GoogleAnalytics.bundleIdentifier = _bundleIdentifier;
				m_GoogleAnalytics.bundleVersion = _bundleVersion;
				m_GoogleAnalytics.dispatchPeriod = 5;
				m_GoogleAnalytics.sampleFrequency = 100;
				m_GoogleAnalytics.dryRun = false;
				m_GoogleAnalytics.logLevel = GoogleAnalyticsV4.DebugMode.VERBOSE;
				m_GoogleAnalytics.productName = _productName;
			m_GameObject.SetActive(true);
			m_GoogleAnalytics.StartSession();
			m_GoogleAnalytics.LogScreen(_productName);
		}

		protected override void DisposeSelf ()
		{
			if (m_GoogleAnalytics != null)
			{
				m_GoogleAnalytics.Dispose();
				GameObject.Destroy(m_GoogleAnalytics.gameObject);
				m_GoogleAnalytics = null;
			}

			if (m_GameObject != null)
			{
				GameObject.Destroy(m_GameObject);
				m_GameObject = null;
			}
			base.DisposeSelf ();
		}
	}
}
