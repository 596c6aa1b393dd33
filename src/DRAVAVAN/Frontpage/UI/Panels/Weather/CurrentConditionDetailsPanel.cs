using System.Collections.Generic;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.UI.Cells;
using DRAVAVAN.Frontpage.UI.Cells.Weather;
using DRAVAVAN.Frontpage.UI.Controls;
using UnityEngine;
using UnityEngine.UI;

namespace DRAVAVAN.Frontpage.UI.Panels.Weather
{
	/// <summary>
	/// Shows one cell per weather condition detail. The cells are pooled and reused across
	/// refreshes.
	/// </summary>
	public class CurrentConditionDetailsPanel : Panel
	{
		/*===========================================================================
		SERIALIZED ACCESSORS
		=============================================================================*/
		[SerializeField]
		private Transform m_weatherContentPanel;
		/// <summary>
		/// A pass-up vertical behaviour is added to this scroll rect in Init.
		/// </summary>
		[SerializeField]
		private ScrollRect m_panelScrollRect;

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
		PUBLIC METHODS
		=============================================================================*/
		
		public void Init(ScrollRect mainScrollRect)
		{
			// Init must run once before the first refresh. Calling it again adds a second scroll
			// behaviour component.
			m_lstCellPool = new List<Cell>();

			// Added at runtime and linked to the main scroll rect passed in.
			var scrollBehaviour = m_panelScrollRect.gameObject.AddComponent<PassUpVerticalScrollBehaviour>();
			scrollBehaviour.ParentScrollRect = mainScrollRect;
		}

		/// <summary>
		/// Refreshes the condition for this panel. If n elements exist in the pool, it will
		/// reuse them as long as they are needed, if more cells are required then there are in the
		/// pool, they will be created from the asset bundle and there after reused across data resets.
		/// </summary>
		/// <param name="conditionDetailsIterator">Condition details according to the current weather</param>
		public void RefreshCondition(IEnumerator<ConditionDetailsDataVO> conditionDetailsIterator)
		{

			//We need n amount of elements to display what is currently being supplied by the API
			var poolIterator = (IEnumerator<Cell>) m_lstCellPool.GetEnumerator();
			// Holds the cells created on this refresh. They are added to the end of the pool only
			// after the trimming below.
			List<Cell> lstRemovedCells = new List<Cell>();
			// Counts the pooled cells that were reused. Pool entries from this index onward are
			// trimmed below.
			int amountOfFilledElements = 0;

			// The details are read in order. Cell k shows detail k.
			while (conditionDetailsIterator.MoveNext())
			{
				// An existing cell is reused while the pool still has one. New cells are created
				// only after the pool runs out.
				if (poolIterator.MoveNext())
				{
					(poolIterator.Current as CurrentConditionsWeatherCell).SetCondition(
						AppContent.LocaleManagerInstance.GetCopy(conditionDetailsIterator.Current.CopyKey),
						conditionDetailsIterator.Current.Text);
					// This counts reused cells only. Newly created cells are kept apart in the
					// other list.
					amountOfFilledElements++;
				}
				else
				{
					// Any detail beyond the current pool size gets a newly created cell.
					var cell = Cell.Create("WeatherCellConditions.prefab") as CurrentConditionsWeatherCell;
					cell.SetCondition(AppContent.LocaleManagerInstance.GetCopy(conditionDetailsIterator.Current.CopyKey),
						conditionDetailsIterator.Current.Text);
					cell.SetContentPanel(m_weatherContentPanel);
					// The new cell is held here. Adding it to the pool during enumeration would
					// invalidate the pool iterator.
					lstRemovedCells.Add(cell);
				}
			}

			//Clear any remaining cells that are unneeded
			for (int i = m_lstCellPool.Count - 1; i >= amountOfFilledElements; i--)
			{
				// Reused cells sit first, so unused cells form a tail that is disposed from the
				// end. With a pool of 5 and 3 details, indices 4 and 3 are disposed.
				m_lstCellPool[i].Dispose();
				m_lstCellPool[i] = null;
			}

			//If the amount of cells is not the same as the needed amount of cells, purge
			//the rest of the unused cells.
			if (!amountOfFilledElements.Equals(m_lstCellPool.Count))
			{
				// With a pool of 5 and 3 reused, this removes 2 entries starting at index 3.
				m_lstCellPool.RemoveRange(amountOfFilledElements, m_lstCellPool.Count-amountOfFilledElements);
			}

			//Add back all our generated cells to the pool.
			m_lstCellPool.AddRange(lstRemovedCells);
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
