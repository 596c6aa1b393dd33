/*
 * Weather cell for one hour of the forecast. It keeps temperature, precipitation and humidity
 * strings so one shared label can switch between them without new data. Temperature is shown
 * first, and the icon is sized to its sprite one frame after setup.
 */
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Net;
using DRAVAVAN.Frontpage.UI.Controls;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Altetia.Core;
using Altetia.Util;

namespace DRAVAVAN.Frontpage.UI.Cells.Weather
{
    public class HourlyForecastWeatherCell : Cell
    {
        [SerializeField]
        [Header("TextMeshProUGUIs:")]
        private TextMeshProUGUI m_lblHour;

        [SerializeField]
        private TextMeshProUGUI m_lblForcast;

        [SerializeField]
        [Header("Images:")]
        private Image m_uiWeatherIcon;

        private string m_strTemperature;
        private string m_strPrecipitation;
        private string m_strHumidity;

        public void SetHourlyForecast(string hour, string temperature, string precipitation, string humidity, Sprite weatherIconSprite)
        {
            m_lblHour.text = hour;
            // The forecast label starts on temperature. The Show methods below switch it to one of
            // the stored values.
            m_lblForcast.text = temperature;

            // The three values are kept so the label can be switched later without calling
            // SetHourlyForecast again.
            m_strTemperature = temperature;
            m_strPrecipitation = precipitation;
            m_strHumidity = humidity;
            m_uiWeatherIcon.sprite = weatherIconSprite;

            // Native sizing waits one frame and is skipped if the cell is disposed before then.
            UpdateUtil.CallLaterFrames(1, ()=>
            {
                if (IsDisposed) return;
                m_uiWeatherIcon.SetNativeSize();
            });
        }

        /// <summary>
        /// Each Show method only swaps the label text to a stored value. Before SetHourlyForecast
        /// runs, the stored values are null.
        /// </summary>
        public void ShowTemperatureForecast()
        {
            m_lblForcast.text = m_strTemperature;
        }

        public void ShowPrecipitationForecast()
        {
            m_lblForcast.text = m_strPrecipitation;
        }

        public void ShowHumidityForecast()
        {
            m_lblForcast.text = m_strHumidity;
        }

        protected override void DisposeSelf()
        {
            base.DisposeSelf();
        }
    }
}
