/*
 * Network response listing video categories, each a VideoCategoryItemDataVO read from the "items"
 * key.
 */
using System.Collections.Generic;
using Altetia;

namespace DRAVAVAN.Frontpage.Data
{
    public class VideoCategoriesDataVO : BaseNetDataVO
    {
        public List<VideoCategoryItemDataVO> Items;

        public VideoCategoriesDataVO() : base()
        {
            // Items starts as an empty list, so it is not null before DeserializeData runs.
            // Deserialization replaces this list rather than adding to it.
            Items = new List<VideoCategoryItemDataVO>();
        }
        
        protected override void DisposeSelf()
        {
            base.DisposeSelf();
        }

        #region Serialization

        public override void DeserializeData()
        {
            Items = Serialization.DeserializeListVO<VideoCategoryItemDataVO>("items");
        }

        #endregion
        
    }
}
