/*
 * Drives the top HUD: a slide-in entrance, a home button, a toggleable search/global catch panel,
 * and a daily checklist whose full completion reveals a play-now bonus bar. Static events let
 * other classes trigger the slide-in or a checklist redraw and listen for home selection.
 * Message-bus subscriptions made in Init react to checklist creation and updates and show or hide
 * the catch panel. PlayIn lifts the HUD, and the static play-in event tweens it back down, after
 * which the launcher and home buttons accept clicks. Checklist items map by Position onto parallel
 * slot arrays; the first draw is instant and later changes animate.
 */
namespace DRAVAVAN.Frontpage.UI.HUD {
	using Controllers.Prompts;
	using Controllers.SideMenu;
	using DG.Tweening;
	using Altetia.EventDispatch;
	using Altetia.UGUI.Controls;
	using Altetia.UI;
	using Altetia.Util;
	using DRAVAVAN.Frontpage.Data;
	using DRAVAVAN.Frontpage.Data.Content;
	using System.Collections.Generic;
	using UI.Controls;
	using UnityEngine;
	using UnityEngine.UI;
	using TMPro;

	[UILayer("HUD")]
	public class HUDTop : BaseFrontpageUI {

	#pragma warning disable 0649			// Disable "Field is never assigned to" compiler warnings.  Remove if code that assigns field is added
	#pragma warning disable 0414			// Disable "Field is assigned but its value is never used" compiler warnings.  Remove if code that uses field is added
	#pragma warning restore 0414
	#pragma warning restore 0649

		/// <summary>
		/// These events are static, so a dispatch from anywhere reaches every subscribed instance;
		/// the Dispatch methods below are the way to fire them.
		/// </summary>
		public static event System.EventHandler HandleTopHUDHomeSelected;
		private static event System.EventHandler HandleTopHUDPlayIn;
		public static event System.EventHandler HandleRemoteRefreshDailyCheclist;

		[Header("GameObjects:")]
		[SerializeField]
		private GameObject[] m_goCheckMarks;

		[SerializeField]
		private GameObject[] m_goNumberLbls;

		[SerializeField]
		private GameObject m_goLock;

		[SerializeField]
		private GameObject m_goPlayNowBar;

		[SerializeField]
		private GameObject m_goDailyMissionsComplete;

		[SerializeField]
		private GameObject m_goCheckMarkContainer;

		[SerializeField]
		private GameObject m_goSearchPanel;

		[Header("Images:")]
		[SerializeField]
		private Image[] m_uiCircles;

		[SerializeField]
		private Image m_uiLockCircle;

		[Header("FPButtons:")]
		[SerializeField]
		private FPButton m_btnDailyChecklistLauncher;

		[SerializeField]
		private FPButton m_btnHome;
		
		[SerializeField]
		private FPButton m_btnGlobalCatch;

		[Header("Transforms:")]
		[SerializeField]
		private Transform m_mainTransform;

		[SerializeField]
		private TextMeshProUGUI m_bonusGameValue;

		[SerializeField]
		private TextMeshProUGUI m_bonusGameHeader;

		[SerializeField]
		private TextMeshProUGUI m_playNowBtnLbl;

		[SerializeField]
		private TextMeshProUGUI m_dailyMissionsCompleteLbl;

		[Header("Particles")]
		[SerializeField]
		private ParticleSystem m_ButtonParticles;

		private Vector2 m_vInitialAnchoredPos;
		/// <summary>
		/// False until the first checklist is drawn. After that, ShowTaskComplete and
		/// DailyChecklistUnlocked animate and play sounds instead of setting state instantly, and
		/// HandleRefreshDailyCheckList no longer redraws.
		/// </summary>
		private bool m_hasInitialChecklist;

		/// <summary>
		/// Set when the slide-in tween completes; PlayIn only offsets the HUD while this is still
		/// false.
		/// </summary>
		private bool hasPlayedInTopHUD = false;

		private readonly Color CIRCLE_COMPLETE_COLOR = ColorUtil.HexToColor24("0x2384C6FF");
		readonly Color CIRCLE_INCOMPLETE_COLOR = ColorUtil.HexToColor24("0x3C3E43FF");

