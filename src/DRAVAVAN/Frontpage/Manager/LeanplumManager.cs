/*
 * Starts the Leanplum SDK and waits for both a successful start and a first variables update, then
 * raises OnAvailableSuccess; a failed start or a five-second timeout raises OnAvailableFailed
 * instead. Init creates LeanplumVariables, so it must run before the panel methods. A disabled
 * manager skips the SDK but still builds the variables and reports success.
 */
using DRAVAVAN.Common.Manager;
using DRAVAVAN.Frontpage.Data;
using System;
using System.Collections.Generic;
using UnityEngine;

using LP = LeanplumSDK;

using Altetia.Util;
using Altetia.Core;
using Altetia.Data;

namespace DRAVAVAN.Frontpage.Manager
{
	public class LeanplumManager : BaseManager
	{
		public event EventHandler OnAvailableSuccess;
		public event EventHandler OnAvailableFailed;

		/// <summary>
		/// Seconds Init waits for both the start and the variables callbacks before OnTimeout gives
		/// up.
		/// </summary>
		const float LEANPLUM_START_TIMEOUT = 5f;
		private static bool sz_HasCalledStart = false;

		private bool m_HaveVariablesChanged = false;
		private bool m_HasStarted = false;
		/// <summary>
		/// Handle from UpdateUtil.CallLaterSeconds, kept so that whichever outcome comes first can
		/// cancel the pending timeout.
		/// </summary>
		private uint m_TimeoutID = 0;

		public LeanplumVariables LeanplumVariables { get; private set; }

		public LeanplumManager(bool _isEnabled) :
			base(_isEnabled)
		{
			IsAvailable = false;
		}

		public void Init(
			string _appVersion,
			string _appID,
			string _prodKey,
			string _deviceID,
			string _gcmSenderID)
		{
			// Returns at once on a repeat call after success or when disabled; in both cases
			// OnAvailableSuccess is raised synchronously.
			if (IsAvailable || !IsEnabled)
			{
				// A disabled manager still defines the variables, so the app reads their defaults.
				if (LeanplumVariables == null)
				{
					LeanplumVariables = new LeanplumVariables();
					LeanplumVariables.Init();
				}
				EventUtil.NotifyEvent(OnAvailableSuccess, this);
				return;
			}

			if (LP.LeanplumUnityHelper.Instance != null)
			{
				GameObject.DontDestroyOnLoad(LP.LeanplumUnityHelper.Instance);
			}

			// The editor gets the native SDK implementation, and every other platform gets the
			// Android one.
			if (Application.isEditor)
			{
				LP.LeanplumFactory.SDK = new LP.LeanplumNative();
			}
			else
			{
				LP.LeanplumFactory.SDK = new LP.LeanplumAndroid();
			}
			LP.SocketUtilsFactory.Utils = new LP.SocketUtils();

			LP.Leanplum.SetAppVersion(_appVersion);
			LeanplumVariables = new LeanplumVariables();
			LeanplumVariables.Init();
			LP.Leanplum.SetAppIdForProductionMode(_appID, _prodKey);
			LP.Leanplum.SetDeviceId(_deviceID);
			LP.Leanplum.SetGcmSenderId(_gcmSenderID);

			// Scheduled before Start so that a start that never calls back still ends in
			// OnAvailableFailed after five seconds.
			m_TimeoutID = UpdateUtil.CallLaterSeconds(LEANPLUM_START_TIMEOUT, OnTimeout);
			// Handlers are attached before Start is called so that callbacks raised during the
			// call reach them.
			LP.Leanplum.VariablesChanged += HandleVariablesChanged;
			LP.Leanplum.Started += HandleStarted;
			LP.Leanplum.Start();
		}

		private void HandleVariablesChanged()
		{
			// Each handler removes itself, so it runs at most once per Init.
			LP.Leanplum.VariablesChanged -= HandleVariablesChanged;
			LeanplumVariables.Print();
			m_HaveVariablesChanged = true;
			CheckForAvailable();
		}

