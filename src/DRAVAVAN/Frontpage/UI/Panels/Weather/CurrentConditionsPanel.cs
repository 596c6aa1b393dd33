using System.Collections.Generic;
using DG.Tweening;
using Altetia.Util;
using DRAVAVAN.Frontpage.Data.Content;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DRAVAVAN.Frontpage.UI.Panels.Weather
{
	public class CurrentConditionsPanel : Panel 
	{
		/*===========================================================================
		SERIALIZED ACCESSORS
		=============================================================================*/

		[Header("TextMeshProUGUIs:")]
		[SerializeField]
		private TextMeshProUGUI m_lblLocation;
		[SerializeField]
		private TextMeshProUGUI m_lblCurrentTemperature;
		[SerializeField]
		private TextMeshProUGUI m_lblHighTemperature;
		[SerializeField]
		private TextMeshProUGUI m_lblLowTemperature;

		[Header("Images:")]
		[SerializeField]
		private Image m_uiWeatherIcon;

		/*===========================================================================
		PUBLIC METHODS
		=============================================================================*/

		/// <summary>
		/// Refreshs the panel with the supplied values
		/// </summary>
		/// <param name="city">Current city.</param>
		/// <param name="state">State of the city.</param>
		/// <param name="currentTemperature">Current temperature of city.</param>
		/// <param name="highTemperature">High temperature of city.</param>
		/// <param name="lowTemperature">Low temperature of city.</param>
		/// <param name="weatherIconSprite">Sprite icon of the weather condition itll be displayed in the center of the panel.</param>
		public void RefreshPanel(string city, string state, string currentTemperature, 
				string highTemperature, 
				string lowTemperature, 
				Sprite weatherIconSprite)
		{
			//Set these stats to display their needed information
			m_lblLocation.text = city + ", " + state;
			m_lblCurrentTemperature.text = currentTemperature + AppContent.LocaleManagerInstance.GetCopy("CP_DEGREE_SYMBOL");

			//Build a Low & High

			Dictionary<string, string> copyVariables = new Dictionary<string, string>();
			copyVariables.Add("CV_TEMPERATURE", highTemperature);

			string high = AppContent.LocaleManagerInstance.ReplaceVariables(AppContent.LocaleManagerInstance.GetCopy("CP_WEATHER_HIGH"), copyVariables);
			copyVariables.Clear();
			copyVariables.Add("CV_TEMPERATURE", lowTemperature);
			string low = AppContent.LocaleManagerInstance.ReplaceVariables(AppContent.LocaleManagerInstance.GetCopy("CP_WEATHER_LOW"), copyVariables);

			m_lblHighTemperature.text = high;
			m_lblLowTemperature.text = low;
			m_uiWeatherIcon.sprite = weatherIconSprite;

			//We need to call get native size
			UpdateUtil.CallLaterFrames(1, () => {
				if(IsDisposed){return;}
				m_uiWeatherIcon.SetNativeSize();
			});
		}

		//=============================================================================
		// PRIVATE METHODS
		//=============================================================================

		/// <summary>
		/// Disposes the self.
		/// </summary>
		protected override void DisposeSelf()
		{
			base.DisposeSelf();
		}
	}
}
