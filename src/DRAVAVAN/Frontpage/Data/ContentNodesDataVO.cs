/*
 * Wraps a story id and its content nodes. Each node is a ContentDataVO, so reading this object
 * also runs every node's reward-cache update. ContentRootNodeDataVO reads it from the "story" key.
 */
using System.Collections.Generic;
using Altetia;
using UnityEngine;
using Altetia.Data;

namespace DRAVAVAN.Frontpage.Data
{
  public class ContentNodesDataVO : KAbstractDataVO
  {
    public int Id;
    public List<ContentDataVO> ContentNodes;

    #region Serialization
    public ContentNodesDataVO() : base()
    {
      OptInSerialization();
    }

    public override void DeserializeProperties()
    {
      base.DeserializeProperties();

      Id = Serialization.DeserializeElement<int>("id");
      ContentNodes = Serialization.DeserializeListVO<ContentDataVO>("content");
    }
    #endregion
  }
}
