/*
 * Shows a rewards prompt for today's and tomorrow's prizes: InitData takes a
 * DRAVAVANRewardsPromptController, fills the localized labels and token counts, starts one image
 * download per day and subscribes OnUpdate to the per-frame update. Each frame OnUpdate redraws
 * the countdown to today's deadline and spins whichever loader spinner is still active. When a
 * download finishes, its handler unhooks itself and then either shows the texture and hides the
 * spinner or raises a fatal error, and finally disposes that service. Both buttons unhook
 * themselves and hand off to the controller, and DisposeSelf stops the update, notifies the
 * controller and releases textures and services.
 */
using UnityEngine;
using UnityEngine.UI;

using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Data;
using System.Globalization;
using DRAVAVAN.Frontpage.UI.Controls;
using Altetia.UGUI.Controls;
using DRAVAVAN.Frontpage.Controllers.Prompts;
using DRAVAVAN.Frontpage.Net;
using Altetia.Util;
using Altetia.Events;

using System;

namespace DRAVAVAN.Frontpage.UI
{
	public class PromptDRAVAVANRewards : AbstractPrompt
	{
		// - - - - - - - - - - - - - - - - - - - - - - - -
		// INCLUDE COMPONENTS
		// - - - - - - - - - - - - - - - - - - - - - - - -
		#region INCLUDE COMPONENTS

		#region TEXTMESHPROUGUI
		[Header("TextMeshProUGUIs:")]
		[SerializeField]
		private TMPro.TextMeshProUGUI m_lblDescription;

		[SerializeField]
		private TMPro.TextMeshProUGUI m_lblWinnerAnnounce;

		/// <summary>
		/// Hour, minute and second parts of the countdown, each written separately by OnUpdate.
		/// </summary>
		[SerializeField]
		private TMPro.TextMeshProUGUI m_timeHours;

		[SerializeField]
		private TMPro.TextMeshProUGUI m_timeMinutes;

		[SerializeField]
		private TMPro.TextMeshProUGUI m_timeSeconds;

		[SerializeField]
		private TMPro.TextMeshProUGUI m_lblTodayDailyPrize;

		[SerializeField]
		private TMPro.TextMeshProUGUI m_lblTomorrowDailyPrize;

		[SerializeField]
		private TMPro.TextMeshProUGUI m_tokensPrizeToday;

		[SerializeField]
		private TMPro.TextMeshProUGUI m_tokensPrizeTomorrow;

		[SerializeField]
		private TMPro.TextMeshProUGUI m_lblDisclaimer;

		[SerializeField]
		private TMPro.TextMeshProUGUI m_lblEnterNowBtn;
		#endregion

		#region BUTTONS
		[SerializeField, Header("FPButtons:")] 
		private FPButton m_btnClose;

		[SerializeField]
		private FPButton m_btnEnterNow;
		#endregion

		#region GRAPHICS ASSETS
		[Header("Images:")]
		[SerializeField]
		private Image m_imageCloseBtn;
		#endregion

		[Header("RawImages:")]
		[SerializeField]
		private RawImage m_rawImageToday;
		[SerializeField]
		private RawImage m_rawImageTomorrow;

		#region COLORS
		[SerializeField, Header("Colors")]
		private Color m_colorHighlight;
		#endregion

		/// <summary>
		/// Loader spinners stay visible until each day's image arrives; OnUpdate rotates them only
		/// while active, and the success handlers deactivate them.
		/// </summary>
		[SerializeField]
		private GameObject todaysPrizeLoaderSpinner;
		[SerializeField]
		private GameObject tomorrowsPrizeLoaderSpinner;

		#endregion 

		// - - - - - - - - - - - - - - - - - - - - - - - -
		// PUBLIC METHODS
		// - - - - - - - - - - - - - - - - - - - - - - - -
		#region PUBLIC FUNCTIONS

