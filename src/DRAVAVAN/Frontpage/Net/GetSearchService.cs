/*
 * Requests guided-search content and parses it into a SearchNetDataVO, which SearchNetDataVO
 * returns.
 */
namespace DRAVAVAN.Frontpage.Net {
	public class GetSearchService : BaseFrontpageService {
		
		private Data.BaseNetDataVO searchNetDataVO;
		
		public GetSearchService() : base() {
			URL = Data.Content.AppContent.Instance.Environment + "/content/guided-search";
			// The segid parameter is sent only when user data exists and carries a non-empty
			// segment id; otherwise the request goes out without it.
			if(Data.Content.AppContent.Instance.UserData != null && !string.IsNullOrEmpty(Data.Content.AppContent.Instance.UserData.SP_OpenXSegID)){
				AddParam("segid", Data.Content.AppContent.Instance.UserData.SP_OpenXSegID);
			}
		}
		
		public Data.SearchNetDataVO SearchNetDataVO { get { return searchNetDataVO as Data.SearchNetDataVO;} }
		
		protected override bool ValidateResponseData(){
			searchNetDataVO = new Data.SearchNetDataVO();
			bool success = ValidateBaseNetDataVO(ref searchNetDataVO);
			
			return success;
		}
	}
}
