/*
 * Fetches tiles and categories from the 1.1 API and exposes them as a list and as a lookup by id.
 * Both are copied from the parsed VO on each validation.
 */
using System;
using System.Collections.Generic;
using Altetia.NetworkREST;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Data;


namespace DRAVAVAN.Frontpage.Net
{
	public class GetCategoriesService: BaseFrontpageService
	{
		public List<CategoryDataVO> CategoryData;
		public Dictionary<int, CategoryDataVO> CategoryLookupById;
		
		public GetCategoriesService (): base()
		{
			// Only the "/api/1.0" part is swapped; an environment without it is used unchanged.
			string endpoint = AppContent.Instance.Environment.Replace ("/api/1.0", "/api/1.1");

			URL = endpoint + "/content/tiles-and-categories";
		}
		
		protected override bool ValidateResponseData ()
		{
			BaseNetDataVO vo = new CategoriesDataVO();
			bool result = ValidateBaseNetDataVO(ref vo);

			// The fields are set even when validation fails, so they may hold partial or empty
			// data.
			CategoryData = (vo as CategoriesDataVO).Categories;
			CategoryLookupById = (vo as CategoriesDataVO).CategoryLookupById;
			return result;
		}
	}
}
