/*
 * Network response holding the feature tiles, which DeserializeData reads as a list of
 * FeatureTileVO from the "tiles" key.
 */
using System.Collections.Generic;
using Altetia;

namespace DRAVAVAN.Frontpage.Data
{
	public class FeatureTilesListDataVO : BaseNetDataVO
	{
	    public FeatureTilesListDataVO() : base()
	    {
	    }

		public List<FeatureTileVO> FeatureTiles;
		
		public override void DeserializeData ()
		{
			FeatureTiles = Serialization.DeserializeListVO<FeatureTileVO>("tiles");
		}
		
		protected override void DisposeSelf()
		{
			base.DisposeSelf();
		}
	}
}
