/*
 * Event data for update events; it carries no fields.
 */
namespace Altetia.Events
{
	using System;
	using Altetia.Core;
	
	public class UpdateEventArgs : EventArgs
	{
		#region PUBLIC METHODS
		
		// Constructors
		public UpdateEventArgs()
		{}
		#endregion
		
	}
}
