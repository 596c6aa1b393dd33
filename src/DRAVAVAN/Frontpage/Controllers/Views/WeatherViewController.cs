/*
 * Runs the weather screen: it fetches weather through GetWeatherService, fills the view and
 * handles the user's zip code and forecast-length choices. Each fetch creates a new service,
 * subscribes to it, runs it, and on success or failure unsubscribes and disposes it. The zip code
 * in use and the previous one are kept so a successful fetch can save a changed zip and a failed
 * one can restore the saved zip. The forecast length is stored as an index into three choices and
 * shown as that index plus three days.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

using Altetia.AssetManagement;
using Altetia.Events;
using Altetia.NetworkREST;
using Altetia.UGUI.Controls;
using Altetia.UI;
using Altetia.Util;

using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Net;
using DRAVAVAN.Frontpage.UI;
using DRAVAVAN.Frontpage.UI.HUD;
using DRAVAVAN.Frontpage.Util;

namespace DRAVAVAN.Frontpage.Controllers.Views
{
    public class WeatherViewController : AbstractViewController
    {
        #region Member Fields

        private GetWeatherService m_getWeatherService;

        /// <summary>
        /// Smallest number of daily forecast cells. The stored amount is added to it, so index 0
        /// means 3 cells.
        /// </summary>
        private readonly int MINIMUM_DAILY_FORECAST_CELLS = 3;

        private DRAVAVAN.Frontpage.Controllers.Modals.InputZipCodeModalController m_inputZipCodeModalController;
        private DRAVAVAN.Frontpage.Controllers.Modals.ListSelectModalController m_listSelectModalController;
        
        /// <summary>
        /// Index into m_lstDailyForecastSelections (0 to 2), not a day count; see
        /// DailyForecastState for the conversion.
        /// </summary>
        private int m_nDailyForecastAmount;

        private string m_strZipCode;
        private string m_strPreviousZipCode;

        /// <summary>
        /// Passed to each new GetWeatherService. It becomes true once the user enters a zip code.
        /// </summary>
        private bool m_forceZipcode;

        /// <summary>
        /// The order matters: each entry's position is the index saved as the forecast amount, so
        /// entry 0 is the 3-day choice.
        /// </summary>
        private List<string> m_lstDailyForecastSelections;

        private bool m_bHasAnimatedViewIn;

        #endregion

        public WeatherViewController() 
            : base()
        {
            m_lstDailyForecastSelections = new List<string>();
            m_lstDailyForecastSelections.Add(AppContent.LocaleManagerInstance.GetCopy("CP_WEATHER_DAILY_FORECAST_RANGE_3"));
            m_lstDailyForecastSelections.Add(AppContent.LocaleManagerInstance.GetCopy("CP_WEATHER_DAILY_FORECAST_RANGE_4"));
            m_lstDailyForecastSelections.Add(AppContent.LocaleManagerInstance.GetCopy("CP_WEATHER_DAILY_FORECAST_RANGE_5"));

            m_nDailyForecastAmount = AppContent.Instance.UserData.PreferredDailyForecastAmount;
            m_forceZipcode = AppContent.Instance.UserData.DefaultWeatherToZipCode;
			m_strZipCode = AppContent.Instance.UserData.DefaultWeatherZipCode;
            // Falls back to the app config's default zip when the user has none saved.
            m_strZipCode = String.IsNullOrEmpty(m_strZipCode) ? AppContent.Instance.AppData.Config.DefaultZipcode : m_strZipCode;
            m_strPreviousZipCode = String.Empty;

            AppContent.Instance.TrackingManager.TrackEvent("WEATHER_VIEW", null);
        }

        public int DailyForecastState
        {
            get
            {
                // Stored index 2 gives 2 + 3 = 5 forecast cells.
                return m_nDailyForecastAmount + MINIMUM_DAILY_FORECAST_CELLS;
            }
        }

        #region MegaClaimController 

        override protected void PreClaimRewardHook()
        {
            // Plays a random ad and passes the base claim hook in as its continuation, so the base
            // step runs from that callback rather than directly here.
            AdNetworkUtil.PlayRandomAd((float)LeanplumVariables.AdPerWeatherClaim, AppContent.Instance.AppData.Config.AdTypesWeatherTap, base.PreClaimRewardHook, AppContent.LocaleManagerInstance.GetCopy("CP_WEATHER_HEADER"));
        }

        #endregion

        #region Overrides

        override public void Show()
        {
			Show("ViewWeather.prefab", null, 
				new [] {
				"LibraryAudio", 
				"LibraryWeatherUIAssets",
				"LibraryCommon2UIAssets"
			});
		}

        public void RegisterBackBtnOnClicked()
        {
            // The HUD menu is reset and the view's listeners removed before navigating back.
            HUDBottom.DispatchResetMenu();
            m_abstractView.RemoveListeners();
            AppContent.UIFactory.GoBack();
        }

        override protected void HandleViewOnComplete(object sender, UILoaderEventArgs<AbstractView> e)
        {
            base.HandleViewOnComplete(sender, e);

            // The weather fetch only starts once the view prefab has finished loading, because
            // PopulateView writes into that view.
            GetWeatherData();

			HUDBottom.DispatchHUDWeatherSelected();

            AppContent.Instance.GlobalLoader.Hide();
        }

        #endregion

        #region Get Weather Data

        private void GetWeatherData()
        {
            m_getWeatherService = new GetWeatherService(m_forceZipcode);
            m_getWeatherService.OnSuccess += HandleGetWeatherServiceOnSuccess;
            m_getWeatherService.OnFailure += HandleGetWeatherServiceOnFailure;

            CallService(m_getWeatherService, true, false);
        }

        private void HandleGetWeatherServiceOnSuccess(object sender, RESTServiceEventArgs e)
        {
            RemoveGetWeatherServiceListeners();

            PopulateView();
            m_abstractView.AnimateUIIn();
            
            // Only non-GPS results can save a zip. The previous zip starts empty, so the first
            // successful zip lookup always saves the zip and sets DefaultWeatherToZipCode.
            if (!m_getWeatherService.IsGPSData)
            {
                if (!string.IsNullOrEmpty(m_strZipCode))
                {
                    if (m_strPreviousZipCode.Equals(m_strZipCode) == false)
                    {
                        // weather view successfully got configured after input zipcode, reassign forcezipcode to AppData
                        AppContent.Instance.UserData.DefaultWeatherToZipCode = true;
                        AppContent.Instance.UserData.DefaultWeatherZipCode = m_strZipCode;
                    }
                }
            }

            // Disposed only after PopulateView, which reads all of its data objects.
            CleanupGetWeatherService();
        }

        /// <summary>
        /// Copies the service's results into the view, so it does nothing once the service has been
        /// disposed. The sunrise/sunset panel needs at least two sunrise entries, one for each of
        /// two days; with fewer, or none, it is hidden.
        /// </summary>
        public void PopulateView()
        {
            if (m_getWeatherService == null)
            {
                return;
            }

            // Current Conditions
            (m_abstractView as ViewWeather).RefreshCurrentConditionPanel(
                m_getWeatherService.WeatherLocationDataVO.City,
                m_getWeatherService.WeatherLocationDataVO.State,
                m_getWeatherService.CurrentConditionsDataVO.Temperature,
                m_getWeatherService.CurrentConditionsDataVO.High,
                m_getWeatherService.CurrentConditionsDataVO.Low,
                m_getWeatherService.CurrentConditionsDataVO.WeatherIconSprite);

            // Daily Reward
            SetRewardData(m_getWeatherService.RewardDataVO);

            // Current Condition Details
            (m_abstractView as ViewWeather).RefreshCurrentConditionDetailsPanel(m_getWeatherService.ConditionDetailsDataVO.GetEnumerator());

            // Hourly Forecast
            (m_abstractView as ViewWeather).RefreshHourlyForecastPanel(m_getWeatherService.HourlyForecastDataVO.GetEnumerator());

            // Daily Forecast
            (m_abstractView as ViewWeather).AddDailyForecastPanel(m_getWeatherService.DailyForecastDataVO.GetEnumerator());

            (m_abstractView as ViewWeather).RefreshAmountOfDailyForecastCells(m_nDailyForecastAmount + MINIMUM_DAILY_FORECAST_CELLS);

            // Sunrise/Sunset
            if(m_getWeatherService.SunriseDataVO != null && m_getWeatherService.SunriseDataVO.Count > 1)
            {
                (m_abstractView as ViewWeather).RefreshRiseSetTimePanel(
                    AppContent.LocaleManagerInstance.GetCopy(m_getWeatherService.SunriseDataVO[0].CopyKey),
                    AppContent.LocaleManagerInstance.GetCopy(m_getWeatherService.SunriseDataVO[1].CopyKey),
                    m_getWeatherService.SunriseDataVO[0].SunRise,
                    m_getWeatherService.SunriseDataVO[0].SunSet,
                    m_getWeatherService.SunriseDataVO[1].SunRise,
                    m_getWeatherService.SunriseDataVO[1].SunSet);
            }
            else
            {
                (m_abstractView as ViewWeather).HideRiseSetTimePanel();
            }

			// Saves user data, including any forecast choice or zip change made before this point.
			AppContent.SaveUserData();
            AppContent.Instance.GlobalLoader.Hide();
        }

        /// <summary>
        /// Unsubscribes without disposing, so the handlers can still read the service's error code
        /// or data afterwards.
        /// </summary>
        private void RemoveGetWeatherServiceListeners()
        {
            if (m_getWeatherService != null)
            {
                m_getWeatherService.OnSuccess -= HandleGetWeatherServiceOnSuccess;
                m_getWeatherService.OnFailure -= HandleGetWeatherServiceOnFailure;
            }
        }

        private void CleanupGetWeatherService()
        {
            if (m_getWeatherService != null)
            {
                m_getWeatherService.Dispose();
                m_getWeatherService = null;
            }
        }

        private void HandleGetWeatherServiceOnFailure(object sender, RESTServiceEventArgs e)
        {
            RemoveGetWeatherServiceListeners();

            AppContent.Instance.GlobalLoader.Hide();

            // reset to Last Successful Zipcode
            if (!string.IsNullOrEmpty(m_strPreviousZipCode))
            {
                // Puts the saved zip back to the last one used before the most recent entry, so a
                // bad zip is not kept as the default.
                AppContent.Instance.UserData.DefaultWeatherZipCode = m_strPreviousZipCode;
            }

            // Code 250 shows an error dialog but stays on the weather screen.
            if (m_getWeatherService.ErrorCode == 250)
            {
                AppContent.UIFactory.ShowInfoError(GenericErrorDataVO.Create().AddHeader("CP_OOPS").AddMessage("CP_WEATHER_COULD_NOT_DETERMINE_LOC").AddButton("CP_BUTTON_CONTINUE", AppContent.Instance.GlobalLoader.Hide)); 
            }
            else if(m_getWeatherService.ErrorCode == 251)
            {
                // Code 251 disposes the failed service and starts a new fetch at once. The return
                // skips the final cleanup, which would otherwise dispose the new service.
                CleanupGetWeatherService();
                GetWeatherData();

                AppContent.UIFactory.ShowInfoError(GenericErrorDataVO.Create().AddHeader("CP_SORRY").AddMessage("CP_WEATHER_COULD_BAD_LAT_LONG").AddButton("CP_BUTTON_CONTINUE", AppContent.Instance.GlobalLoader.Hide));
                return;
            }
            else
            {
                // Any other code shows a dialog whose button returns to the home screen.
                AppContent.UIFactory.ShowInfoError(GenericErrorDataVO.Create().AddHeader("CP_SORRY").AddMessage("CP_WEATHER_ERROR_NOT_AVAILABLE").AddButton("CP_BUTTON_CONTINUE", delegate
                { AppContent.UIFactory.GoBackToHome(); AppContent.Instance.GlobalLoader.Hide(); }));
            }

            CleanupGetWeatherService();
        }

        #endregion

        #region Change daily forecast amount
      
        public void HandleDailyForecastAmountDropdownOnClick()
        {
            // The modal shows the current length as its label, for example "4 Days" for index 1.
            m_listSelectModalController = new Modals.ListSelectModalController(AppContent.LocaleManagerInstance.GetCopy("CP_WEATHER_DAILY_FORECASE_RANGE_POPUP"), ((int)(m_nDailyForecastAmount + MINIMUM_DAILY_FORECAST_CELLS)).ToString() + " Days", m_lstDailyForecastSelections, 0.5f);
            m_listSelectModalController.Selected += HandleStateSelected;

            AppContent.UIFactory.Create(m_listSelectModalController);
        }

        private void HandleStateSelected(object sender)
        {
            m_listSelectModalController.Selected -= HandleStateSelected;

            // Maps the chosen text back to its index. If no entry matches, the previous amount
            // stays.
            for (int i = 0; i < m_lstDailyForecastSelections.Count; i++)
            {
                if (m_lstDailyForecastSelections[i].Equals(m_listSelectModalController.CurrentSelection))
                {
                    m_nDailyForecastAmount = i;
                    break;
                }
            }

            // Saved to user data so the choice carries over to the next time the screen opens.
            AppContent.Instance.UserData.PreferredDailyForecastAmount = m_nDailyForecastAmount;
            (m_abstractView as ViewWeather).RefreshAmountOfDailyForecastCells(m_nDailyForecastAmount + MINIMUM_DAILY_FORECAST_CELLS);

            m_listSelectModalController = null;
        }
            
        #endregion

        #region Edit User Zipcode

        public void EditUserZipcode()
        {
            // The modal reports back through HandleNewZipCode on submit and HandleZipCodeClosed on
            // dismiss.
            m_inputZipCodeModalController = new Modals.InputZipCodeModalController(AppContent.LocaleManagerInstance.GetCopy("CP_HUD_WEATHER"), HandleNewZipCode, HandleZipCodeClosed);
            AppContent.UIFactory.Create(m_inputZipCodeModalController);
        }

        private void ClearInputZipCodeModalController()
        {
            if (m_inputZipCodeModalController != null)
            {
                AppContent.UIFactory.Clear(m_inputZipCodeModalController);
                m_inputZipCodeModalController = null;
            }
        }

        private void HandleZipCodeClosed()
        {
            ClearInputZipCodeModalController();

            (m_abstractView as ViewWeather).AddListeners();
        }

        private void HandleNewZipCode(string zipcode)
        {
            // The old zip is kept so a failed fetch can restore it and a successful one can tell
            // that the zip changed.
            m_strPreviousZipCode = m_strZipCode;
            m_strZipCode = zipcode;
            AppContent.Instance.UserData.DefaultWeatherZipCode = m_strZipCode;
            // From now on, fetches for this screen use the zip code.
            m_forceZipcode = true;
            ClearInputZipCodeModalController();

            (m_abstractView as ViewWeather).AddListeners();

            GetWeatherData();
        }

        #endregion

        #region Cleanup

        /// <summary>
        /// Detaches from and disposes any in-flight service, clears both modals and tells the HUD
        /// that the weather screen has closed.
        /// </summary>
        override protected void CleanupController()
        {
            RemoveGetWeatherServiceListeners();
            CleanupGetWeatherService();
            ClearInputZipCodeModalController();
			HUDBottom.DispatchHUDWeatherClosed();
            HUDBottom.DispatchResetMenu();

            if (m_listSelectModalController != null)
            {
                // Unhooked before the modal is cleared, so a late selection can't reach this
                // controller.
                m_listSelectModalController.Selected -= HandleStateSelected;
                AppContent.UIFactory.Clear(m_listSelectModalController);
                m_listSelectModalController = null;
            }

            base.CleanupController();
        }

        #endregion
    }
}
