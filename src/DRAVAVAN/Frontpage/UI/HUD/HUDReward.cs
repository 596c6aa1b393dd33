/*
 * Shows a drop-down token balance panel that animates whenever the user's credit total changes.
 * Init seeds the displayed balance, subscribes to user data property changes, and points a
 * particle camera at a screen-sized render texture shown through a raw image. When CreditTotal
 * changes, UpdateTokens either rolls the label up with a particle shower (when the balance rose)
 * or sets it at once. Either way the panel then slides closed after a hold, hides the root, fires
 * the top HUD's static checklist refresh and turns the camera off. DisposeSelf undoes the
 * subscription, tweens and render texture.
 */
namespace DRAVAVAN.Frontpage.UI.HUD {
	using DG.Tweening;
	using Altetia.Util;
	using Altetia.UI;
	using DRAVAVAN.Frontpage.Controllers.SideMenu;
	using DRAVAVAN.Frontpage.Controllers.Prompts;
	using DRAVAVAN.Frontpage.Data;
	using DRAVAVAN.Frontpage.Data.Content;
	using DRAVAVAN.Frontpage.UI.Controls;
	using System.Globalization;
	using System;
	using TMPro;
	using UnityEngine.UI;
	using UnityEngine;
	
	[UILayer("REWARD HUD")]
	public class HUDReward : BaseFrontpageUI {

		/// <summary>
		/// Anchored Y positions the panel tweens between: UpdateTokens moves it to the open value,
		/// and HandleTokensPanelOpened moves it back to the closed value.
		/// </summary>
		private const float TOKENS_PANEL_CLOSED_Y = 64f;
		private const float TOKENS_PANEL_OPEN_Y = -56f;

		private const float MIN_DURATION = 1f;							//in seconds
		private const float MAX_DURATION = 3f;							//in seconds
		private const float MIN_TOKENS_FOR_MIN_DURATION = 250f;				//gets normalized. every x amount of tokens should be an x amount time to rollup

		#pragma warning disable 0649			// Disable "Field is never assigned to" compiler warnings.  Remove if code that assigns field is added
		#pragma warning disable 0414			// Disable "Field is assigned but its value is never used" compiler warnings.  Remove if code that uses field is added
		#pragma warning restore 0414
		#pragma warning restore 0649


		[Header("Token Dropdown:")]
		[SerializeField]
		private TextMeshProUGUI m_TokensLbl;

		[SerializeField]
		private TextMeshProUGUI m_DRAVAVANStatusLbl;

		[SerializeField]
		private TextMeshProUGUI m_TokenBalanceLbl;

		[SerializeField]
		private GameObject m_DRAVAVANStatus_Bronze;

		[SerializeField]
		private GameObject m_DRAVAVANStatus_Silver;

		[SerializeField]
		private GameObject m_DRAVAVANStatus_Gold;

		[SerializeField]
		private GameObject m_DRAVAVANStatus_Platinum;

		[SerializeField]
		private GameObject m_DRAVAVANStatus_Emerald;

		[SerializeField]
		private GameObject m_DRAVAVANStatus_Saphire;

		[SerializeField]
		private GameObject m_DRAVAVANStatus_Diamond;

		[SerializeField]
		private GameObject m_DRAVAVANStatus_BlackDiamond;

		[SerializeField]
		private RectTransform m_TokensPanelRectTransform;

		[SerializeField]
		private ParticleSystem m_TokensParticles;

		[SerializeField]
		private Camera m_TokensCamera;

		[SerializeField]
		private RawImage m_TokensRenderRawImage;

		[SerializeField]
		private GameObject m_rootPanel;



		/// <summary>
		/// Created in Init and released in DisposeSelf; the particle camera renders into it and
		/// m_TokensRenderRawImage displays it.
		/// </summary>
		private RenderTexture m_TokensRenderTexture;





		/// <summary>
		/// Holds the balance currently displayed, which lags CreditTotal until a change is handled;
		/// UpdateTokens reads it as the rollup's starting value.
		/// </summary>
		private long m_CurrentTokens;
		/// <summary>
		/// Setting the value also rewrites the label with invariant group separators, e.g. 1234567
		/// shows as 1,234,567.
		/// </summary>
		private long CurrentTokens {
			get { return m_CurrentTokens; }
			set {
				m_CurrentTokens = value;
				m_TokensLbl.text = m_CurrentTokens.ToString("N0", CultureInfo.InvariantCulture);
			}
		}




		/// <summary>
		/// The particle camera and root panel start switched off and are only turned on when a
		/// token change arrives.
		/// </summary>
		public override void Awake() {
			base.Awake();
			m_TokensCamera.enabled = false;
			m_rootPanel.SetActive(false);

		}

