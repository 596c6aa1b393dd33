/*
 * Describes one platform build of an asset bundle: its platform, byte size, MD5 and version,
 * written and read under matching element names. AssetPackage uses BytesTotal to scale load
 * progress, MD5 to check downloads and cached copies, and Version as the _Version file-name
 * suffix.
 */
using Altetia.Data;

namespace Altetia.AssetManagement
{
	/// <summary>
	/// Asset bundle VO.
	/// </summary>
	public class AssetBundleVO : KAbstractDataVO
	{
		#region Public Vars
		public float BytesTotal;
		public string MD5;
		public string AssetPlatform;
		public int Version;
		#endregion

		#region Constructor
		public AssetBundleVO() : base()
		{
			OptInSerialization();
		}
		#endregion

		#region Serialization Methods
		public override void SerializeProperties()
		{
			Serialization.SerializeElement("AssetPlatform", AssetPlatform);
			Serialization.SerializeElement("BytesTotal", BytesTotal);
			Serialization.SerializeElement("MD5", MD5);
			Serialization.SerializeElement("Version", Version);
		}
		
		public override void DeserializeProperties()
		{
			AssetPlatform = Serialization.DeserializeElement<string>("AssetPlatform");
			BytesTotal = Serialization.DeserializeElement<float>("BytesTotal");
			MD5 = Serialization.DeserializeElement<string>("MD5");
			Version = Serialization.DeserializeElement<int>("Version");
		}
		#endregion
	}
}
