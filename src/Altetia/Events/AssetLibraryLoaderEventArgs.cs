namespace Altetia.Events
{
	using System;
	using Altetia.AssetManagement;

	/// <summary>
	/// Carries the library loader and its progress (0..1) when the event was raised.
	/// </summary>
	public class AssetLibraryLoaderEventArgs : EventArgs
	{
		#region PROPERTIES
		public AssetLibraryLoader Loader;
		public float Progress;
		#endregion

		#region PUBLIC METHODS
		public AssetLibraryLoaderEventArgs( AssetLibraryLoader _loader ) : base()
		{
			Loader = _loader;
			Progress = _loader.Progress;
		}
		#endregion
	}
}
