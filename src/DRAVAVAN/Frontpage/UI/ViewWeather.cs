/*
 * Lays out a weather screen of five panels created from prefabs and gives the controller one
 * method per panel to fill it with data. InitData must run before anything else: it sets the ad
 * parameters and localized texts, creates and initialises the panels, and adds them to the content
 * panel in a fixed order, with the claim-reward panel placed right after current conditions. The
 * Refresh methods only pass values on to their panel, turning temperatures into strings on the
 * way. Back and edit clicks unsubscribe both button handlers before handing control to the
 * controller, so further taps during the transition reach no handler.
 */
using Altetia.UGUI.Controls;
using DRAVAVAN.Frontpage.UI.Controls;
using TMPro;
using UnityEngine;
using DRAVAVAN.Frontpage.Data.Content;
using System.Collections.Generic;
using DRAVAVAN.Frontpage.Controllers.Views;
using DRAVAVAN.Frontpage.UI.Panels.Weather;
using DRAVAVAN.Frontpage.Data;

namespace DRAVAVAN.Frontpage.UI
{
	public class ViewWeather : MonetizedContentView
    {
        [SerializeField]
        [Header("TextMeshProUGUIs:")]
        private TextMeshProUGUI m_lblHeader;

        [SerializeField]
        private TextMeshProUGUI m_lblEditBtn;

        [SerializeField]
        [Header("FPButtons:")]
        private FPButton m_btnBack;

        [SerializeField]
        private FPButton m_btnEdit;

        private WeatherViewController m_controller;

        /// <summary>
        /// Created in InitData; every Refresh method below assumes these exist.
        /// </summary>
        private CurrentConditionsPanel m_currentConditionsPanel;
        private CurrentConditionDetailsPanel m_currentConditionDetailsPanel;
        private HourlyForecastPanel m_hourlyForecastPanel;
        private RiseSetTimePanel m_riseSetTimePanel;
        private DailyForecastPanel m_dailyForecastPanel;

        public ViewWeather() : base()
        {
            // Empty
        }

        // Initializes the received parameters:
        public override void InitData(object _data)
        {
            base.InitData(_data);
            m_controller = _data as WeatherViewController;
            // The localized header serves both as the screen title and as the label passed with
            // the ad settings.
            string strWeatherHeader = AppContent.LocaleManagerInstance.GetCopy("CP_WEATHER_HEADER");
            // How often ads show on weather taps and which ad types are used both come from the
            // app config.
            SetViewAdParameters(AppContent.Instance.AppData.Config.AdPerWeatherTap, AppContent.Instance.AppData.Config.AdTypesWeatherTap, strWeatherHeader);
            
            m_lblHeader.text = strWeatherHeader;
            m_lblEditBtn.text = AppContent.LocaleManagerInstance.GetCopy("CP_WEATHER_EDIT_BTN");

            // Each Panel.Create result is cast to its panel type; a prefab carrying another
            // component type throws InvalidCastException here.
            m_currentConditionsPanel = (CurrentConditionsPanel)UI.Panels.Panel.Create("WeatherPanelPanelCurrentConditions.prefab");
            m_hourlyForecastPanel = (HourlyForecastPanel)UI.Panels.Panel.Create("WeatherPanelHourlyForecast.prefab");
            m_currentConditionDetailsPanel = (CurrentConditionDetailsPanel)UI.Panels.Panel.Create("WeatherPanelCurrentConditionDetails.prefab");
            m_riseSetTimePanel = (RiseSetTimePanel)UI.Panels.Panel.Create("WeatherPanelRiseSetTime.prefab");
            m_dailyForecastPanel = (DailyForecastPanel)UI.Panels.Panel.Create("WeatherPanelDailyForecast.prefab");

            // Only the details and hourly panels are given the main scroll rect.
            m_currentConditionDetailsPanel.Init(m_uiMainScrollRect);
            m_hourlyForecastPanel.Init(m_uiMainScrollRect);
            // CV_DAY_AMT in the localized daily-forecast title is replaced with whatever
            // DailyForecastState.ToString() returns, and the dropdown on that panel reports back
            // to the controller.
            Dictionary<string, string> dictReplacementVars = new Dictionary<string, string>();
            dictReplacementVars.Add("CV_DAY_AMT", m_controller.DailyForecastState.ToString());
            m_dailyForecastPanel.Init(AppContent.LocaleManagerInstance.ReplaceVariables(AppContent.LocaleManagerInstance.GetCopy("CP_WEATHER_DAILY_FORECAST_DAYS"), dictReplacementVars), m_controller.HandleDailyForecastAmountDropdownOnClick);

            // Panels appear in the order added: current conditions, claim reward, details, hourly,
            // daily, then rise and set times.
            AddToContentPanel(m_currentConditionsPanel);
            AddClaimRewardPanel();
            AddToContentPanel(m_currentConditionDetailsPanel);
            AddToContentPanel(m_hourlyForecastPanel);
            AddToContentPanel(m_dailyForecastPanel);
            AddToContentPanel(m_riseSetTimePanel);
            // Tags claim-reward tracking for this screen with the id "weather".
            SetTrackingClaimRewardID("weather");
        }

