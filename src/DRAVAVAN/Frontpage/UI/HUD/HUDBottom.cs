/*
 * Runs the front page's bottom navigation bar. Its six buttons open a side menu, a feed view, a
 * weather view, a video view, a token modal and a search modal, and tapping any of them logs a
 * BOTTOMNAV_TAP tracking event. PlayIn first pushes the bar below its resting place, and it slides
 * back up when the static play-in event is dispatched; the button listeners are attached only when
 * that slide finishes. Static events with Dispatch helpers let other screens highlight a button,
 * report that a view closed, or drive tutorial highlights. Five open flags shared by these
 * handlers decide which button is lit again when the side menu closes, and DisposeSelf removes
 * this instance's handlers before the base disposal.
 */
using System;
using System.Collections.Generic;
using Altetia.EventDispatch;
using UnityEngine;
using DG.Tweening;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Controllers.SideMenu;
using TMPro;
using Altetia.Util;
using UnityEngine.UI;
using Altetia.UI;
using DRAVAVAN.Frontpage.Controllers.Views;
using DRAVAVAN.Frontpage.Controllers.Modals;
using DRAVAVAN.Frontpage.UI.Controls;
using DRAVAVAN.Frontpage.Controllers;

namespace DRAVAVAN.Frontpage.UI.HUD
{
	/// <summary>
	/// A button's selected state is shown only by tinting its image and label with the serialized
	/// on and off colors. The search button also tints a background cell with its own pair of
	/// colors.
	/// </summary>
	[UILayer("HUDBottom"), UIRequiredLibrary("LibraryCommonUIAssets")]
	public class HUDBottom : BaseFrontpageUI
	{
		#region Serialized
		/// <summary>
		/// The on and off colors apply to the five buttons listed in Awake. Search uses the on
		/// color when selected, but plain white instead of the off color when reset (see
		/// ResetButtonColorStates).
		/// </summary>
		[Header("Button state colors:"),SerializeField]
		private Color m_colorButtonToggledOn;
		[SerializeField]
		private Color m_colorButtonToggledOff;
		[SerializeField]
		private Color m_colorSearchCellToggledOn;
		[SerializeField]
		private Color m_colorSearchCellToggledOff;
		#endregion

		#region FPButtons
		[Header("FPButtons:"), SerializeField]
		private FPButton m_btnMenu;
		[SerializeField]
		private FPButton m_btnTrending;
		[SerializeField]
		private FPButton m_btnWeather;
		[SerializeField]
		private FPButton m_btnVideos;
		[SerializeField]
		private FPButton m_btnToken;
		[SerializeField]
		private FPButton m_btnSearch;
		#endregion
		#region TextMeshProUGUIs
		[Header("TextMeshProUGUIs:"), SerializeField]
		private TextMeshProUGUI m_lblMenuBtn;
		[SerializeField]
		private TextMeshProUGUI m_lblTrendingBtn;
		[SerializeField]
		private TextMeshProUGUI m_lblWeatherBtn;
		[SerializeField]
		private TextMeshProUGUI m_lblVideoBtn;
		[SerializeField]
		private TextMeshProUGUI m_lblTokenBtn;
		[SerializeField]
		private TextMeshProUGUI m_lblSearchBtn;
		#endregion
		#region Images
		[Header("Images:"), SerializeField]
		private Image m_uiMenu;
		[SerializeField]
		private Image m_uiTrending;
		[SerializeField]
		private Image m_uiWeather;
		[SerializeField]
		private Image m_uiVideos;
		[SerializeField]
		private Image m_uiToken;
		[SerializeField]
		private Image m_uiSearchIcon;
		[SerializeField]
		private Image m_uiSearchCell;
		#endregion
		#region CircleImages
		/// <summary>
		/// Each button has its own press effect. The down and up handlers drive it through OnDown
		/// and OnUp, and the click handlers through OnTap.
		/// </summary>
		[Header("CircleImages:"), SerializeField]
		private ButtonPressFadeBehaviour menuBtnPressAnim;
		[SerializeField]
		private ButtonPressFadeBehaviour trendingBtnPressAnim;
		[SerializeField]
		private ButtonPressFadeBehaviour weatherBtnPressAnim;
		[SerializeField]
		private ButtonPressFadeBehaviour videoBtnPressAnim;
		[SerializeField]
		private ButtonPressFadeBehaviour tokenBtnPressAnim;
		[SerializeField]
		private ButtonPressFadeBehaviour searchBtnPressAnim;
		#endregion
		#region Transforms
		[Header("Transforms:"), SerializeField]
		private Transform m_mainTransform;
		#endregion
		#region RectTransforms
		[Header("RectTransforms"), SerializeField]
		private RectTransform m_ShimmerRect;
		#endregion
		#region GameObjects
		[Header("GameObjects:"), SerializeField]
		private GameObject m_searchOverlay;
		/// <summary>
		/// Each is set when its modal is created on a tap and set back to null when that modal is
		/// cleared, so the modal can be removed later from here.
		/// </summary>
		private TokenInfoModalController m_tokenInfoController;
		private SearchModalController m_searchController;
		#endregion
		#region Private Variables
		/// <summary>
		/// Resting world position of the bar, saved in PlayIn before the bar is pushed down. It is
		/// stored as a Vector2, so only x and y are kept, and only y is used as the slide-up
		/// target.
		/// </summary>
		Vector2 m_vInitialAnchoredPos;
		/// <summary>
		/// Images and labels for menu, feed, weather, videos and token, in matching order. Search
		/// is left out of both lists and is reset separately.
		/// </summary>
		List<Image> m_lstHudButtonImages;
		List<TextMeshProUGUI> m_lstHudButtonLabels;


