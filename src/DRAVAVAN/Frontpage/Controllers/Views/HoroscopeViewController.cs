/*
 * Drives the horoscope screen. The constructor picks a sign: the stored user sign, or the first
 * entry of HoroscopeSigns when none is stored, and that fallback is written back. Once the prefab
 * and its asset libraries load, HandleViewOnComplete requests data for that sign. Choosing a sign
 * in the list modal stores it in UserData and starts a new request. One GetHoroscopeBySignService
 * lives in m_getHoroscopeService at a time. Each request detaches and disposes the previous one
 * before creating the next, and both result handlers detach and dispose it when they finish.
 */
using UnityEngine;
using System.Collections.Generic;
using Altetia.Events;
using DRAVAVAN.Frontpage.Net;
using DRAVAVAN.Frontpage.UI;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Util;
using Altetia.NetworkREST;
using DRAVAVAN.Frontpage.Controllers.Modals;
using DRAVAVAN.Frontpage.Data.Content;

namespace DRAVAVAN.Frontpage.Controllers.Views
{
	public class HoroscopeViewController : AbstractViewController
	{
		/// <summary>
		/// The sign currently shown. It is also the preselected entry in the picker and the value
		/// written to UserData on each pick.
		/// </summary>
		private string m_strCurrentAstrologySymbol;

		private GetHoroscopeBySignService m_getHoroscopeService;

		/// <summary>
		/// Non-null only while the sign picker is open; CleanupListSelectModalController sets it
		/// back to null.
		/// </summary>
		private ListSelectModalController m_listSelectModalController;

		public HoroscopeViewController() : base()
		{
			m_strCurrentAstrologySymbol = AppContent.Instance.UserData.UserHoroscopeSign;

			// An empty stored sign falls back to the first configured sign. The fallback is
			// written into UserData, and SaveUserData stores it after a successful load.
			if (string.IsNullOrEmpty(m_strCurrentAstrologySymbol) == true)
			{
				AppContent.Instance.UserData.UserHoroscopeSign = AppContent.Instance.AppData.HoroscopeSigns[0];
				m_strCurrentAstrologySymbol = AppContent.Instance.AppData.HoroscopeSigns[0];
			}

			AppContent.Instance.TrackingManager.TrackEvent("HOROSCOPES_VIEW");
		}

		public override void Show()
		{
			Show("ViewHoroscopes.prefab",
				null,
				new string[] { "LibraryAudio", "LibraryCommonUIAssets", "LibraryHoroscopeUIAssets", "LibraryCommon2UIAssets" });
		}

		protected override void HandleViewOnComplete(object sender, UILoaderEventArgs<AbstractView> e)
		{
			base.HandleViewOnComplete(sender, e);

			// The request starts only after the view exists, because the success handler writes
			// into m_abstractView.
			GetHoroscopeData(m_strCurrentAstrologySymbol);

			AppContent.Instance.GlobalLoader.Hide();
		}

		public void RegisterBackBtnOnClicked()
		{
			this.m_abstractView.RemoveListeners();

			AppContent.UIFactory.GoBack();
		}

		private void RegisterShowCelebrityPicturesOnClicked()
		{
			GenericErrorDataVO errorVO = GenericErrorDataVO.Create().AddHeader("CP_NOT_IMPLEMENTED", true)
																	.AddMessage("No Celebrity Pictures", false)
																	.AddButton("CP_BTN_OK", null);
			AppContent.UIFactory.ShowInfoError(errorVO);
		}

		protected override void PreClaimRewardHook()
		{
			// An ad plays first. The base reward claim is passed to PlayRandomAd as the callback
			// it invokes.
			AdNetworkUtil.PlayRandomAd((float)LeanplumVariables.AdPerHoroscopeClaim,
				AppContent.Instance.AppData.Config.AdTypesHoroscopeTap,
				base.PreClaimRewardHook,
				AppContent.LocaleManagerInstance.GetCopy("CP_CATEGORY_HOROSCOPES"));
		}

		public void RegisterChooseSignOnClicked()
		{
			// The modal gets the localised category title, the current sign as its preselection,
			// and the full sign list.
			m_listSelectModalController = new ListSelectModalController(AppContent.LocaleManagerInstance.GetCopy("CP_CATEGORY_HOROSCOPES"),
				m_strCurrentAstrologySymbol,
				AppContent.Instance.AppData.HoroscopeSigns,
				1.0f);
			m_listSelectModalController.Selected += HandleHoroscopeSelected;
			AppContent.UIFactory.Create(m_listSelectModalController);
		}

		private void HandleHoroscopeSelected(object sender)
		{
			// The selection is read before the modal is cleared, because
			// CleanupListSelectModalController nulls this field.
			m_strCurrentAstrologySymbol = m_listSelectModalController.CurrentSelection;

			AppContent.Instance.UserData.UserHoroscopeSign = m_strCurrentAstrologySymbol;

			CleanupListSelectModalController();

			// Each new sign starts a new service request; GetHoroscopeData releases the earlier one.
			GetHoroscopeData(m_strCurrentAstrologySymbol);
		}

