/*
 * Network response holding the home tiles, which DeserializeData reads as a list of HomeTileDataVO
 * from the "tiles" key.
 */
using System.Collections.Generic;
using Altetia;

namespace DRAVAVAN.Frontpage.Data
{
	public class HomeTilesListDataVO : BaseNetDataVO
	{
	    public HomeTilesListDataVO() : base()
	    {
	    }

		public List<HomeTileDataVO> Tiles;
		
		public override void DeserializeData ()
		{
			Tiles = Serialization.DeserializeListVO<HomeTileDataVO>("tiles");
		}
		
		protected override void DisposeSelf()
		{
			base.DisposeSelf();
		}
	}
}