		/// <summary>
		/// Open flags for the three views and two modals. They are set on a tap or a Selected event
		/// and cleared by Closed events or the Clear methods. HandleSideMenuOnClosed reads them to
		/// choose which button to light again, and the search and token flags also block repeated
		/// taps.
		/// </summary>
		bool isWeatherViewOpened;
		bool isVideoViewOpened;
		bool isTrendingNowViewOpened;
		bool isSearchOpened;
		bool isTokenInfoOpened;

		#endregion
		#region Events
		/// <summary>
		/// Private, so only DispatchBottomHUDPlayIn can raise it. Because it is static, every
		/// instance that subscribes is triggered by the same dispatch.
		/// </summary>
		private static event EventHandler HandleBottomHUDPlayIn;
		/// <summary>
		/// These events are static, so other screens can raise them through the Dispatch methods
		/// without holding a reference to the bar. A handler stays attached until it is removed,
		/// which is why DisposeSelf unsubscribes each one.
		/// </summary>
		public static event EventHandler HandleResetButtonColorStates;
		public static event EventHandler HandleBottomHUDOptionSelected;
		public static event EventHandler HandleBottomHUDOptionTokenInfoSelected;
		public static event EventHandler HandleBottomHUDOptionTokenInfoClosed;
		public static event EventHandler HandleBottomHUDOptionSearchSelected;
		public static event EventHandler HandleBottomHUDOptionSearchClosed;
		public static event EventHandler HandleBottomHUDOptionWeatherSelected;
		public static event EventHandler HandleBottomHUDOptionWeatherClosed;
		public static event EventHandler HandleBottomHUDOptionTrendingNowSelected;
		public static event EventHandler HandleBottomHUDOptionTrendingNowClosed;
		public static event EventHandler HandleBottomHUDOptionVideoSelected;
		public static event EventHandler HandleBottomHUDOptionVideoClosed;
		public static event EventHandler HandleResetMenu;
		public static event EventHandler HandleZoomOnSearch;
		public static event EventHandler HandleBottomHUDTutorialHighlightTrendingNow;
		public static event EventHandler HandleBottomHUDTutorialHighlightWeather;
		public static event EventHandler HandleBottomHUDTutorialHighlightVideo;
		public static event EventHandler HandleBottomHUDTutorialHighlightToken;
		public static event EventHandler HandleBottomHUDTutorialHighlightSearch;
		public static event EventHandler HandleBottomHUDTutorialHighlightMenu;


		/// <summary>
		/// Call this after PlayIn. The slide-up targets the position PlayIn saved, and until PlayIn
		/// runs that saved position is still zero, so the bar would slide to y = 0.
		/// </summary>
		public static void DispatchBottomHUDPlayIn()
		{
			EventUtil.NotifyEvent(HandleBottomHUDPlayIn, null);
		}

		public static void DispatchColorStatesChange()
		{
			EventUtil.NotifyEvent(HandleResetButtonColorStates, null);
		}

		public static void DispatchTutorialHighlightMenu()
		{
			EventUtil.NotifyEvent(HandleBottomHUDTutorialHighlightMenu, null);
		}

		public static void DispatchTutorialHighlightTrendingNow()
		{
			EventUtil.NotifyEvent(HandleBottomHUDTutorialHighlightTrendingNow, null);
		}

		public static void DispatchTutorialHighlightWeather()
		{
			EventUtil.NotifyEvent(HandleBottomHUDTutorialHighlightWeather, null);
		}

		public static void DispatchTutorialHighlightVideo()
		{
			EventUtil.NotifyEvent(HandleBottomHUDTutorialHighlightVideo, null);
		}

		public static void DispatchTutorialHighlightToken()
		{
			EventUtil.NotifyEvent(HandleBottomHUDTutorialHighlightToken, null);
		}

		public static void DispatchTutorialHighlightSearch()
		{
			EventUtil.NotifyEvent(HandleBottomHUDTutorialHighlightSearch, null);
		}

		public static void DispatchHUDTrendingNowSelected()
		{
			EventUtil.NotifyEvent(HandleBottomHUDOptionTrendingNowSelected, null);
		}

		public static void DispatchHUDTrendingNowClosed()
		{
			EventUtil.NotifyEvent(HandleBottomHUDOptionTrendingNowClosed, null);
		}

		public static void DispatchHUDWeatherSelected()
		{
			EventUtil.NotifyEvent(HandleBottomHUDOptionWeatherSelected, null);
		}

		public static void DispatchHUDWeatherClosed()
		{
			EventUtil.NotifyEvent(HandleBottomHUDOptionWeatherClosed, null);
		}

		public static void DispatchHUDVideoSelected()
		{
			EventUtil.NotifyEvent(HandleBottomHUDOptionVideoSelected, null);
		}

		public static void DispatchHUDVideoClosed()
		{
			EventUtil.NotifyEvent(HandleBottomHUDOptionVideoClosed, null);
		}

		/// <summary>
		/// Raised by each tap that goes on to create a view, the menu or a modal, and always before
		/// the new UI is created.
		/// </summary>
		public static void DispatchHUDSelected()
		{
			EventUtil.NotifyEvent(HandleBottomHUDOptionSelected, null);
		}

		public static void DispatchBottomHUDOptionTokenInfoSelected()
		{
			EventUtil.NotifyEvent(HandleBottomHUDOptionTokenInfoSelected, null);
		}

		public static void DispatchBottomHUDOptionTokenInfoClosed()
		{
			EventUtil.NotifyEvent(HandleBottomHUDOptionTokenInfoClosed, null);
		}

		public static void DispatchBottomHUDOptionSearchClosed()
		{
			EventUtil.NotifyEvent(HandleBottomHUDOptionSearchClosed, null);
		}