		/// <summary>
		/// The play-in event is private, so other classes can fire it through this method but
		/// cannot subscribe to it.
		/// </summary>
		public static void DispatchTopHUDPlayIn() {
			EventUtil.NotifyEvent(HandleTopHUDPlayIn, null);
		}

		/// <summary>
		/// HUDReward calls this after its panel closes; RemoteRefreshDailyChecklist handles it and
		/// redraws even after the initial draw.
		/// </summary>
		public static void DispatchRemoteRefreshDailyCheclist() {
			EventUtil.NotifyEvent(HandleRemoteRefreshDailyCheclist, null);
		}

		public static void DispatchTopHUDHomeSelected() {
			EventUtil.NotifyEvent(HandleTopHUDHomeSelected, null);
		}

		public override void Awake() {
			base.Awake();
			hasPlayedInTopHUD = false;
			// Subscribing in Awake means a dispatch fired before Init still reaches this instance.
			HandleTopHUDPlayIn += PlayTopHudIn;
			HandleRemoteRefreshDailyCheclist += this.RemoteRefreshDailyChecklist;
			this.m_goSearchPanel.gameObject.SetActive (false);
		}


		public override void PlayIn() {
			if (!hasPlayedInTopHUD) {
				// Lifts the HUD by an eighth of the 2D UI camera's visible height:
				// orthographicSize 5 gives a height of 10 and a 1.25-unit shift. The starting
				// position is stored first so PlayTopHudIn can tween back to it.
				float worldSpaceHeight = 2 * AppContent.Instance.Camera2DUI.orthographicSize;
				m_vInitialAnchoredPos = this.m_mainTransform.transform.position;
				this.m_mainTransform.transform.position += new Vector3(0f, worldSpaceHeight / 8f, 0f); 
			}
			base.PlayIn ();
		}

		void PlayTopHudIn(System.Object sender, System.EventArgs e){
			// The handler removes itself so the slide-in runs once. The buttons are wired only
			// when the tween completes, so clicks during the entrance do nothing.
			HandleTopHUDPlayIn -= PlayTopHudIn;

			this.m_mainTransform.transform.DOKill(false);
			this.m_mainTransform.transform.DOMoveY(this.m_vInitialAnchoredPos.y, 1f).SetEase(Ease.OutQuad).OnComplete( () => {
				hasPlayedInTopHUD = true;
				m_btnDailyChecklistLauncher.OnClick += HandleDailyChecklistLauncherOnClick;
				m_btnHome.OnClick += HandleHomeBtnOnClick;
			});
		}

		public override void PlayInComplete() {
			base.PlayInComplete();

		}

		public override void Init() {
		    // Particles stay stopped until the bonus bar unlocks or a launched game closes.
		    m_ButtonParticles.Stop();

		    //listen for when the daily checklist is created.  It doesn't hapen on startup, but hopefully right afterwards
		    Subscriber.Instance.Subscribe("DAILY_CHECKLIST_ROOT_CREATED", HandleRefreshDailyCheckListOnCreated);
		    Subscriber.Instance.Subscribe("DAILY_CHECKLIST_UPDATED", HandleRefreshDailyCheckList);

		    // Draws right away in case a checklist already exists; the two subscriptions cover one
		    // arriving or changing later.
		    HandleRefreshDailyCheckListOnCreated();
			m_bonusGameValue.text = AppContent.LocaleManagerInstance.GetCopy("CP_TOP_HUD_BONUS_GAME_VALUE");
			m_bonusGameHeader.text = AppContent.LocaleManagerInstance.GetCopy ("CP_TOP_HUD_BONUS_GAME_HEADER");
			m_playNowBtnLbl.text = AppContent.LocaleManagerInstance.GetCopy("CP_PLAY_NOW");
			m_dailyMissionsCompleteLbl.text = AppContent.LocaleManagerInstance.GetCopy("CP_DAILY_MISSIONS_COMPLETE");
			// The catch panel handlers alternate: each unsubscribes itself and subscribes the
			// other. A repeated SHOW message therefore cannot attach the click handler twice.
			Subscriber.Instance.Subscribe("SHOW_GLOBAL_HUD_CATCH_BUTTONS", HandleShowGlobalCatch);
	    }

