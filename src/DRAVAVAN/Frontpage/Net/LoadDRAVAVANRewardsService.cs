/*
 * Loads the prizes list into a DRAVAVANRewardsDataVOs object. It is held in a public base-typed
 * field and replaced with a new object on every validation.
 */
namespace DRAVAVAN.Frontpage.Net {

	public class  LoadDRAVAVANRewardsService : BaseFrontpageService
	{
		public Data.BaseNetDataVO DRAVAVANRewardsDataVOs;  
		
		
		public LoadDRAVAVANRewardsService() : base()
		{
			URL = Data.Content.AppContent.Instance.Environment + "/content/prizes";
		}
		
		protected override bool ValidateResponseData()
		{
			DRAVAVANRewardsDataVOs = new Data.DRAVAVANRewardsDataVOs();
			
			bool success = ValidateBaseNetDataVO( ref DRAVAVANRewardsDataVOs );
			
			return success;
		}
		
		
	}

}