		public static void DispatchBottomHUDOptionSearchSelected()
		{
			EventUtil.NotifyEvent(HandleBottomHUDOptionSearchSelected, null);
		}

		public static void DispatchResetMenu()
		{
			EventUtil.NotifyEvent(HandleResetMenu, null);
		}
		public static void DispatchZoomOnSearch()
		{
			EventUtil.NotifyEvent(HandleZoomOnSearch, null);
		}
		#endregion
		bool hasPlayedInBottomHUD;
		/// <summary>
		/// Builds the button lists, fills the localized labels and joins the static events once.
		/// The buttons' input listeners are not attached here; they are attached only after the
		/// slide-in finishes.
		/// </summary>
		public override void Awake ()
		{
			base.Awake ();

			// The shimmer strip stays hidden until ShowShimmerOnSearchBtn plays it.
			m_ShimmerRect.gameObject.SetActive(false);

			hasPlayedInBottomHUD = false;
			// PlayBottomHudIn removes itself when it runs, so this subscription triggers the
			// slide-in at most once.
			HandleBottomHUDPlayIn += PlayBottomHudIn;

			m_lstHudButtonImages = new List<Image>();
			m_lstHudButtonLabels = new List<TextMeshProUGUI>();

			m_lstHudButtonImages.Add(m_uiMenu);
			m_lstHudButtonImages.Add(m_uiTrending);
			m_lstHudButtonImages.Add(m_uiWeather);
			m_lstHudButtonImages.Add(m_uiVideos);
			m_lstHudButtonImages.Add(m_uiToken);
			
			m_lstHudButtonLabels.Add(m_lblMenuBtn);
			m_lstHudButtonLabels.Add(m_lblTrendingBtn);
			m_lstHudButtonLabels.Add(m_lblWeatherBtn);
			m_lstHudButtonLabels.Add(m_lblVideoBtn);
			m_lstHudButtonLabels.Add(m_lblTokenBtn);

			// The label text is set only here in this class, from the locale copy keys. The feed
			// button uses the same key that later titles the feed view.
			m_lblMenuBtn.text = AppContent.LocaleManagerInstance.GetCopy("CP_HUD_MENU");
			m_lblTrendingBtn.text = AppContent.LocaleManagerInstance.GetCopy("CP_HUD_MY_FEED");
			m_lblWeatherBtn.text = AppContent.LocaleManagerInstance.GetCopy("CP_HUD_WEATHER");
			m_lblVideoBtn.text = AppContent.LocaleManagerInstance.GetCopy("CP_HUD_VIDEOS");
			m_lblTokenBtn.text = AppContent.LocaleManagerInstance.GetCopy("CP_HUD_TOKENS");
			m_lblSearchBtn.text = AppContent.LocaleManagerInstance.GetCopy("CP_HUD_SEARCH");


			HandleResetButtonColorStates += ResetButtonColorStates;
			HandleBottomHUDOptionWeatherSelected += HighlightWeatherOption;
			HandleBottomHUDOptionWeatherClosed += HandleWeatherClosed;
			HandleBottomHUDOptionTrendingNowSelected += HighlightTrendingNowOption;
			HandleBottomHUDOptionTrendingNowClosed += HighlightTrendingNowClosed;
			HandleBottomHUDOptionVideoSelected += HighlightVideoOption;
			HandleBottomHUDOptionVideoClosed += HighlightVideoClosed;
			HandleResetMenu += HandleSideMenuOnClosed;
			HandleBottomHUDOptionTokenInfoClosed += HighlightTokenInfoClosed;
			HandleBottomHUDOptionSearchClosed += HighlightSearchClosed;
			HandleZoomOnSearch += HUDBottom_HandleZoomOnSearch;
			HandleBottomHUDTutorialHighlightMenu += TutorialHighlightMenu;
			HandleBottomHUDTutorialHighlightTrendingNow += TutorialHighlightTrendingNow;
			HandleBottomHUDTutorialHighlightWeather += TutorialHighlightWeather;
			HandleBottomHUDTutorialHighlightVideo += TutorialHighlightVideo;
			HandleBottomHUDTutorialHighlightToken += TutorialHighlightToken;
			HandleBottomHUDTutorialHighlightSearch += TutorialHighlightSearch;

			// Choosing home in the top bar closes whichever of the token or search modals is open.
			// Both methods take default null arguments, so they fit EventHandler and can also be
			// called directly.
			HUDTop.HandleTopHUDHomeSelected += ClearTokenInfoModal;
			HUDTop.HandleTopHUDHomeSelected += ClearSearchModal;



			isWeatherViewOpened = false;
			isVideoViewOpened = false;
			isTrendingNowViewOpened = false;
			isSearchOpened = false;
			isTokenInfoOpened = false;

			// The overlay stays hidden until the SHOW message arrives (see HandleShowGlobalCatch).
			m_searchOverlay.SetActive(false);
		}

		public override void PlayIn()
		{
			if(!hasPlayedInBottomHUD)
			{
				// The offset is one seventh of the 2D UI camera's visible height. For example,
				// orthographicSize 5 gives a view 10 units tall, so the bar starts about 1.43
				// units below its resting spot. This step is skipped once the slide-in has
				// completed, so later PlayIn calls do not push the bar down again.
				float fHeight = 2 * AppContent.Instance.Camera2DUI.orthographicSize;
				m_vInitialAnchoredPos = m_mainTransform.transform.position;
				m_mainTransform.transform.position -= new Vector3 (0, fHeight / 7f, 0);
			}

			base.PlayIn ();
		}

