/*
 * Maps one story preview: the ids of the story, its category and its subcategory, the content
 * nodes to show, and a carousel flag.
 */
using System.Collections.Generic;
using Altetia;
using Altetia.Data;

namespace DRAVAVAN.Frontpage.Data
{
  public class StoryPreviewItemsDataVO : KAbstractDataVO
  {
    public int Id;
    public List<ContentDataVO> StoryPreviewContentDataVOs;
    public int CategoryId;
    public int SubcategoryId;
    public bool DisplayInCarousel { get; private set; }

    #region Serialization
    public StoryPreviewItemsDataVO()
      : base()
    {
      OptInSerialization();
    }

    public override void DeserializeProperties()
    {
      Id = Serialization.DeserializeElement<int>("id");
      CategoryId = Serialization.DeserializeElement<int>("categoryId");
      // The key is spelled "subCategoryId", with a capital C.
      SubcategoryId = Serialization.DeserializeElement<int>("subCategoryId");

      // Each element is a ContentDataVO, so deserializing a preview also runs each node's
      // reward-cache update.
      StoryPreviewContentDataVOs = Serialization.DeserializeListVO<ContentDataVO>("content");
      // DisplayInCarousel has a private setter, so only this method assigns it.
      DisplayInCarousel = Serialization.DeserializeElement<bool>("displayInCarousel");

    }

    protected override void DisposeSelf()
    {
      base.DisposeSelf();
    }
    #endregion
  }
}
