/*
 * Requests the trending carousel from the 1.1 API path and exposes its story previews, keeping an
 * empty list until a valid response replaces it.
 */
using System;
using System.Collections.Generic;
using Altetia.NetworkREST;
using UnityEngine;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;

namespace DRAVAVAN.Frontpage.Net
{
	public class GetTrendingNowTileService : BaseFrontpageService
	{
		public List<StoryPreviewItemsDataVO> StoryPreviewItemsDataVOs;

		public GetTrendingNowTileService()
		{
			// If Environment has no "/api/1.0" substring, Replace leaves it unchanged and the
			// request goes to that base as is.
			var url = AppContent.Instance.Environment.Replace("/api/1.0", "/api/1.1");
			URL = url + "/content/trending-carousel";

			StoryPreviewItemsDataVOs = new List<StoryPreviewItemsDataVO>();
		}

        /// <summary>
        /// Static, so shared by every instance; each validation resets it to false.
        /// </summary>
        public static bool IGNORE_CACHE_RESPONSE = false;
		protected override bool ValidateResponseData()
		{
            IGNORE_CACHE_RESPONSE = false;
			BaseNetDataVO storyPreviewsListDataVO = new StoryPreviewsListDataVO();
			bool isValid = ValidateBaseNetDataVO(ref storyPreviewsListDataVO);

            if(isValid)
            {
				FPLogger.Log("ValidateResponseData is valid ...", "#0080ff");
                // Only a valid response replaces the list; otherwise the empty list from the
                // constructor, or an earlier result, stays.
                StoryPreviewItemsDataVOs = ((StoryPreviewsListDataVO)storyPreviewsListDataVO).StoryPreviewItemsDataVOs;
            }
            else
            {
                FPLogger.Log("ValidateResponseData is invalid ...", "#0080ff");
            }

			return isValid;
		}
	}
}