		DRAVAVANRewardsPromptController m_controller;
		/// <summary>
		/// Rewards data taken from the controller in InitData; OnUpdate reads it every frame and
		/// the Enter Now handler reads it on click, and DisposeSelf nulls it.
		/// </summary>
		DRAVAVANRewardsDataVOs m_DataVO;
		/// <summary>
		/// The data must be a DRAVAVANRewardsPromptController; any other type leaves m_controller
		/// null and the next line throws.
		/// </summary>
		public override void InitData (object _data)
		{
			base.InitData (_data);

			m_controller = _data as DRAVAVANRewardsPromptController;
			m_DataVO = m_controller.DRAVAVANRewardsDataVOs;

			//set the translatable copy
			m_lblDescription.text = AppContent.LocaleManagerInstance.GetCopy ("CP_DRAVAVAN_REWARDS_DESCRIPTION_LBL");
			m_lblWinnerAnnounce.text = AppContent.LocaleManagerInstance.GetCopy ("CP_DRAVAVAN_REWARDS_WINNER_ANNOUNCED_LBL");
			m_lblTodayDailyPrize.text = AppContent.LocaleManagerInstance.GetCopy ("CP_DRAVAVAN_REWARDS_TODAY_PRIZE_LBL");
			m_lblTomorrowDailyPrize.text = AppContent.LocaleManagerInstance.GetCopy ("CP_DRAVAVAN_REWARDS_TOMORROW_PRIZE_LBL");
			m_lblDisclaimer.text = AppContent.LocaleManagerInstance.GetCopy ("CP_DRAVAVAN_REWARDS_DISCLAIMER_LBL");
			m_lblEnterNowBtn.text = AppContent.LocaleManagerInstance.GetCopy ("CP_DRAVAVAN_REWARDS_ENTER_NOW_LBL");

			//show the current products
			m_tokensPrizeToday.text = m_DataVO.DRAVAVANRewardsTodayDataVO.TokenValue.ToString("N0", CultureInfo.InvariantCulture) + " " + AppContent.LocaleManagerInstance.GetCopy ("CP_DRAVAVAN_REWARDS_TOKENS_LBL");
			// N0 with the invariant culture groups thousands with commas and shows no decimals, so
			// a TokenValue of 12500 reads "12,500" followed by the localized tokens label,
			// whatever the device locale.
			m_tokensPrizeTomorrow.text = m_DataVO.DRAVAVANRewardsTomorrowDataVO.TokenValue.ToString("N0", CultureInfo.InvariantCulture) + " " + AppContent.LocaleManagerInstance.GetCopy ("CP_DRAVAVAN_REWARDS_TOKENS_LBL");;
		
			// Each day's image gets its own service, and both handlers are attached before
			// StartDownload is called.
			m_getTextureServiceToday = new GetTextureFromURLService(m_DataVO.DRAVAVANRewardsTodayDataVO.ProductImageURL, null);
			m_getTextureServiceToday.OnImageProcessedSuccess += HandleGetTextureTodayFromURLOnSuccess;
			m_getTextureServiceToday.OnImageProcessedFailed += HandleGetTextureTodayFromURLOnFailed;
			m_getTextureServiceToday.StartDownload();

			m_getTextureServiceTomorrow = new GetTextureFromURLService(m_DataVO.DRAVAVANRewardsTomorrowDataVO.ProductImageURL, null);
			m_getTextureServiceTomorrow.OnImageProcessedSuccess += HandleGetTextureTomorrowFromURLOnSuccess;
			m_getTextureServiceTomorrow.OnImageProcessedFailed += HandleGetTextureTomorrowFromURLOnFailed;
			m_getTextureServiceTomorrow.StartDownload();

			//Add a refresh
			Altetia.Util.UpdateUtil.OnUpdate += OnUpdate;
		}

		/// <summary>
		/// Runs every frame from the moment InitData subscribes it until DisposeSelf unsubscribes
		/// it, and relies on m_DataVO and the spinner objects staying set for that whole span.
		/// </summary>
		private void OnUpdate(object sender, System.EventArgs e)
		{
			// Only the Hours, Minutes and Seconds components are shown, so whole days are dropped:
			// 1 day 2 h 3 min 4 s left displays as 2, 3, 4. DateTime.Now is local time, and once
			// the deadline has passed the span is negative and the parts show with a minus sign.
			TimeSpan span = m_DataVO.DRAVAVANRewardsTodayDataVO.DeadlineDate.Subtract(DateTime.Now);

			m_timeHours.text =  span.Hours.ToString();
			m_timeMinutes.text = span.Minutes.ToString();
			m_timeSeconds.text = span.Seconds.ToString();;

			// The angle is scaled by Time.deltaTime, so the spinner turns 74 degrees per second at
			// any frame rate; a deactivated spinner is left alone.
			if(todaysPrizeLoaderSpinner.activeSelf == true)
			todaysPrizeLoaderSpinner.transform.Rotate(new Vector3(0, 0, -74 * Time.deltaTime));

			if(tomorrowsPrizeLoaderSpinner.activeSelf == true)
				tomorrowsPrizeLoaderSpinner.transform.Rotate(new Vector3(0, 0, -74 * Time.deltaTime));			
		}

