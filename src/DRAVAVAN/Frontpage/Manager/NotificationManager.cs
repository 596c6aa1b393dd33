using DRAVAVAN.Common.Manager;
using System.Collections.Generic;
using UnityEngine;

namespace DRAVAVAN.Frontpage.Manager
{
	/// <summary>
	/// Collects push payloads from the Android side and queues them by key, in arrival order.
	/// </summary>
	public class NotificationManager : BaseManager
	{

		private AndroidJavaClass cls_DRAVAVANPushUtils;
		private AndroidJavaClass cls_mainActivity;

		private Dictionary<string, Queue<string>> m_PendingNotifications;
		private string[] m_NotificationKeys;

		public NotificationManager(
			bool _isEnabled,
			params string[] _keys) :
			base(_isEnabled)
		{
			m_NotificationKeys = _keys;
			m_PendingNotifications = new Dictionary<string, Queue<string>>();

			// In the editor or when disabled, the Java classes are never created and every call
			// below returns early or returns empty.
			if (!IsEnabled || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
			{
				return;
			}

			cls_DRAVAVANPushUtils = new AndroidJavaClass("com.custompch.DRAVAVANPushUtils");
			cls_mainActivity = new AndroidJavaClass("com.custompch.DRAVAVANFrontpageMainActivity");

		}

		//API

		/// <summary>
		/// Removes and returns a notification from the queue by key.
		/// </summary>
		/// <param name="_key">The key to search for</param>
		/// <returns></returns>
		public string RemoveNotification(string _key)
		{
			if (!IsEnabled || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
			{
				return string.Empty;
			}

			// An empty queue is removed straight away, so an existing key always has at least one
			// payload.
			if (m_PendingNotifications.ContainsKey(_key))
			{
				string nextNotification = m_PendingNotifications[_key].Dequeue();
				if (m_PendingNotifications[_key].Count == 0)
				{
					m_PendingNotifications.Remove(_key);
				}
				return nextNotification;
			}
			return string.Empty;
		}

		/// <summary>
		/// Peeks at the next payload in the notification (without removing it)
		/// </summary>
		/// <param name="_key">Key.</param>
		public string PeekForNotification(string _key)
		{
			if (!IsEnabled || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
			{
				return string.Empty;
			}

			if (m_PendingNotifications.ContainsKey(_key) && m_PendingNotifications[_key].Count > 0)
			{
				string nextNotification = m_PendingNotifications[_key].Peek();
				return nextNotification;
			}
			return string.Empty;
		}

		/// <summary>
		/// Gets an enumerator for the notifications in a specific key bucket.
		/// </summary>
		/// <returns>The notifcations for key.</returns>
		/// <param name="_key">Key.</param>
		public IEnumerator<string> GetNotifcationsForKey(string _key)
		{
			// Returns null rather than an empty enumerator when there is nothing, so callers must
			// check.
			if (!IsEnabled || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
			{
				return null;
			}

			if (m_PendingNotifications.ContainsKey(_key))
			{
				return m_PendingNotifications[_key].GetEnumerator();
			}
			return null;
		}

		/// <summary>
		/// Tests for next notification for key.
		/// </summary>
		/// <param name="_key">Key.</param>
		public bool HasNext(string _key)
		{
			if (!IsEnabled || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
			{
				return false;
			}

			return m_PendingNotifications.ContainsKey(_key) && m_PendingNotifications[_key].Count > 0;
		}


		/// <summary>
		/// Checks the android utility code for any new notifications and puts values in queues by keys.
		/// </summary>
		public void RefreshNotifications()
		{
			if (!IsEnabled || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
			{
				return;
			}

			string temp;
			string key;

			// Only keys given to the constructor are polled.
			for (int x = 0; x < m_NotificationKeys.Length; x++)
			{
				key = m_NotificationKeys[x];
				temp = cls_DRAVAVANPushUtils.CallStatic<string>("GetLeanplumPushPayload", key);

				// The Java side is drained for each key until it returns null or empty.
				while (!string.IsNullOrEmpty(temp))
				{
					AddPendingNotification(key, temp);
					temp = cls_DRAVAVANPushUtils.CallStatic<string>("GetLeanplumPushPayload", key);
				}

			}
		}

		/// <summary>
		/// Adds a notification with key and payload.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="payload">Payload.</param>
		private void AddPendingNotification(string key, string payload)
		{
			if (!m_PendingNotifications.ContainsKey(key))
			{
				m_PendingNotifications.Add(key, new Queue<string>());
			}
			m_PendingNotifications[key].Enqueue(payload);
		}

		/// <summary>
		/// Clears all notifications.
		/// </summary>
		public void ClearNotifications()
		{
			if (!IsEnabled || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
			{
				return;
			}

			// Clears the Android side payloads and the shown notifications as well as the local
			// queues, so they are not fetched again.
			cls_DRAVAVANPushUtils.CallStatic("ClearLeanplumPushPayload");
			cls_mainActivity.CallStatic("clearNotifications");
			m_PendingNotifications.Clear();
		}


		protected override void DisposeSelf()
		{

			if (cls_DRAVAVANPushUtils != null)
			{
				cls_DRAVAVANPushUtils.Dispose();
				cls_DRAVAVANPushUtils = null;
			}

			if (cls_mainActivity != null)
			{
				cls_mainActivity.Dispose();
				cls_mainActivity = null;
			}

			if (m_PendingNotifications != null)
			{
				m_PendingNotifications.Clear();
				m_PendingNotifications = null;
			}

			base.DisposeSelf();
		}
	}
}
