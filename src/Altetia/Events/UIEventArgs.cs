/*
 * Event data carrying the AbstractUI element that a UI event refers to.
 */
namespace Altetia.Events
{
	using System;
	using Altetia.Core;
	using Altetia.UI;
	
	public class UIEventArgs : EventArgs
	{
		#region PROPERTIES
		public AbstractUI UIElement;
		#endregion

		#region PUBLIC METHODS
		public UIEventArgs ( AbstractUI _uiElement ) : base()
		{
			UIElement = _uiElement;
		}
		#endregion
	}
}
