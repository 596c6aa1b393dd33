/*
 * Holds one hour of forecast data read from serialized elements, with temperature and relative
 * humidity as integers and the date and hour as text. WeatherIconSprite maps Icon to an atlas
 * sprite as the daily forecast does, falls back to lookup index 0 for an out-of-range Icon, and
 * caches the sprite until it reads as null.
 */
using Altetia.Util;
using UnityEngine;
using Altetia.Data;
using Altetia.Core;
using DRAVAVAN.Frontpage.Data.Content;

namespace DRAVAVAN.Frontpage.Data
{
	public class HourlyForecastDataVO : KAbstractDataVO
	{

		public string Timestamp;
		public string Text;
		public string Date;
		public string Hour;
		public int Icon;
		public int Temperature;
		public int Precipitation;
		public int RelativeHumidity;

		private Sprite m_weatherIconSprite;

		public HourlyForecastDataVO()
		{
			OptInSerialization();
		}

		public Sprite WeatherIconSprite
		{
			get
			{	
				if (m_weatherIconSprite==null)
				{
					string iconKey = WeatherDataVO.WEATHER_ICON_SPRITES_LOOKUP[0];

					if(Icon >= 0 && Icon < WeatherDataVO.WEATHER_ICON_SPRITES_LOOKUP.Length)
						iconKey = WeatherDataVO.WEATHER_ICON_SPRITES_LOOKUP[Icon];

					m_weatherIconSprite = AppContent.Instance.LoadSpriteFromAtlas("WeatherUIAssets_KUSpriteLookup.prefab", iconKey);
				}

				return m_weatherIconSprite;
			}
		}

		/// <summary>
		/// Fields are read by fixed element names; the timestamp is kept as a string and is not
		/// parsed here.
		/// </summary>
		public override void DeserializeProperties()
		{
			Timestamp = Serialization.DeserializeElement<string>("timestamp");
			Text=Serialization.DeserializeElement<string>("text");
			Date=Serialization.DeserializeElement<string>("dateAsText");
			Hour=Serialization.DeserializeElement<string>("hourAsText");
			Icon=Serialization.DeserializeElement<int>("icon");
			Temperature=Serialization.DeserializeElement<int>("temperature");
			Precipitation=Serialization.DeserializeElement<int>("precipitation");
			RelativeHumidity=Serialization.DeserializeElement<int>("relativeHumidity");
		}

		protected override void DisposeSelf()
		{
			base.DisposeSelf();
		}
	}
}
