/*
 * Saves one headline category id and removes the same cached tile responses that the tile-position
 * save clears.
 */
using System;
using System.Collections.Generic;
using Altetia.NetworkREST;
using UnityEngine;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;

namespace DRAVAVAN.Frontpage.Net
{
	public class SetHeadlinesService : BaseFrontpageService
	{
		public BaseNetDataVO Response;

		public SetHeadlinesService(int headlineId)
		{
			URL = AppContent.Instance.Environment + "/app/save-headline-categories";
			// A single id is sent under the categoryIds parameter.
			AddParam( "categoryIds", headlineId);

			// Runs at construction, so the cached entries are gone even if the save later fails.
			RemoveCachedTileData();
		}

		private void RemoveCachedTileData()
		{
			AppContent.Instance.CachedServerData.Remove(AppContent.Instance.Environment + "/content/get-home-feature-tiles");
			AppContent.Instance.CachedServerData.Remove(AppContent.Instance.Environment + "/content/tiles-and-categories");
		}

		protected override bool ValidateResponseData()
		{
			// Response holds the base result for callers to inspect; the returned flag reports
			// whether it validated.
			Response = new BaseNetDataVO();
			bool isValid = ValidateBaseNetDataVO(ref Response);
			return isValid;
		}
	}
}
