/*
 * Loads the user's bonus game path and spreads it across public fields: game type, current item,
 * progress, per-game results, advertisements, contest data, rule and fact links and completion
 * flags. ValidateResponseData reads a live response through the base validator.
 * OverridePopulateSuccessData instead writes canned JSON into m_ResponseTextPayload and parses it
 * through the same validator, with forcePrizeWheel and gameType steering which canned text is set.
 * Completion flags are read from the error code even when validation fails.
 */
using System;
using Altetia.Cache;
using Altetia.NetworkREST;
using UnityEngine;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using System.Collections.Generic;

namespace DRAVAVAN.Frontpage.Net
{
	public class LoadGamePathService : BaseFrontpageService
	{
		/// <summary>
		/// Holds BonusGameType from the response; the canned branches compare gameType against the
		/// GamePathDataVO GAME_PATH_TYPE constants.
		/// </summary>
		public int Type;
		public int CurrentBonusGameId;
		public int CurrentProgress;
		public int TotalProgress;
		/// <summary>
		/// Derived from ErrorCode: 203 or 204 sets PathComplete, 206 sets AllPathsComplete.
		/// </summary>
		public bool PathComplete;
		public bool AllPathsComplete;
		/// <summary>
		/// ErrorCode and ErrorDescription are set only by ValidateResponseData, not by the canned
		/// path.
		/// </summary>
		public int ErrorCode;
		public string ErrorDescription;
		public Data.GamePath.GameResultDataVO ScratchCardResultDataVO;
		public Data.GamePath.GameResultDataVO PrizeWheelResultDataVO;
		public Data.GamePath.GameResultDataVO PressYourLuckResultDataVO;
		public Data.GamePath.ContestResultDataVO ContestResultDataVO;
		public List<string> Advertisements;
		/// <summary>
		/// Both links are read from the scratch card result, whatever the game type.
		/// </summary>
		public string RulesUrl;
		public string FactsUrl;
		/// <summary>
		/// Set once in the constructor and read only by OverridePopulateSuccessData; gameType is
		/// only consulted when forcePrizeWheel is true.
		/// </summary>
		bool m_forcePrizeWheel;
		int m_forceGameType;

		public LoadGamePathService (bool forcePrizeWheel = false, int gameType = 0)
		{
			m_forcePrizeWheel = forcePrizeWheel;
			m_forceGameType = gameType;

			URL = AppContent.Instance.Environment + "/bonus/load-path";
		}

		protected override bool ValidateResponseData()
		{
			BaseNetDataVO gamePathDataVO = new Data.GamePath.GamePathDataVO();
			bool isValid = ValidateBaseNetDataVO(ref gamePathDataVO);

			// The path fields are copied only when validation passes, so after a failure they keep
			// their previous values.
			if( isValid )
			{
				Type = ((Data.GamePath.GamePathDataVO)gamePathDataVO).BonusGamePathDataVO.BonusGameType;
				CurrentBonusGameId = ((Data.GamePath.GamePathDataVO)gamePathDataVO).BonusGamePathDataVO.CurrentBonusGameItemId;
				CurrentProgress = ((Data.GamePath.GamePathDataVO)gamePathDataVO).BonusGamePathDataVO.CurrentProgress;
				TotalProgress = ((Data.GamePath.GamePathDataVO)gamePathDataVO).BonusGamePathDataVO.TotalProgress;
				ScratchCardResultDataVO = ((Data.GamePath.GamePathDataVO)gamePathDataVO).BonusGamePathDataVO.ScratchCardResultDataVO;
				PrizeWheelResultDataVO = ((Data.GamePath.GamePathDataVO)gamePathDataVO).BonusGamePathDataVO.PrizeWheelResultDataVO;
				PressYourLuckResultDataVO = ((Data.GamePath.GamePathDataVO)gamePathDataVO).BonusGamePathDataVO.PressYourLuckResultDataVO;
				Advertisements = ((Data.GamePath.GamePathDataVO)gamePathDataVO).BonusGamePathDataVO.AdvertisementResultDataVO.Advertisements;
				ContestResultDataVO = ((Data.GamePath.GamePathDataVO)gamePathDataVO).BonusGamePathDataVO.ContestResultDataVO;

				// These reads go through ScratchCardResultDataVO, so this branch expects a scratch
				// card result in every valid response.
				RulesUrl = ((Data.GamePath.GamePathDataVO)gamePathDataVO).BonusGamePathDataVO.ScratchCardResultDataVO.RulesUrl;
				FactsUrl = ((Data.GamePath.GamePathDataVO)gamePathDataVO).BonusGamePathDataVO.ScratchCardResultDataVO.FactsUrl;

			}

			// The ?: binds after ||, so this is (204 or 203) ? true : false; for example ErrorCode
			// 204 gives PathComplete true and AllPathsComplete false, 206 gives the reverse, and 0
			// gives both false. Runs whatever isValid is.
			PathComplete = ((Data.GamePath.GamePathDataVO)gamePathDataVO).ErrorCode == 204 ||
				((Data.GamePath.GamePathDataVO)gamePathDataVO).ErrorCode == 203 ? true : false;
			AllPathsComplete = ((Data.GamePath.GamePathDataVO)gamePathDataVO).ErrorCode == 206 ? true : false;
			ErrorCode = ((Data.GamePath.GamePathDataVO)gamePathDataVO).ErrorCode;
			ErrorDescription = ((Data.GamePath.GamePathDataVO)gamePathDataVO).ErrorDescription;

			return isValid;
		}

