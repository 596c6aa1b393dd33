using UnityEngine;
using Altetia.Util;
using UnityEngine.UI;
using DRAVAVAN.Frontpage.UI.Controls;
using DRAVAVAN.Frontpage.Data.Content;
using System.Collections.Generic;

namespace DRAVAVAN.Frontpage.UI.Panels.Horoscope
{
	/// <summary>
	/// Shows the dates for yesterday, today and tomorrow in its own three-page scroller, with today
	/// at index 1.
	/// </summary>
	public class DatePanel : Panel
	{ 
		//=============================================================================
		// SERIALIZED ACCESSORS
		//=============================================================================

		[Header("TextMeshProUGUIs:")]
		[SerializeField]
		private TMPro.TextMeshProUGUI m_lblYesturdaysHoroscopeDate;
		/// <summary>
		/// Like the other two date labels, this one's text is set only in RefreshDates.
		/// </summary>
		[SerializeField]
		private TMPro.TextMeshProUGUI m_lblTodaysHoroscopeDate;
		[SerializeField]
		private TMPro.TextMeshProUGUI m_lblTomorrowsHoroscopeDate;
		/// <summary>
		/// These three page transforms are what the scroller snaps between. Their order sets which
		/// page index 1 is.
		/// </summary>
		[Header("RectTransforms:")]
		[SerializeField]
		private List<RectTransform> m_contentPanelRectTransform;

		[Header("Transforms:")]
		[SerializeField]
		private ScrollBehaviour m_scrollBehaviour;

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
		/// Initializes the panel and sets the second element as the center of focus for teh scroller
		/// </summary>
		/// <param name="parentScrollRect">Parent scroll rect.</param>
		public void Init(ScrollRect parentScrollRect)
		{
			// Set before the deferred refresh so the scroller knows which outer scroll rect it
			// sits in.
			m_scrollBehaviour.SetRootScrollRect(parentScrollRect);
			// The wait lets the layout settle first. The IsDisposed check stops work on a panel
			// torn down during that frame.
			UpdateUtil.CallLaterFrames(1, () => {
				if(IsDisposed){return;}
				m_scrollBehaviour.RefreshItemsInScroller(m_contentPanelRectTransform);
				m_scrollBehaviour.ResetScrollerToIndex(1);
			});
		}

		/// <summary>
		/// Takes unix dates and converts them into a human readable DateTime and display the respected dates in
		/// the appropriate place.
		/// </summary>
		/// <param name="yesturdaysHoroscopeTimestamp">Yesturdays horoscope timestamp.</param>
		/// <param name="todaysHoroscopeTimestamp">Todays horoscope timestamp.</param>
		/// <param name="tomorrowsHoroscopeTimestamp">Tomorrows horoscope timestamp.</param>
		public void RefreshDates(int yesturdaysHoroscopeTimestamp, int todaysHoroscopeTimestamp, int tomorrowsHoroscopeTimestamp)
		{
			// The shared converter is called with true for each of the three days. The "MMMM dd,
			// yyyy" format gives, for example, "October 23, 2023", with the month name taken from
			// the current culture.
			m_lblYesturdaysHoroscopeDate.text = AppContent.Instance.ConvertUnixTimeToDateTime(yesturdaysHoroscopeTimestamp, true).ToString("MMMM dd, yyyy");
			m_lblTodaysHoroscopeDate.text = AppContent.Instance.ConvertUnixTimeToDateTime(todaysHoroscopeTimestamp, true).ToString("MMMM dd, yyyy");
			m_lblTomorrowsHoroscopeDate.text = AppContent.Instance.ConvertUnixTimeToDateTime(tomorrowsHoroscopeTimestamp, true).ToString("MMMM dd, yyyy");

			// Returns the view to today's date each time the dates change.
			m_scrollBehaviour.ResetScrollerToIndex(1);
		}

		/// <summary>
		/// Disposes the self.
		/// </summary>
		protected override void DisposeSelf(){
			base.DisposeSelf();
		}
	}
}
