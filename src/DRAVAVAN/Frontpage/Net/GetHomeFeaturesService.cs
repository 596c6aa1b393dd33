/*
 * Requests the home feature tiles, tagged with the user's segment id when one is known, and
 * exposes the parsed tile list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Altetia.NetworkREST;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;

namespace DRAVAVAN.Frontpage.Net
{
	public class GetHomeFeaturesService : BaseFrontpageService
	{
		public List<FeatureTileVO> FeatureTiles;

		public GetHomeFeaturesService()
		{
			URL = AppContent.Instance.Environment + "/content/get-home-feature-tiles";

			// only feature tiles use segid for OpenX advertisement service
			if(AppContent.Instance.UserData != null && !string.IsNullOrEmpty(AppContent.Instance.UserData.SP_OpenXSegID))
			{
				// Added only when user data exists and the id is non-empty, so requests without a
				// segment go out with no segid at all.
				AddParam("segid", AppContent.Instance.UserData.SP_OpenXSegID);
			}
		}

		protected override bool ValidateResponseData()
		{
			BaseNetDataVO featureTilesListDataVO = new FeatureTilesListDataVO();
			bool isValid = ValidateBaseNetDataVO(ref featureTilesListDataVO);

			// Copied even when isValid is false, so callers should check the returned flag before
			// trusting the list.
			FeatureTiles = ((FeatureTilesListDataVO)featureTilesListDataVO).FeatureTiles;

			return isValid;
		}
	}
}
