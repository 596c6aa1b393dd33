using Altetia.Data;

namespace Altetia.AssetManagement
{
	/// <summary>
	/// Asset manager settings.
	/// </summary>
	public class AssetManagerVO : KAbstractDataVO
	{
		#region Public Vars
		/// <summary>
		/// When true, bundles that would be downloaded are read from StreamingAssets/TempSABundles
		/// instead and are never cached.
		/// </summary>
		public bool ShouldLoadExternalBundlesFromStreamingAssets;
		#endregion

		#region Constructor
		public AssetManagerVO() : base()
		{
			OptInSerialization();
		}
		#endregion

		#region Serialization Methods
		public override void SerializeProperties()
		{
			Serialization.SerializeElement("ShouldLoadExternalBundlesFromStreamingAssets", ShouldLoadExternalBundlesFromStreamingAssets);
		}

		public override void DeserializeProperties()
		{
			ShouldLoadExternalBundlesFromStreamingAssets = Serialization.DeserializeElement<bool>("ShouldLoadExternalBundlesFromStreamingAssets");
		}
		#endregion
	}
}
