namespace Altetia.Events
{
	using System;
	using Altetia.AssetManagement;

	/// <summary>
	/// Carries the asset loader that raised the event.
	/// </summary>
	public class AssetLoaderEventArgs : EventArgs
	{
		#region PROPERTIES
		public AssetLoader Loader;
		#endregion

		#region PUBLIC METHODS
		public AssetLoaderEventArgs( AssetLoader _loader ) : base()
		{
			Loader = _loader;
		}
		#endregion
	}
}