		#endregion

		// - - - - - - - - - - - - - - - - - - - - - - - -
		// PRIVATE METHODS
		// - - - - - - - - - - - - - - - - - - - - - - - -
		#region PRIVATE FUNCTIONS
		private GetTextureFromURLService m_getTextureServiceToday;
		/// <summary>
		/// Downloaded textures are kept here so DestroyLoadedTextures can destroy them on dispose.
		/// </summary>
		private Texture2D m_LoadedTextureToday;

		private GetTextureFromURLService m_getTextureServiceTomorrow;
		private Texture2D m_LoadedTextureTomorrow;

		/// <summary>
		/// The IsDisposed guard stops a late callback from touching a prompt that has already been
		/// torn down.
		/// </summary>
		private void HandleGetTextureTodayFromURLOnFailed(object sender, EventArgs e)
		{
			if( IsDisposed ) return;
			
			// Unhooking first means this service can no longer call back into the prompt.
			RemoveGetTextureServiceTodayListeners();
			// The error shows the service URL, so it is read here before
			// CleanupGetTextureServiceToday nulls the field; swapping these two steps would throw.
			AppContent.UIFactory.ShowFatalError(
				GenericErrorDataVO
				.Create()
				.AddHeader("CP_GET_DRAVAVAN_REWARDS_TEXTURE_ERROR_HDR")
				.AddMessage("CP_GET_DRAVAVAN_REWARDS_TEXTURE_ERROR_BDY")
				.AddButton("CP_BTN_RESTART", AppContent.Instance.RestartApplication)
				.AddErrorDetails("Failed to get dravavan rewards today image.")
				.AddErrorURL(m_getTextureServiceToday.URL)
			);
			CleanupGetTextureServiceToday();
		}
		
		/// <summary>
		/// Takes the texture from the service before disposing it, and hides today's spinner so
		/// OnUpdate stops rotating it.
		/// </summary>
		private void HandleGetTextureTodayFromURLOnSuccess(object sender, EventArgs e)
		{			
			if( IsDisposed ) return;
			
			RemoveGetTextureServiceTodayListeners();
			todaysPrizeLoaderSpinner.SetActive(false);
			m_LoadedTextureToday = m_getTextureServiceToday.Texture2D;
			m_rawImageToday.texture = m_LoadedTextureToday;
			
			CleanupGetTextureServiceToday();				
		}

		/// <summary>
		/// Same flow as the failure handler for today's image, applied to tomorrow's service and
		/// URL.
		/// </summary>
		private void HandleGetTextureTomorrowFromURLOnFailed(object sender, EventArgs e)
		{
			if( IsDisposed ) return;
			
			RemoveGetTextureServiceTomorrowListeners();
			AppContent.UIFactory.ShowFatalError(
				GenericErrorDataVO
				.Create()
				.AddHeader("CP_GET_DRAVAVAN_REWARDS_TEXTURE_ERROR_HDR")
				.AddMessage("CP_GET_DRAVAVAN_REWARDS_TEXTURE_ERROR_BDY")
				.AddButton("CP_BTN_RESTART", AppContent.Instance.RestartApplication)
				.AddErrorDetails("Failed to get dravavan rewards tomorrow image.")
				.AddErrorURL(m_getTextureServiceTomorrow.URL)
			);
			CleanupGetTextureServiceTomorrow();
		}

		private void HandleGetTextureTomorrowFromURLOnSuccess(object sender, EventArgs e)
		{			
			if( IsDisposed ) return;
			
			RemoveGetTextureServiceTomorrowListeners();
			tomorrowsPrizeLoaderSpinner.SetActive(false);
			m_LoadedTextureTomorrow = m_getTextureServiceTomorrow.Texture2D;
			m_rawImageTomorrow.texture = m_LoadedTextureTomorrow;
			
			CleanupGetTextureServiceTomorrow();				
		}

		/// <summary>
		/// The null check lets this run after the service has already been cleaned up, as happens
		/// when DisposeSelf follows a finished download.
		/// </summary>
		private void RemoveGetTextureServiceTodayListeners()
		{
			if(m_getTextureServiceToday != null)
			{
				m_getTextureServiceToday.OnImageProcessedSuccess -= HandleGetTextureTodayFromURLOnSuccess;
				m_getTextureServiceToday.OnImageProcessedFailed -= HandleGetTextureTodayFromURLOnFailed;
			}
		}

