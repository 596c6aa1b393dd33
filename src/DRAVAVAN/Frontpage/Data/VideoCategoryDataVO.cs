/*
 * Holds a video category's id, title and alias. VideoCategoryItemDataVO reads this object from its
 * "category" key.
 */
using Altetia;
using UnityEngine;
using Altetia.Data;

namespace DRAVAVAN.Frontpage.Data
{
	public class VideoCategoryDataVO : KAbstractDataVO
	{
		public int ID;
		public string Title;
		public string Alias;

		public VideoCategoryDataVO() : base()
		{
			OptInSerialization();
		}

		#region Serialization kabstractdatavo

		public override void DeserializeProperties()
		{
			ID = Serialization.DeserializeElement<int>("id");
			Title = Serialization.DeserializeElement<string>("title");
			Alias = Serialization.DeserializeElement<string>("alias");
		}
		#endregion
	}
}
