/*
 * Holds one asset library's key and its packages keyed by string, written and read under matching
 * element names. AssetPackage uses the key in its logs and to ask the manager for the library's
 * external bundle URL.
 */
using System.Collections.Generic;
using Altetia.Data;

namespace Altetia.AssetManagement
{
	/// <summary>
	/// Asset library VO.
	/// </summary>
	public class AssetLibraryVO : KAbstractDataVO
	{
		#region Public Vars
		public string Key;
		public Dictionary<string, AssetPackageVO> Packages;
		#endregion

		#region Constructor
		public AssetLibraryVO() : base()
		{
			OptInSerialization();
		}
		#endregion
		
		#region Serialization Methods
		public override void SerializeProperties()
		{
			Serialization.SerializeElement("Key", Key);
			Serialization.SerializeDictionaryVO<AssetPackageVO>("Packages", Packages);
		}
		
		public override void DeserializeProperties()
		{
			Key = Serialization.DeserializeElement<string>("Key");
			Packages = Serialization.DeserializeDictionaryVO<AssetPackageVO>("Packages");
		}
		#endregion
	}
}
