/*
 * Requests the horoscope for one sign and splits the parsed response into public fields for
 * yesterday, today and tomorrow, a reward and celebrity horoscopes. ValidateResponseData fills a
 * HoroscopeDataBySignVO through the base validator and copies each part out for the caller to read
 * afterwards.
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
	public class GetHoroscopeBySignService : BaseFrontpageService
	{
		public HoroscopeDataVO YesterdayHoroscopeDataVO;
		public HoroscopeDataVO TodayHoroscopeDataVO;
		public HoroscopeDataVO TomorrowHoroscopeDataVO;
		public RewardDataVO RewardDataVO;
		public List<CelebrityHoroscopeDataVO> CelebrityHoroscopeDataVO;

		public GetHoroscopeBySignService(string horoscopeSign)
		{
			URL = AppContent.Instance.Environment + "/content/horoscope";

			// The sign string is sent as given; no check is made on its value here.
			AddParam( "sign", horoscopeSign );
		}

		protected override bool ValidateResponseData()
		{
			BaseNetDataVO horoscopeDataBySignVO = new HoroscopeDataBySignVO();
			bool isValid = ValidateBaseNetDataVO(ref horoscopeDataBySignVO);

			// All five fields come from the same parsed object regardless of isValid, so after a
			// failed response they hold whatever the validator left in it.
			YesterdayHoroscopeDataVO = ((HoroscopeDataBySignVO)horoscopeDataBySignVO).YesterdayHoroscopeDataVO;
			TodayHoroscopeDataVO = ((HoroscopeDataBySignVO)horoscopeDataBySignVO).TodayHoroscopeDataVO;
			TomorrowHoroscopeDataVO = ((HoroscopeDataBySignVO)horoscopeDataBySignVO).TomorrowHoroscopeDataVO;
			RewardDataVO = ((HoroscopeDataBySignVO)horoscopeDataBySignVO).RewardDataVO;
			CelebrityHoroscopeDataVO = ((HoroscopeDataBySignVO)horoscopeDataBySignVO).CelebrityHoroscopeDataVO;

			return isValid;
		}
	}
}
