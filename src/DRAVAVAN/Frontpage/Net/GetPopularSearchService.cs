/*
 * Fetches popular search terms and exposes them through SearchTerms, parsing the reply into a
 * PopularSearchDataVO.
 */
using System.Collections.Generic;
namespace DRAVAVAN.Frontpage.Net {
	
	public class GetPopularSearchService : BaseFrontpageService {
		
		private Data.BaseNetDataVO searchNetDataVO;
		
		public GetPopularSearchService() : base() {
			URL = Data.Content.AppContent.Instance.Environment + "/content/popular-search-terms";
		}
		
		/// <summary>
		/// Only usable after ValidateResponseData has run, since that is what assigns the field.
		/// </summary>
		public List<Data.PopularSearchTermVO> SearchTerms
		{
			get{return(searchNetDataVO as Data.PopularSearchDataVO).SearchTerms;}
		}
		
		protected override bool ValidateResponseData(){
			
			searchNetDataVO = new Data.PopularSearchDataVO();
			bool success = ValidateBaseNetDataVO(ref searchNetDataVO);
			
			// On failure a fresh empty object replaces the parsed one, so SearchTerms reads from
			// an untouched object.
			if(!success){
				searchNetDataVO = new Data.PopularSearchDataVO();
			}
			
			return success;
		}
	}
}
