/*
 * Holds the story preview items read from the "items" key. Each item is a StoryPreviewItemsDataVO
 * that carries its own list of content nodes.
 */
using System.Collections.Generic;
using Altetia;
using Altetia.Data;

namespace DRAVAVAN.Frontpage.Data
{
  public class StoryPreviewDataVO : KAbstractDataVO
  {
    public StoryPreviewSubcategoryDataVO StoryPreviewSubcategoryDataVO;
    public List<StoryPreviewItemsDataVO> StoryPreviewItemsDataVOs;

    #region Serialization
    public StoryPreviewDataVO()
      : base()
    {
      OptInSerialization();
    }

    public override void DeserializeProperties()
    {

      StoryPreviewItemsDataVOs = Serialization.DeserializeListVO<StoryPreviewItemsDataVO>("items");
    }

    protected override void DisposeSelf()
    {
      base.DisposeSelf();
    }
    #endregion
  }
}