		private void HandleShowGlobalCatch() {
			Subscriber.Instance.Unsubscribe("SHOW_GLOBAL_HUD_CATCH_BUTTONS", HandleShowGlobalCatch);
			Subscriber.Instance.Subscribe("HIDE_GLOBAL_HUD_CATCH_BUTTONS", HandleHideGlobalCatch);

			this.m_goSearchPanel.gameObject.SetActive(true);
			m_btnGlobalCatch.OnClick += HandleGlobalCatchOnClick;
		}

		private void HandleGlobalCatchOnClick(object sender, UGUIInteractionEventArgs e) {
			Subscriber.Instance.Issue("GLOBAL_CATCH_BUTTON_CLICKED");
		}

		private void HandleHideGlobalCatch() {
			Subscriber.Instance.Unsubscribe("HIDE_GLOBAL_HUD_CATCH_BUTTONS", HandleHideGlobalCatch);

			this.m_goSearchPanel.gameObject.SetActive(false);
			m_btnGlobalCatch.OnClick -= HandleGlobalCatchOnClick;
			Subscriber.Instance.Subscribe("SHOW_GLOBAL_HUD_CATCH_BUTTONS", HandleShowGlobalCatch);
		}

		private void HandleHomeBtnOnClick(object sender, UGUIInteractionEventArgs e)
		{
			TrackTopNavEvent("Home");

			// Clears modals and notifies home listeners and the bottom HUD before navigating home.
			AppContent.UIFactory.ClearModalStack();
			DispatchTopHUDHomeSelected ();
			HUDBottom.DispatchHUDSelected ();
			AppContent.UIFactory.GoBackToHome();
		}

		void HandleRefreshDailyCheckListOnCreated()
		{
		    // Without a checklist the lock circle and check marks are hidden, the
		    // missions-complete banner is shown, and the play-now bar is hidden.
		    if (AppContent.Instance.UserData.DailyChecklist == null)
		    {
		        //no daily checklist.  the user should have been remove from mysteryday path.
		        DailyChecklistUnlocked(false);
		        m_uiLockCircle.gameObject.SetActive(false);
		        m_goCheckMarkContainer.SetActive(false);
		        m_goDailyMissionsComplete.SetActive(true);
		    }else{
				HandleRefreshDailyCheckList ();
			}
		}

		/// <summary>
		/// Unlike HandleRefreshDailyCheckList, this redraws every time, so completions after the
		/// first draw animate in.
		/// </summary>
		void RemoteRefreshDailyChecklist(System.Object sender, System.EventArgs e){
			if (AppContent.Instance.UserData.DailyChecklist != null &&
			    AppContent.Instance.UserData.DailyChecklist.DailyChecklistItems != null) {
				m_goDailyMissionsComplete.SetActive(false);
				IEnumerator<DailyChecklistItemDataVO> itemIterator = AppContent.Instance.UserData.DailyChecklist.DailyChecklistItems.GetEnumerator ();
				UpdateDailyChecklistItems (itemIterator);
			}
		}

		void HandleRefreshDailyCheckList()
		{
			if (AppContent.Instance.UserData.DailyChecklist != null &&
				AppContent.Instance.UserData.DailyChecklist.DailyChecklistItems != null)
			{
				// Only the first non-null checklist is drawn here. Once m_hasInitialChecklist is
				// set, DAILY_CHECKLIST_UPDATED messages change nothing and redraws come from
				// RemoteRefreshDailyChecklist.
				if (m_hasInitialChecklist == false) {
					m_goDailyMissionsComplete.SetActive(false);
					IEnumerator<DailyChecklistItemDataVO> itemIterator =  AppContent.Instance.UserData.DailyChecklist.DailyChecklistItems.GetEnumerator();
					UpdateDailyChecklistItems(itemIterator);
					m_hasInitialChecklist = true;
				}
			}else{
				DailyChecklistUnlocked(false);
				m_uiLockCircle.gameObject.SetActive(false);
				m_goCheckMarkContainer.SetActive(false);
				m_goDailyMissionsComplete.SetActive(true);
			}
		}

