/*
 * Parses a weather response. DeserializeData reads a nested WeatherInfo under "weatherInfo" and
 * copies its copy text, location, current conditions, reward and lists onto WeatherDataVO, so both
 * objects refer to the same child objects. CurrentConditionsDataVO turns its numeric icon code
 * into a sprite name by indexing WEATHER_ICON_SPRITES_LOOKUP. It then loads that sprite from an
 * atlas and caches the result.
 */
using UnityEngine;
using System.Collections.Generic;
using Altetia.Data;
using Altetia.Util;
using DRAVAVAN.Frontpage.Data.Content;

namespace DRAVAVAN.Frontpage.Data
{
	public class WeatherDataVO : BaseNetDataVO
	{
		public string LookingAheadCopy;
		public WeatherLocationDataVO WeatherLocationDataVO;
		public CurrentConditionsDataVO CurrentConditionsDataVO;
		public RewardDataVO RewardDataVO;
		public List<ConditionDetailsDataVO> ConditionDetailsDataVO;
		public List<HourlyForecastDataVO> HourlyForecastDataVO;
		public List<DailyForecastDataVO> DailyForecastDataVO;
		public List<SunriseDataVO> SunriseDataVO;

		public WeatherDataVO() 
		{
		}

		/// <summary>
		/// Sprite names indexed directly by the icon code. The 40 entries cover codes 0 to 39,
		/// entries 0 and 1 share one name, and code 7 gives "Icon_Cloudy_7".
		/// </summary>
		public static readonly string[] WEATHER_ICON_SPRITES_LOOKUP = {
			"Icon_Sunny_1",
			"Icon_Sunny_1",
			"Icon_Mostly-Sunny_2",
			"Icon_Partly-Sunny_3",
			"Icon_Intermittent-Clouds_4",
			"Icon_Hazy-Sunshine_5",
			"Icon_Mostly-Cloudy_6",
			"Icon_Cloudy_7",
			"Icon_Dreary-Overcast_8",
			"Icon_Fog_9",
			"Icon_Showers_10",
			"Icon_Mostly-cloudy-with-Showers_11",
			"Icon_Partly-Sunny-with-Showers_12",
			"Icon_Thunderstorms_13",
			"Icon_Mostly-Cloudy-with-Thunderstorms_14",
			"Icon_Partly-Cloudy-with-Thunderstorms_15",
			"Icon_Rain_16",
			"Icon_Flurries_17",
			"Icon_Mostly-Cloudy-with-Flurries_18",
			"Icon_Partly-Sunny-with-Flurries_19",
			"Icon_Snow_20",
			"Icon_Partly-Sunny-with-Snow_21",
			"Icon_Ice_22",
			"Icon_Sleet_23",
			"Icon_Freezing-Rain_24",
			"Icon_Rain-and-Snow_25",
			"Icon_Hot_26",
			"Icon_Cold_27",
			"Icon_Windy_28",
			"Icon_Clear_29",
			"Icon_Mostly-Clear_30",
			"Icon_Partly-Cloudy_31",
			"Icon_Intermittent-Clouds_32",
			"Icon_Hazy-Moon_33",
			"Icon_Mostly-Cloudy_34",
			"Icon_Partly-Cloudy-with-Showers_35",
			"Icon_Mostly-Cloudy-with-Showers_36",
			"Icon_Mostly-Cloudy-with-Thunderstorms_37",
			"Icon_Mostly-Cloudy-with-Flurries_38",
			"Icon_Mostly-Cloudy-with-Snow_39"
		};
		
		public override void DeserializeData() 
		{
			// Child objects and lists are assigned by reference; the WeatherInfo itself is not
			// kept on this object.
			var weatherInfo = Serialization.DeserializeElementVO<WeatherInfo>("weatherInfo");
			this.LookingAheadCopy = weatherInfo.LookingAheadCopy;
			this.WeatherLocationDataVO = weatherInfo.WeatherLocationDataVO;
			this.CurrentConditionsDataVO = weatherInfo.CurrentConditionsDataVO;
			this.RewardDataVO = weatherInfo.RewardDataVO;
			this.ConditionDetailsDataVO = weatherInfo.ConditionDetailsDataVO;
			this.HourlyForecastDataVO = weatherInfo.HourlyForecastDataVO;
			this.DailyForecastDataVO = weatherInfo.DailyForecastDataVO;
			this.SunriseDataVO = weatherInfo.SunriseDataVO;
		}
		protected override void DisposeSelf()
		{		
			base.DisposeSelf ();
		}
	}

