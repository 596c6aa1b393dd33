/*
 * Runs the prize wheel bonus game screen. InitData fills the localized labels, turns the lights
 * and swipe hint off and downloads the background texture; on success the global loader hides and
 * AnimateIn runs half a second later, while on failure a fatal error with a restart button is
 * shown. AddPrizeWheelCells builds one cell per prize and records a landing angle for each. The
 * spin button or a swipe longer than 150 pixels detaches every input handler, spins the wheel in
 * two tweens that stop on the controller's PrizeValueIndex, then plays a win sound and opens the
 * win modal. The m_isSpinning flag drives the three phases of the AnimateLights coroutine.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;

using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Data.GamePath;
using DRAVAVAN.Frontpage.Net;
using DRAVAVAN.Frontpage.UI.Cells;
using DRAVAVAN.Frontpage.UI.Cells.Games;
using DRAVAVAN.Frontpage.UI.Controls;
using DRAVAVAN.Frontpage.Controllers.Games;

using DG.Tweening;
using Altetia.UGUI.Controls;
using Altetia.Events;
using Altetia.Util;

namespace DRAVAVAN.Frontpage.UI.Games
{
    public class GamePrizeWheel : AbstractGame
    {
		//----------------------------------------------------------------
		// == CONST
		//----------------------------------------------------------------
		private const string ORANGE_COLOR_TAG = "<#F4B52EFF>";
		private const string END_COLOR_TAG = "</color>";
		/// <summary>
		/// Angle step between consecutive prize entries, in degrees. Sixteen steps make exactly
		/// 360, so the fourth prize (index 3) lands at 67.5.
		/// </summary>
		private const float NEXT_PRIZE_WHEEL_ROTATION = 22.5f;

		//----------------------------------------------------------------
		// == EXPOSED FIELDS
		//----------------------------------------------------------------
		[Header("TextMeshProUGUIs:")]
		[SerializeField] private TextMeshProUGUI m_lblTopPrize;
		[SerializeField] private TextMeshProUGUI m_lblTopValue;
		[SerializeField] private TextMeshProUGUI m_lblSpinBtn;
		[SerializeField] private TextMeshProUGUI m_lblSpin;
		[SerializeField] private TextMeshProUGUI m_lblDisclaimer;
		[SerializeField] private TextMeshProUGUI m_lblOfficialRulesBtn;
		[SerializeField] private TextMeshProUGUI m_lblSweepstakesFactsBtn;
		[SerializeField] private TextMeshProUGUI m_lblGameProgress;

		[Header("FPButtons:")]
		[SerializeField] private FPButton m_btnClose;
		[SerializeField] private FPButton m_btnSpin;
		[SerializeField] private FPButton m_btnOfficialRules;
		[SerializeField] private FPButton m_btnSweepstakesFacts;

		[Header("RawImages:")]
		[SerializeField] private RawImage m_uiRawImage;

		[Header("Images:")]
		[SerializeField] private Image m_imgHandIcon;
		[SerializeField] private Image m_imgSwipeLine;

		[Header("Transforms:")]
		[SerializeField] private Transform m_GamePanel;
		[SerializeField] private Transform m_PrizeWheel;
		[SerializeField] private Transform m_PrizeWheelCells;
		[SerializeField] private Transform m_HandIcon;
		[SerializeField] private Transform m_HandIconStart;
		[SerializeField] private Transform m_HandIconEnd;
		[SerializeField] private Transform m_LightsOn;

		[Header("GameObjects:")]
		[SerializeField] private GameObject BlueGemLightOn;

		//----------------------------------------------------------------
		// == PRIVATE FIELDS
		//----------------------------------------------------------------
		private GetTextureFromURLService m_getTextureService;
		private Texture2D m_LoadedTexture;

		private PrizeWheelGameController m_controller;
		/// <summary>
		/// Landing offset for each prize index, in the order AddPrizeWheelCells received the
		/// prizes; index 0 is zero.
		/// </summary>
		private List<Vector3> m_lstPrizeWheelWinRotations;
		private List<GameObject> m_lstLightsOn;

		/// <summary>
		/// One full turn about z, scaled by 3 for the first spin stage and by 2 for the second.
		/// </summary>
		private Vector3 m_prizeWheelFullSpin;

		/// <summary>
		/// Screen positions of where the first touch began and where it is now, compared on every
		/// frame.
		/// </summary>
		private Vector2 m_touchBegin;
		private Vector2 m_touchEnd;

		private bool m_CanSwipe;
		/// <summary>
		/// Set when a spin starts and cleared when the final tween completes; AnimateLights polls
		/// it to change phase.
		/// </summary>
		private bool m_isSpinning;

		//----------------------------------------------------------------
		// == PUBLIC METHODS
		//----------------------------------------------------------------
		public override void InitData(object _data)
		{
			base.InitData(_data);

			// Both lists are created here, so AddPrizeWheelCells must be called after InitData.
			m_lstPrizeWheelWinRotations = new List<Vector3>();
			m_lstLightsOn = new List<GameObject>();
			
			m_controller = _data as PrizeWheelGameController;

			m_prizeWheelFullSpin = new Vector3(0f, 0f, 360f);

			m_lblTopPrize.text = ORANGE_COLOR_TAG + AppContent.LocaleManagerInstance.GetCopy("CP_PRIZE_WHEEL_TOP_PRIZE_LBL") + END_COLOR_TAG;
			m_lblSpinBtn.text = AppContent.LocaleManagerInstance.GetCopy("CP_PRIZE_WHEEL_SPIN_BTN");
			m_lblSpin.text = AppContent.LocaleManagerInstance.GetCopy("CP_PRIZE_WHEEL_SPIN_LBL");
			m_lblDisclaimer.text = AppContent.LocaleManagerInstance.GetCopy("CP_PRIZE_WHEEL_DISCLAIMER_LBL");
			m_lblTopValue.text = m_controller.GameTopPrize;
			m_lblOfficialRulesBtn.text = AppContent.LocaleManagerInstance.GetCopy("CP_OFFICIAL_RULES_BTN");
			m_lblSweepstakesFactsBtn.text = AppContent.LocaleManagerInstance.GetCopy("CP_SWEEPSTAKES_FACTS_BTN");

			// The progress template's CV_ placeholders are replaced with the controller's current
			// and total values.
			Dictionary<string, string> variables = new Dictionary<string, string>();
			variables.Add("CV_GAME_CURRENT_PROGRESS", m_controller.GetGameCurrentProgress);
			variables.Add("CV_GAME_TOTAL_PROGRESS", m_controller.GetGameTotalProgress);
			m_lblGameProgress.text = AppContent.LocaleManagerInstance.ReplaceVariables(AppContent.LocaleManagerInstance.GetCopy("CP_BONUS_GAME_PRIZE_WHEEL_PROGRESS"), variables);

			// The loader stays up until a texture callback: the success handler hides it, and the
			// failure handler shows a fatal error instead.
			AppContent.Instance.GlobalLoader.Show();
			m_getTextureService = new GetTextureFromURLService(m_controller.BGUrl, null); // Get the Texture2D from URL
			m_getTextureService.OnImageProcessedSuccess += HandleGetTextureFromURLOnSuccess;
			m_getTextureService.OnImageProcessedFailed += HandleGetTextureFromURLOnFailed;
			m_getTextureService.StartDownload();

			// Each child of m_LightsOn becomes one light, kept in child order and switched off;
			// that order sets the chase direction.
			for(int i = 0; i < m_LightsOn.childCount; i++)
			{
				m_lstLightsOn.Add(m_LightsOn.GetChild(i).gameObject);
				m_lstLightsOn[i].SetActive(false);
			}

			BlueGemLightOn.SetActive(false);

			// The hand hint starts at its start point and, like the swipe line, fully transparent;
			// PlayInComplete fades them in.
			m_HandIcon.position = m_HandIconStart.position;
			Color invisibleColor = new Color(1f, 1f, 1f, 0f);
			m_imgHandIcon.color = invisibleColor;
			m_imgSwipeLine.color = invisibleColor;
		}

		public override void PlayInComplete()
		{
			base.PlayInComplete();

			m_imgSwipeLine.DOKill(false);
			m_imgSwipeLine.DOFade(1f, 0.5f);
			AnimateHandIcon();
			// Starts in the chase phase because m_isSpinning is still false here.
			StartCoroutine(AnimateLights());
		}

		protected override void AddListeners()
		{
			m_btnClose.OnClick += HandleCloseBtnOnClick;
			m_btnSpin.OnClick += HandleSpinBtnOnClick;
			m_btnOfficialRules.OnClick += HandleOfficialRulesBtnOnClick;
			m_btnSweepstakesFacts.OnClick += HandleSweepstakesFactsBtnOnClick;
			// Swipe input is polled once per frame through UpdateUtil rather than through an
			// Update method.
			UpdateUtil.OnUpdate += HandleSwipeUpdate;
		}

		//----------------------------------------------------------------
		// == EVENT HANDLERS
		//----------------------------------------------------------------
		private void HandleGetTextureFromURLOnFailed(object sender, EventArgs e)
		{
			// The download can finish after the screen is disposed, so late callbacks are ignored.
			if (IsDisposed)
			{
				return;
			}

			// The service URL is read for the error details before CleanupGetTextureService clears
			// the field.
			RemoveGetTextureServiceListeners();
			AppContent.UIFactory.ShowFatalError(GenericErrorDataVO
				.Create()
				.AddHeader("CP_GET_SCRATCH_CARD_TEXTURE_ERROR_HDR", true)
				.AddMessage("CP_GET_SCRATCH_CARD_TEXTURE_ERROR_BDY", true)
				.AddButton("CP_BTN_RESTART", AppContent.Instance.RestartApplication, true)
				.AddErrorDetails("Failed to get scratch card  bg by sign data.")
				.AddErrorURL(m_getTextureService.URL));
			CleanupGetTextureService();
		}

		private void HandleGetTextureFromURLOnSuccess(object sender, EventArgs e)
		{
			if (IsDisposed)
			{
				return;
			}

			// The texture is kept so DestroyLoadedTexture can release it once the service itself
			// has been disposed.
			m_LoadedTexture = m_getTextureService.Texture2D;
			m_uiRawImage.texture = m_getTextureService.Texture2D;
			AppContent.Instance.GlobalLoader.Hide();
			UpdateUtil.CallLaterSeconds(0.5f, () => { AnimateIn(); });

			RemoveGetTextureServiceListeners();
			CleanupGetTextureService();
		}

		private void RemoveGetTextureServiceListeners()
		{
			if (m_getTextureService != null) // Remove listeners
			{
				m_getTextureService.OnImageProcessedSuccess -= HandleGetTextureFromURLOnSuccess;
				m_getTextureService.OnImageProcessedFailed -= HandleGetTextureFromURLOnFailed;
			}
		}

		private void CleanupGetTextureService()
		{
			if (m_getTextureService != null) // Cleanup service
			{
				m_getTextureService.Dispose();
				m_getTextureService = null;
			}
		}

        /// <summary>
        /// Reads the enumerator once. Each prize gets a 1-based number, a cell under
        /// m_PrizeWheelCells and a landing angle of its zero-based position × 22.5; for the third
        /// prize that is number 3 at 45 degrees. PrizeValueIndex must be below the number of prizes
        /// added.
        /// </summary>
        public void AddPrizeWheelCells(IEnumerator<BonusGamePrizeDataVO> prizes, BonusGamePrizeDataVO bonusGamePrizeDataVO, bool isCashWinner)
        {
			int vo_count = 0;
			float textMeshRotation = 0f;

			while (prizes.MoveNext())
			{
				vo_count++;
				var _cell = Cell.Create("PrizeWheelCell.prefab") as PrizeWheelGameCell;
				_cell.Init(vo_count, prizes.Current, bonusGamePrizeDataVO, isCashWinner);
				_cell.SetContentPanel(m_PrizeWheelCells);
				m_lstPrizeWheelWinRotations.Add(new Vector3(0f, 0f, textMeshRotation));
				textMeshRotation += NEXT_PRIZE_WHEEL_ROTATION;
			}
        }

		//----------------------------------------------------------------
		// == EVENT HANDLERS
		//----------------------------------------------------------------
		private void HandleCloseBtnOnClick(object sender, UGUIInteractionEventArgs e)
		{
			// Handlers are detached before closing so a second tap cannot close the game again.
			RemoveListeners();
			m_controller.CloseGame();
		}

		private void HandleSpinBtnOnClick(object sender, UGUIInteractionEventArgs e)
		{
			ActivateSpin();
		}

		private void HandleSwipeUpdate(object sender, UpdateEventArgs e)
		{
			// Only the first touch counts. Began records the start point; on every frame the
			// current point is compared with it, and once they are more than 150 pixels apart the
			// spin starts.
			if (Input.touches.Length > 0)
			{
				Touch touch = Input.GetTouch(0);
				if (touch.phase == TouchPhase.Began)
				{
					m_touchBegin = new Vector2(touch.position.x, touch.position.y);
				}

				m_touchEnd = new Vector2(touch.position.x, touch.position.y);
				if (Vector3.Distance(m_touchBegin, m_touchEnd) > 150f)
				{
					ActivateSpin();
				}
			}
		}

		private void HandlePrizeTweenOnComplete()
		{
			// A cash prize always plays the fifth clip. Any other type plays one of four clips
			// picked at random, because the integer Range excludes its upper bound (0 to 3).
			if (m_controller.WinningPrizeType == BonusGamePrizeDataVO.PRIZE_TYPE_CASH)
			{
				AppContent.Instance.AudioManager.Play("prize_wheel_win_5.wav");
			}
			else
			{
				string[] winningClips = { "prize_wheel_win_1.wav", "prize_wheel_win_2.wav", "prize_wheel_win_3.wav", "prize_wheel_win_4.wav" };
				int winningClipNum = UnityEngine.Random.Range(0, winningClips.Length);
				AppContent.Instance.AudioManager.Play(winningClips[winningClipNum]);
			}

			// Clearing the flag moves AnimateLights from alternating to its closing blink.
			m_isSpinning = false;
			BlueGemLightOn.SetActive(true);

			m_controller.ShowGameWinModal();
		}

		private void HandleOfficialRulesBtnOnClick(object sender, UGUIInteractionEventArgs e)
		{
			m_controller.ShowOfficialRules();
		}

		private void HandleSweepstakesFactsBtnOnClick(object sender, UGUIInteractionEventArgs e)
		{
			m_controller.ShowSweepsakeFacts();
		}

		private void ActivateSpin()
		{
			// Detaching the button and swipe handlers first makes the spin one-shot, since the
			// swipe check would otherwise fire on every later frame past 150 pixels. Close and
			// rules are detached too.
			RemoveListeners();

			m_HandIcon.DOKill(false);
			m_imgHandIcon.DOKill(false);
			m_imgSwipeLine.DOKill(false);

			m_imgSwipeLine.DOFade(0f, 0.5f);
			// Killing the hand tweens ends the AnimateHandIcon loop, because this new fade has no
			// OnComplete.
			m_imgHandIcon.DOFade(0f, 1f);

			m_isSpinning = true;
			// The spin sound repeats every spinAudioTimeDelay seconds and speeds up: clip A every
			// 0.3 s until 0.6 s, clip B every 0.2 s until 1.5 s, then clip C every 0.1 s until 3
			// s.
			float spinAudioTimer = 0f;
			float spinAudioTimeDelay = 0.3f;
			float spinAudioTimeNext = 0f;
			// Adds 1080 degrees to the current local rotation over 3 s with OutQuad easing, then
			// chains the stopping stage.
			m_PrizeWheel.DOLocalRotate(m_prizeWheelFullSpin * 3f, 3f, RotateMode.LocalAxisAdd).SetEase(Ease.OutQuad).OnUpdate(() => 
			{
				spinAudioTimer += Time.deltaTime;

				if (Time.time > spinAudioTimeNext)
				{
					if(spinAudioTimer < 0.6f)
					{
						AppContent.Instance.AudioManager.Play("prize_wheel_spin_A.wav");
					}
					else if(spinAudioTimer > 0.6f && spinAudioTimer < 1.5f)
					{
						spinAudioTimeDelay = 0.2f;
						AppContent.Instance.AudioManager.Play("prize_wheel_spin_B.wav");
					}
					else if (spinAudioTimer > 1.5f && spinAudioTimer < 3f)
					{
						spinAudioTimeDelay = 0.1f;
						AppContent.Instance.AudioManager.Play("prize_wheel_spin_C.wav");
					}

					spinAudioTimeNext = Time.time + spinAudioTimeDelay;
				}
			}
			).OnComplete(HandleInitialSpinOnComplete);
		}

		private void HandleInitialSpinOnComplete()
		{
			float spinAudioTimer = 0f;
			float spinAudioTimeDelay = 0.1f;
			float spinAudioTimeNext = 0f;
			m_PrizeWheel.DOKill(false);
			// Adds 720 degrees plus the winning offset over 4 s with OutQuint easing; with index 2
			// that is 765. Both stages add whole turns on top of the offset, so the wheel ends 45
			// degrees from where it started, and the sounds slow from C to B to A.
			m_PrizeWheel.DOLocalRotate(m_prizeWheelFullSpin * 2f + m_lstPrizeWheelWinRotations[m_controller.PrizeValueIndex], 4f, RotateMode.LocalAxisAdd).SetEase(Ease.OutQuint).OnUpdate(() => 
			{
				spinAudioTimer += Time.deltaTime;

				if (Time.time > spinAudioTimeNext)
				{
					if (spinAudioTimer < 2f)
					{
						AppContent.Instance.AudioManager.Play("prize_wheel_spin_C.wav");
					}
					else if (spinAudioTimer > 2f && spinAudioTimer < 3f)
					{
						spinAudioTimeDelay = 0.2f;
						AppContent.Instance.AudioManager.Play("prize_wheel_spin_B.wav");
					}
					else if (spinAudioTimer > 3f && spinAudioTimer < 4f)
					{
						spinAudioTimeDelay = 0.3f;
						AppContent.Instance.AudioManager.Play("prize_wheel_spin_A.wav");
					}

					spinAudioTimeNext = Time.time + spinAudioTimeDelay;
				}
			}
			).OnComplete(HandlePrizeTweenOnComplete);
		}

		private IEnumerator AnimateLights()
		{
			// Picks which half of the lights is on in the alternating phase, flipped on every
			// step.
			bool isEven = false;

			// Chase phase: each light flashes for 0.01 s from last to first. The flag is checked
			// only after a full sweep, so the phase ends after the current pass.
			while (!m_isSpinning)
			{
				for (int i = m_lstLightsOn.Count - 1; i >= 0; i--)
				{
					m_lstLightsOn[i].SetActive(true);
					yield return new WaitForSeconds(0.01f);
					m_lstLightsOn[i].SetActive(false);
				}
			}

			// Spinning phase: odd-index and even-index lights take turns every 0.1 s.
			while (m_isSpinning)
			{
				for (int i = 0; i < m_lstLightsOn.Count; i++)
				{
					if (!isEven)
					{
						if (i % 2 != 0)
						{
							m_lstLightsOn[i].SetActive(true);
						}
						else
						{
							m_lstLightsOn[i].SetActive(false);
						}
					}
					else
					{
						if (i % 2 == 0)
						{
							m_lstLightsOn[i].SetActive(true);
						}
						else
						{
							m_lstLightsOn[i].SetActive(false);
						}
					}
				}

				isEven = !isEven;
				yield return new WaitForSeconds(0.1f);
			}
			
			// After the spin, all lights go off for 0.1 s then on for 0.1 s, seven times, ending
			// with every light on.
			int blinkAmout = 0;
			while(blinkAmout < 7)
			{
				for (int i = 0; i < m_lstLightsOn.Count; i++)
				{
					m_lstLightsOn[i].SetActive(false);
				}

				yield return new WaitForSeconds(0.1f);

				for (int i = 0; i < m_lstLightsOn.Count; i++)
				{
					m_lstLightsOn[i].SetActive(true);
				}

				yield return new WaitForSeconds(0.1f);

				blinkAmout++;
			}
		}

		private void AnimateHandIcon()
		{
			// Each cycle resets to the start, waits 0.5 s, fades in over 0.5 s, moves to the end
			// in 0.5 s, waits 1.5 s and fades out over 0.5 s (3.5 s in all), then restarts through
			// OnComplete until these tweens are killed.
			m_HandIcon.position = m_HandIconStart.position;
			m_HandIcon.DOKill(false);
			m_imgHandIcon.DOKill(false);

			m_imgHandIcon.DOFade(1f, 0.5f).SetEase(Ease.OutQuad).SetDelay(0.5f).OnComplete(() =>
			{
				m_HandIcon.DOMove(m_HandIconEnd.position, 0.5f).SetEase(Ease.InQuad).OnComplete(() => 
				{
					m_imgHandIcon.DOFade(0f, 0.5f).SetEase(Ease.InQuad).SetDelay(1.5f).OnComplete(AnimateHandIcon);
				});
			});
		}

		public override void RemoveListeners()
		{
			m_btnClose.OnClick -= HandleCloseBtnOnClick;
			m_btnSpin.OnClick -= HandleSpinBtnOnClick;
			m_btnOfficialRules.OnClick -= HandleOfficialRulesBtnOnClick;
			m_btnSweepstakesFacts.OnClick -= HandleSweepstakesFactsBtnOnClick;
			UpdateUtil.OnUpdate -= HandleSwipeUpdate;
		}

		private void DestroyLoadedTexture()
		{
			if (m_LoadedTexture != null)
			{
				Destroy(m_LoadedTexture);
				m_LoadedTexture = null;
			}
		}

		protected override void DisposeSelf()
		{
			// DOKill(false) stops tweens without completing them, so no OnComplete (hand loop
			// restart, win modal) runs on a disposed screen.
			m_PrizeWheel.DOKill(false);
			m_HandIcon.DOKill(false);
			m_imgSwipeLine.DOKill(false);
			m_imgHandIcon.DOKill(false);

			DestroyLoadedTexture();
			RemoveGetTextureServiceListeners();
			CleanupGetTextureService();
			RemoveListeners();

			// The controller reference is dropped before the base class finishes disposing.
			m_controller = null;
			base.DisposeSelf();
		}
	}
}