	    /// <summary>
	    /// Walks every item and marks its slot by Position. The bar unlocks only when every item is
	    /// Redeemed, and an empty list counts as finished.
	    /// </summary>
	    void UpdateDailyChecklistItems(IEnumerator<DailyChecklistItemDataVO> itemIterator)
	    {
	        bool finished = true;
	        while (itemIterator.MoveNext())
	        {
	            if (itemIterator.Current.Redeemed)
                {
                    ShowTaskComplete(itemIterator.Current.Position);
	            }
                else{
	                finished = false;
                    ShowTaskIncomplete(itemIterator.Current.Position);
	            }
	        }
            DailyChecklistUnlocked(finished);
        }

        void ShowTaskComplete(int taskIndex)
		{
			// After the first draw, only slots not already checked animate: the mark scales up
			// from zero with an OutBack overshoot, the circle tweens to the complete colour, and a
			// step sound plays. On the first draw the same state is set without animation or
			// sound.
			if (m_hasInitialChecklist) {
				if (!m_goCheckMarks [taskIndex].activeSelf) {
					m_goCheckMarks [taskIndex].SetActive (true);
					m_goNumberLbls [taskIndex].SetActive (false);
					m_goCheckMarks [taskIndex].transform.localScale = Vector3.zero;
					m_goCheckMarks [taskIndex].transform.DOKill (false);
					m_goCheckMarks [taskIndex].transform.DOScale (1f,0.5f).SetEase(Ease.OutBack);
					m_uiCircles [taskIndex].DOKill (false);
					m_uiCircles [taskIndex].DOColor (this.CIRCLE_COMPLETE_COLOR, 0.5f).SetEase (Ease.OutBack);
					PlayUnlockStepAudio ();
				}
			} else {
				m_goCheckMarks [taskIndex].SetActive (true);
				m_goNumberLbls [taskIndex].SetActive (false);
				m_uiCircles [taskIndex].color = this.CIRCLE_COMPLETE_COLOR;
			}
		}

		void PlayUnlockStepAudio()
		{
			// Counts checked slots among indices 0–4 to pick a numbered click sound, so three
			// checks plays the clip ending in -3.wav. Counts of zero or five play nothing.
			int numComplete = 0; 
			for (int i = 0; i < 5; i++) {
				if (m_goCheckMarks [i].activeSelf) {
					numComplete++;
				}
			}
			string audioName = "button-select-click-bleep-beep-"+numComplete + ".wav";
			if (numComplete < 5 && numComplete > 0) {				
				AppContent.Instance.AudioManager.Play(audioName);
			}
		}

		void ShowTaskIncomplete(int taskIndex)
		{
			m_goCheckMarks[taskIndex].SetActive(false);
			m_goNumberLbls[taskIndex].SetActive(true);
			m_uiCircles[taskIndex].color = CIRCLE_INCOMPLETE_COLOR;
		}

	    void DailyChecklistUnlocked(bool isUnlocked)
	    {
			// If the bar is already shown and stays shown, it is only set again. Otherwise its
			// state is applied, and an unlock after the first draw plays a sound and pops the bar
			// in from zero scale, starting particles when the tween ends. An unlock on the first
			// draw starts particles immediately.
			if (m_goPlayNowBar.activeSelf && m_goPlayNowBar.activeSelf == isUnlocked) {
				m_goPlayNowBar.SetActive (isUnlocked);
			} else {			
				m_goPlayNowBar.SetActive (isUnlocked);
				if (m_hasInitialChecklist && isUnlocked) {
					AppContent.Instance.AudioManager.Play ("treasure-pick.wav");
					m_goPlayNowBar.transform.localScale = Vector3.zero;
					float delay = m_hasInitialChecklist ? 0.6f : 0f;
					m_goPlayNowBar.transform.DOKill (false);
					m_goPlayNowBar.transform.DOScale (1f, 0.5f).SetDelay (delay).SetEase (Ease.OutBack).OnComplete (HandleDailyChecklistUnlockedOnComplete);
				} else if (!this.m_hasInitialChecklist && isUnlocked) {
					this.HandleDailyChecklistUnlockedOnComplete();

				}
			}
	    }