		void PlayBottomHudIn(object sender, EventArgs e)
		{
			// Removing itself first means any later dispatch does nothing for this instance.
			HandleBottomHUDPlayIn -= PlayBottomHudIn;

			// Killing running tweens on the bar stops two moves from competing. The one-second
			// OutQuad move then brings the bar back to the saved y. Only its completion marks the
			// slide as done and attaches the button listeners, so taps during the slide reach no
			// handler.
			m_mainTransform.transform.DOKill (false);
			m_mainTransform.transform.DOMoveY (m_vInitialAnchoredPos.y, 1f).SetEase(Ease.OutQuad).OnComplete(() =>
			{
				hasPlayedInBottomHUD = true;
				AddHUDButtonListeners();
			});
		}

		public override void PlayInComplete ()
		{
			base.PlayInComplete ();
		}

		public override void Init ()
		{
			// Listens for the SHOW message. The SHOW and HIDE handlers each swap to the other's
			// subscription, so the overlay alternates between shown and hidden.
			Subscriber.Instance.Subscribe ("SHOW_GLOBAL_HUD_CATCH_BUTTONS", HandleShowGlobalCatch);
		}

		private void HandleShowGlobalCatch()
		{
			// After this swap, a second SHOW arriving before a HIDE has no effect.
			Subscriber.Instance.Unsubscribe ("SHOW_GLOBAL_HUD_CATCH_BUTTONS", HandleShowGlobalCatch);
			Subscriber.Instance.Subscribe ("HIDE_GLOBAL_HUD_CATCH_BUTTONS", HandleHideGlobalCatch);

			m_searchOverlay.SetActive (true);
		}

		private void HandleHideGlobalCatch()
		{
			Subscriber.Instance.Unsubscribe ("HIDE_GLOBAL_HUD_CATCH_BUTTONS", HandleHideGlobalCatch);

			m_searchOverlay.SetActive (false);
			Subscriber.Instance.Subscribe ("SHOW_GLOBAL_HUD_CATCH_BUTTONS", HandleShowGlobalCatch);
		}

		#region Search Button Handlers
		/// <summary>
		/// Ignored while search is already open. All buttons are reset first and then the search
		/// icon, label and cell are tinted, so only search looks selected. Unlike the other view
		/// buttons, it neither clears the token modal nor empties the modal stack before creating
		/// its modal.
		/// </summary>
		private void HandleSearchBtnOnClick(object sender, Altetia.UGUI.Controls.UGUIInteractionEventArgs e)
		{
			if(isSearchOpened) return;
			searchBtnPressAnim.OnTap ();
			isSearchOpened = true;
			DispatchHUDSelected ();
			ResetButtonColorStates (null, null);
			m_searchController = new SearchModalController();
			// This handler only detaches itself when the modal finishes playing in.
			m_searchController.HandlemModalPlayInComplete += HandleSearchModalPlayInComplete;
			AppContent.UIFactory.Create(m_searchController);
			Dictionary<string, string> data = new Dictionary<string, string> ();
			data.Add("Option", "Search");
			// Every tap handler logs BOTTOMNAV_TAP with a single Option entry naming the button.
			AppContent.Instance.TrackingManager.TrackEvent ("BOTTOMNAV_TAP", data);
			m_uiSearchIcon.color = m_colorButtonToggledOn;
			m_lblSearchBtn.color = m_colorButtonToggledOn;
			m_uiSearchCell.color = m_colorSearchCellToggledOn;
		}

		private void HandleSearchModalPlayInComplete(object sender, EventArgs e)
		{
			// Guards the case where ClearSearchModal has already dropped the controller.
			if(m_searchController == null) return;
			m_searchController.HandlemModalPlayInComplete -= HandleSearchModalPlayInComplete;
		}

		/// <summary>
		/// Only the flag is cleared. The controller reference and the search colors stay as they
		/// are, and because the flag is now false, a later ClearSearchModal returns early.
		/// </summary>
		private void HighlightSearchClosed(object sender, EventArgs e)
		{
			isSearchOpened = false;
		}


		/// <summary>
		/// Moves the pivot to the bottom-right corner, so scaling grows the bar up and to the left
		/// from that corner. It scales to 1.6 over one second, and the scale-back starts at 1.5
		/// seconds, which leaves a half-second hold before it returns to 1 over one second. The
		/// pivot stays at (1, 0) afterwards.
		/// </summary>
		void HUDBottom_HandleZoomOnSearch (object sender, EventArgs e)
		{
			var rt = GetComponent<RectTransform>();
			rt.pivot = new Vector2(1, 0);

			transform.DOScale(new Vector3(1.6f,1.6f,1), 1f);
			UpdateUtil.CallLaterSeconds(1.5f,()=>{
				transform.DOScale(new Vector3(1f,1f,1), 1f);
			});
		}

		/// <summary>
		/// Sweeps the shimmer strip across the search button. It is shown at x = -200, waits for
		/// the given delay, moves linearly to x = 200 in half a second and then hides itself.
		/// Earlier tweens are killed first, so calling it again mid-sweep restarts the sweep from
		/// the left.
		/// </summary>
		void ShowShimmerOnSearchBtn(float delay)
		{
			m_ShimmerRect.gameObject.SetActive (true);
			m_ShimmerRect.anchoredPosition = new Vector2 (-200, 0);

			m_ShimmerRect.DOKill (false);
			m_ShimmerRect.DOAnchorPosX (200, 0.5f).SetDelay (delay).SetEase (Ease.Linear).OnComplete(()=>
			{
				m_ShimmerRect.gameObject.SetActive(false);
			});
		}

		/// <summary>
		/// Does nothing unless search is flagged open and a controller exists. It empties the whole
		/// modal stack as well as clearing the search modal, then drops the controller. Button
		/// colors are not reset here.
		/// </summary>
		private void ClearSearchModal(object sender = null, EventArgs e = null)
		{
			if(!isSearchOpened || m_searchController == null) return;
			// Clearing the stack here also removes any other modal that is open at the time.
			AppContent.UIFactory.ClearModalStack();
			AppContent.UIFactory.Clear(m_searchController);
			m_searchController = null;

			isSearchOpened = false;
		}

