using Altetia.UGUI.Controls;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.UI.Controls;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Altetia.Util;

namespace DRAVAVAN.Frontpage.UI.Cells.Home
{
	/// <summary>
	/// Model the Weather Cell on the Home Screen.
	/// </summary>
	public class WeatherCell : Cell, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		[Header ("FPButtons:")]
		[SerializeField] private FPButton m_btn;
		[Header ("TextMeshProUGUI:")]
		[SerializeField] private TextMeshProUGUI m_lblCurrentTemperature;	///< Reference to the label field for the temperature.
		[SerializeField] private TextMeshProUGUI m_lblHighTemperature;		///< Reference to the high temperature.
		[SerializeField] private TextMeshProUGUI m_lblLowTemperature;		///< Reference to the low temperature.
		[SerializeField] private TextMeshProUGUI [] m_lblLongRangeForecastDays;	///< Reference to the long range forecast day of week.
		[SerializeField] private TextMeshProUGUI [] m_lblLongRangeForecastTemps;	///< Reference to the long range forecast temperatures

		[Header ("Images:")]
		[SerializeField] private Image m_uiCurrentWeatherIcon;		///< Reference to the weather icon for the current weather cell.
		[SerializeField] private Image [] m_uiLongRangeForecastWeatherIcons;		///< Reference to the weather icon for the long range forecast weather.

		private Action m_handleBtnOnClick;	///< Reference to the external handle for when the cell is clicked

		private ScrollRect scrollRect;
		private PullToRefreshBehaviour pullToRefreshBehaviour;

		private bool pullToRefreshActivated;

		private Vector2 startDragPos;
		private Vector2 endDragPos;

		/// <summary>
		/// Initializes a new instance of the <see cref="DRAVAVAN.Frontpage.UI.Cells.Home.WeatherCell"/> class.
		/// </summary>
		public WeatherCell ()
		{
		}

		/// <summary>
		/// Callback for awake.
		/// </summary>
		public override void Awake ()
		{
			base.Awake ();
		}

		/// <summary>
		/// Init the cell with the click handler and the views that receive forwarded drags.
		/// </summary>
		/// <param name="handleBtnOnClick">Handle button on click.</param>
		/// <param name="sr">Scroll rect receiving drag events.</param>
		/// <param name="refreshBehaviour">Pull to refresh behaviour receiving drag events.</param>
		public void Init (Action handleBtnOnClick, ScrollRect sr, PullToRefreshBehaviour refreshBehaviour) 
		{
			m_handleBtnOnClick = handleBtnOnClick;
			m_btn.OnClick += HandleBtnOnClick;

			scrollRect = sr;
			pullToRefreshBehaviour = refreshBehaviour;
			pullToRefreshActivated = false;
		}

		/// <summary>
		/// Set the Weather with the specified currentConditionsDataVO and dailyForecastDataVO.
		/// </summary>
		public void RefreshWeather (CurrentConditionsDataVO currentConditionsDataVO, List<DailyForecastDataVO> dailyForecastDataVO) 
		{
			// The degree symbol comes from locale copy, so it follows the temperature text rather
			// than being hard-coded.
			m_lblCurrentTemperature.text = currentConditionsDataVO.Temperature + AppContent.LocaleManagerInstance.GetCopy ("CP_DEGREE_SYMBOL");

			Dictionary<string, string> tempReplacementDictionary = new Dictionary<string, string> ();

			tempReplacementDictionary.Add ("CV_TEMPERATURE", currentConditionsDataVO.High.ToString());
			string resolvedHighText = AppContent.LocaleManagerInstance.ReplaceVariables (AppContent.LocaleManagerInstance.GetCopy ("CP_WEATHER_HIGH"), tempReplacementDictionary);

			// The dictionary is reused for the low value; clearing it first keeps Add from
			// throwing on a duplicate CV_TEMPERATURE key.
			tempReplacementDictionary.Clear ();

			tempReplacementDictionary.Add ("CV_TEMPERATURE", currentConditionsDataVO.Low.ToString());
			string resolvedLowText = AppContent.LocaleManagerInstance.ReplaceVariables (AppContent.LocaleManagerInstance.GetCopy ("CP_WEATHER_LOW"), tempReplacementDictionary);

			m_lblHighTemperature.text = resolvedHighText;
			m_lblLowTemperature.text = resolvedLowText;

			m_uiCurrentWeatherIcon.sprite = currentConditionsDataVO.WeatherIconSprite;
			SetSpriteNativeSize (m_uiCurrentWeatherIcon);

			// Assumptions: The data for long range forecast has been validated.
			int count = Math.Min(
				Math.Min(m_lblLongRangeForecastDays.Length, m_lblLongRangeForecastTemps.Length),
							m_uiLongRangeForecastWeatherIcons.Length);

			// Only as many forecast entries are shown as the shortest of the three slot arrays
			// allows; extra days are dropped and unused slots keep their old content.
			int i = 0;

			foreach (DailyForecastDataVO vo in dailyForecastDataVO) 
			{
				if (i >= count)
				{
					break;
				}

				m_lblLongRangeForecastDays [i].text = vo.DayOfWeek;
				m_lblLongRangeForecastTemps [i].text = vo.High + AppContent.LocaleManagerInstance.GetCopy ("CP_DEGREE_SYMBOL");
				m_uiLongRangeForecastWeatherIcons [i].sprite = vo.WeatherIconSprite;
				SetSpriteNativeSize (m_uiLongRangeForecastWeatherIcons [i]);
				i++;
			}
		}

