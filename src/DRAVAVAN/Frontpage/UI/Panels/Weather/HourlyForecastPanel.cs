/*
 * Fills a list of hourly weather cells and lets three buttons switch every cell between
 * temperature, precipitation and humidity views. Init must run first: it creates the cell pool,
 * localizes the button labels and makes the inner scroll rect pass vertical drags to the parent
 * scroll rect. RefreshHourlyForecast reuses pooled cells in order, creates cells for surplus
 * entries and disposes pooled cells left over. The toggle handlers recolour the buttons and switch
 * only the cells in the pool at the moment they run, so cells added by a later refresh are not
 * switched by an earlier click.
 */
using System;
using System.Collections.Generic;

using Altetia.UGUI.Controls;

using UnityEngine;
using UnityEngine.UI;

using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.UI.Cells;
using DRAVAVAN.Frontpage.UI.Cells.Weather;
using DRAVAVAN.Frontpage.UI.Controls;

namespace DRAVAVAN.Frontpage.UI.Panels.Weather
{
	public class HourlyForecastPanel : Panel
	{
		// inspector
		#region colors

		[HeaderAttribute("Colors:")]
		[SerializeField] private UnityEngine.Color m_colorBtnToggledOn;
		[SerializeField] private UnityEngine.Color m_colorBtnToggledOff;

		#endregion colors

		#region FPButtons

		[HeaderAttribute("FPButtons:")]
		[SerializeField] private FPButton m_btnShowTemperature;
		[SerializeField] private FPButton m_btnShowPrecipitation;
		[SerializeField] private FPButton m_btnShowHumidity;

		#endregion FPButtons
		#region images

		[HeaderAttribute("Images:")]
		[SerializeField] private Image m_uiShowTemperatureBtnImage;
		[SerializeField] private Image m_uiShowPrecipitationBtnImage;
		[SerializeField] private Image m_uinShowHumidityBtnImage;

		#endregion images
		#region textMeshProUGUIs

		[HeaderAttribute("TextMeshProUGUIs:")]
		[SerializeField] private TMPro.TextMeshProUGUI m_lblShowTemperatureBtn;
		[SerializeField] private TMPro.TextMeshProUGUI m_lblShowPrecipitationBtn;
		[SerializeField] private TMPro.TextMeshProUGUI m_lblShowHumidityBtn;

		#endregion textMeshProUGUIs
		#region transforms

		[HeaderAttribute("Transforms:")]
		[SerializeField] private Transform m_hourlyForecastContentPanel;

		#endregion transforms
		#region scrollRects

		[HeaderAttribute("ScrollRects:")]
		[SerializeField] private UnityEngine.UI.ScrollRect m_panelScrollRect;

		#endregion scrollRects

		// private
		private List<Cell> m_lstCellPool;
		
		// constants
		private readonly System.DateTime JAN_FIRST_1970 = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
		/// <summary>
		/// Evaluates to 3660 seconds; a leading forecast entry at least this far in the past is
		/// skipped.
		/// </summary>
		private readonly int SECONDS_IN_HOUR = ((60 * 60) + 60);
		/// <summary>
		/// Upper bound on how many entries one refresh shows.
		/// </summary>
		private readonly int MAX_HOURLY_FORECAST = 24;

		public override void Awake()
		{
			base.Awake();

			// button event listeners
			m_btnShowTemperature.OnClick += HandleShowTemperatureBtnOnClick;
			m_btnShowPrecipitation.OnClick += HandleShowRealfeelBtnOnClick;
			m_btnShowHumidity.OnClick += HandleShowHumidityBtnOnClick;
		}

