/*
 * Fetches video categories, parsing into one VO made in the constructor. Because the VO is passed
 * by ref, a cached VO can replace it, and CategoriesDataVO returns whichever one is current.
 */
using System;
using Altetia.NetworkREST;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Data;

namespace DRAVAVAN.Frontpage.Net
{
	public class GetVideoCategoriesService : BaseFrontpageService
	{
		private BaseNetDataVO m_BaseNetDataVO; 

		public GetVideoCategoriesService () : base()
		{
			URL = AppContent.Instance.Environment + "/content/video-categories";
			m_BaseNetDataVO = new VideoCategoriesDataVO();
		}

		public VideoCategoriesDataVO CategoriesDataVO
		{
			get 
			{
				return m_BaseNetDataVO as VideoCategoriesDataVO;
			}
		}

		protected override bool ValidateResponseData ()
		{
			bool result = ValidateBaseNetDataVO(ref m_BaseNetDataVO);
			return result;
		}

	}
}
