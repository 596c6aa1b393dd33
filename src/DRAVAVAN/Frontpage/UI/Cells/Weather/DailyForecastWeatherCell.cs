/*
 * Weather cell for one day of the forecast. It fills the description, temperature and date labels
 * and the weather icon, then sizes the icon to its sprite.
 */
using Altetia.UGUI.Controls;
using Altetia.Util;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Net;
using DRAVAVAN.Frontpage.UI.Controls;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DRAVAVAN.Frontpage.UI.Cells.Weather
{
    public class DailyForecastWeatherCell : Cell
    {
        [Header("TextMeshProUGUIs:")]
        [SerializeField]
        private TextMeshProUGUI m_lblForcast;

        [SerializeField]
        private TextMeshProUGUI m_lblTemperature;

        [SerializeField]
        private TextMeshProUGUI m_lblDate;

        [SerializeField]
        [Header("Images:")]
        private Image m_uiWeatherIcon;

        public void Init(string forecastdDesdcription, string temperature, string date, Sprite weatherSprite)
        {
            m_lblDate.text = date;
            m_lblForcast.text = forecastdDesdcription;
            m_lblTemperature.text = temperature;
            m_uiWeatherIcon.sprite = weatherSprite;

            // Native sizing waits one frame and is skipped if the cell is disposed before then.
            UpdateUtil.CallLaterFrames(1, () =>
            {
                if (IsDisposed) return;
                // Resizes the icon to the pixel size of the sprite assigned above.
                m_uiWeatherIcon.SetNativeSize();
            });
        }
        protected override void DisposeSelf()
        {            
            base.DisposeSelf();
        }
    }
}
