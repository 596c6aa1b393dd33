/*
 * Holds one image path for a video category, read from the "path" key into URL.
 * VideoCategoryItemDataVO reads this object under "digitalAsset".
 */
using Altetia;
using UnityEngine;
using Altetia.Data;

namespace DRAVAVAN.Frontpage.Data
{
	public class VideoCategoryImageDataVO : KAbstractDataVO
	{
		public string URL;
		
		public VideoCategoryImageDataVO () : base()
		{
			OptInSerialization();
		}
		
		#region Serialization kabstractdatavo
		
		public override void DeserializeProperties()
		{
			URL = Serialization.DeserializeElement<string>("path");
		}
		#endregion
	}
}
