/*
 * Fetches videos from the 1.2 API, optionally for one category, and keeps the parsed VO. The VO
 * can be swapped for a cached one during validation.
 */
using System;
using Altetia.NetworkREST;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Data;

namespace DRAVAVAN.Frontpage.Net
{
	public class GetVideosService : BaseFrontpageService
	{
		BaseNetDataVO m_videoDataVO;
		public GetVideosService (bool force, int categoryID = 0) : base()
		{
			AddParam("force", force);
			// A category id of 0 or below leaves the param out, so the request and its cache key
			// cover no single category.
			if (categoryID > 0) {
				AddParam ("categoryId", categoryID);
			}
			// no longer using old Story endpoint
			string endpoint = AppContent.Instance.Environment.Replace ("/api/1.0", "/api/1.2");
			URL = endpoint + "/content/videos";
			m_videoDataVO = new VideosDataVO();

		}

		public VideosDataVO VideoData {
			get {
				return m_videoDataVO as VideosDataVO;
			}
		}

		protected override bool ValidateResponseData ()
		{
			bool result = ValidateBaseNetDataVO(ref m_videoDataVO);
			return  result;
		}
	}

}
