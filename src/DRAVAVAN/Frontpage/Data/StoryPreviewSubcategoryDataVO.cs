/*
 * Holds a subcategory's title and alias, read from the "title" and "alias" keys.
 * StoryPreviewDataVO declares a field of this type.
 */
using Altetia;
using Altetia.Data;

namespace DRAVAVAN.Frontpage.Data
{
    public class StoryPreviewSubcategoryDataVO : KAbstractDataVO
    {
        public string Title;
        public string Alias;

        #region Serialization
        public StoryPreviewSubcategoryDataVO()
           : base()
        {
            OptInSerialization();
        }

        public override void DeserializeProperties()
        {
            Title = Serialization.DeserializeElement<string>("title");
            Alias = Serialization.DeserializeElement<string>("alias");
        }
        protected override void DisposeSelf()
        {
            base.DisposeSelf();
        }
        #endregion
    }
}