		#endregion

		#region Token Button Handlers

		/// <summary>
		/// The flag is set before the user gate, so further taps are ignored while the gate is
		/// showing. The event is tracked before the gate decides anything, and ShowTokenBalance is
		/// passed to the gate as its callback.
		/// </summary>
		private void HandleTokenBtnOnClick(object sender, Altetia.UGUI.Controls.UGUIInteractionEventArgs e)
		{
			if(isTokenInfoOpened) return;
			tokenBtnPressAnim.OnTap ();
			isTokenInfoOpened = true;
			Dictionary<string, string> data = new Dictionary<string, string> ();
			data.Add("Option", "Token Info");
			AppContent.Instance.TrackingManager.TrackEvent ("BOTTOMNAV_TAP", data);
			AppContent.Instance.UserUtil.ShowUserGate ( ShowTokenBalance, 3, false, "CP_GUEST_GATE_HEADER", "CP_GUEST_GATE_BODY", 3, "CP_GUEST_GATE_HEADER", "CP_GUEST_GATE_BODY");
		}

		private void ShowTokenBalance()
		{
			// With UserType 0, no modal opens and the flag is cleared so the token button can be
			// tapped again.
			if(AppContent.Instance.UserData.UserType == 0)
			{
				isTokenInfoOpened = false;
				return;
			}

			// Colors are reset before the token modal is created, and then only the token button
			// is tinted.
			ResetButtonColorStates (null, null);
			DispatchHUDSelected ();

			m_tokenInfoController = new TokenInfoModalController();
			m_tokenInfoController.HandlemModalPlayInComplete += HandleTokenModalPlayInComplete;
			AppContent.UIFactory.Create(m_tokenInfoController);
			m_uiToken.color = m_colorButtonToggledOn;
			m_lblTokenBtn.color = m_colorButtonToggledOn;
		}

		private void HandleTokenModalPlayInComplete(object sender, EventArgs e)
		{
			if(m_tokenInfoController == null) return;

			m_tokenInfoController.HandlemModalPlayInComplete -= HandleTokenModalPlayInComplete;
		}

		/// <summary>
		/// Runs on the TokenInfoClosed event. It drops the controller and allows the button to be
		/// tapped again, but leaves the button colors unchanged.
		/// </summary>
		private void HighlightTokenInfoClosed(object sender, EventArgs e)
		{
			m_tokenInfoController = null;
			isTokenInfoOpened = false;
		}

		/// <summary>
		/// Same rules as ClearSearchModal: it needs both the flag and the controller, and it
		/// empties the whole modal stack.
		/// </summary>
		private void ClearTokenInfoModal(object sender = null, EventArgs e = null)
		{
			if(!isTokenInfoOpened || m_tokenInfoController == null) return;
			AppContent.UIFactory.ClearModalStack();
			AppContent.UIFactory.Clear(m_tokenInfoController);
			m_tokenInfoController = null;

			isTokenInfoOpened = false;
		}

		#endregion

		#region Video Button Handlers

		/// <summary>
		/// There is no open guard. Each tap clears the token and search modals, empties the modal
		/// stack and creates a new video category view. The flag is set so that
		/// HandleSideMenuOnClosed can light videos again later.
		/// </summary>
		private void HandleVideosBtnOnClick(object sender, Altetia.UGUI.Controls.UGUIInteractionEventArgs e)
		{
			videoBtnPressAnim.OnTap ();
			ClearTokenInfoModal ();
			ClearSearchModal (null, null);
			isVideoViewOpened = true;
			DispatchHUDSelected ();
			AppContent.UIFactory.ClearModalStack();
			AppContent.UIFactory.Create(new VideoCategorySelectViewController(true));
			Dictionary<string, string> data = new Dictionary<string, string> ();
			data.Add("Option", "Videos");
			AppContent.Instance.TrackingManager.TrackEvent ("BOTTOMNAV_TAP", data);
			m_uiVideos.color = m_colorButtonToggledOn;
			m_lblVideoBtn.color = m_colorButtonToggledOn;


		}

		/// <summary>
		/// After clearing its own flag, this reuses the side-menu close logic to light weather or
		/// feed if either is still flagged open, and otherwise lights nothing.
		/// </summary>
		private void HighlightVideoClosed(object sender, EventArgs e)
		{
			isVideoViewOpened = false;
			HandleSideMenuOnClosed (null, null);
		}
		#endregion
		#region Weather Button Handlers

		/// <summary>
		/// Modals are cleared before the open check. Tapping weather while it is already open
		/// therefore still closes a token or search modal, but does not create a second weather
		/// view.
		/// </summary>
		private void HandleWeatherBtnOnClick(object sender, Altetia.UGUI.Controls.UGUIInteractionEventArgs e)
		{
			weatherBtnPressAnim.OnTap ();
			ClearTokenInfoModal ();
			ClearSearchModal (null, null);

			if(isWeatherViewOpened)return;

			isWeatherViewOpened = true;
			DispatchHUDSelected ();
			AppContent.UIFactory.ClearModalStack();
			AppContent.UIFactory.Create(new WeatherViewController());
			Dictionary<string, string> data = new Dictionary<string, string> ();
			data.Add("Option", "Weather");
			AppContent.Instance.TrackingManager.TrackEvent ("BOTTOMNAV_TAP", data);
			m_uiWeather.color = m_colorButtonToggledOn;
			m_lblWeatherBtn.color = m_colorButtonToggledOn;

		}

		#endregion
		#region Trending Now Button Handlers

