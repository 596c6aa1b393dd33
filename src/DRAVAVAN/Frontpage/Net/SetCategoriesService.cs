/*
 * Saves the user's chosen categories and tiles, or a single category, and evicts cached tile data
 * first. After a success, it reports the active category names as a user attribute and refreshes
 * categories.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Altetia.NetworkREST;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Data;

namespace DRAVAVAN.Frontpage.Net
{
	public class SetCategoriesService : BaseFrontpageService
	{
		public BaseNetDataVO Response;

		public SetCategoriesService (string activeSubCategoryIds, string activeCategoryIds) : base()
		{
			URL = AppContent.Instance.Environment + "/app/save-categories";

			AddParam ("categoryIds", activeSubCategoryIds);
			AddParam ("tileIds", activeCategoryIds);

			RemoveCachedTileData ();
		}
		
		public SetCategoriesService (int categoryId) : base()
		{
			URL = AppContent.Instance.Environment + "/app/save-category";
			AddParam ("categoryId", categoryId);

			RemoveCachedTileData ();
		}

		/// <summary>
		/// These keys match what GenerateURLCacheKey gives for a request whose only params are the
		/// cache buster and requestId.
		/// </summary>
		private void RemoveCachedTileData ()
		{
			AppContent.Instance.CachedServerData.Remove(AppContent.Instance.Environment + "/content/get-home-feature-tiles");
			AppContent.Instance.CachedServerData.Remove (AppContent.Instance.Environment + "/content/tiles-and-categories");
		}
		
		protected override bool ValidateResponseData ()
		{
			// A plain BaseNetDataVO is enough here, since only the error code and flags matter.
			Response = new BaseNetDataVO();
			bool result = ValidateBaseNetDataVO(ref Response);

			return result;
		}
		
		protected override void PreResponseSuccessHook ()
		{
			// Does nothing at all when there is no memory cache manager.
			if (AppContent.Instance.MemCacheManager != null)
			{
				IEnumerator<CategoryDataVO> itt = AppContent.Instance.MemCacheManager.CategoryDataVOIterator;
				string categories = string.Empty;
				while(itt.MoveNext())
				{
					if (itt.Current.Active)
					{
						// Every active name is followed by a comma, so News and Sports give
						// "News,Sports,".
						categories += itt.Current.Text + ",";	
					}
				}
				AppContent.Instance.LeanplumManager.TrackUserAttribute("ContentPreference", categories);
				AppContent.Instance.MemCacheManager.RefreshCategories(null);
			}
		}
	}
}
