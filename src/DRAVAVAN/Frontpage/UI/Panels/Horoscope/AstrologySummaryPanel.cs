using UnityEngine;
using UnityEngine.UI;
using Altetia.Util;
using DRAVAVAN.Frontpage.UI.Controls;
using Altetia.Core;
using DRAVAVAN.Frontpage.Data.Content;
using System.Collections.Generic;
using DRAVAVAN.Frontpage.Data;

namespace DRAVAVAN.Frontpage.UI.Panels.Horoscope
{
	/// <summary>
	/// Shows three horoscope pages (yesterday, today, tomorrow) in a scroller. The middle page,
	/// index 1, is today's and is the one brought into view.
	/// </summary>
	public class AstrologySummaryPanel : Panel
	{ 
		[Header("TextMeshProUGUIs:")]
		[SerializeField]
		private TMPro.TextMeshProUGUI m_lblYesturdaysAstrologySymbol;
		[SerializeField]
		private TMPro.TextMeshProUGUI m_lblYesturdaysAstrologyDateRange;
		[SerializeField]
		private TMPro.TextMeshProUGUI m_lblYesturdaysAstrologySummary;
		[SerializeField]
		private TMPro.TextMeshProUGUI m_lblTodaysAstrologySymbol;
		[SerializeField]
		private TMPro.TextMeshProUGUI m_lblTodaysAstrologyDateRange;
		[SerializeField]
		private TMPro.TextMeshProUGUI m_lblTodaysAstrologySummary;
		[SerializeField]
		private TMPro.TextMeshProUGUI m_lblTomorrowsAstrologySymbol;
		[SerializeField]
		private TMPro.TextMeshProUGUI m_lblTomorrowsAstrologyDateRange;
		[SerializeField]
		private TMPro.TextMeshProUGUI m_lblTomorrowsAstrologySummary;
		[Header("Images:")]
		[SerializeField]
		private Image m_uiYesturdaysHoroscopeSymbol;
		[SerializeField]
		private Image m_uiTodaysHoroscopeSymbol;
		[SerializeField]
		private Image m_uiTomorrowsHoroscopeSymbol;

		[Header("Transforms:")]
		[SerializeField]
		private Transform m_todaysHoroscopeTransform;
		[Header("RectTransforms:")]
		[SerializeField]
		private List<RectTransform> m_contentPanelRectTransform;

		[Header("Behaviours:")]
		[SerializeField]
		private ScrollBehaviour m_scrollBehaviour;

		/*===========================================================================
		MONOBEHAVIOUR METHODS
		=============================================================================*/

		public override void Awake()
		{
			// Kept so the base Panel still caches its CanvasGroup. An override that drops this
			// call would break DisablePanelInteraction and EnablePanelInteraction.
			base.Awake();
		}

		/*===========================================================================
		PUBLIC METHODS
		=============================================================================*/

		/// <summary>
		/// Pass along the root scroll rect to the scroll behaviour, set the scroller to the second element,
		/// and set the text copy and the font sizes for the astrology text boxes
		/// </summary>
		public void Init(ScrollRect parentScrollRect)
		{
			// The root scroll rect is handed over before the deferred refresh below, so that
			// refresh already sees it.
			m_scrollBehaviour.SetRootScrollRect(parentScrollRect);
			// Waits one frame so the content RectTransforms have a layout before the scroller
			// measures them. The panel may be disposed during that frame, hence the check inside.
			UpdateUtil.CallLaterFrames(1, () => {
				if(IsDisposed){return;}
				m_scrollBehaviour.RefreshItemsInScroller(m_contentPanelRectTransform);
				// Index 1 is today's page, the middle of the three.
				m_scrollBehaviour.ResetScrollerToIndex(1);
			});

			// The same configured size is applied to all three summaries, so the pages match when
			// the user swipes between them.
			m_lblYesturdaysAstrologySummary.fontSize = AppContent.Instance.AppData.Config.HoroscopeAstrologyFontSize;
			m_lblTodaysAstrologySummary.fontSize = AppContent.Instance.AppData.Config.HoroscopeAstrologyFontSize;
			m_lblTomorrowsAstrologySummary.fontSize = AppContent.Instance.AppData.Config.HoroscopeAstrologyFontSize;
		}

		/// <summary>
		/// Takes the yesturdaysHoroscopeData, todaysHoroscopeData, and the tomorrowsHoroscopeData
		/// to update all the labels in the 3 horoscope sections; yesturdays, todays & tomorrows
		/// </summary>
		/// <param name="yesturdaysHoroscopeData">HoroscopeDataVO holder of yestherdays horoscope data</param>
		/// <param name="todaysHoroscopeData">HoroscopeDataVO holder of todays horoscope data</param>
		/// <param name="tomorrowsHoroscopeData">HoroscopeDataVO holder of tommorows horoscope data</param>
		public void RefreshHoroscope(HoroscopeDataVO yesturdaysHoroscopeData,
			HoroscopeDataVO todaysHoroscopeData,
			HoroscopeDataVO tomorrowsHoroscopeData)
		{
			// Each day gets its own symbol, date range and summary labels. The three calls stay
			// apart so one day's data never lands in another day's page.
			RefreshLabels(m_lblYesturdaysAstrologySymbol, m_lblYesturdaysAstrologyDateRange, 
							m_lblYesturdaysAstrologySummary, yesturdaysHoroscopeData);

			RefreshLabels(m_lblTodaysAstrologySymbol, m_lblTodaysAstrologyDateRange, 
							m_lblTodaysAstrologySummary, todaysHoroscopeData);

			RefreshLabels(m_lblTomorrowsAstrologySymbol, m_lblTomorrowsAstrologyDateRange, 
							m_lblTomorrowsAstrologySummary, tomorrowsHoroscopeData);
			
			// All three data objects must be non-null, because each one is read directly here and
			// in RefreshLabels.
			m_uiYesturdaysHoroscopeSymbol.sprite = yesturdaysHoroscopeData.HoroscopeIconSprite;
			m_uiTodaysHoroscopeSymbol.sprite = todaysHoroscopeData.HoroscopeIconSprite;
			m_uiTomorrowsHoroscopeSymbol.sprite = tomorrowsHoroscopeData.HoroscopeIconSprite;

			// New content brings the scroller back to today even if the user had swiped to another
			// day.
			m_scrollBehaviour.ResetScrollerToIndex(1);
		}

		//=============================================================================
		// PRIVATE METHODS
		//=============================================================================

		/// <summary>
		/// Refreshes the label copy for the symbol, <color=orange>date format example(10/23 - 11/21)</color> & summary
		/// </summary>
		/// <param name="lblSymbol">Symbol.</param>
		/// <param name="lblDateRange">Lbl date range.</param>
		/// <param name="lblSummary">Lbl summary.</param>
		/// <param name="data">Data.</param>
		private void RefreshLabels(TMPro.TextMeshProUGUI lblSymbol, 
			TMPro.TextMeshProUGUI lblDateRange, 
			TMPro.TextMeshProUGUI lblSummary, 
			HoroscopeDataVO data)
		{
			// Writes the sign, the date range and the content as given, with no formatting beyond
			// the separator below.
			lblSymbol.text = data.Sign;
			// Start "10/23" and End "11/21" give "10/23 - 11/21".
			lblDateRange.text = data.Start + " - " + data.End;
			lblSummary.text = data.Content;
		}

		/// <summary>
		/// Disposes the self.
		/// </summary>
		protected override void DisposeSelf(){
			base.DisposeSelf();
		}
	}
}