		private void HandleStarted(bool _success)
		{
			LP.Leanplum.Started -= HandleStarted;

			// On failure the timeout is cancelled and failure is raised at once, without waiting
			// for variables.
			if (_success)
			{
				m_HasStarted = true;
				sz_HasCalledStart = true;
				CheckForAvailable();
			}
			else
			{
				m_HasStarted = false;
				UpdateUtil.CancelCall(m_TimeoutID);
				EventUtil.NotifyEvent(OnAvailableFailed, this);
			}
		}

		private void CheckForAvailable()
		{
			// Both the start and a variables update must have arrived, in either order; the second
			// one to arrive cancels the timeout and raises success.
			if (m_HasStarted && m_HaveVariablesChanged)
			{
				UpdateUtil.CancelCall(m_TimeoutID);
				IsAvailable = true;
				EventUtil.NotifyEvent(OnAvailableSuccess, this);
			}
		}

		/// <summary>
		/// Fires when the two callbacks have not both arrived within five seconds; it detaches both
		/// handlers so that a late callback cannot raise success afterwards.
		/// </summary>
		private void OnTimeout()
		{
			UpdateUtil.CancelCall(m_TimeoutID);
			LP.Leanplum.VariablesChanged -= HandleVariablesChanged;
			LP.Leanplum.Started -= HandleStarted;
			IsAvailable = false;
			EventUtil.NotifyEvent(OnAvailableFailed, this);
		}

		///API

		//EVENTS
		public void TrackEvent(string _event, Dictionary<string, object> _params = null)
		{
			if (!IsEnabled)
				return;

			if (_params == null)
				_params = new Dictionary<string, object>();

			// Adds the platform name to every event; the caller's dictionary is changed in place
			// and must not already hold a Platform key, since Dictionary.Add throws on a duplicate
			// key.
			_params.Add("Platform", Application.platform.ToString());

			LP.Leanplum.Track(_event, _params);
		}

		//Other
		//Returns true if user attribute was set (not empty)
		public bool TrackUserAttribute(string key, string value)
		{
			// Returns true for any non-empty value even while disabled, because the enabled check
			// sits in SetUserAttribute.
			if (!string.IsNullOrEmpty(value))
			{
				FPLogger.Log("Setting user attribute [ " + key + " : " + value + " ]", "#DDA0DD");
				SetUserAttribute(key, value);
				return true;
			}
			return false;
		}

		private void SetUserAttribute(string _key, string _value)
		{
			if (!IsEnabled)
				return;

			Dictionary<string, object> attrs = new Dictionary<string, object>();
			attrs.Add(_key, _value);
			LP.Leanplum.SetUserAttributes(attrs);
		}

		//USER ATTRIBUTES
		public void SetUserAttributes(Dictionary<string, object> _attributes)
		{
			if (!IsEnabled)
				return;

			LP.Leanplum.SetUserAttributes(_attributes);
		}

		public void SetUserID(string _userID)
		{
			if (!IsEnabled)
				return;

			LP.Leanplum.SetUserId(_userID);
		}

		protected override void DisposeSelf()
		{
			IsAvailable = false;
			UpdateUtil.CancelCall(m_TimeoutID);
			// Detaching from the SDK's static events is wrapped so that an exception there is
			// logged and disposal still finishes.
			try
			{
				LP.Leanplum.VariablesChanged -= HandleVariablesChanged;
				LP.Leanplum.Started -= HandleStarted;
			}
			catch (Exception _exc)
			{
				Debug.Log("Leanplum manager exception: " + _exc.Message);
			}

			OnAvailableSuccess = null;
			OnAvailableFailed = null;

			base.DisposeSelf();
		}

		/// <summary>
		/// These three methods read LeanplumVariables, which is only set in Init, so Init must have
		/// run first.
		/// </summary>
		public bool ShouldShowBothRewardPanels()
		{
			return LeanplumVariables.GuidedSearchModule == LeanplumVariables.GUIDED_SEARCH_MODULE.OK_AND_GS;
		}

		public bool ShouldShowGuidedSearchPanel()
		{
			return LeanplumVariables.GuidedSearchModule == LeanplumVariables.GUIDED_SEARCH_MODULE.GS;
		}

		public bool ShouldShowRewardsPanel()
		{
			return LeanplumVariables.GuidedSearchModule == LeanplumVariables.GUIDED_SEARCH_MODULE.OK;
		}
	}
}
