/*
 * Holds one day of forecast data read from serialized elements and turns its Icon index into a
 * sprite from the weather atlas on first use. DeserializeProperties fills the public fields, and
 * WeatherIconSprite reads Icon after that and caches the sprite it loads.
 */
using System;
using Altetia.Util;
using UnityEngine;
using Altetia.Data;
using Altetia.Core;
using DRAVAVAN.Frontpage.Data.Content;

namespace DRAVAVAN.Frontpage.Data
{
    public class DailyForecastDataVO : KAbstractDataVO
    {

        public string Text;
        public string Date;
        public string DayOfWeek;
        public int Icon;
        public int Precipitation;
        public int High;
        public int Low;

        private Sprite m_weatherIconSprite;

        public DailyForecastDataVO()
        {
            OptInSerialization();
        }

        public Sprite WeatherIconSprite
        {
            get
            {
                // The sprite is cached after the first load, so a later change to Icon does not
                // change the returned sprite; a null load result is tried again on the next read.
                if (m_weatherIconSprite == null)
                {
                    // Index 0 is the fallback key: an Icon of -1, or one equal to the lookup's
                    // length, both load the sprite at index 0.
                    string iconKey = WeatherDataVO.WEATHER_ICON_SPRITES_LOOKUP[0];

                    if (Icon >= 0 && Icon < WeatherDataVO.WEATHER_ICON_SPRITES_LOOKUP.Length)
                        iconKey = WeatherDataVO.WEATHER_ICON_SPRITES_LOOKUP[Icon];

                    m_weatherIconSprite = AppContent.Instance.LoadSpriteFromAtlas("WeatherUIAssets_KUSpriteLookup.prefab", iconKey);
                }

                return m_weatherIconSprite;
            }
        }

        public override void DeserializeProperties()
        {

            Text = Serialization.DeserializeElement<string>("text");
            Date = Serialization.DeserializeElement<string>("dateAsText");
            DayOfWeek = Serialization.DeserializeElement<string>("dayOfWeekAsText");
            Icon = Serialization.DeserializeElement<int>("icon");
            Precipitation = Serialization.DeserializeElement<int>("precipitation");
            High = Serialization.DeserializeElement<int>("high");
            Low = Serialization.DeserializeElement<int>("low");
        }

        protected override void DisposeSelf()
        {
            base.DisposeSelf();
        }
    }
}
