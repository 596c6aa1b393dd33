/*
 * Level-up prompt that shows a localized header, the user's status name with its matching badge,
 * and a burst of star particles. A dedicated camera films the particles into a screen-sized
 * RenderTexture that a RawImage displays. InitData starts the particles with emission off, and the
 * camera is enabled only in PlayInComplete. A PlayParticles call that arrives before the intro
 * completes is remembered and replayed from PlayInComplete, and each burst stops emitting after
 * three seconds. The status button unhooks itself and hands the click to the controller.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Altetia.UI;
using Altetia.UGUI.Controls;
using Altetia.Util;
using DRAVAVAN.Frontpage.UI.Controls;
using DRAVAVAN.Frontpage.Controllers.Prompts;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;

namespace DRAVAVAN.Frontpage.UI
{
	public class UpperPromptLevelUp : AbstractUpperPrompt
	{
		// TextMeshProUGUIs:
		[SerializeField]
		[Header("TextMeshProUGUIs:")]
		private TextMeshProUGUI m_lblHeader;
		[SerializeField]
		private TextMeshProUGUI m_lblSubHeader;
		[SerializeField]
		private TextMeshProUGUI m_lblDravavanStatus;
		[SerializeField]
		private TextMeshProUGUI m_lblDravavanStatusBtn;

		// FPButtons:
		[SerializeField]
		[Header("FPButtons:")]
		private FPButton m_btnClose;
		[SerializeField]
		private FPButton m_btnDravavanStatus;

		// GameObjects:
		[Header("GameObjects:")]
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

		[Header("Particles")]
		[SerializeField]
		private Camera m_StarsCamera;

		[SerializeField]
		private RawImage m_StarsRenderRawImage;

		[SerializeField]
		private ParticleSystem[] m_StarsParticles;


		// *************************************************************************
		// < Private Properties >
		// *************************************************************************
		// FP Controller
		private LevelUpUpperPromptController m_controller;
		/// <summary>
		/// Created in InitData at screen size, then released and destroyed in DisposeSelf.
		/// </summary>
		private RenderTexture  m_StarsRenderTexture;
		/// <summary>
		/// Set once PlayInComplete has run; PlayParticles emits only after this.
		/// </summary>
		private bool playInComplete;
		/// <summary>
		/// Records a PlayParticles call made before the intro finished, so PlayInComplete can
		/// replay it.
		/// </summary>
		private bool hasRequestedParticles;


		// *************************************************************************
		// < Public Methods >
		// *************************************************************************
		/// << Constructors >>
		public UpperPromptLevelUp()
		{
		}


		/// << Public >>
		public override void InitData(object _data)
		{
			base.InitData (_data);
			
			// The camera stays off until PlayInComplete, apart from the single manual Render
			// below.
			m_StarsCamera.enabled = false;

			// The systems are started with emission off, so PlayParticles only has to turn
			// emission on.
			for (int i = 0; i < m_StarsParticles.Length; i++)
			{
				m_StarsParticles[i].Play ();
				m_StarsParticles[i].enableEmission = false;
			}

			int width = Screen.width;
			int height = Screen.height;
			// 24-bit depth buffer with ARGB32 colour; the same texture feeds both the camera and
			// the RawImage.
			m_StarsRenderTexture = new RenderTexture (width, height, 24, RenderTextureFormat.ARGB32);
			m_StarsCamera.targetTexture = m_StarsRenderTexture;
			m_StarsRenderRawImage.texture = m_StarsRenderTexture;
			// One manual render fills the texture while the camera component is disabled.
			m_StarsCamera.Render ();

			// Cache the controller.
            m_controller = _data as LevelUpUpperPromptController;

			// Localize text.
			m_lblHeader.text = AppContent.LocaleManagerInstance.GetCopy("CP_LEVEL_UP_PROMPT_HDR");
			m_lblSubHeader.text = AppContent.LocaleManagerInstance.GetCopy("CP_LEVEL_UP_PROMPT_SUB_HDR");
			m_lblDravavanStatusBtn.text = AppContent.LocaleManagerInstance.GetCopy("CP_BTN_OK");

			// Init to empty (done in SetDRAVAVANStatus below).
			m_lblDravavanStatus.text = string.Empty;

			// Set the badge and hence the name based on the current level (*has to come after m_lblDravavanStatus.text = string.Empty;*).
			SetDRAVAVANStatus (AppContent.Instance.UserData.LevelData.LevelName);

			// Close button hidden.
			m_btnClose.gameObject.SetActive(false);
			// Unsubscribed in RemoveListeners, which runs on the first click.
			m_btnDravavanStatus.OnClick += HandleDravavanStatusBtnOnClick;
			// Both flags start false, so particles wait for PlayInComplete.
			playInComplete = false;
			hasRequestedParticles = false;
		}

		/// << PlayIn >>
		public override void PlayIn()
		{
			base.PlayIn();
		}

		public override void PlayInComplete()
		{
			AppContent.Instance.AudioManager.Play("ethereal-win.wav");

			m_StarsCamera.enabled = true;
			playInComplete = true;

			// Replays a request made while the intro was still running.
			if (hasRequestedParticles)
			{
				PlayParticles ();
			}

			base.PlayInComplete();
		}

		public void PlayParticles()
		{

			// Checked first, so a late call on a disposed prompt touches no particle systems.
			if (IsDisposed)
				return;

			if (!playInComplete)
			{
				hasRequestedParticles = true;
				return;
			}
			
			for (int i = 0; i < m_StarsParticles.Length; i++)
			{
				m_StarsParticles[i].enableEmission = true;
				m_StarsParticles[i].Play ();
			}
			
			// After three seconds Stop ends emission and lets live particles finish; IsDisposed is
			// checked again because the prompt may have been disposed in that time.
			UpdateUtil.CallLaterSeconds (3.0f, () => { 
				
				if (IsDisposed)
					return;
				
				for (int i = 0; i < m_StarsParticles.Length; i++)
				{
					m_StarsParticles[i].Stop ();
				}
				
				return;
			} );
		}

		private void SetDRAVAVANStatus(string levelName) {
			// Null, empty and one-character names all fall back to the bronze text.
			if(string.IsNullOrEmpty(levelName) || levelName.Length < 2) {
				m_lblDravavanStatus.text = AppContent.LocaleManagerInstance.GetCopy("CP_DRAVAVAN_STATUS_BRONZE") + " " + AppContent.LocaleManagerInstance.GetCopy("CP_LEVEL_UP_PROMPT_STATUS");
				SetDRAVAVANLevelBadge ();
			} else {
				StringBuilder strCopy = new StringBuilder();
				// Matches are exact and case-sensitive. "gold" yields the gold copy, a space and
				// the status copy, while an unmatched name such as "Gold" leaves only the space
				// and the status copy.
				if(levelName.Equals("bronze")) {
					strCopy.Append(AppContent.LocaleManagerInstance.GetCopy("CP_DRAVAVAN_STATUS_BRONZE")); 
				} else if (levelName.Equals("silver")) {
					strCopy.Append(AppContent.LocaleManagerInstance.GetCopy("CP_DRAVAVAN_STATUS_SILVER")); 
				} else if (levelName.Equals("gold")) {
					strCopy.Append(AppContent.LocaleManagerInstance.GetCopy("CP_DRAVAVAN_STATUS_GOLD")); 
				} else if (levelName.Equals("platinum")) {
					strCopy.Append(AppContent.LocaleManagerInstance.GetCopy("CP_DRAVAVAN_STATUS_PLATINUM")); 
				} else if (levelName.Equals("emerald")) {
					strCopy.Append(AppContent.LocaleManagerInstance.GetCopy("CP_DRAVAVAN_STATUS_EMERALD")); 
				} else if (levelName.Equals("sapphire")) {
					strCopy.Append(AppContent.LocaleManagerInstance.GetCopy("CP_DRAVAVAN_STATUS_SAPHIRE")); 
				} else if (levelName.Equals("diamond")) {
					strCopy.Append(AppContent.LocaleManagerInstance.GetCopy("CP_DRAVAVAN_STATUS_DIAMOND")); 
				} else if (levelName.Equals("black_diamond")) {
					strCopy.Append(AppContent.LocaleManagerInstance.GetCopy("CP_DRAVAVAN_STATUS_BLACK_DIAMOND")); 
				}
				
				// Space.
				strCopy.Append(" ");
				
				// Status
				strCopy.Append(AppContent.LocaleManagerInstance.GetCopy("CP_LEVEL_UP_PROMPT_STATUS"));
				
				m_lblDravavanStatus.text = strCopy.ToString ();
				
				SetDRAVAVANLevelBadge ();
			}
		}

		private void SetDRAVAVANLevelBadge() {
			// All eight badges are hidden first, so exactly one or none is shown.
			m_DRAVAVANStatus_Bronze.SetActive(false);
			m_DRAVAVANStatus_Silver.SetActive(false);
			m_DRAVAVANStatus_Gold.SetActive(false);
			m_DRAVAVANStatus_Platinum.SetActive(false);
			m_DRAVAVANStatus_Emerald.SetActive(false);
			m_DRAVAVANStatus_Saphire.SetActive(false);
			m_DRAVAVANStatus_Diamond.SetActive(false);
			m_DRAVAVANStatus_BlackDiamond.SetActive(false);
			
			// Reads the level from user data, not from a parameter. An empty name shows bronze,
			// and an unmatched name shows no badge.
			UserLevelDataVO levelData = AppContent.Instance.UserData.LevelData;
			if(string.IsNullOrEmpty(levelData.LevelName)) {
				m_DRAVAVANStatus_Bronze.SetActive(true);
			} else {
				if(levelData.LevelName.Equals("bronze")) {
					m_DRAVAVANStatus_Bronze.SetActive(true);
				} else if (levelData.LevelName.Equals("silver")) {
					m_DRAVAVANStatus_Silver.SetActive(true);
				} else if (levelData.LevelName.Equals("gold")) {
					m_DRAVAVANStatus_Gold.SetActive(true);
				} else if (levelData.LevelName.Equals("platinum")) {
					m_DRAVAVANStatus_Platinum.SetActive(true);
				} else if (levelData.LevelName.Equals("emerald")) {
					m_DRAVAVANStatus_Emerald.SetActive(true);
				} else if (levelData.LevelName.Equals("sapphire")) {
					m_DRAVAVANStatus_Saphire.SetActive(true);
				} else if (levelData.LevelName.Equals("diamond")) {
					m_DRAVAVANStatus_Diamond.SetActive(true);
				} else if (levelData.LevelName.Equals("black_diamond")) {
					m_DRAVAVANStatus_BlackDiamond.SetActive(true);
				}
			}
		}

		private void HandleDravavanStatusBtnOnClick(object sender, UGUIInteractionEventArgs e) {
			// Unhooked before forwarding, so repeated clicks reach the controller only once.
			RemoveListeners();
			m_controller.HandleDravavanStatusBtnOnClick();
		}

		public override void RemoveListeners()
		{
			m_btnDravavanStatus.OnClick -= HandleDravavanStatusBtnOnClick;
		}


		// *************************************************************************
		// < Protected/Private Methods >
		// *************************************************************************
		/// << Dispose >>
		protected override void DisposeSelf()
		{

			// Cleanup
			m_controller = null;

			if (m_StarsRenderTexture != null)
			{
				// The camera is detached before the texture is released and destroyed, so it no
				// longer targets that texture.
				if (m_StarsCamera != null)
					m_StarsCamera.targetTexture = null;
				m_StarsRenderTexture.Release ();
				UnityEngine.Object.Destroy (m_StarsRenderTexture);
				m_StarsRenderTexture = null;
			}
			
			base.DisposeSelf();
		}
	}
}
