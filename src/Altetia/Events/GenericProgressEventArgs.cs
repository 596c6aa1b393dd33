/*
 * Event data carrying a float progress value for progress notifications.
 */
namespace Altetia.Events
{
	using System;
	using Altetia.Core;

	public class GenericProgressEventArgs : System.EventArgs
	{
		#region PROPERTIES
		public float Progress;
		#endregion

		#region PUBLIC METHODS
		public GenericProgressEventArgs( float _progress ) : base()
		{
			Progress = _progress;
		}
		#endregion
	}
}