		/// <summary>
		/// Replaces the downloaded text with canned JSON and parses it as if it were a live
		/// response, filling the same public fields from fixed data.
		/// </summary>
		protected override void OverridePopulateSuccessData()
		{
			m_ResponseTextPayload = "{\"errorCode\": 0,\"errorDescription\": \"OK\",\"bonusGamePath\": {\"currentBonusGameItemId\": 16,\"bonusGameType\": 0,\"currentProgress\": 4,\"totalProgress\": 6,\"scratchCardResult\": {\"backgroundImage\": \"https://assets.example/tile-b56d7c8c-2116-4c0c-b85b-cb276ea7a55b.png\",\"topPrize\": \"$100\",\"claimWinner\": false,\"prize\": {\"prizeValue\": 50, \"prizeType\": { \"id\": 6,\"name\": \"Token\",\"description\": \"Token\"}}}}}";

			// With forcePrizeWheel set, gameType picks one of three canned payloads by
			// GAME_PATH_TYPE constant; any other value leaves the text already assigned.
			if(m_forcePrizeWheel)
			{
				if(m_forceGameType == Data.GamePath.GamePathDataVO.GAME_PATH_TYPE_PRIZEWHEEL)
				{
					m_ResponseTextPayload = "{\"errorCode\": 0,\"errorDescription\": \"OK\",\"expires\": 0,\"bonusGamePath\": {\"currentBonusGameItemId\": 10,\"bonusGameType\": 3,\"currentProgress\": 1,\"totalProgress\": 5,\"spinWheelResult\": {\"backgroundImage\": \"https://assets.example/tile-b56d7c8c-2116-4c0c-b85b-cb276ea7a55b.png\",\"topPrize\": \"$5000\",\"claimWinner\": false,\"prize\": {\"id\": 63,\"name\": \"4500 tokens\",\"code\": \"\",\"description\": \"4500 tokens\",\"prizeValue\": 4500.0,\"dollarValue\": 4500.0,\"imageUrlPhone\": \"http://cdn.example/SpectrumMedia/PresentationPackage/1265/2/IWSCRATCHscenarios/ThankYouWheel/th45_Sy7NAEUq.jpg1X_4500_scratch.jpg\",\"imageUrlTablet\": \"http://cdn.example/SpectrumMedia/PresentationPackage/1265/2/IWSCRATCHscenarios/ThankYouWheel/th45_Sy7NAEUq.jpg2X_4500_scratch.jpg\",\"redeemUrl\": \"\",\"claimCode\": \"\",\"prizeType\": {\"id\": 6, \"name\": \"Token\", \"description\": \"Token\" }, \"claimInformation\": {} }, \"rulesUrl\": \"http://rules.example/viewrulesfacts?mailid=IWE-3609\", \"factsUrl\": \"http://rules.example/viewrulesfacts?mailid=IWE-3609#facts\"}}}";
				}
				else if(m_forceGameType == Data.GamePath.GamePathDataVO.GAME_PATH_TYPE_PRESS_YOUR_LUCK)
				{
					m_ResponseTextPayload = "{\"errorCode\":0,\"errorDescription\":\"OK\",\"expires\":0,\"bonusGamePath\":{\"currentBonusGameItemId\":10,\"bonusGameType\":4,\"currentProgress\":1,\"totalProgress\":5,\"pressYourLuckResult\":{\"backgroundImage\":\"https://assets.example/tile-e20f831a-c096-4766-8038-240cff72a039.png\",\"topPrize\":\"$5000\",\"claimWinner\":false,\"prize\":{\"prizeValue\":100,\"prizeType\":{\"id\":6,\"name\":\"Token\",\"description\":\"Token\"}},\"rulesUrl\":\"http://rules.example/viewrulesfacts?mailid=IWE-4467\",\"factsUrl\":\"http://rules.example/viewrulesfacts?mailid=IWE-4467#facts\"}}}";
				}
				else if(m_forceGameType == Data.GamePath.GamePathDataVO.GAME_PATH_TYPE_SCRATCHCARD)
				{
					m_ResponseTextPayload = "{\"errorCode\": 0,\"errorDescription\": \"OK\",\"bonusGamePath\": {\"currentBonusGameItemId\": 16,\"bonusGameType\": 0,\"currentProgress\": 4,\"totalProgress\": 6,\"scratchCardResult\": {\"backgroundImage\": \"https://assets.example/tile-b56d7c8c-2116-4c0c-b85b-cb276ea7a55b.png\",\"topPrize\": \"$100\",\"claimWinner\": false,\"prize\": {\"prizeValue\": 50, \"prizeType\": { \"id\": 6,\"name\": \"Token\",\"description\": \"Token\"}}}}}";
				}
			}

			m_ResponseTextPayload = "{\"errorCode\": 0, \"errorDescription\": \"OK\",\"bonusGamePath\": {\"currentBonusGameItemId\": 10,\"bonusGameType\": 3, \"currentProgress\": 4,\"totalProgress\": 6,\"spinWheelResult\": {\"backgroundImage\": \"https://assets.example/tile-b56d7c8c-2116-4c0c-b85b-cb276ea7a55b.png\",\"topPrize\": \"$5000\",\"claimWinner\": true, \"prize\": {\"id\": 4017,\"name\": \"FP App SC Test\", \"code\": \"\",\"description\": \"$2500 Cash\", \"prizeValue\": 2500, \"dollarValue\": 2500,\"imageUrlPhone\": \"http://theamericangenius.com/wp-content/uploads/2013/01/cash-reserves1.jpg\",\"imageUrlTablet\": \"http://theamericangenius.com/wp-content/uploads/2013/01/cash-reserves1.jpg\",\"redeemUrl\": \"\",\"claimCode\": \"cTvoyASMukKzTKtywsEoCO1ZvU3hnqYxWMkUwHnGUeSLN5p1ZOsF6FxEQA9gWs5e\",\"prizeType\": {\"id\": 1,\"name\": \"Cash\",\"description\": \"Cash\"},\"claimInformation\": {\"claimCode\": \"cTvoyASMukKzTKtywsEoCO1ZvU3hnqYxWMkUwHnGUeSLN5p1ZOsF6FxEQA9gWs5e\",\"claimUrl\": \"https://claim.example/claim/claimInfo.htm?prizeClaimCode=cTvoyASMukKzTKtywsEoCO1ZvU3hnqYxWMkUwHnGUeSLN5p1ZOsF6FxEQA9gWs5e&email=player@mail.example\"}}}}}";

			// The text is parsed into a fresh GamePathDataVO by the same validator as a live
			// response.
			BaseNetDataVO gamePathDataVO = new Data.GamePath.GamePathDataVO();
			bool isValid = ValidateBaseNetDataVO(ref gamePathDataVO);

			// Mirrors ValidateResponseData, but RulesUrl, FactsUrl, ErrorCode and ErrorDescription
			// are not assigned here.
			if( isValid )
			{
				Type = ((Data.GamePath.GamePathDataVO)gamePathDataVO).BonusGamePathDataVO.BonusGameType;
				CurrentBonusGameId = ((Data.GamePath.GamePathDataVO)gamePathDataVO).BonusGamePathDataVO.CurrentBonusGameItemId;
				CurrentProgress = ((Data.GamePath.GamePathDataVO)gamePathDataVO).BonusGamePathDataVO.CurrentProgress;
				TotalProgress = ((Data.GamePath.GamePathDataVO)gamePathDataVO).BonusGamePathDataVO.TotalProgress;
				ScratchCardResultDataVO = ((Data.GamePath.GamePathDataVO)gamePathDataVO).BonusGamePathDataVO.ScratchCardResultDataVO;
				PrizeWheelResultDataVO = ((Data.GamePath.GamePathDataVO)gamePathDataVO).BonusGamePathDataVO.PrizeWheelResultDataVO;
				PressYourLuckResultDataVO = ((Data.GamePath.GamePathDataVO)gamePathDataVO).BonusGamePathDataVO.PressYourLuckResultDataVO;

				Advertisements = ((Data.GamePath.GamePathDataVO)gamePathDataVO).BonusGamePathDataVO.AdvertisementResultDataVO.Advertisements;

				ContestResultDataVO = ((Data.GamePath.GamePathDataVO)gamePathDataVO).BonusGamePathDataVO.ContestResultDataVO;
			}

			// Same completion rule as the live path, here reading ErrorCode from the base type
			// without a cast.
			PathComplete = 
				gamePathDataVO.ErrorCode == 204 ||
				gamePathDataVO.ErrorCode == 203 ? 
					true : 
					false;

			AllPathsComplete = gamePathDataVO.ErrorCode == 206 ? true : false;
		}
	}
}