		public void CleanupListSelectModalController()
		{
			// The null check makes repeat calls harmless, for example one from
			// HandleHoroscopeSelected and a later one from CleanupController.
			if (m_listSelectModalController != null)
			{
				m_listSelectModalController.Selected -= HandleHoroscopeSelected;
				AppContent.UIFactory.Clear(m_listSelectModalController);
				m_listSelectModalController = null;
			}
		}

		private void GetHoroscopeData(string horoscope)
		{
			// Handlers are detached before Dispose, so a replaced service no longer calls into
			// this controller once the new request is created.
			RemoveHoroscopeServiceListeners();
			CleanupHoroscopeService();
			m_getHoroscopeService = new GetHoroscopeBySignService(horoscope);
			m_getHoroscopeService.OnSuccess += HandleGetHoroscopeBySignServiceOnSuccess;
			m_getHoroscopeService.OnFailure += HandleGetHoroscopeBySignServiceOnFailure;

			base.CallService(m_getHoroscopeService);
		}

		private void HandleGetHoroscopeBySignServiceOnSuccess(object sender, RESTServiceEventArgs e)
		{
			AppContent.Instance.GlobalLoader.Hide();

			// Listeners are dropped first, but the service is kept until the end because its
			// result properties are read below.
			RemoveHoroscopeServiceListeners();

			SetHoroscopeData(m_getHoroscopeService.YesterdayHoroscopeDataVO,
				m_getHoroscopeService.TodayHoroscopeDataVO,
				m_getHoroscopeService.TomorrowHoroscopeDataVO);
			
			SetRewardData(m_getHoroscopeService.RewardDataVO);

			// Celebrity data reaches the view only when the config flag
			// ShowCelebrityHoroscopeSection is true.
			if (AppContent.Instance.AppData.Config.ShowCelebrityHoroscopeSection == true)
			{
				SetCelebrityHoroscopeData(m_strCurrentAstrologySymbol,
					m_getHoroscopeService.CelebrityHoroscopeDataVO);
			}

			// Saves UserData, which holds the sign set in the constructor or in the picker.
			AppContent.SaveUserData();

			m_abstractView.AnimateUIIn();

			CleanupHoroscopeService();
		}

		private void HandleGetHoroscopeBySignServiceOnFailure(object sender, RESTServiceEventArgs e)
		{
			AppContent.Instance.GlobalLoader.Hide();

			RemoveHoroscopeServiceListeners();

			GenericErrorDataVO errorVO = GenericErrorDataVO.Create().AddHeader("CP_GET_HOROSCOPES_ERROR_HEADER", true)
																	.AddMessage("CP_GET_HOROSCOPES_ERROR_BODY", true)
																	.AddButton("CP_BTN_RESTART", AppContent.Instance.RestartApplication);
			// The service URL is read here, before CleanupHoroscopeService nulls the field below.
			errorVO.AddErrorDetails("Failed to get horoscope by sign data.")
				.AddErrorURL(m_getHoroscopeService.URL);
			AppContent.UIFactory.ShowFatalError(errorVO);

			CleanupHoroscopeService();
		}

		private void RemoveHoroscopeServiceListeners()
		{
			if (m_getHoroscopeService != null)
			{
				// The global loader is hidden whenever a service exists, so replacing or tearing
				// down a request also removes it.
				AppContent.Instance.GlobalLoader.Hide();

				m_getHoroscopeService.OnSuccess -= HandleGetHoroscopeBySignServiceOnSuccess;
				m_getHoroscopeService.OnFailure -= HandleGetHoroscopeBySignServiceOnFailure;
			}
		}

		private void CleanupHoroscopeService()
		{
			if (m_getHoroscopeService != null)
			{
				m_getHoroscopeService.Dispose();
				m_getHoroscopeService = null;
			}
		}

		/// <summary>
		/// Each timestamp is cast to int before the view formats the three dates. Both calls rely
		/// on m_abstractView being a ViewHoroscopes.
		/// </summary>
		private void SetHoroscopeData(HoroscopeDataVO yesturdaysHoroscopeData, HoroscopeDataVO todaysHoroscopeData, HoroscopeDataVO tomorrowsHoroscopeData)
		{
			(this.m_abstractView as ViewHoroscopes).RefreshHoroscopeDates((int)yesturdaysHoroscopeData.Timestamp,
				(int)todaysHoroscopeData.Timestamp,
				(int)tomorrowsHoroscopeData.Timestamp);
			(this.m_abstractView as ViewHoroscopes).RefreshHoroscope(yesturdaysHoroscopeData,
				todaysHoroscopeData,
				tomorrowsHoroscopeData);
		}

		private void SetCelebrityHoroscopeData(string currentSign, List<CelebrityHoroscopeDataVO> celebrityHoroscopeData)
		{
			(this.m_abstractView as ViewHoroscopes).RefreshCelebrityHoroscope(currentSign, celebrityHoroscopeData);
		}

		protected override void CleanupController()
		{
			CleanupListSelectModalController();

			RemoveHoroscopeServiceListeners();

			//Cleanup HoroscopeService
			CleanupHoroscopeService();

			//Cleanup AbstractViewController
			base.CleanupController();
		}
	}
}