		/// <summary>
		/// Like videos, there is no open guard, so each tap builds a new feed view titled from the
		/// same copy key as the button label.
		/// </summary>
		private void HandleTrendingBtnOnClick(object sender, Altetia.UGUI.Controls.UGUIInteractionEventArgs e)
		{
			trendingBtnPressAnim.OnTap ();
			ClearTokenInfoModal ();
			ClearSearchModal (null, null);
			isTrendingNowViewOpened = true;
			DispatchHUDSelected ();
			AppContent.UIFactory.ClearModalStack();
			AppContent.UIFactory.Create(new ArticleSelectViewController(true, 0,AppContent.LocaleManagerInstance.GetCopy("CP_HUD_MY_FEED"),true));
			Dictionary<string, string> data = new Dictionary<string, string> ();
			data.Add("Option", "My Feed");
			AppContent.Instance.TrackingManager.TrackEvent ("BOTTOMNAV_TAP", data);
			m_uiTrending.color = m_colorButtonToggledOn;
			m_lblTrendingBtn.color = m_colorButtonToggledOn;

		}

		private void HighlightTrendingNowClosed(object sender, EventArgs e)
		{
			isTrendingNowViewOpened = false;
		}
		#endregion

		/// <summary>
		/// The down and up handlers only forward to the matching press effect; OnTap is played by
		/// the click handlers.
		/// </summary>
		private void HandleTrendinBtnOnDown(object sender, Altetia.UGUI.Controls.UGUIInteractionEventArgs e)
		{
			trendingBtnPressAnim.OnDown ();
		}

		void HandleTrendingBtnOnUp(object sender, Altetia.UGUI.Controls.UGUIInteractionEventArgs e)
		{
			trendingBtnPressAnim.OnUp ();
		}

		void HandleWeatherBtnOnDown(object sender, Altetia.UGUI.Controls.UGUIInteractionEventArgs e)
		{
			weatherBtnPressAnim.OnDown ();
		}

		void HandleWeatherBtnOnUp(object sender, Altetia.UGUI.Controls.UGUIInteractionEventArgs e)
		{
			weatherBtnPressAnim.OnUp ();
		}

		void HandleVideosBtnOnDown(object sender, Altetia.UGUI.Controls.UGUIInteractionEventArgs e)
		{
			videoBtnPressAnim.OnDown ();
		}

		void HandleVideosBtnOnUp(object sender, Altetia.UGUI.Controls.UGUIInteractionEventArgs e)
		{
			videoBtnPressAnim.OnUp ();
		}

		void HandleTokenBtnOnDown(object sender, Altetia.UGUI.Controls.UGUIInteractionEventArgs e)
		{
			tokenBtnPressAnim.OnDown ();
		}

		void HandleTokenBtnOnUp(object sender, Altetia.UGUI.Controls.UGUIInteractionEventArgs e)
		{
			tokenBtnPressAnim.OnUp ();
		}

		void HandleSearchBtnOnDown(object sender, Altetia.UGUI.Controls.UGUIInteractionEventArgs e)
		{
			searchBtnPressAnim.OnDown();
		}

		void HandleSearchBtnOnUp(object sender, Altetia.UGUI.Controls.UGUIInteractionEventArgs e)
		{
			searchBtnPressAnim.OnUp ();
		}

		private void HandleMenuBtnOnDown(object sender, Altetia.UGUI.Controls.UGUIInteractionEventArgs e)
		{
			menuBtnPressAnim.OnDown ();
		}

		private void HandleMenuBtnOnUp(object sender, Altetia.UGUI.Controls.UGUIInteractionEventArgs e)
		{
			menuBtnPressAnim.OnUp ();
		}

		/// <summary>
		/// Pops the circle from zero to full scale with an overshooting ease over half a second,
		/// while fading it to 25% alpha in a quarter second. Earlier tweens on both the transform
		/// and the image are killed first, so restarts do not stack.
		/// </summary>
		private void PlayMenuBtnClircleIn(Image circle)
		{

			circle.transform.DOKill (false);
			circle.transform.localScale = Vector2.zero;
			circle.transform.DOScale (new Vector2 (1f, 1f), 0.5f).SetEase(Ease.OutBack);

			circle.DOKill (false);
			circle.DOFade (0.25f, 0.25f).SetEase(Ease.OutBack);
		}

		/// <summary>
		/// Snaps the circle to full scale and fades it out over half a second. Unlike
		/// PlayMenuBtnClircleIn, it does not kill running tweens first.
		/// </summary>
		private void PlayMenuBtnClircleOut(Image circle)
		{
			circle.transform.localScale = Vector2.one;
			circle.DOFade (0f, 0.5f).SetEase(Ease.OutBack);
		}

		/// <summary>
		/// The menu sets no open flag. When it closes through HandleResetMenu,
		/// HandleSideMenuOnClosed lights the view that is flagged open underneath it.
		/// </summary>
		private void HandleMenuBtnOnClick(object sender, Altetia.UGUI.Controls.UGUIInteractionEventArgs e)
		{
			menuBtnPressAnim.OnTap ();
			ClearTokenInfoModal ();
			ClearSearchModal (null, null);

			DispatchHUDSelected ();
			AppContent.UIFactory.ClearModalStack();
			AppContent.UIFactory.Create(new SideMenuLeftController());
			m_uiMenu.color = m_colorButtonToggledOn;
			m_lblMenuBtn.color = m_colorButtonToggledOn;
			Dictionary<string, string> data = new Dictionary<string, string> ();
			data.Add("Option", "Menu");
			AppContent.Instance.TrackingManager.TrackEvent ("BOTTOMNAV_TAP", data);
		}

