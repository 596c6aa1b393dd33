using System;
using System.Collections.Generic;
using System.Globalization;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Constants;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Util;

namespace DRAVAVAN.Frontpage.Net
{
	/// <summary>
	/// Requests the weather for the device's GPS position, or for the user's zip code when the
	/// zip is forced, GPS is unavailable or the server has rejected the coordinates. The parts of
	/// the reply are copied onto public members, which callers read after the call completes.
	/// </summary>
	public class GetWeatherService : BaseFrontpageService
	{
		public int ErrorCode;
		public bool IsGPSData;
		public WeatherLocationDataVO WeatherLocationDataVO;
		public CurrentConditionsDataVO CurrentConditionsDataVO;
		public RewardDataVO RewardDataVO;
		public List<ConditionDetailsDataVO> ConditionDetailsDataVO;
		public List<HourlyForecastDataVO> HourlyForecastDataVO;
		public List<DailyForecastDataVO> DailyForecastDataVO;
		public List<SunriseDataVO> SunriseDataVO;

		public GetWeatherService(bool forceZipcode)
		{
			LocationServiceManager location = AppContent.Instance.LocationServiceManager;
			IsGPSData = !forceZipcode && !LocationServiceManager.invalidGPSCoords && location != null && location.IsLocationAvailable;

			if (IsGPSData)
			{
				URL = AppContent.Instance.Environment + ServerConstants.SERVICE_GET_WEATHER_BY_LAT_LONG;
				AddParam("lat", location.Coordinates.x.ToString(CultureInfo.InvariantCulture));
				AddParam("long", location.Coordinates.y.ToString(CultureInfo.InvariantCulture));
			}
			else
			{
				string zipcode = AppContent.Instance.UserData.DefaultWeatherZipCode;
				zipcode = String.IsNullOrEmpty(zipcode) ? AppContent.Instance.AppData.Config.DefaultZipcode : zipcode;

				URL = AppContent.Instance.Environment + ServerConstants.SERVICE_GET_WEATHER_BY_ZIPCODE;
				AddParam("zipcode", zipcode);
			}
		}

		/// <summary>
		/// ErrorCode is set whether or not validation passes: 250 means the location could not be
		/// determined and 251 that the coordinates were bad. After a 251 GPS is no longer used, so
		/// the retry the callers make goes by zip code.
		/// </summary>
		protected override bool ValidateResponseData()
		{
			BaseNetDataVO weatherDataVO = new WeatherDataVO();
			bool isValid = ValidateBaseNetDataVO(ref weatherDataVO);

			ErrorCode = weatherDataVO.ErrorCode;
			if (ErrorCode == 251)
			{
				LocationServiceManager.invalidGPSCoords = true;
			}

			if (isValid)
			{
				WeatherDataVO vo = (WeatherDataVO)weatherDataVO;
				WeatherLocationDataVO = vo.WeatherLocationDataVO;
				CurrentConditionsDataVO = vo.CurrentConditionsDataVO;
				RewardDataVO = vo.RewardDataVO;
				ConditionDetailsDataVO = vo.ConditionDetailsDataVO;
				HourlyForecastDataVO = vo.HourlyForecastDataVO;
				DailyForecastDataVO = vo.DailyForecastDataVO;
				SunriseDataVO = vo.SunriseDataVO;
			}

			return isValid;
		}
	}
}
