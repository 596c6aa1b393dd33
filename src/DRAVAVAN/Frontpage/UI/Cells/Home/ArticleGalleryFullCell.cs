/*
 * Gallery tile with no click action: Init passes a null callback to the base cell, so clicks on
 * the tile are ignored while the image address is stored as usual.
 */
using UnityEngine;

namespace DRAVAVAN.Frontpage.UI.Cells.Home
{
	public class ArticleGalleryFullCell : ArticleGalleryCell
	{
		public ArticleGalleryFullCell()
		{
		}

		public override void Awake()
		{
			base.Awake();
		}

		public void Init(string imageUrl)
		{			
            Init(imageUrl, null);
		}

        public override void EnableCell()
        {                        
            base.EnableCell();
        }

        protected override void DisposeSelf()
		{			
			base.DisposeSelf();
		}
	}
}
