/*
 * Event data carrying the UILoader for UI type T that raised the event.
 */
namespace Altetia.Events
{
	using System;
	using Altetia.Core;
	using Altetia.UI;
	
	public class UILoaderEventArgs <T> : EventArgs where T:AbstractUI 
	{
		#region PROPERTIES
		public UILoader<T> Loader;
		#endregion
		
		#region PUBLIC METHODS
		public UILoaderEventArgs ( UILoader<T> _loader ) : base()
		{
			Loader = _loader;
		}
		#endregion
		

	}
}
