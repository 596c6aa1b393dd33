/*
 * Saves the user's tile order and removes the cached home-tile and tile-category responses, so
 * they are not served from that cache afterwards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Altetia.NetworkREST;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;

namespace DRAVAVAN.Frontpage.Net
{
	public class SetCategoryTilesService : BaseFrontpageService
	{
		public BaseNetDataVO Response;

		public SetCategoryTilesService(List<string> tileIds)
		{
			URL = AppContent.Instance.Environment + "/app/save-tile-positions";
			// Ids are comma-joined in list order, so ["7","3","9"] becomes "7,3,9"; an empty list
			// sends an empty string.
			AddParam( "ids",  string.Join(",", tileIds.ToArray()) );

			// Keys must equal the exact URLs the fetching services build; removal happens at
			// construction, before the save is sent or known to succeed.
			AppContent.Instance.CachedServerData.Remove(AppContent.Instance.Environment + "/content/get-home-feature-tiles");
			AppContent.Instance.CachedServerData.Remove(AppContent.Instance.Environment + "/content/tiles-and-categories");
		}

		protected override bool ValidateResponseData()
		{
			Response = new BaseNetDataVO();
			bool isValid = ValidateBaseNetDataVO(ref Response);
			return isValid;
		}

		/// <summary>
		/// Overridden with an empty body, so no work runs at this hook for this service.
		/// </summary>
		protected override void PreResponseSuccessHook () 
		{

		}
	}
}
