/*
 * Writes sun and moon rise/set copy and times into six labels, showing "N/A" for an empty time
 * string.
 */
using UnityEngine;

using TMPro;

namespace DRAVAVAN.Frontpage.UI.Panels.Weather
{
	public class RiseSetTimePanel : Panel
	{
		#region textMeshProUGUIs

		[SerializeField] private TextMeshProUGUI m_lblSunSetRiseCopy;
		[SerializeField] private TextMeshProUGUI m_lblMoonSetRiseCopy;
		[SerializeField] private TextMeshProUGUI m_lblSunSetTime;
		[SerializeField] private TextMeshProUGUI m_lblSunRiseTime;
		[SerializeField] private TextMeshProUGUI m_lblMoonSetTime;
		[SerializeField] private TextMeshProUGUI m_lblMoonRiseTime;

		#endregion textMeshProUGUIs

		public void RefreshPanel(string sunSetRiseCopy, string moonSetRiseCopy, string sunRiseTime, string sunSetTime, string moonRiseTime, string moonSetTime)
		{
			m_lblSunSetRiseCopy.text = sunSetRiseCopy;
			m_lblMoonSetRiseCopy.text = moonSetRiseCopy;

			// Only string.Empty is replaced; a null time is not equal to it and is assigned as is.
			// The parameters list rise before set, but each value goes to its matching label.
			m_lblSunSetTime.text = (sunSetTime == string.Empty) ? "N/A" : sunSetTime;
			m_lblSunRiseTime.text = (sunRiseTime == string.Empty) ? "N/A" : sunRiseTime;

			m_lblMoonSetTime.text = (moonSetTime == string.Empty) ? "N/A" : moonSetTime;
			m_lblMoonRiseTime.text = (moonRiseTime == string.Empty) ? "N/A" : moonRiseTime;
		}

		protected override void DisposeSelf()
		{
			base.DisposeSelf();
		}
	}
}