		/// <summary>
		/// Resets every button, then lights one view in a fixed priority (weather, then videos,
		/// then feed), and only when neither the token nor the search modal is open. For example,
		/// with weather and videos both flagged and no modal open, weather is lit; with search
		/// open, nothing is lit.
		/// </summary>
		private void HandleSideMenuOnClosed(object sender, EventArgs e)
		{
			ResetButtonColorStates (null, null);

			if(isWeatherViewOpened 		&& 	!isTokenInfoOpened && !isSearchOpened)
			{
				m_uiWeather.color = m_colorButtonToggledOn;
				m_lblWeatherBtn.color = m_colorButtonToggledOn;
			}
			else if(isVideoViewOpened 	&& 	!isTokenInfoOpened && !isSearchOpened)
			{
				m_uiVideos.color = m_colorButtonToggledOn;
				m_lblVideoBtn.color = m_colorButtonToggledOn;
			}
			else if(isTrendingNowViewOpened && 	!isTokenInfoOpened && !isSearchOpened)
			{
				m_uiTrending.color = m_colorButtonToggledOn;
				m_lblTrendingBtn.color = m_colorButtonToggledOn;
			}

		}

		/// <summary>
		/// Search is handled outside the lists: its icon and label turn white rather than the off
		/// color, and its cell takes the cell's off color.
		/// </summary>
		void ResetButtonColorStates(object sender, EventArgs e)
		{
			foreach(TextMeshProUGUI label in m_lstHudButtonLabels)
				label.color = m_colorButtonToggledOff;
			foreach(Image image in m_lstHudButtonImages)
				image.color = m_colorButtonToggledOff;

			m_lblSearchBtn.color = Color.white;
			m_uiSearchIcon.color = Color.white;
			m_uiSearchCell.color = m_colorSearchCellToggledOff;
		}


		/// <summary>
		/// The Highlight…Option handlers serve views opened from elsewhere. They set the open flag
		/// as well as the colors, so a later side-menu close lights the right button again.
		/// </summary>
		private void HighlightTrendingNowOption(object sender, EventArgs e)
		{
			isTrendingNowViewOpened = true;
			ResetButtonColorStates (null, null);
			m_uiTrending.color = m_colorButtonToggledOn;
			m_lblTrendingBtn.color = m_colorButtonToggledOn;
		}

		/// <summary>
		/// Tutorial highlights only recolor and never touch the open flags, so a later side-menu
		/// close recolors from the real flags.
		/// </summary>
		private void TutorialHighlightMenu(object sender, EventArgs e)
		{
			ResetButtonColorStates (null, null);
			m_uiMenu.color = m_colorButtonToggledOn;
			m_lblMenuBtn.color = m_colorButtonToggledOn;
		}

		private void TutorialHighlightTrendingNow(object sender, EventArgs e)
		{
			ResetButtonColorStates (null, null);
			m_uiTrending.color = m_colorButtonToggledOn;
			m_lblTrendingBtn.color = m_colorButtonToggledOn;
		}

		private void TutorialHighlightVideo(object sender, EventArgs e)
		{
			ResetButtonColorStates (null, null);
			m_uiVideos.color = m_colorButtonToggledOn;
			m_lblVideoBtn.color = m_colorButtonToggledOn;
		}

		private void TutorialHighlightWeather(object sender, EventArgs e)
		{
			ResetButtonColorStates (null, null);
			m_uiWeather.color = m_colorButtonToggledOn;
			m_lblWeatherBtn.color = m_colorButtonToggledOn;
		}

		private void TutorialHighlightToken(object sender, EventArgs e)
		{
			ResetButtonColorStates (null, null);
			m_uiToken.color = m_colorButtonToggledOn;
			m_lblTokenBtn.color = m_colorButtonToggledOn;
		}

		private void TutorialHighlightSearch(object sender, EventArgs e)
		{
			ResetButtonColorStates (null, null);
			m_uiSearchIcon.color = m_colorButtonToggledOn;
			m_lblSearchBtn.color = m_colorButtonToggledOn;
			m_uiSearchCell.color = m_colorSearchCellToggledOn;

		}

		private void HighlightVideoOption(object sender, EventArgs e)
		{
			isVideoViewOpened = true;
			ResetButtonColorStates (null, null);
			m_uiVideos.color = m_colorButtonToggledOn;
			m_lblVideoBtn.color = m_colorButtonToggledOn;
		}

		private void HighlightWeatherOption(object sender, EventArgs e)
		{
			isWeatherViewOpened = true;
			ResetButtonColorStates (null, null);
			m_uiWeather.color = m_colorButtonToggledOn;
			m_lblWeatherBtn.color = m_colorButtonToggledOn;
		}

		/// <summary>
		/// Only the flag is cleared; the weather button keeps its color until the next reset.
		/// </summary>
		private void HandleWeatherClosed(object sender, EventArgs e)
		{
			isWeatherViewOpened = false;
		}

		/// <summary>
		/// Called only when the slide-in tween completes, so the buttons respond only after the bar
		/// has reached its resting place.
		/// </summary>
		void AddHUDButtonListeners()
		{
			m_btnMenu.OnDown			+= HandleMenuBtnOnDown;
			m_btnTrending.OnDown		+= HandleTrendinBtnOnDown;
			m_btnWeather.OnDown			+= HandleWeatherBtnOnDown;
			m_btnVideos.OnDown			+= HandleVideosBtnOnDown;
			m_btnToken.OnDown			+= HandleTokenBtnOnDown;
			m_btnSearch.OnDown			+= HandleSearchBtnOnDown;

			m_btnMenu.OnUp				+= HandleMenuBtnOnUp;
			m_btnTrending.OnUp			+= HandleTrendingBtnOnUp;
			m_btnWeather.OnUp			+= HandleWeatherBtnOnUp;
			m_btnVideos.OnUp			+= HandleVideosBtnOnUp;
			m_btnToken.OnUp				+= HandleTokenBtnOnUp;
			m_btnSearch.OnUp			+= HandleSearchBtnOnUp;

			m_btnMenu.OnClick			+= HandleMenuBtnOnClick;
			m_btnTrending.OnClick		+= HandleTrendingBtnOnClick;
			m_btnWeather.OnClick		+= HandleWeatherBtnOnClick;
			m_btnVideos.OnClick			+= HandleVideosBtnOnClick;
			m_btnToken.OnClick			+= HandleTokenBtnOnClick;
			m_btnSearch.OnClick			+= HandleSearchBtnOnClick;
		}

