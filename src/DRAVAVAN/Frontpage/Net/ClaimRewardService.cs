/*
 * Claims a reward zone by sending its type, id and UUID to claim-reward, then records whether the
 * claim went through and, if not, the server's error description.
 */
namespace DRAVAVAN.Frontpage.Net {
	/**
	 * /api/1.0/app/claim-reward
	 */
	public class ClaimRewardService : BaseFrontpageService
	{
		public bool RewardClaimed;
		public string ErrorDescription;

		public ClaimRewardService( Data.RewardDataVO vo ) : base()
		{
			RewardClaimed = false;
			ErrorDescription = string.Empty;
			
			URL 				= Data.Content.AppContent.Instance.Environment + "/app/claim-reward";

			AddParam("rewardZoneType", vo.ZoneType);
			AddParam("rewardZoneId", vo.ZoneId);
			AddParam("uuid", vo.UUID);
		}
		
		protected override bool ValidateResponseData()
		{
			Data.BaseNetDataVO dvo = new Data.BaseNetDataVO();
			
			bool success = ValidateBaseNetDataVO( ref dvo );
			
			// RewardClaimed follows the error code alone, apart from the success flag that is
			// returned.
			if( dvo.ErrorCode == 0 )
			{
				RewardClaimed = true;
			}else{
				ErrorDescription = dvo.ErrorDescription;
			}
			
			return success;
		}
	}
}
