using System.Collections.Generic;
using Altetia.Data;

namespace Altetia.AssetManagement
{
	/// <summary>
	/// Asset package VO. An internal package loads its assets from Resources; any other package
	/// is one asset bundle per platform, read from StreamingAssets when streaming or downloaded
	/// otherwise.
	/// </summary>
	public class AssetPackageVO : KAbstractDataVO
	{
		#region Public Vars
		public string Key;
		public bool IsInternal;
		public bool IsStreaming;
		/// <summary>
		/// Assets of this package, keyed by asset key.
		/// </summary>
		public Dictionary<string, AssetVO> Assets;
		/// <summary>
		/// Bundles of this package, keyed by AssetPlatformConstants value; empty for internal
		/// packages.
		/// </summary>
		public Dictionary<string, AssetBundleVO> AssetBundles;
		#endregion

		#region Constructor
		public AssetPackageVO() : base()
		{
			OptInSerialization();
		}
		#endregion

		#region Serialization Methods
		public override void SerializeProperties()
		{
			Serialization.SerializeElement("Key", Key);
			Serialization.SerializeElement("IsInternal", IsInternal);
			Serialization.SerializeElement("IsStreaming", IsStreaming);
			Serialization.SerializeDictionaryVO<AssetVO>("Assets", Assets);
			Serialization.SerializeDictionaryVO<AssetBundleVO>("AssetBundles", AssetBundles);
		}

		public override void DeserializeProperties()
		{
			Key = Serialization.DeserializeElement<string>("Key");
			IsInternal = Serialization.DeserializeElement<bool>("IsInternal");
			IsStreaming = Serialization.DeserializeElement<bool>("IsStreaming");
			Assets = Serialization.DeserializeDictionaryVO<AssetVO>("Assets");
			AssetBundles = Serialization.DeserializeDictionaryVO<AssetBundleVO>("AssetBundles");
		}
		#endregion
	}
}