		public override void PlayIn() {
			base.PlayIn();
		}

		public override void PlayInComplete() {
			base.PlayInComplete();
		}

		public override void Init() {
			// Seeds the label directly so the first change event has a correct starting balance to
			// roll from.
			CurrentTokens = AppContent.Instance.UserData.CreditTotal;

			AppContent.Instance.UserData.Bindings.OnPropertyChanged += HandleUserDataOnPropertyChanged;

			//set the localized text of these fields
			m_DRAVAVANStatusLbl.text = AppContent.LocaleManagerInstance.GetCopy("CP_TOP_HUD_DRAVAVAN_STATUS");
			m_TokenBalanceLbl.text = AppContent.LocaleManagerInstance.GetCopy("CP_TOP_HUD_TOKEN_BALANCE");

			// The system is playing but emits nothing until TokenShowerRollupStart enables
			// emission.
			m_TokensParticles.Play();
			m_TokensParticles.enableEmission = false;

			// The texture takes the screen size at Init time and has a 24-bit depth buffer.
			m_TokensRenderTexture = new RenderTexture(Screen.width, Screen.height, 24, RenderTextureFormat.ARGB32);
			m_TokensCamera.targetTexture = m_TokensRenderTexture;
			m_TokensRenderRawImage.texture = m_TokensRenderTexture;
			// One manual render fills the texture while the camera component itself stays
			// disabled.
			m_TokensCamera.Render();

			UpdateDRAVAVANStatus();
		}

		/// <summary>
		/// Hides every tier badge, then shows only the one whose name matches LevelName exactly,
		/// which is case-sensitive. A null or empty name falls back to bronze, and a name matching
		/// none of the cases leaves every badge hidden.
		/// </summary>
		private void UpdateDRAVAVANStatus() {
			m_DRAVAVANStatus_Bronze.SetActive(false);
			m_DRAVAVANStatus_Silver.SetActive(false);
			m_DRAVAVANStatus_Gold.SetActive(false);
			m_DRAVAVANStatus_Platinum.SetActive(false);
			m_DRAVAVANStatus_Emerald.SetActive(false);
			m_DRAVAVANStatus_Saphire.SetActive(false);
			m_DRAVAVANStatus_Diamond.SetActive(false);
			m_DRAVAVANStatus_BlackDiamond.SetActive(false);

			UserLevelDataVO levelData = AppContent.Instance.UserData.LevelData;

			if (string.IsNullOrEmpty(levelData.LevelName)) {
				m_DRAVAVANStatus_Bronze.SetActive(true);
				return;
			}

			if (levelData.LevelName.Equals("bronze")) {
				m_DRAVAVANStatus_Bronze.SetActive(true);
			}
			else if (levelData.LevelName.Equals("silver")) {
				m_DRAVAVANStatus_Silver.SetActive(true);
			}
			else if (levelData.LevelName.Equals("gold")) {
				m_DRAVAVANStatus_Gold.SetActive(true);
			}
			else if (levelData.LevelName.Equals("platinum")) {
				m_DRAVAVANStatus_Platinum.SetActive(true);
			}
			else if (levelData.LevelName.Equals("emerald")) {
				m_DRAVAVANStatus_Emerald.SetActive(true);
			}
			else if (levelData.LevelName.Equals("sapphire")) {
				m_DRAVAVANStatus_Saphire.SetActive(true);
			}
			else if (levelData.LevelName.Equals("diamond")) {
				m_DRAVAVANStatus_Diamond.SetActive(true);

			}
			else if (levelData.LevelName.Equals("black_diamond")) {
				m_DRAVAVANStatus_BlackDiamond.SetActive(true);
			}
		}

		private void HandleUserDataOnPropertyChanged(object _sender, Altetia.Data.Util.VOPropertyChangedEventArgs _args) {
			// Only CreditTotal changes start the panel sequence; every other property change is
			// ignored.
			if (_args.PropertyName == "CreditTotal") {
				UpdateTokens();
			}
		}

