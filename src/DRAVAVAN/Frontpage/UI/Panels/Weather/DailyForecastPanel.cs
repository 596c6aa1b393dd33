using System.Collections.Generic;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.UI.Cells;
using DRAVAVAN.Frontpage.UI.Cells.Weather;
using DRAVAVAN.Frontpage.UI.Controls;
using DRAVAVAN.Frontpage.UI.Panels.Generic;
using TMPro;
using UnityEngine;

namespace DRAVAVAN.Frontpage.UI.Panels.Weather
{
	/// <summary>
	/// Daily forecast list. It has pooled cells and a dropdown that controls how many days are
	/// visible.
	/// </summary>
	public class DailyForecastPanel : Panel
	{	
		/*===========================================================================
		SERIALIZED ACCESSORS
		=============================================================================*/

		[SerializeField]
		[Header("Transforms:")]
		private Transform m_weatherContentPanel;

		/// <summary>
		/// Header and more-or-less labels, both filled from localized copy in Init.
		/// </summary>
		[SerializeField]
		[Header("TextMeshProUGUIs:")]
		private TextMeshProUGUI m_lblHeader,
								m_lblMoreLess;
		
		/// <summary>
		/// The dropdown whose label shows the chosen number of days.
		/// </summary>
		[SerializeField]
		[Header("Dropdowns:")]
		private DropdownPanel m_dropDownPanel;

		//=============================================================================
		// PRIVATE ACCESSORS
		//=============================================================================
		
		/// <summary>
		/// Pool of display cells which have been cleared and disposed
		/// because they are no longer needed, we hold onto them in case
		/// we need them for later
		/// </summary>
		private List<Cell> m_lstCellPool;
		
		/*===========================================================================
		MONOBEHAVIOUR METHODS
		=============================================================================*/

		public override void Awake()
		{
			// Kept so the base Panel still caches its CanvasGroup.
			base.Awake();
		}

		/*===========================================================================
		PUBLIC METHODS
		=============================================================================*/
		
		/// <summary>
		/// Initializes the panel.
		/// </summary>
		/// <param name="currentSelection">Current selection of the dropdown label.</param>
		/// <param name="handleDropDownOnClicked">Callback for when an element of the dropdown has been clicked on.</param>
		public void Init(string currentSelection, System.Action handleDropDownOnClicked)
		{
			// The dropdown is set up before the pool exists. Refresh calls need Init to have run
			// first.
			m_dropDownPanel.Init(currentSelection, handleDropDownOnClicked);
			
			// A new pool on each Init drops references to any earlier cells without disposing
			// them.
			m_lstCellPool = new List<Cell>();

			m_lblHeader.text = AppContent.LocaleManagerInstance.GetCopy("CP_WEATHER_DAILY_FORECAST_PANEL_HDR");
			m_lblMoreLess.text =  AppContent.LocaleManagerInstance.GetCopy("CP_WEATHER_DAILY_FORECAST_PANEL_MORE_LESS_DAYS");
		}
		
