/*
 * Serializes and deserializes a list of asset library VOs under the single element name
 * "AssetLibraries"; using the same name on both sides lets a written manifest be read back into
 * AssetLibraries.
 */
using System.Collections.Generic;
using Altetia.AssetManagement;
using Altetia.Data;

namespace Altetia.AssetManagement
{
	public class AggregateLibraryManifestVO : KAbstractDataVO
	{
		public List<AssetLibraryVO> AssetLibraries;

		public AggregateLibraryManifestVO() : base()
		{
			OptInSerialization();
		}

		public override void SerializeProperties()
		{
			Serialization.SerializeListVO<AssetLibraryVO>("AssetLibraries", AssetLibraries);
		}
		
		public override void DeserializeProperties()
		{
			AssetLibraries = Serialization.DeserializeListVO<AssetLibraryVO>("AssetLibraries");
		}
	}
}
