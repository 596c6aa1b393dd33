/*
 * Fetches one story, by content id and category, from the 1.1 API. It exposes the story's content
 * nodes and its UI URL after validation. OverridePopulateSuccessData instead parses a fixed JSON
 * story through the same validator.
 */
using System;
using System.Collections.Generic;
using Altetia.NetworkREST;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Data;

namespace DRAVAVAN.Frontpage.Net
{
	public class GetContentService : BaseFrontpageService
	{
		public List<ContentDataVO> ContentNodes;
		public string StoryUiUrl { get; private set; }

		public GetContentService (int contentId, int categoryId) : base()
		{
			// no longer using old Story endpoint
			string endpoint = AppContent.Instance.Environment.Replace ("/api/1.0", "/api/1.1");
			URL = endpoint + "/content/story";
			// Both ids become part of the cache key, so each story and category pair is cached
			// apart.
			AddParam ("id", contentId);
			AddParam ("categoryId", categoryId);
			FPLogger.Log("URL: " + URL, "#0080ff");
			FPLogger.Log("contentID: " + contentId,"#0080ff");
			FPLogger.Log("categoryID: " + categoryId,"#0080ff");
		}

		protected override bool ValidateResponseData ()
		{
			BaseNetDataVO vo = new ContentRootNodeDataVO();
			bool result = ValidateBaseNetDataVO(ref vo);
			// The nodes and URL are copied even when validation returns false.
			ContentNodes = (vo as ContentRootNodeDataVO).ContentNodes;
			StoryUiUrl = (vo as ContentRootNodeDataVO).StoryUiUrl;
			return  result;
		}

		/// <summary>
		/// Replaces the payload with a fixed story whose error code is 0. Unless the key already
		/// holds a cached VO, the validator then stores that story in the cache under this
		/// request's key.
		/// </summary>
		protected override void OverridePopulateSuccessData()
		{
			base.OverridePopulateSuccessData ();
			m_ResponseTextPayload ="{\"errorCode\": 0,\"errorDescription\": \"OK\",\"expires\": 1471458262928,\"story\": {\"id\": 111458,\"content\": [{\"type\": \"gallery\",\"copyKey\": \"CP_CONTENT_PHOTO_GALLERY\",\"content\": [{\"caption\": \"This image released by Hello Games shows a scene from the video game,y\",\"link\": \"http://frontpage.dev.example/dist/stories/ap_urn_publicid_ap.org_a2e149e2a5d047abb2e3edd4f0b8919d/0-c5645ef963634d28bac17f1659a61a42-preview.jpg\",\"width\": 512,\"height\": 288,\"isDefaultImage\": false}]},{\"type\": \"header\",\"text\": \"Review: Moments of awe, hours of tedium in 'No Man's Sky'\",\"timestamp\": 1471438047000},{\"type\": \"article\",\"text\": \"If SpaceX CEO Elon Musk is right, our entire universe is a computer simulation. Fortunately for us, that sim is running on some high-powered gear, not to mention software sophisticated enough to generate something as weird and unpredictable as the human race.\"},{\"type\": \"advertisement\",\"adType\": \"vungle\"},{\"type\": \"reward\",\"zoneId\": \"111458\",\"zoneType\": 3,\"redeemed\": false,\"copyKey\": \"CP_CONTENT_REWARD_BUTTON\",\"rewardValue\": 60,\"uuid\": \"cf695981-c591-44ce-8011-685d061f6245\"},{\"type\": \"guided-search\",\"url\": \"/app/app-story-search?uid={uid}&q={q}&categoryId={categoryId}&appinfo={appinfo}\",\"searchTerms\": [{\"searchTerm\": \"contractors\",\"rewardValue\": 2500},{\"searchTerm\": \"education\",\"rewardValue\": 2500},{\"searchTerm\": \"real estate\",\"rewardValue\": 2500}]},{\"type\": \"video\",\"text\": \"Videoheadergoeshere\",\"videoUrl\": \"http://www.youtube.com\"}],\"categoryId\": 471}}";
			BaseNetDataVO vo = new ContentRootNodeDataVO();
			ValidateBaseNetDataVO(ref vo);
			ContentNodes = (vo as ContentRootNodeDataVO).ContentNodes;
			base.OverridePopulateSuccessData();
		}
	}
}
