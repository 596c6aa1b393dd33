/*
 * Network response holding the home feature tiles, which DeserializeData reads as a list of
 * HomeFeatureTileDataVO from the "tiles" key.
 */
using System.Collections.Generic;
using Altetia;

namespace DRAVAVAN.Frontpage.Data
{
	public class HomeFeatureTilesDataVO : BaseNetDataVO
	{
	    public HomeFeatureTilesDataVO() : base()
	    {
	    }
		
		public List<HomeFeatureTileDataVO> FeatureTiles;
		
		public override void DeserializeData ()
		{
			FeatureTiles = Serialization.DeserializeListVO<HomeFeatureTileDataVO>("tiles");
		}
		
		protected override void DisposeSelf()
		{
			base.DisposeSelf();
		}
	}
}