		void HandleDailyChecklistUnlockedOnComplete(){
			m_ButtonParticles.Play();
		}

		void HandleDailyChecklistLauncherOnClick(object sender, UGUIInteractionEventArgs e)
		{
			// The bar's visibility picks the action. Hidden opens the checklist controller; shown
			// stops the particles, plays a chime and shows the user gate, whose completion
			// advances the game path.
			if (!m_goPlayNowBar.activeSelf)
			{
				TrackTopNavEvent("Daily checklist");
				AppContent.UIFactory.Create(new DailyChecklistController());
			}else{
				TrackTopNavEvent("Bonus Game");
				m_ButtonParticles.Stop();
			    AppContent.Instance.AudioManager.Play("magic-chime-button.wav");
                //show new UI gate that the user is required to log in
                AppContent.Instance.UserUtil.ShowUserGate(HandleShouldRegisterComplete, 1, true, "CP_SHOULD_REGISTER_HEADER", "CP_SHOULD_REGISTER_BODY", 3, "CP_GUEST_GATE_HEADER", "CP_GUEST_GATE_BODY");
			}			
		}

		void TrackTopNavEvent(string option){
			Dictionary<string,string> properties = new Dictionary<string, string> ();
			properties.Add ("Option", option);
			AppContent.Instance.TrackingManager.TrackEvent ("TOPNAV_TAP", properties);
		}

	    void HandleShouldRegisterComplete()
	    {
	        // Particles restart when the launched game closes; HandleCurrentGameOnClose removes
	        // itself, so it fires once per launch.
	        AppContent.GamePathUtil().GetNextItemInPath();
	        GamePathUtil.OnGameClosed += HandleCurrentGameOnClose;
	    }

	    void HandleCurrentGameOnClose(object sender, System.EventArgs e){
			GamePathUtil.OnGameClosed -= HandleCurrentGameOnClose;
			m_ButtonParticles.Play();
	    }

		protected override void DisposeSelf()
		{
			// Static events and the Subscriber messages still hold references to this instance, so
			// every handler is detached here, along with the running tweens.
			HandleTopHUDPlayIn -= PlayTopHudIn;
			this.m_mainTransform.transform.DOKill (false);
			this.m_goPlayNowBar.transform.DOKill (false);
			// The loop is bounded by m_goCheckMarks and indexes m_uiCircles in step, relying on
			// the two arrays being parallel.
			for (int i = 0; i < m_goCheckMarks.Length; i++) {
				m_goCheckMarks [i].transform.DOKill (false);
				m_uiCircles [i].DOKill (false);
			}
			HandleTopHUDHomeSelected = null;
			Subscriber.Instance.Unsubscribe("DAILY_CHECKLIST_ROOT_CREATED", HandleRefreshDailyCheckListOnCreated);
			Subscriber.Instance.Unsubscribe("DAILY_CHECKLIST_UPDATED", HandleRefreshDailyCheckList);
			Subscriber.Instance.Unsubscribe("SHOW_GLOBAL_HUD_CATCH_BUTTONS", HandleShowGlobalCatch);
			Subscriber.Instance.Unsubscribe("HIDE_GLOBAL_HUD_CATCH_BUTTONS", HandleHideGlobalCatch);
			m_btnGlobalCatch.OnClick -= HandleGlobalCatchOnClick;
			m_btnDailyChecklistLauncher.OnClick -= HandleDailyChecklistLauncherOnClick;
			m_btnHome.OnClick -= HandleHomeBtnOnClick;
			HandleRemoteRefreshDailyCheclist -= RemoteRefreshDailyChecklist;

			base.DisposeSelf();
		}
	}
}
