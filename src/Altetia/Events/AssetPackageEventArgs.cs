namespace Altetia.Events
{
	using System;
	using Altetia.AssetManagement;

	/// <summary>
	/// Carries the asset package that raised the event.
	/// </summary>
	public class AssetPackageEventArgs : EventArgs
	{
		#region PROPERTIES
		public AssetPackage Package;
		#endregion

		#region PUBLIC METHODS
		public AssetPackageEventArgs( AssetPackage _package ) : base()
		{
			Package = _package;
		}
		#endregion
	}
}