		private void SetSpriteNativeSize (Image img)
		{
			// Native size is applied one frame later, and skipped if the cell was disposed in
			// between, so the resize never touches a torn-down cell.
			UpdateUtil.CallLaterFrames(1, () => 
				{
					if (IsDisposed) return;
					img.SetNativeSize ();
				});
		}

		private void HandleBtnOnClick (object sender, UGUIInteractionEventArgs e) 
		{
			// Check to see if we are scrolling and not actually pressing the button.
			if (Math.Abs ((startDragPos - endDragPos).magnitude) > 1f) 
			{
				startDragPos = Vector2.zero;
				endDragPos = Vector2.zero;
				return;
			}

			// If a user is already signed in and daily bonus is available, do not show the bonus pop-up
			if (AppContent.Instance.UserData.UserType != Data.Constants.ServerConstants.USER_TYPE_GUEST && AppContent.Instance.UserData.DailyBonus.IsBonusAvailable) 
			{
				return;
			}

			if (!AppContent.Instance.RemoteUserDataVO.TutorialDataVO.IsTutorialComplete)
			{
				return;
			}

			// The handler unsubscribes itself before invoking the callback, so the external action
			// runs at most once per Init.
			m_btn.OnClick -= HandleBtnOnClick;
			m_handleBtnOnClick.Invoke ();
		}

		public void OnBeginDrag(PointerEventData eventData) 
		{
			// Drag events are forwarded by hand to the scroll view and to pull-to-refresh, because
			// this cell takes the drag and they would not receive it otherwise.
			startDragPos = eventData.position;

			if (scrollRect != null) 
			{
				ExecuteEvents.beginDragHandler (scrollRect, eventData);
			}

			if (pullToRefreshBehaviour != null) 
			{	
				ExecuteEvents.beginDragHandler (pullToRefreshBehaviour, eventData);
			}
		}

		public void OnDrag(PointerEventData eventData) 
		{
			if (pullToRefreshBehaviour != null) 
			{
				// The flag is latched with OR, so once pull-to-refresh becomes active during a
				// drag, the scroll view gets no more drag moves until the drag ends.
				pullToRefreshActivated |= pullToRefreshBehaviour.IsActive();
			}
				
			endDragPos = eventData.position;

			if (scrollRect != null && !pullToRefreshActivated) 
			{
				ExecuteEvents.dragHandler (scrollRect, eventData);
			}

			if (pullToRefreshBehaviour != null) 
			{	
				ExecuteEvents.dragHandler (pullToRefreshBehaviour, eventData);
			}
		}

		public void OnEndDrag(PointerEventData eventData) 
		{
			endDragPos = eventData.position;

			if (scrollRect != null) 
			{
				ExecuteEvents.endDragHandler (scrollRect, eventData);
			}

			if (pullToRefreshBehaviour != null) 
			{	
				ExecuteEvents.endDragHandler (pullToRefreshBehaviour, eventData);
			}

			// Reset so the next drag starts with scrolling enabled again.
			pullToRefreshActivated = false;
		}

		/// <summary>
		/// Dispose this instance.
		/// </summary>
		protected override void DisposeSelf ()
		{
			m_btn.OnClick -= HandleBtnOnClick;
			m_handleBtnOnClick = null;

			base.DisposeSelf ();
		}
	}
}