	/// <summary>
	/// Has the same fields as WeatherDataVO and is the parse target for the "weatherInfo" object.
	/// </summary>
	public class WeatherInfo : Altetia.Data.KAbstractDataVO
	{
		public string LookingAheadCopy;
		public WeatherLocationDataVO WeatherLocationDataVO;
		public CurrentConditionsDataVO CurrentConditionsDataVO;
		public RewardDataVO RewardDataVO;
		public List<ConditionDetailsDataVO> ConditionDetailsDataVO;
		public List<HourlyForecastDataVO> HourlyForecastDataVO;
		public List<DailyForecastDataVO> DailyForecastDataVO;
		public List<SunriseDataVO> SunriseDataVO;

		public WeatherInfo() 
		{
			OptInSerialization();
		}
		public override void DeserializeProperties() 
		{
			LookingAheadCopy = Serialization.DeserializeElement<string>("lookingAheadCopy");
			this.WeatherLocationDataVO = Serialization.DeserializeElementVO<WeatherLocationDataVO>("location");
			this.CurrentConditionsDataVO = Serialization.DeserializeElementVO<CurrentConditionsDataVO>("currentConditions");
			this.RewardDataVO = Serialization.DeserializeElementVO<RewardDataVO>("reward");
			this.ConditionDetailsDataVO = Serialization.DeserializeListVO<ConditionDetailsDataVO>("conditionDetails");
			this.HourlyForecastDataVO = Serialization.DeserializeListVO<HourlyForecastDataVO>("hourlyForecast");
			// The daily forecast list is read from the "fiveDayForecast" key.
			this.DailyForecastDataVO = Serialization.DeserializeListVO<DailyForecastDataVO>("fiveDayForecast");
			this.SunriseDataVO = Serialization.DeserializeListVO<SunriseDataVO>("sunrise");
		}

		protected override void DisposeSelf()
		{		
			base.DisposeSelf ();
		}
	}

	/// <summary>
	/// Location key and display names, read from "locationKey", "city" and "state".
	/// </summary>
	public class WeatherLocationDataVO : Altetia.Data.KAbstractDataVO 
	{
		public string LocationKey;
		public string City;
		public string State;

		public WeatherLocationDataVO() 
		{
			OptInSerialization();
		}
		public override void DeserializeProperties()
		{
			LocationKey = Serialization.DeserializeElement<string>("locationKey");
			City = Serialization.DeserializeElement<string>("city");
			State = Serialization.DeserializeElement<string>("state");
		}

		protected override void DisposeSelf()
		{		
			base.DisposeSelf ();
		}
	}
	
	public class CurrentConditionsDataVO : Altetia.Data.KAbstractDataVO 
	{
		public int Temperature;
		public int High;
		public int Low;
		/// <summary>
		/// Raw icon code; it is private, so callers see it only through WeatherIconSprite.
		/// </summary>
		private int Icon;
		public string Text;
		private Sprite m_weatherIconSprite = null;

		/// <summary>
		/// Loaded on first access and then cached. A code outside 0 to 39 falls back to entry 0: 7
		/// gives "Icon_Cloudy_7", while -1 or 40 gives "Icon_Sunny_1". Once loaded, the cached
		/// sprite is returned even if Icon is read again later. A null load result is retried on
		/// the next access.
		/// </summary>
		public Sprite WeatherIconSprite {
            get
            {
				if (m_weatherIconSprite == null)
                {
					string spriteName = WeatherDataVO.WEATHER_ICON_SPRITES_LOOKUP[0];
					if (Icon >= 0 && Icon < WeatherDataVO.WEATHER_ICON_SPRITES_LOOKUP.Length)
					{
						spriteName = WeatherDataVO.WEATHER_ICON_SPRITES_LOOKUP[Icon];
					}
                    m_weatherIconSprite = AppContent.Instance.LoadSpriteFromAtlas("WeatherUIAssets_KUSpriteLookup.prefab", spriteName);
                }
                return m_weatherIconSprite;
            }
        }
		public CurrentConditionsDataVO() 
		{
			OptInSerialization();
		}
		public override void DeserializeProperties()
		{
			Temperature = Serialization.DeserializeElement<int>("temperature");
			High = Serialization.DeserializeElement<int>("high");
			Low = Serialization.DeserializeElement<int>("low");
			Icon = Serialization.DeserializeElement<int>("icon");
			Text = Serialization.DeserializeElement<string>("text");
		}

		protected override void DisposeSelf()
		{		
			base.DisposeSelf ();
		}
	}
	
	/// <summary>
	/// A condition detail: a copy key and a text, both read as strings.
	/// </summary>
	public class ConditionDetailsDataVO : Altetia.Data.KAbstractDataVO 
	{
		public string CopyKey;
		public string Text;

		public ConditionDetailsDataVO() 
		{
			OptInSerialization();
		}
		public override void DeserializeProperties()
		{
			CopyKey = Serialization.DeserializeElement<string>("copyKey");
			Text = Serialization.DeserializeElement<string>("text");
		}

		protected override void DisposeSelf()
		{		
			base.DisposeSelf ();
		}
	}
}