		private void UpdateTokens() {
			m_rootPanel.SetActive(true);
			// Killing the running panel tweens lets a new change restart the open/close sequence
			// instead of racing a pending close.
			m_TokensPanelRectTransform.DOKill(false);

			// The tween works with float values; OnTokensRollupComplete writes the exact long
			// total at the end.
			float startingTokens = m_CurrentTokens;
			float newTokens = AppContent.Instance.UserData.CreditTotal;
			float diffTokens = newTokens - startingTokens;

			float duration = 1f;

			//only do the slots if token balance increased all "satisfying/win"
			if (diffTokens > 0f)
			{
				// Rollup length scales at one second per 250 tokens, clamped to 1–3 s: a gain of
				// 100 gives 0.4 and clamps to 1 s, 500 gives 2 s, and 1000 gives 4 and clamps to 3
				// s.
				duration = (diffTokens / MIN_TOKENS_FOR_MIN_DURATION) * MIN_DURATION;
				duration = Mathf.Clamp(duration, MIN_DURATION, MAX_DURATION);

				TokenShowerRollupStart();

				//roll up tokens
				DOVirtual.Float(startingTokens, newTokens, duration, OnTokensRollup).SetEase(Ease.OutQuad).OnComplete(OnTokensRollupComplete);
				//if ti was lost, don't roll it down, it was decreasing to fast i think

				//open panel
				m_TokensPanelRectTransform.DOAnchorPos(new Vector2(m_TokensPanelRectTransform.anchoredPosition.x, TOKENS_PANEL_OPEN_Y), 1f).SetEase(Ease.InOutExpo).OnComplete(HandleTokensPanelOpened);
			}
			else
			{
				// On a drop or no change the label jumps to the new total, and the panel goes
				// straight to its delayed close without an open tween.
				CurrentTokens = AppContent.Instance.UserData.CreditTotal;
				HandleTokensPanelOpened();
			}

			// Once the total reaches the next level's token threshold, a level-up prompt is
			// created with the same duration as the rollup, which is 1 s when the balance did not
			// rise.
			if (AppContent.Instance.UserData.NextLevelingInfoVO != null && AppContent.Instance.UserData.CreditTotal >= AppContent.Instance.UserData.NextLevelingInfoVO.TokenAmount) {
				AppContent.Instance.UserUtil.UpdateUserLeveling();
				UpdateDRAVAVANStatus();
				// UpdateUserLeveling must run before UpdateDRAVAVANStatus so the tier badge
				// reflects the new level data.
				AppContent.UIFactory.Create(new LevelUpUpperPromptController(duration));
			}
		}

		/// <summary>
		/// Emission stops in OnTokensRollupComplete, but the camera stays enabled until
		/// HandleTokensPanelClosed, so already-emitted particles keep rendering while the panel is
		/// held open.
		/// </summary>
		private void TokenShowerRollupStart() {
			m_TokensCamera.enabled = true;
			m_TokensParticles.enableEmission = true;
		}

		private void TokenShowerRollupComplete() {
			m_TokensParticles.enableEmission = false;
		}

		private void TokenShowerRenderComplete() {
			m_TokensCamera.enabled = false;
		}

		private void OnTokensRollup(float _newTokens) {
			// Floors each tweened value so the label always shows whole tokens.
			CurrentTokens = (long) Mathf.Floor(_newTokens);
		}

		private void OnTokensRollupComplete() {
			TokenShowerRollupComplete();
			//make sure final value is set
			CurrentTokens = AppContent.Instance.UserData.CreditTotal;
		}

		private void HandleTokensPanelOpened() {
			// Kills the open tween and schedules the close after a 5 s hold; another UpdateTokens
			// call during the hold kills this close and starts over.
			m_TokensPanelRectTransform.DOKill(false);

			//close after some time
			m_TokensPanelRectTransform.DOAnchorPos(new Vector2(m_TokensPanelRectTransform.anchoredPosition.x, TOKENS_PANEL_CLOSED_Y), 1f).SetEase(Ease.InOutExpo).SetDelay(5f).OnComplete(HandleTokensPanelClosed);
		}

		/// <summary>
		/// Ends each open-and-close cycle: hides the root, fires HUDTop's refresh event, then
		/// disables the particle camera.
		/// </summary>
		private void HandleTokensPanelClosed() {
			m_rootPanel.SetActive(false);
			HUDTop.DispatchRemoteRefreshDailyCheclist();
			TokenShowerRenderComplete();
		}

		//*******************************************************************************
		//	Misc
		//******************************************************************************

		protected override void DisposeSelf() {
			// Unsubscribing first stops a late CreditTotal change from starting tweens on a
			// disposed HUD.
			AppContent.Instance.UserData.Bindings.OnPropertyChanged -= HandleUserDataOnPropertyChanged;
			m_TokensPanelRectTransform.DOKill(false);

			// The camera's target is cleared before the texture is released and destroyed.
			if (m_TokensRenderTexture != null) {
				m_TokensCamera.targetTexture = null;
				m_TokensRenderTexture.Release();
				UnityEngine.Object.Destroy(m_TokensRenderTexture);
			}
			m_TokensRenderTexture = null;
			m_TokensParticles.enableEmission = false;
			m_TokensParticles.Stop();
			base.DisposeSelf();
		}
	}
}
