/*
 * Top-level story response. DeserializeData reads the nested "story" element, copies its Id and
 * list onto this object, and also reads the "storyUiUrl" string.
 */
using System.Collections.Generic;
using Altetia;
using UnityEngine;

namespace DRAVAVAN.Frontpage.Data
{
	public class ContentRootNodeDataVO : BaseNetDataVO
	{
		public int Id;
		public List<ContentDataVO> ContentNodes;

		public ContentRootNodeDataVO() : base()
		{
			StoryUiUrl = string.Empty;
		}

		public string StoryUiUrl { get; private set; }

		public override void DeserializeData ()
		{
			ContentNodesDataVO contentNodesDataVO = Serialization.DeserializeElementVO<ContentNodesDataVO> ("story");

			StoryUiUrl = Serialization.DeserializeElement<string>("storyUiUrl");
			Id = contentNodesDataVO.Id;
			// This assigns the same list object, not a copy, so a change made through either
			// holder shows in both.
			ContentNodes = contentNodesDataVO.ContentNodes;
		}
	}
}
