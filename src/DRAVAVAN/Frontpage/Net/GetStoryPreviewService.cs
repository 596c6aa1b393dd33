/*
 * Lists story previews from the 1.1 API: trending stories, or a category's stories with a force
 * flag, paged by offset and limit. Validation copies the previews, category URL and error text
 * from the parsed VO. OverridePopulateSuccessData instead parses a fixed two-story payload.
 */
using System;
using System.Collections.Generic;
using Altetia.NetworkREST;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Data;

namespace DRAVAVAN.Frontpage.Net
{
	public class GetStoryPreviewService : BaseFrontpageService
	{
		public List<StoryPreviewItemsDataVO> StoryPreviewItemsDataVOs;
		public string CategoryUrl { get; private set; }
		public string ErrorMessage;
		/// <summary>
		/// Static and shared by all instances; every validation sets it back to false.
		/// </summary>
		public static bool IGNORE_CACHE_RESPONSE = false;
		public GetStoryPreviewService (bool _force, int categoryId, bool getTrendingNowStories = false, int offset = 0, int limit = 5) : base()
		{
			// no longer using old story-preview endpoint
			
			string endpoint = AppContent.Instance.Environment.Replace ("/api/1.0", "/api/1.1");
			// Trending requests send no categoryId or force, so their cache key differs only by
			// offset and limit.
			if (getTrendingNowStories)
			{
				URL = endpoint + "/content/trending-now";
			}
			else
			{
				URL = endpoint + "/content/stories";
				AddParam ("categoryId", categoryId);
				AddParam ("force", _force);
			}

			
			AddParam ("offset", offset);
			AddParam ("limit", limit);
		}
		
		protected override bool ValidateResponseData ()
		{
			IGNORE_CACHE_RESPONSE = false;
			BaseNetDataVO vo = new StoryPreviewsListDataVO();
			bool result = ValidateBaseNetDataVO(ref vo);
			
			StoryPreviewItemsDataVOs = (vo as StoryPreviewsListDataVO).StoryPreviewItemsDataVOs;
			CategoryUrl = (vo as StoryPreviewsListDataVO).CategoryUrl;
			
			// The error text is kept even on failure so callers can show it.
			ErrorMessage = vo.ErrorDescription;
			
			return result;
		}

		/// <summary>
		/// Parses a fixed payload with error code 0. Like a real success, this can store it in the
		/// cache under this request's key.
		/// </summary>
		protected override void OverridePopulateSuccessData()
		{
			m_ResponseTextPayload = "{\"errorCode\": 0, \"errorDescription\": \"OK\", \"stories\":  [{\"id\": 38127, \"tileImageFull\": \"http://images.example/wallpapers/kittens.jpg\", \"tileImage\": \"http://images.example/wallpapers/kittens.jpg\", \"headline\": \"<b><u>HeadLine #1:</b></u> Ant-Man inches past Pixels to claim top spot at the box office\", \"preview\": \"Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod   tempor\", \"timestamp\": 1438093320,\"type\": \"article\"},{\"id\": 39127, \"tileImageFull\": \"http://images.example/wallpapers/minimalist.png\", \"tileImage\": \"http://images.example/wallpapers/minimalist.png\", \"headline\": \"<b><u>HeadLine #2:</b></u> Ant-Man inches past Pixels to claim top spot at the box office\", \"preview\": \"Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod   tempor\", \"timestamp\": 1438093320, \"type\": \"article\"}]} ";
			BaseNetDataVO vo = new StoryPreviewsListDataVO();
			ValidateBaseNetDataVO(ref vo);
			
			StoryPreviewItemsDataVOs = (vo as StoryPreviewsListDataVO).StoryPreviewItemsDataVOs;
			base.OverridePopulateSuccessData();
		}

	}
}
