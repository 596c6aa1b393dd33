using System;
using System.Collections.Generic;
using UnityEngine;
using Altetia.Events;

namespace Altetia.Util
{
	/// <summary>
	/// Per-frame updates and delayed calls for code that has no MonoBehaviour of its own. A hidden
	/// object that survives scene loads drives it; it is made on first use.
	/// Delayed calls get a non-zero id, so 0 can stand for "no call". Cancelling 0, an unknown id
	/// or a call that already ran does nothing.
	/// </summary>
	public static class UpdateUtil
	{
		#region Variables
		private static UpdateUtilRunner sz_runner;
		private static EventHandler<UpdateEventArgs> sz_onUpdate;
		private static readonly UpdateEventArgs sz_updateArgs = new UpdateEventArgs();

		private static Dictionary<uint, CallLaterEntry> sz_calls = new Dictionary<uint, CallLaterEntry>();
		private static List<uint> sz_dueIDs = new List<uint>();
		private static uint sz_lastID;
		private static int sz_frameCount;
		#endregion

		#region Events
		/// <summary>
		/// Raised once per frame. Handlers may unsubscribe themselves while it is raised.
		/// </summary>
		public static event EventHandler<UpdateEventArgs> OnUpdate
		{
			add
			{
				EnsureRunner();
				sz_onUpdate += value;
			}
			remove
			{
				sz_onUpdate -= value;
			}
		}
		#endregion

		#region PUBLIC METHODS
		/// <summary>
		/// Runs the callback on the update that comes the given number of frames from now.
		/// </summary>
		public static uint CallLaterFrames(int _frames, Action _callback)
		{
			CallLaterEntry entry = new CallLaterEntry();
			entry.Callback = _callback;
			entry.IsFrameBased = true;
			entry.TargetFrame = sz_frameCount + Math.Max(_frames, 1);
			return AddCall(entry);
		}

		/// <summary>
		/// Runs the callback on the first update once the given game time has passed.
		/// </summary>
		public static uint CallLaterSeconds(float _seconds, Action _callback)
		{
			CallLaterEntry entry = new CallLaterEntry();
			entry.Callback = _callback;
			entry.IsFrameBased = false;
			entry.TargetTime = Time.time + _seconds;
			return AddCall(entry);
		}

		public static void CancelCall(uint _id)
		{
			sz_calls.Remove(_id);
		}
		#endregion

		#region PRIVATE METHODS
		private static uint AddCall(CallLaterEntry _entry)
		{
			EnsureRunner();

			sz_lastID++;
			if (sz_lastID == 0)
			{
				sz_lastID = 1;
			}

			sz_calls[sz_lastID] = _entry;
			return sz_lastID;
		}

		private static void EnsureRunner()
		{
			// Unity's == check also catches a destroyed runner, so a new one is made.
			if (sz_runner == null)
			{
				GameObject runnerObject = new GameObject("[Update Util]");
				sz_runner = runnerObject.AddComponent<UpdateUtilRunner>();
				GameObject.DontDestroyOnLoad(runnerObject);
			}
		}

		private static void RunFrame()
		{
			sz_frameCount++;

			EventHandler<UpdateEventArgs> handler = sz_onUpdate;
			if (handler != null)
			{
				handler(null, sz_updateArgs);
			}

			if (sz_calls.Count == 0)
			{
				return;
			}

			// Calls run in the order they were made. Those added while these run wait for a later
			// frame, and those cancelled by an earlier callback are skipped.
			float now = Time.time;
			sz_dueIDs.Clear();
			foreach (KeyValuePair<uint, CallLaterEntry> pair in sz_calls)
			{
				if (pair.Value.IsDue(sz_frameCount, now))
				{
					sz_dueIDs.Add(pair.Key);
				}
			}
			sz_dueIDs.Sort();

			List<uint> dueIDs = new List<uint>(sz_dueIDs);
			CallLaterEntry entry;
			for (int i = 0, icount = dueIDs.Count; i < icount; i++)
			{
				if (sz_calls.TryGetValue(dueIDs[i], out entry))
				{
					sz_calls.Remove(dueIDs[i]);
					if (entry.Callback != null)
					{
						entry.Callback();
					}
				}
			}
		}

		private static void HandleRunnerDestroyed(UpdateUtilRunner _runner)
		{
			if (!ReferenceEquals(sz_runner, _runner))
			{
				return;
			}

			// Everything waiting on the old runner goes with it.
			sz_runner = null;
			sz_onUpdate = null;
			sz_calls.Clear();
		}
		#endregion

		#region Nested Types
		private class CallLaterEntry
		{
			public Action Callback;
			public bool IsFrameBased;
			public int TargetFrame;
			public float TargetTime;

			public bool IsDue(int _frame, float _time)
			{
				return IsFrameBased ? _frame >= TargetFrame : _time >= TargetTime;
			}
		}

		/// <summary>
		/// The hidden behaviour whose Update drives UpdateUtil.
		/// </summary>
		private class UpdateUtilRunner : MonoBehaviour
		{
			public void Update()
			{
				RunFrame();
			}

			public void OnDestroy()
			{
				HandleRunnerDestroyed(this);
			}
		}
		#endregion
	}
}
