using Altetia.Core;

namespace Altetia.AssetManagement
{
	/// <summary>
	/// Entry of the asset manager's global lookup: an asset's VO and the package that holds it.
	/// The VO belongs to its package VO, so disposing the entry leaves it alone.
	/// </summary>
	public class Asset : KAbstractDisposable
	{
		public AssetVO AssetVO { get; set; }
		public AssetPackage Package { get; set; }

		public Asset()
		{
		}

		protected override void DisposeSelf()
		{
			AssetVO = null;
			Package = null;

			base.DisposeSelf();
		}
	}
}
