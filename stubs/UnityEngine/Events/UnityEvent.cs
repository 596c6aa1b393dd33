// Stand-in for UnityEngine.Events (engine core): UnityEvent, UnityEvent<T0> and the UnityAction delegates.
// Only runtime listeners exist (AddListener/RemoveListener); they are not serialized, so an Instantiate clone
// of a component starts with an event that has no listeners, as in the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public abstract class UnityEventBase
	{
		[NonSerialized]
		private List<Delegate> m_Calls;

		protected void AddCall(Delegate call)
		{
			if (call == null) return;
			if (m_Calls == null) m_Calls = new List<Delegate>();
			m_Calls.Add(call);
		}

		protected void RemoveCall(Delegate call)
		{
			if (m_Calls == null || call == null) return;
			m_Calls.RemoveAll(c => c.Equals(call));
		}

		// A copy, so listeners may add or remove listeners while the event is invoked.
		protected Delegate[] GetCalls()
		{
			return m_Calls == null ? new Delegate[0] : m_Calls.ToArray();
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { AddCall(call); }
		public void RemoveListener(UnityAction call) { RemoveCall(call); }

		public void Invoke()
		{
			foreach (Delegate call in GetCalls()) ((UnityAction)call)();
		}
	}

	[Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { AddCall(call); }
		public void RemoveListener(UnityAction<T0> call) { RemoveCall(call); }

		public void Invoke(T0 arg0)
		{
			foreach (Delegate call in GetCalls()) ((UnityAction<T0>)call)(arg0);
		}
	}
}
