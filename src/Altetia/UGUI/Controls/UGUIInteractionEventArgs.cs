namespace Altetia.UGUI.Controls
{
	using System;
	using UnityEngine.EventSystems;

	/// <summary>
	/// Carries the event system's data for a pointer or select callback. The data is null for
	/// interactions raised from code, such as a key-driven submit.
	/// </summary>
	public class UGUIInteractionEventArgs : EventArgs
	{
		#region PROPERTIES
		public BaseEventData EventData;
		#endregion

		#region PUBLIC METHODS
		public UGUIInteractionEventArgs(BaseEventData _eventData) : base()
		{
			EventData = _eventData;
		}
		#endregion
	}
}