		/// <summary>
		/// Refreshes the daily forecast for this panel. If n elements exist in the pool, it will
		/// reuse them as long as they are needed, if more cells are required then there are in the
		/// pool, they will be created from the asset bundle and there after reused across data resets.
		/// </summary>
		/// <param name="iteratorForecast">Iterator holding daily forecast data.</param>
		public void RefreshDailyForecast(IEnumerator<DailyForecastDataVO> iteratorForecast)
		{
			
			//We need n amount of elements to display what is currently being supplied by the API
			IEnumerator<Cell> poolIterator = (IEnumerator<Cell>)m_lstCellPool.GetEnumerator();
			// Created cells wait here until the trimming below is done.
			List<Cell> lstRemovedCells = new List<Cell>();
			int amountOfFilledElements = 0;

			//Build our copy to dynamically inject the data duing build.
			string forecast = string.Empty;
			string temphighlow = string.Empty;
			string dayOfWeek = string.Empty;
			// One dictionary is reused for both templates and cleared before each one, so no key
			// from one template carries into the other.
			Dictionary<string, string> copyVariablesMap = new Dictionary<string, string>();

			while (iteratorForecast.MoveNext())
			{
				//First clear our dict.
				copyVariablesMap.Clear();
				
				//Build the description and precipitation under the DailyForecastDesc copy
				copyVariablesMap.Add("CV_FORECAST_DESC", iteratorForecast.Current.Text);
				// The number's ToString uses the current culture, so the decimal mark can differ
				// from one device to another.
				copyVariablesMap.Add("CV_PRECIPITATION", iteratorForecast.Current.Precipitation.ToString());

				forecast = AppContent.LocaleManagerInstance.ReplaceVariables(
					AppContent.LocaleManagerInstance.GetCopy("CP_WEATHER_DAILY_FORECAST_DESC_FRMT"), 
					copyVariablesMap);

				//Reuse the clear our v-map
				copyVariablesMap.Clear();

				copyVariablesMap.Add("CV_TEMP_HIGH", iteratorForecast.Current.High.ToString());
				copyVariablesMap.Add("CV_TEMP_LOW", iteratorForecast.Current.Low.ToString());

				temphighlow = AppContent.LocaleManagerInstance.ReplaceVariables(
					AppContent.LocaleManagerInstance.GetCopy("CP_WEATHER_DAILY_FORECAST_TEMP_FRMT"), 
					copyVariablesMap);

				//Build dayofweek h-copy
				dayOfWeek = iteratorForecast.Current.Date + " " + iteratorForecast.Current.DayOfWeek;

				// Reuses a pooled cell when there is one, and creates one only once the pool runs
				// out.
				if (poolIterator.MoveNext())
				{
					(poolIterator.Current as DailyForecastWeatherCell).
					Init(forecast, temphighlow, dayOfWeek, iteratorForecast.Current.WeatherIconSprite);
					amountOfFilledElements++;
				}
				else
				{
					//If we can't reuse an element then initialize a new one and add
					//it to the list to hold onto for later reuse.
					var cell = Cell.Create("WeatherCellDailyForecast.prefab") as DailyForecastWeatherCell;
					cell.Init(forecast, temphighlow, dayOfWeek, iteratorForecast.Current.WeatherIconSprite);
					cell.SetContentPanel(m_weatherContentPanel);
					// Held apart from the pool until the end, so the pool iterator stays valid.
					lstRemovedCells.Add(cell);
				}
			}

			//Clear any remaining cells that are unneeded
			for (int i = m_lstCellPool.Count - 1; i >= amountOfFilledElements; i--)
			{
				// Disposes the unused tail, counting down from the end of the pool.
				m_lstCellPool[i].Dispose();
				m_lstCellPool[i] = null;
			}

			//If the amount of cells is not the same as the needed amount of cells, purge
			//the rest of the unused cells.
			if (!amountOfFilledElements.Equals(m_lstCellPool.Count))
			{
				// With a pool of 7 and 5 reused, this removes 2 entries starting at index 5.
				m_lstCellPool.RemoveRange(amountOfFilledElements, m_lstCellPool.Count-amountOfFilledElements);
			}

			//Add back all our generated cells to the pool.
			m_lstCellPool.AddRange(lstRemovedCells);
		}

		/// <summary>
		/// Refreshes the amount of daily forecast cells the user wants to see as defined by the
		/// value in the dropdown label.
		/// </summary>
		/// <param name="amount">Amount of cells to show.</param>
		public void RefreshAmountOfDailyForecastCells(int amount)
		{
			// Only the dropdown label and cell visibility change here. No cells are created or
			// destroyed.
			var copyVariablesMap = new Dictionary<string, string>();
			copyVariablesMap.Add("CV_DAY_AMT", amount.ToString());

			// With an amount of 5, CV_DAY_AMT is set to "5" in the localized days text.
			m_dropDownPanel.CurrentSelection = AppContent.LocaleManagerInstance.
				ReplaceVariables(AppContent.LocaleManagerInstance.
					GetCopy("CP_WEATHER_DAILY_FORECAST_DAYS"),copyVariablesMap);
				
			// The first amount cells are shown and the rest are hidden. An amount of zero or less
			// hides them all, and an amount at or above the pool size shows every cell.
			for (int i = 0; i < m_lstCellPool.Count; i++)
			{
				// Pool order follows forecast order, so hiding by index keeps the earliest days
				// visible.
				m_lstCellPool[i].gameObject.SetActive(i < amount);
			}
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
