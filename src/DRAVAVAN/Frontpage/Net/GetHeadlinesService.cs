/*
 * Fetches the headline categories from the content endpoint and exposes them as a list.
 * ValidateResponseData passes a fresh HeadlinesDataVO through the shared base validator by ref,
 * then copies its Headlines out whether or not validation passed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Altetia.NetworkREST;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;

namespace DRAVAVAN.Frontpage.Net
{
	public class GetHeadlinesService : BaseFrontpageService
	{
		public List<HeadlineDataVO> HeadlinesDataVos { get; private set; }

		public GetHeadlinesService()
		{
			URL = AppContent.Instance.Environment + "/content/customize-categories";
		}

		protected override bool ValidateResponseData()
		{
			BaseNetDataVO headlinesData = new HeadlinesDataVO();
			bool isValid = ValidateBaseNetDataVO(ref headlinesData);

			HeadlinesDataVos = ((HeadlinesDataVO)headlinesData).Headlines;

			return isValid;
		}
	}
}
