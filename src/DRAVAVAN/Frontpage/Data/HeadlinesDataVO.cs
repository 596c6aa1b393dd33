/*
 * Network response that reads its headlines as HeadlineDataVO items from the "categories" key.
 * Headlines has a private setter, so only DeserializeData replaces the list.
 */
using System.Collections.Generic;
using Altetia;

namespace DRAVAVAN.Frontpage.Data
{
	public class HeadlinesDataVO : BaseNetDataVO
	{
	    public HeadlinesDataVO() : base()
	    {
	    }

		public List<HeadlineDataVO> Headlines { get; private set; }

		public override void DeserializeData ()
		{
			Headlines = Serialization.DeserializeListVO<HeadlineDataVO>("categories");
		}

		protected override void DisposeSelf()
		{
			base.DisposeSelf();
		}
	}
}
