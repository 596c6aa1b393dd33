/*
 * Requests the lottery listings for one state and exposes the lottery list and reward parsed from
 * the response.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Altetia.NetworkREST;
using Altetia.Cache;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;

namespace DRAVAVAN.Frontpage.Net
{
	public class GetLotteryByStateService : BaseFrontpageService
	{
		public List<LotteryDataVO> Lotteries;
		public RewardDataVO RewardDataVO;

		public GetLotteryByStateService(string stateCode)
		{
			URL = AppContent.Instance.Environment + "/content/state-lotteries";

			// stateCode is sent as the state parameter exactly as given.
			AddParam( "state", stateCode );
		}

		protected override bool ValidateResponseData()
		{
			BaseNetDataVO lotteriesDataVO = new LotteriesDataVO();
			bool isValid = ValidateBaseNetDataVO(ref lotteriesDataVO);

			// Both fields are taken from the parsed object even when isValid is false.
			Lotteries = ((LotteriesDataVO)lotteriesDataVO).Lotteries;
			RewardDataVO = ((LotteriesDataVO)lotteriesDataVO).RewardDataVO;

			return isValid;
		}
	}
}