		public void Init(ScrollRect mainScrollRect)
		{
			// hook up the ScrollRect for passing up veritical drag actions to the parent/main ScrollRect
			PassUpVerticalScrollBehaviour passUpVerticalScrollBehaviour = m_panelScrollRect.gameObject.AddComponent<PassUpVerticalScrollBehaviour>();
			passUpVerticalScrollBehaviour.ParentScrollRect = mainScrollRect;

			m_lstCellPool = new List<Cell>();

			// set the locale for the toggle btns
			m_lblShowTemperatureBtn.text = AppContent.LocaleManagerInstance.GetCopy("CP_WEATHER_HOURLY_TEMP_BTN");
			m_lblShowPrecipitationBtn.text = AppContent.LocaleManagerInstance.GetCopy("CP_WEATHER_HOURLY_PRECIPITATION_BTN");
			m_lblShowHumidityBtn.text = AppContent.LocaleManagerInstance.GetCopy("CP_WEATHER_HOURLY_HUMIDITY_BTN");
		}

		private Cell AddHourlyForecast(string hour, string temperature, string realfeel, string humidity, Sprite weatherIconSprite)
		{
			// The as cast assumes the prefab's cell is an HourlyForecastWeatherCell. The new cell
			// is not added to the pool here; the caller collects it.
			HourlyForecastWeatherCell hourlyForecastPanelCell = Cell.Create("WeatherCellHourlyForecast.prefab") as HourlyForecastWeatherCell;
			hourlyForecastPanelCell.SetHourlyForecast(hour, temperature, realfeel, humidity, weatherIconSprite);
			hourlyForecastPanelCell.SetContentPanel(m_hourlyForecastContentPanel);

			// return the newly created cell
			return hourlyForecastPanelCell;
		}

		public void RefreshHourlyForecast(IEnumerator<Data.HourlyForecastDataVO> iteratorHourlyForecast)
		{
			// enumerator of the cell pool
			IEnumerator<Cell> iteratorCellPool = m_lstCellPool.GetEnumerator();

			// create a list for capturing the newly cells
			List<Cell> lstHourlyForecastToAdd = new List<Cell>();

			// bIsFirst turns true at the first entry that passes the age check, and later entries
			// are never checked, so only leading stale entries are dropped.
			bool bIsFirst = false;
			int cellCount = 0;
			int _hourCount = 0;

			// get the current time and find the cutoff for the last hour
			while (iteratorHourlyForecast.MoveNext())
			{
				if (!bIsFirst)
				{
					// Timestamp is parsed as Unix milliseconds and compared with the current Unix
					// time. An entry two hours old gives -7200, which is at most -3660 and
					// skipped; one 30 minutes old gives -1800 and is kept. A Timestamp that is not
					// a whole number makes long.Parse throw.
					long seconds = (long.Parse(iteratorHourlyForecast.Current.Timestamp) - GetMilisencondsNow()) / 1000;
					if (seconds <= -SECONDS_IN_HOUR)
					{
						continue;
					}
				}

				bIsFirst = true;

				// Checked before incrementing, so at most 24 entries are shown and the rest of the
				// enumerator is left unread.
				if (_hourCount >= MAX_HOURLY_FORECAST) 
				{
					break;
				}

				_hourCount++;

				// A negative value shows the localized not-available copy; otherwise 40, for
				// example, becomes "40<sup>%</sup>", a TextMeshPro superscript percent sign.
				string precipitation = (iteratorHourlyForecast.Current.Precipitation < 0) ? AppContent.LocaleManagerInstance.GetCopy("CP_WEATHER_NA") : iteratorHourlyForecast.Current.Precipitation + "<sup>%</sup>";
				string humidity = (iteratorHourlyForecast.Current.RelativeHumidity < 0) ? AppContent.LocaleManagerInstance.GetCopy("CP_WEATHER_NA") : iteratorHourlyForecast.Current.RelativeHumidity + "<sup>%</sup>";

				// Pool cells are reused in order and cellCount counts them; only entries beyond
				// the pool size get new cells.
				if (iteratorCellPool.MoveNext())
				{
					(iteratorCellPool.Current as HourlyForecastWeatherCell).SetHourlyForecast(iteratorHourlyForecast.Current.Hour,
						iteratorHourlyForecast.Current.Temperature + AppContent.LocaleManagerInstance.GetCopy("CP_DEGREE_SYMBOL"),
							precipitation,
								humidity,
							iteratorHourlyForecast.Current.WeatherIconSprite);
					cellCount++;
					continue;
				}

				lstHourlyForecastToAdd.Add(AddHourlyForecast(iteratorHourlyForecast.Current.Hour,
					iteratorHourlyForecast.Current.Temperature + AppContent.LocaleManagerInstance.GetCopy("CP_DEGREE_SYMBOL"),
						precipitation,
							humidity,
					iteratorHourlyForecast.Current.WeatherIconSprite));
			}

			// remove extra cells (if any)
			for (int i = (m_lstCellPool.Count - 1); i >= cellCount; --i)
			{
				// Cells from index cellCount upward received no entry this time. A pool of 24 with
				// 5 kept entries gives cellCount 5, so cells 23 down to 5 are disposed and
				// RemoveRange(5, 19) drops them; a pool of 10 with 24 entries reuses all 10,
				// removes nothing and appends 14 new cells.
				m_lstCellPool[i].Dispose();
				m_lstCellPool[i] = null;
			}

			// Skips RemoveRange when every pooled cell was reused.
			if (!cellCount.Equals(m_lstCellPool.Count))
			{
				m_lstCellPool.RemoveRange(cellCount, (m_lstCellPool.Count - cellCount));
			}

			// apend the newly created cells to the cell list
			m_lstCellPool.AddRange(lstHourlyForecastToAdd);
		}

