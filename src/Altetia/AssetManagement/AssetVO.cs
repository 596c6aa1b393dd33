using Altetia.Data;

namespace Altetia.AssetManagement
{
	/// <summary>
	/// One asset of a package: its global key and where it is loaded from (a Resources path for
	/// internal packages, the asset name inside the bundle otherwise).
	/// </summary>
	public class AssetVO : KAbstractDataVO
	{
		#region Public Vars
		public string Key;
		public string Path;
		#endregion

		#region Constructor
		public AssetVO() : base()
		{
			OptInSerialization();
		}
		#endregion

		#region Serialization Methods
		public override void SerializeProperties()
		{
			Serialization.SerializeElement("Key", Key);
			Serialization.SerializeElement("Path", Path);
		}

		public override void DeserializeProperties()
		{
			Key = Serialization.DeserializeElement<string>("Key");
			Path = Serialization.DeserializeElement<string>("Path");
		}
		#endregion
	}
}