		/// <summary>
		/// Mirror of AddHUDButtonListeners, called from DisposeSelf.
		/// </summary>
		void RemoveHUDButtonListeners()
		{
			m_btnMenu.OnDown			-= HandleMenuBtnOnDown;
			m_btnTrending.OnDown		-= HandleTrendinBtnOnDown;
			m_btnWeather.OnDown			-= HandleWeatherBtnOnDown;
			m_btnVideos.OnDown			-= HandleVideosBtnOnDown;
			m_btnToken.OnDown			-= HandleTokenBtnOnDown;
			m_btnSearch.OnDown			-= HandleSearchBtnOnDown;

			m_btnMenu.OnUp				-= HandleMenuBtnOnUp;
			m_btnTrending.OnUp			-= HandleTrendingBtnOnUp;
			m_btnWeather.OnUp			-= HandleWeatherBtnOnUp;
			m_btnVideos.OnUp			-= HandleVideosBtnOnUp;
			m_btnToken.OnUp				-= HandleTokenBtnOnUp;
			m_btnSearch.OnUp			-= HandleSearchBtnOnUp;

			m_btnMenu.OnClick			-= HandleMenuBtnOnClick;
			m_btnTrending.OnClick		-= HandleTrendingBtnOnClick;
			m_btnWeather.OnClick		-= HandleWeatherBtnOnClick;
			m_btnVideos.OnClick			-= HandleVideosBtnOnClick;
			m_btnToken.OnClick			-= HandleTokenBtnOnClick;
			m_btnSearch.OnClick			-= HandleSearchBtnOnClick;
		}


		/// <summary>
		/// Stops the bar and shimmer tweens, then removes this instance's handlers from the message
		/// subscriber, the buttons, and each static event it joined in Awake. If a token controller
		/// is still held, its play-in handler is detached before the base disposal.
		/// </summary>
		protected override void DisposeSelf ()
		{
			HandleBottomHUDPlayIn -= PlayBottomHudIn;
			m_mainTransform.transform.DOKill (false);
			m_ShimmerRect.DOKill (false); 

			Subscriber.Instance.Unsubscribe ("SHOW_GLOBAL_HUD_CATCH_BUTTONS", HandleShowGlobalCatch);
			Subscriber.Instance.Unsubscribe ("HIDE_GLOBAL_HUD_CATCH_BUTTONS", HandleHideGlobalCatch);

			RemoveHUDButtonListeners ();

			HandleZoomOnSearch -= HUDBottom_HandleZoomOnSearch;
			HandleResetButtonColorStates -= ResetButtonColorStates;
			HandleBottomHUDOptionWeatherSelected -= HighlightWeatherOption;
			HandleBottomHUDOptionWeatherClosed -= HandleWeatherClosed;
			HandleBottomHUDOptionTrendingNowSelected -= HighlightTrendingNowOption;
			HandleBottomHUDOptionVideoSelected -= HighlightVideoOption;
			HandleResetMenu -= HandleSideMenuOnClosed;
			HandleBottomHUDOptionTrendingNowClosed -= HighlightTrendingNowClosed;
			HandleBottomHUDOptionVideoClosed -= HighlightVideoClosed;
			HandleBottomHUDOptionTokenInfoClosed -= HighlightTokenInfoClosed;
			HandleBottomHUDOptionSearchClosed -= HighlightSearchClosed;
			HandleBottomHUDTutorialHighlightMenu -= TutorialHighlightMenu;
			HandleBottomHUDTutorialHighlightTrendingNow -= TutorialHighlightTrendingNow;
			HandleBottomHUDTutorialHighlightWeather -= TutorialHighlightWeather;
			HandleBottomHUDTutorialHighlightVideo -= TutorialHighlightVideo;
			HandleBottomHUDTutorialHighlightToken -= TutorialHighlightToken;
			HandleBottomHUDTutorialHighlightSearch -= TutorialHighlightSearch;

			HUDTop.HandleTopHUDHomeSelected -= ClearTokenInfoModal;
			HUDTop.HandleTopHUDHomeSelected -= ClearSearchModal;

			// Setting a static event to null drops all of its handlers at once, including any
			// added by other classes, not just this instance's.
			HandleResetButtonColorStates = null;
			HandleResetButtonColorStates = null;
			HandleBottomHUDOptionSelected = null;
			HandleBottomHUDOptionWeatherSelected = null;
			HandleBottomHUDOptionTrendingNowSelected = null;
			HandleBottomHUDOptionVideoSelected = null;
			HandleBottomHUDTutorialHighlightMenu = null;
			HandleBottomHUDTutorialHighlightTrendingNow = null;
			HandleBottomHUDTutorialHighlightWeather = null;
			HandleBottomHUDTutorialHighlightVideo = null;
			HandleBottomHUDTutorialHighlightToken = null;
			HandleBottomHUDTutorialHighlightSearch = null;
			if(m_tokenInfoController!=null)
			{
				m_tokenInfoController.HandlemModalPlayInComplete -= HandleTokenModalPlayInComplete;
				m_tokenInfoController = null;
			}
			base.DisposeSelf ();
		}
	}
}
