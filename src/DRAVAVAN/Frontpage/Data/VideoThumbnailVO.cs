/*
 * Holds one video thumbnail's URL, width and height. VideoDataVO compares Width against 700 to
 * choose between low- and high-resolution thumbnails.
 */
using Altetia;
using Altetia.Data;

namespace DRAVAVAN.Frontpage.Data
{
	public class VideoThumbnailVO : KAbstractDataVO
	{
		public string ImageURL;
		public int Width;
		public int Height;

		#region Serialization
		
		public VideoThumbnailVO() : base()
		{
			OptInSerialization();
		}
		
		public override void DeserializeProperties()
		{
			ImageURL = Serialization.DeserializeElement<string>("url");
			Width = Serialization.DeserializeElement<int>("width");
			Height = Serialization.DeserializeElement<int>("height");
		}
		#endregion
		
	}
}
