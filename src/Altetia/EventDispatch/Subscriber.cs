/*
 * Process-wide registry mapping string keys to parameterless callbacks, created on first access to
 * Instance. Subscribe appends a callback to a key's list. Unsubscribe removes one entry and drops
 * the key once its list is empty. Issue runs a key's callbacks in the order they were subscribed.
 */
namespace Altetia.EventDispatch
{
	using System;
	using System.Collections.Generic;
	using Altetia.Core;
	using UnityEngine;

	public class Subscriber
	{
		#region PUBLIC METHODS
		public static Subscriber Instance
		{
			get
			{
				if (sz_instance == null)
				{
					sz_instance = new Subscriber();
				}
				return sz_instance;
			}
		}
		
		public void Subscribe(string _key, Action _callback)
		{
			List<Action> callbacks;
			if (!m_Subscriptions.ContainsKey( _key )) {
				callbacks = new List<Action>();
				m_Subscriptions.Add( _key, callbacks );
			}
			else {
				callbacks = m_Subscriptions[_key];
			}
			// Duplicates are kept, so a callback subscribed twice runs twice per Issue, and
			// Unsubscribe removes one copy at a time.
			callbacks.Add( _callback );
		}
		
		public void Unsubscribe(string _key, Action _callback)
		{
			if( !m_Subscriptions.ContainsKey( _key ) ) {
				return;
			}
			
			List<Action> callbacks = m_Subscriptions[_key];
			callbacks.Remove( _callback );
			
			if( callbacks.Count == 0 ) {
				m_Subscriptions.Remove( _key );
			}
		}

		public void Issue(string _key)
		{
			if( !m_Subscriptions.ContainsKey( _key )) {
				return;
			}

			// Copying first lets callbacks change subscriptions during the run; for example, if A
			// unsubscribes B, B still runs this time because the copy holds it.
			Action[] callback_temp = m_Subscriptions[_key].ToArray();
			int i = 0;
			int imax = callback_temp.Length;
			while( i < imax ) {
				Action ac = callback_temp[i];
				if( ac != null ) {
					ac();
				}
				i++;
			}
		}
		#endregion

		#region PRIVATE VARS
		private static Subscriber sz_instance;
		private Dictionary<string, List<Action>> m_Subscriptions;
		#endregion
		
		#region CONSTRUCTOR
		private Subscriber()
		{
			m_Subscriptions = new Dictionary<string, List<Action>>();
		}	

		#endregion

	}
}
