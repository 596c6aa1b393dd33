/*
 * Maps one home feature tile from its id, background image, title, action and category id keys,
 * and the title is stored in Text. CategoryId is kept as a string with no fallback, whereas
 * HomeTileDataVO replaces an empty id with "0".
 */
using System;
using Altetia;
using UnityEngine;
using Altetia.Data;

namespace DRAVAVAN.Frontpage.Data
{
    /// <summary>
    /// Home Featured Tile VO.
    /// </summary>
    public class HomeFeatureTileDataVO : KAbstractDataVO
	{
		public int Id;
		public string BackgroundImage;
		public string Text;
		public string Action;
		public string CategoryId;

		#region Serialization
		public HomeFeatureTileDataVO() : base()
		{
			OptInSerialization();
		}
		
		public override void DeserializeProperties()
		{
			Id = Serialization.DeserializeElement<int>("id");

			BackgroundImage = Serialization.DeserializeElement<string>("backgroundImage");
			Text = Serialization.DeserializeElement<string>("title");
            Action = Serialization.DeserializeElement<string>("action");
            CategoryId = Serialization.DeserializeElement<string>("categoryId");
		}
		
		protected override void DisposeSelf()
		{
			base.DisposeSelf();
		}
		#endregion
		
    }
}
