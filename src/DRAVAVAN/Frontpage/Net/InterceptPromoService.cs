/*
 * Sends the query string of a launch URL to the intercepted-promo endpoint, outside the versioned
 * API path, and exposes the parsed promo data.
 */
using System;
using UnityEngine;
using Altetia.NetworkREST;
using Altetia.Util;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;

namespace DRAVAVAN.Frontpage.Net
{
	public class InterceptPromoService : BaseFrontpageService
	{
		public BaseNetDataVO interceptPromoDataVO;

		public InterceptPromoService(string launchURL)
		{
			// Removing "/api/1.0" targets the unversioned root; the query part of launchURL is
			// appended after the question mark.
			URL = AppContent.Instance.Environment.Replace("/api/1.0", string.Empty) + "/intercepted-promo?" + URLUtil.GetQueryStringFromURL(launchURL);
		}

		public InterceptPromoDataVO InterceptPromoDataVO
		{
			// Null until ValidateResponseData has run, because the field starts unset and the as
			// cast yields null for any other type.
			get { return interceptPromoDataVO as InterceptPromoDataVO; }
		}

		protected override bool ValidateResponseData()
		{
			interceptPromoDataVO = new InterceptPromoDataVO();
			bool isValid = ValidateBaseNetDataVO(ref interceptPromoDataVO);

			return isValid; 
		}       
	}
}