		/// <summary>
		/// Unix time in milliseconds, the same scale the Timestamp values are compared at.
		/// </summary>
		private long GetMilisencondsNow()
		{
			// get the elapsed time since Jan 1st 1970 (i.e. Unix time)
			return (long)((System.DateTime.UtcNow - JAN_FIRST_1970).TotalMilliseconds);
		}

		public void ToggleDefault()
		{
			// The handler ignores sender and args, so nulls are fine; this selects the temperature
			// view.
			HandleShowTemperatureBtnOnClick(null, null);
		}

		private void HandleShowTemperatureBtnOnClick(object sender, UGUIInteractionEventArgs e)
		{
			// Every button is reset to the off colour first, so only the chosen one shows the on
			// colour.
			ToggleOffAllBtns();
			m_uiShowTemperatureBtnImage.color = m_colorBtnToggledOn;
			// iterate through all the cells
			foreach (HourlyForecastWeatherCell hourlyForecastCell in m_lstCellPool)
			{
				hourlyForecastCell.ShowTemperatureForecast();
			}
		}

		/// <summary>
		/// Bound to the precipitation button in Awake; it switches cells to the precipitation view.
		/// </summary>
		private void HandleShowRealfeelBtnOnClick(object sender, UGUIInteractionEventArgs e)
		{
			ToggleOffAllBtns();
			m_uiShowPrecipitationBtnImage.color = m_colorBtnToggledOn;
			// iterate through all the cells
			foreach (HourlyForecastWeatherCell hourlyForecastCell in m_lstCellPool)
			{
				hourlyForecastCell.ShowPrecipitationForecast();
			}
		}

		private void HandleShowHumidityBtnOnClick(object sender, UGUIInteractionEventArgs e)
		{
			ToggleOffAllBtns();
			m_uinShowHumidityBtnImage.color = m_colorBtnToggledOn;
			// iterate through all the cells
			foreach (HourlyForecastWeatherCell hourlyForecastCell in m_lstCellPool)
			{
				hourlyForecastCell.ShowHumidityForecast();
			}
		}

		private void ToggleOffAllBtns()
		{
			m_uiShowTemperatureBtnImage.color = m_colorBtnToggledOff;
			m_uiShowPrecipitationBtnImage.color = m_colorBtnToggledOff;
			m_uinShowHumidityBtnImage.color = m_colorBtnToggledOff;
		}

		/// <summary>
		/// Detaches the three handlers Awake attached before the base disposal runs.
		/// </summary>
		protected override void DisposeSelf()
		{
			// remove button event listeners
			m_btnShowTemperature.OnClick -= HandleShowTemperatureBtnOnClick;
			m_btnShowPrecipitation.OnClick -= HandleShowRealfeelBtnOnClick;
			m_btnShowHumidity.OnClick -= HandleShowHumidityBtnOnClick;

			// set
			base.DisposeSelf();
		}
	}
}
