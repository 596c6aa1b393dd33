/*
 * Pairs a video category with its image: it reads the "category" element as a VideoCategoryDataVO
 * and the "digitalAsset" element as a VideoCategoryImageDataVO. VideoCategoriesDataVO holds a list
 * of these pairs.
 */
using Altetia;
using UnityEngine;
using Altetia.Data;

namespace DRAVAVAN.Frontpage.Data
{
	public class VideoCategoryItemDataVO : KAbstractDataVO
	{
		public VideoCategoryDataVO Category;
		public VideoCategoryImageDataVO DigitalAssets;

		public VideoCategoryItemDataVO () : base()
		{
			OptInSerialization();
		}

		protected override void DisposeSelf()
		{
			base.DisposeSelf();
		}
		
		#region Serialization kabstractdatavo
		
		public override void DeserializeProperties()
		{
			Category = Serialization.DeserializeElementVO<VideoCategoryDataVO>("category");
			DigitalAssets = Serialization.DeserializeElementVO<VideoCategoryImageDataVO>("digitalAsset");
		}
		#endregion
	}
}
