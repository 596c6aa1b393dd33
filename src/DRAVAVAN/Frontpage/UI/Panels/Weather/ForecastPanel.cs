/*
 * Shows a localized forecast header, set once on wake, and a forecast text that callers replace
 * through RefreshForecastText.
 */
using DRAVAVAN.Frontpage.Data.Content;
using TMPro;
using UnityEngine;

namespace DRAVAVAN.Frontpage.UI.Panels.Weather
{
	public class ForecastPanel : Panel
	{		
		//=============================================================================
		// SERIALIZED ACCESSORS
		//=============================================================================
		
		[SerializeField]
		[Header("TextMeshProUGUIs:")]
		private TextMeshProUGUI m_lblHeader,
								m_lblForcast;

		/*===========================================================================
		MONOBEHAVIOUR METHODS
		=============================================================================*/

		public override void Awake()
		{
			base.Awake();
			// The header copy is looked up only here, after the base Awake, so it keeps whatever
			// copy the locale manager returned when the panel woke.
			m_lblHeader.text = AppContent.LocaleManagerInstance.GetCopy("CP_WEATHER_FORECAST_PANEL_HDR");
		}

		/*===========================================================================
		PUBLIC METHODS
		=============================================================================*/

		/// <summary>
		/// Refreshes the forecast.
		/// </summary>
		/// <param name="forcast">Forcast string</param>
		public void RefreshForecastText(string forcast)
		{
			// The string is shown exactly as given, with no localization or formatting, and an
			// empty string leaves the label blank.
			m_lblForcast.text = forcast;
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
