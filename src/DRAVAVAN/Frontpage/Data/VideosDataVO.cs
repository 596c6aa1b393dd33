/*
 * Network response holding a list of VideoDataVO from the "videos" key, so deserializing it runs
 * each video's thumbnail selection.
 */
using System.Collections.Generic;
using Altetia;

namespace DRAVAVAN.Frontpage.Data
{
    public class VideosDataVO : BaseNetDataVO
    {
        public List<VideoDataVO> Videos;

        public VideosDataVO() : base()
        {
            // Videos is an empty list until DeserializeData replaces it, so it is not null before
            // loading.
            Videos = new List<VideoDataVO>();
        }
        
        protected override void DisposeSelf()
        {
            base.DisposeSelf();
        }

        #region Serialization

        public override void DeserializeData()
        {
            Videos = Serialization.DeserializeListVO<VideoDataVO>("videos");
        }

        #endregion
        
    }
}