        private void HandleBackBtnOnClick(object sender, UGUIInteractionEventArgs e)
        {
            // Handlers come off before the controller acts, so a second tap on back or edit calls
            // nothing.
            RemoveListeners();
            m_controller.RegisterBackBtnOnClicked();
        }

        /// <summary>
        /// Temperatures become plain integer strings with no unit added here; for example 72
        /// becomes "72" and -5 becomes "-5".
        /// </summary>
        public void RefreshCurrentConditionPanel(string city, string state, int currentTemperature, int highTemperature, int lowTemperature, Sprite weatherIconSprite)
        {
            m_currentConditionsPanel.RefreshPanel(city, state, currentTemperature.ToString(), highTemperature.ToString(), lowTemperature.ToString(), weatherIconSprite);
        }

        public void RefreshCurrentConditionDetailsPanel(IEnumerator<ConditionDetailsDataVO> conditionDetailsIterator)
        {
            m_currentConditionDetailsPanel.RefreshCondition(conditionDetailsIterator);
        }

        public void AddDailyForecastPanel(IEnumerator<DailyForecastDataVO> iteratorForecast)
        {
            m_dailyForecastPanel.RefreshDailyForecast(iteratorForecast);
        }
        
        public void RefreshHourlyForecastPanel(IEnumerator<HourlyForecastDataVO> iteratorHourlyForecast)
        {
            m_hourlyForecastPanel.RefreshHourlyForecast(iteratorHourlyForecast);
            // After new hourly data is applied, the panel is set back to its default toggle state.
            m_hourlyForecastPanel.ToggleDefault();
        }

        public void RefreshAmountOfDailyForecastCells(int amount)
        {
            m_dailyForecastPanel.RefreshAmountOfDailyForecastCells(amount);
        }

        public void RefreshRiseSetTimePanel(string sunSetRiseCopy, string moonSetRiseCopy, string sunRiseTime, string sunSetTime, string moonRiseTime, string moonSetTime)
        {
            m_riseSetTimePanel.RefreshPanel(sunSetRiseCopy, moonSetRiseCopy, sunRiseTime, sunSetTime, moonRiseTime, moonSetTime);
        }

        public void HideRiseSetTimePanel()
        {
            // Deactivates the panel's GameObject instead of removing it from the content panel, so
            // its place in the layout order is kept.
            m_riseSetTimePanel.gameObject.SetActive(false);
        }

        private void HandleEditBtnOnClick(object sender, UGUIInteractionEventArgs e)
        {
            RemoveListeners();
            m_controller.EditUserZipcode();
        }

        /// <summary>
        /// Paired with RemoveListeners, which both click handlers and DisposeSelf call.
        /// </summary>
        public override void AddListeners()
        {
            m_btnBack.OnClick += HandleBackBtnOnClick;
            m_btnEdit.OnClick += HandleEditBtnOnClick;
        }

        public override void RemoveListeners()
        {
            m_btnBack.OnClick -= HandleBackBtnOnClick;
            m_btnEdit.OnClick -= HandleEditBtnOnClick;
        }

        protected override void DisposeSelf()
        {
            // Unsubscribes the buttons first, so a dispose with no prior click still leaves no
            // handler attached.
            RemoveListeners();
            m_controller = null;
            base.DisposeSelf();
        }
    }
}