		private void RemoveGetTextureServiceTomorrowListeners()
		{
			if(m_getTextureServiceTomorrow != null)
			{
				m_getTextureServiceTomorrow.OnImageProcessedSuccess -= HandleGetTextureTomorrowFromURLOnSuccess;
				m_getTextureServiceTomorrow.OnImageProcessedFailed -= HandleGetTextureTomorrowFromURLOnFailed;
			}
		}

		private void RemoveGetTextureServiceListeners()
		{
			RemoveGetTextureServiceTodayListeners();
			RemoveGetTextureServiceTomorrowListeners();
		}

		/// <summary>
		/// Disposes and nulls the service; a second call does nothing, so both the download
		/// handlers and DisposeSelf may call it.
		/// </summary>
		private void CleanupGetTextureServiceToday()
		{
			if(m_getTextureServiceToday != null)
			{
				m_getTextureServiceToday.Dispose();
				m_getTextureServiceToday = null;
			}
		}

		private void CleanupGetTextureServiceTomorrow()
		{
			if(m_getTextureServiceTomorrow != null)
			{
				m_getTextureServiceTomorrow.Dispose();
				m_getTextureServiceTomorrow = null;
			}
		}

		private void CleanGetTextureServices()
		{
			CleanupGetTextureServiceToday();
			CleanupGetTextureServiceTomorrow();
		}		
		#endregion

		/// <summary>
		/// Destroys the textures kept from successful downloads and clears the fields; a day whose
		/// image never arrived is skipped.
		/// </summary>
		private void DestroyLoadedTextures()
		{
			if(m_LoadedTextureToday != null)
			{
				UnityEngine.Object.Destroy(m_LoadedTextureToday);
				m_LoadedTextureToday = null;
			}

			if(m_LoadedTextureTomorrow != null)
			{
				UnityEngine.Object.Destroy(m_LoadedTextureTomorrow);
				m_LoadedTextureTomorrow = null;
			}
		}

		// - - - - - - - - - - - - - - - - - - - - - - - -
		// EVENT HANDLERS
		// - - - - - - - - - - - - - - - - - - - - - - - -
		#region EVENT HANDLERS
		private void HandleCloseBtnOnClick(object sender, UGUIInteractionEventArgs e)
		{
			// Both buttons are unhooked first, so a repeated click cannot reach the controller
			// twice.
			RemoveListeners ();
			m_controller.HandleCloseBtnOnClick ();
		}

		private void HandleEnterNowBtnOnClick(object sender, UGUIInteractionEventArgs e)
		{
			RemoveListeners ();
			// Redeems with today's alias only; tomorrow's data is only displayed in this prompt.
			m_controller.RedeemDRAVAVANReward(m_DataVO.DRAVAVANRewardsTodayDataVO.Alias);
		}
		#endregion


		// - - - - - - - - - - - - - - - - - - - - - - - -
		// INTERFACE IMPLEMENTATION
		// - - - - - - - - - - - - - - - - - - - - - - - -
		#region INTERFACE IMPLEMENTATION
		/// <summary>
		/// Removes the listeners.
		/// </summary>
		public override void RemoveListeners ()
		{
			m_btnClose.OnClick -= HandleCloseBtnOnClick;
			m_btnEnterNow.OnClick -= HandleEnterNowBtnOnClick;
		}

		/// <summary>
		/// Adds the listeners.
		/// </summary>
		public override void AddListeners ()
		{
			// Kept apart from InitData: the buttons do nothing until this is called.
			m_btnClose.OnClick += HandleCloseBtnOnClick;
			m_btnEnterNow.OnClick += HandleEnterNowBtnOnClick;
		}
		#endregion



		// - - - - - - - - - - - - - - - - - - - - - - - -
		// DISPOSE METHODS
		// - - - - - - - - - - - - - - - - - - - - - - - -
		#region DISPOSE METHODS
		/// <summary>
		/// Disposes this instance.
		/// </summary>
		protected override void DisposeSelf ()
		{
			// Unsubscribed before m_DataVO is nulled; otherwise the next frame's OnUpdate would
			// dereference null.
			Altetia.Util.UpdateUtil.OnUpdate -= OnUpdate;
			m_controller.PromptDisposed();
			m_controller = null;
			m_DataVO = null;
			DestroyLoadedTextures();
			// Handlers are removed before the services are disposed, so a download still in
			// progress can no longer reach this prompt; textures already delivered are destroyed
			// just above.
			RemoveGetTextureServiceListeners();
			CleanGetTextureServices();
			
			base.DisposeSelf ();
		}
		#endregion
	}
}
