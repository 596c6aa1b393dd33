/*
 * Network response for a category's story list. DeserializeData reads the previews as
 * StoryPreviewItemsDataVO items from the "stories" key, and reads the category UI URL from
 * "categoryUiUrl".
 */
using System.Collections.Generic;
using Altetia;
using Altetia.Util;

namespace DRAVAVAN.Frontpage.Data
{
    public class StoryPreviewsListDataVO : BaseNetDataVO
    {

        public string CategoryUrl { get; private set; }

        public List<StoryPreviewItemsDataVO> StoryPreviewItemsDataVOs;


        /// <summary>
        /// There is no explicit base call, but the base class's parameterless constructor still
        /// runs implicitly.
        /// </summary>
        public StoryPreviewsListDataVO()
        {

        }

        #region Serialization
        
		public override void DeserializeData()
        {
            StoryPreviewItemsDataVOs = Serialization.DeserializeListVO<StoryPreviewItemsDataVO>("stories");
            CategoryUrl = Serialization.DeserializeElement<string>("categoryUiUrl");
        }
        
        protected override void DisposeSelf()
        {
            base.DisposeSelf();
        }
        #endregion
    }
}
