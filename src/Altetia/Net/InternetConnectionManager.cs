/// 
/// A class for monitoring the connection to the internet
/// 

namespace Altetia.Net
{
    using UnityEngine;
    using System;
    using Altetia.Events;
	using Altetia.Util;
    using Altetia.Core;

	public class InternetConnectionManager : KAbstractDisposable
    {

		#region Events
        public event EventHandler OnConnectionLost;
        public event EventHandler OnConnectionRestored;
		#endregion

		#region Singleton
    	/// <summary>
    	/// Created by the first read of Instance; disposal clears it, so the next read builds a
    	/// fresh, unmonitored manager.
    	/// </summary>
    	private static InternetConnectionManager sz_instance;
    
		public static InternetConnectionManager Instance
		{
			get
			{
				if(sz_instance == null)
				{
					sz_instance = new InternetConnectionManager();
				}
				return sz_instance;
			}
		}
		#endregion
		
		private InternetConnectionManager(){}
    
		#region Properties
		private bool m_IsConnectedToInternet = false;
        /// <summary>
        /// Every read polls Application.internetReachability again and overwrites the stored flag
        /// as a side effect.
        /// </summary>
        public bool IsConnectedToInternet { get { SetConnectionStatus(); return m_IsConnectedToInternet; } }
		#endregion

		#region Instance Methods
        private void SetConnectionStatus()
        {
            // Reachable over a local network or over carrier data counts as connected;
            // NotReachable gives false.
            m_IsConnectedToInternet = Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork || 
                Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork; 
        }

		public void StartMonitoringConnection()
		{
            // Starts out assumed connected, so if the first update finds no connection,
            // OnConnectionLost fires once.
            m_IsConnectedToInternet = true;
            UpdateUtil.OnUpdate += HandleOnUpdate;
		}

		public void StopMonitoringConnection()
		{
            UpdateUtil.OnUpdate -= HandleOnUpdate;
		}
		#endregion

        #region Event Handlers
        private void HandleOnUpdate(object _sender, UpdateEventArgs _args)
        {
            // The previous flag must be read before IsConnectedToInternet, because that getter
            // overwrites it.
            bool wasConnected = m_IsConnectedToInternet;
            bool isConnected = IsConnectedToInternet;

			// Events fire only when the state changes between two updates, not on every frame.
			if(!wasConnected && isConnected) 
			{
				EventUtil.NotifyEvent(OnConnectionRestored, this);
			}
			else if(wasConnected && !isConnected) 
			{
				EventUtil.NotifyEvent(OnConnectionLost, this);
			}
        }
        #endregion

		#region Disposal
		protected override void DisposeSelf()
		{
			StopMonitoringConnection();

			OnConnectionLost = null;
			OnConnectionRestored = null;
			
			sz_instance = null;
			
			base.DisposeSelf();
		}
		#endregion
    }
}
