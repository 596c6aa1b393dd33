/*
 * Lets a value object announce property changes: Dispatch raises OnPropertyChanged with the owner
 * as sender and the changed property's name in VOPropertyChangedEventArgs.
 */
namespace Altetia.Data.Util {
	using Altetia.Core;
	using Constants;
	using UnityEngine;
	using System;

	public class VOBindingUtil:KAbstractDisposable {

		//properties
		private object m_Sender;
		public event EventHandler<VOPropertyChangedEventArgs> OnPropertyChanged;

		//methods
		public VOBindingUtil(object _sender):base() {
			m_Sender = _sender;
		}
		public void Dispatch( string _propertyName ) {
			EventUtil.NotifyEvent( OnPropertyChanged, m_Sender, new VOPropertyChangedEventArgs( _propertyName ));
		}
		protected override void DisposeSelf () 
		{
			// Clearing the event drops every handler reference, so disposal does not keep
			// subscribers reachable.
			OnPropertyChanged = null;
			m_Sender = null;
			base.DisposeSelf();
		}
	}

	public class VOPropertyChangedEventArgs:EventArgs {
		
		//properties
		public string PropertyName;
		
		// Constructors
		public VOPropertyChangedEventArgs( string _propertyName ):base() {
			PropertyName = _propertyName;
		}
	}
}
