namespace DRAVAVAN.Frontpage.UI
{
    using Data;
    using Data.Content;
    using Controllers.Errors;
    using Controls;
    using DG.Tweening;
	using Altetia.UGUI.Controls;
    using Altetia.Util;
	using System;
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;
	using Util;

    /// <summary>
    /// Shows an error or reward popup configured entirely by the GenericErrorDataVO held by the
    /// controller passed to InitData. InitData chooses the message or reward layout, labels and
    /// reveals up to three action buttons, tints the blocker and prepares a RenderTexture for each
    /// enabled particle effect. PlayInComplete then starts the amount count-up, the star and token
    /// scale-ins and the particle timers. A button click unhooks the buttons, starts closing and
    /// stores that button's callback, which PlayOutComplete runs once the popup has played out.
    /// DisposeSelf stops the tweens and frees the render textures.
    /// </summary>
    public class GenericError : AbstractError
    {
        #region -- Inspector Properties -----------------------------

        #region -- GameObjects -----------------------------

        [SerializeField]
        [Header("GameObjects")]
        public GameObject StarEffects;

        [SerializeField]
        public GameObject TokenEffects;

        [SerializeField]
        public GameObject MessageLayout;

        [SerializeField]
        public GameObject RewardsLayout;

        [SerializeField]
        public GameObject CashLayout;

        [SerializeField]
        public GameObject TokensLayout;

        #endregion -- GameObjects -----------------------------

        #region -- TextMeshProUGUI -----------------------------

        [SerializeField]
        [Header("TextMeshProUGUIs")]
        public TextMeshProUGUI HeaderLabel;

        [SerializeField]
        public TextMeshProUGUI MessageLabel;

        [SerializeField]
        public TextMeshProUGUI RewardHeaderLabel;

        [SerializeField]
        public TextMeshProUGUI RewardMessageLabel;

        [SerializeField]
        public TextMeshProUGUI RewardTokenAmountLabel;

        [SerializeField]
        public TextMeshProUGUI RewardCashAmountLabel;

        #endregion -- TextMeshProUGUI -----------------------------

        #region -- Buttons -----------------------------

		[SerializeField]
		[Header("Buttons")]
        public FPLabelButton ActionButtonOne;

        [SerializeField]
        public FPLabelButton ActionButtonTwo;

        [SerializeField]
        public FPLabelButton ActionButtonThree;

        #endregion -- Buttons -----------------------------

        #region -- Confetti Particles -----------------------------

        [SerializeField]
        [Header("Confetti Particles")]
        public GameObject ConfettiParticlesContainer;

        [SerializeField]
        public Camera ConfettiCamera;

        [SerializeField]
        public RawImage ConfettiRenderRawImage;

        [SerializeField]
        public ParticleSystem[] ConfettiParticles;

        #endregion -- Confetti Particles -----------------------------

        #region -- Balloon Particles -----------------------------

        [SerializeField]
        [Header("Balloon Particles")]
        public GameObject BalloonParticlesContainer;

        [SerializeField]
        public Camera BalloonCamera;

        [SerializeField]
        public RawImage BalloonRenderRawImage;

        [SerializeField]
        public ParticleSystem[] BalloonParticles;

        #endregion -- Balloon Particles -----------------------------

        #region -- Firework Particles -----------------------------

        [SerializeField]
        [Header("Firework Particles")]
        public GameObject FireworkParticlesContainer;

        [SerializeField]
        public Camera FireworkCamera;

        [SerializeField]
        public RawImage FireworkRenderRawImage;

        [SerializeField]
        public ParticleSystem[] FireworkParticles;

        [SerializeField]
        public Color[] FireworkColors;

        #endregion -- Firework Particles -----------------------------

        #endregion -- Inspector Properties -----------------------------

        #region -- Properties -----------------------------

        private GenericErrorController m_Controller;
        private GenericErrorDataVO m_DataVO;
        /// <summary>
        /// Created in SetParticleRenderer only when the matching effect is enabled, and released in
        /// DisposeSelf; null otherwise.
        /// </summary>
        private RenderTexture m_ConfettiRenderTexture;
        private RenderTexture m_BalloonRenderTexture;
        private RenderTexture m_FireworkRenderTexture;

        #endregion -- Properties -----------------------------

        #region -- Properties -----------------------------

        /// <summary>
        /// Run by PlayOutComplete. It starts as a no-op and is replaced by the clicked button's
        /// callback when that callback is set.
        /// </summary>
        private Action ClosingAction;
        /// <summary>
        /// Id of the running count-up tween. The token and cash amounts share it because only one
        /// of them is ever animated.
        /// </summary>
        private uint m_AmountDOTweenID;

		#endregion -- Properties -----------------------------

		#region -- Public Methods -----------------------------

		public override void InitData(object _data)
        {
            base.InitData(_data);
            // A direct cast, so data of any other type throws an InvalidCastException here.
            m_Controller = (GenericErrorController)_data;
            m_DataVO = m_Controller.DataVO;

            //Setting up empty closing 
            ClosingAction = (() => { return; });

            // Both effects stay hidden until PlayInComplete scales them in.
            StarEffects.SetActive(false);
            TokenEffects.SetActive(false);

            // Button
            ActionButtonOne.gameObject.SetActive(m_DataVO.ShouldShowActionBtnOne);
            ActionButtonTwo.gameObject.SetActive(m_DataVO.ShouldShowActionBtnTwo);
            ActionButtonThree.gameObject.SetActive(m_DataVO.ShouldShowActionBtnThree);

            // Exactly one of the reward and message layouts is shown.
            RewardsLayout.SetActive(m_DataVO.IsRewardLayout);
            MessageLayout.SetActive(!m_DataVO.IsRewardLayout);

            // BG
            m_uiBlackBg.color = new Color(m_uiBlackBg.color.r, m_uiBlackBg.color.g, m_uiBlackBg.color.b, m_DataVO.BlockerAlpha);

            // The header and message keys are written straight into the labels of whichever layout
            // is active.
            if (m_DataVO.IsRewardLayout)
            {
				// Headers
				RewardHeaderLabel.text = m_DataVO.HeaderKey;
				RewardMessageLabel.text = m_DataVO.MessageKey;

                TokensLayout.SetActive(m_DataVO.ShouldShowTokenReward);
                CashLayout.SetActive(m_DataVO.ShouldShowCashReward);

                // Tokens & Cash reward
                RewardTokenAmountLabel.text = "0";
                // Amounts start at zero and count up in PlayInComplete.
                RewardCashAmountLabel.text = "$0";
            }
            else
            {
                // Non Reward Layout
                HeaderLabel.text = m_DataVO.HeaderKey;
                MessageLabel.text = m_DataVO.MessageKey;
            }

            // Buttons
            if (m_DataVO.ShouldShowActionBtnOne)
            {
                // Labels are set only for buttons that are shown; hidden buttons keep their
                // previous text.
                ActionButtonOne.Label.text = m_DataVO.ActionKeyOne;
            }

            if (m_DataVO.ShouldShowActionBtnTwo)
            {
                ActionButtonTwo.Label.text = m_DataVO.ActionKeyTwo;
            }

            if (m_DataVO.ShouldShowActionBtnThree)
            {
                ActionButtonThree.Label.text = m_DataVO.ActionKeyThree;
            }

            // Particles

            ConfettiParticlesContainer.SetActive(m_DataVO.ShouldShowConfettiParticles);
            // Each enabled effect gets its render target now, while its camera stays off until
            // PlayInComplete.
            if (m_DataVO.ShouldShowConfettiParticles)
            {
                this.SetParticleRenderer(ConfettiCamera, ConfettiParticles, ConfettiRenderRawImage, out m_ConfettiRenderTexture);
            }

            BalloonParticlesContainer.SetActive(m_DataVO.ShouldShowBalloonParticles);
            if (m_DataVO.ShouldShowBalloonParticles)
            {
                this.SetParticleRenderer(BalloonCamera, BalloonParticles, BalloonRenderRawImage, out m_BalloonRenderTexture);
            }

            FireworkParticlesContainer.SetActive(m_DataVO.ShouldShowFireworkParticles);
            if (m_DataVO.ShouldShowFireworkParticles)
            {
                this.SetParticleRenderer(FireworkCamera, FireworkParticles, FireworkRenderRawImage, out m_FireworkRenderTexture);
            }
        }

		public override void PlayInComplete()
        {
            base.PlayInComplete();

            // Do rewards animations
            if (m_DataVO.ShouldShowTokenReward)
            {
                // Token rewards take precedence: when both the token and cash flags are set, only
                // the token amount counts up and the cash label stays at $0.
                TMProUtil.Kill(m_AmountDOTweenID);
                // Kill first stops any earlier count-up under the stored id before a new one
                // replaces it.
                m_AmountDOTweenID = TMProUtil.DOTweenNumberTween(
                    RewardTokenAmountLabel,
                    m_DataVO.TokenRewardAmount,
                    m_DataVO.TokenRewardDuration,
                    m_DataVO.TokenRewardDelay,
                    Ease.OutQuad,
                    null);
            }
            else if (m_DataVO.ShouldShowCashReward)
            {
				TMProUtil.Kill(m_AmountDOTweenID);
				// Passes "$" where the token tween passes null, matching the "$0" start text.
				m_AmountDOTweenID = TMProUtil.DOTweenNumberTween(
					RewardCashAmountLabel,
					m_DataVO.CashRewardAmount,
					m_DataVO.CashRewardDuration,
					m_DataVO.CashRewardDelay,
					Ease.OutQuad,
                    "$");
            }

            if (m_DataVO.ShouldShowStarEffects)
            {
                StarEffects.SetActive(true);
                // Scale resets to zero so the 0.6 second OutBack scale-up, delayed by 0.4 seconds,
                // grows from nothing and slightly overshoots 1.
                StarEffects.transform.localScale = Vector3.zero;
                StarEffects.transform.DOKill();
                StarEffects.transform.DOScale(1.0f, 0.6f).SetDelay(0.4f).SetEase(Ease.OutBack);
            }

            if(m_DataVO.ShouldShowTokenEffects)
            {
                TokenEffects.SetActive(true);
                TokenEffects.transform.localScale = Vector3.zero;
                TokenEffects.transform.DOKill();
                TokenEffects.transform.DOScale(1.0f, 0.6f).SetDelay(0.4f).SetEase(Ease.OutBack);
            }

            // Particle timer
            if (m_DataVO.ShouldShowConfettiParticles)
            {
                // Confetti stops after its configured duration, balloons after 0.1 seconds and
                // fireworks after 1 second. Each timer starts at this call, not after any start
                // delay.
                this.EnableParticleEffect(ConfettiCamera, ConfettiParticles, m_DataVO.ConfettiParticlesDuration, 0.0f);
            }

            if (m_DataVO.ShouldShowBalloonParticles)
            {
                this.EnableParticleEffect(BalloonCamera, BalloonParticles, 0.1f, 0.0f);
            }

            if (m_DataVO.ShouldShowFireworkParticles)
            {
                // Colors are applied before the systems start playing, so the first bursts already
                // use them.
                this.SetParticleColorOverLifetime(FireworkParticles, FireworkColors);
                this.EnableParticleEffect(FireworkCamera, FireworkParticles, 1.0f, m_DataVO.FireworkParticlesDelay);
            }
        }

		#endregion -- Public Methods -----------------------------

		#region -- Private Methods -----------------------------

		/// <summary>
		/// Plays every system with emission off and the camera disabled, so nothing spawns yet. It
		/// then points the camera at a new screen-sized ARGB32 texture with a 24-bit depth buffer
		/// and shows that texture in the raw image; the single Render call draws one frame into it
		/// right away.
		/// </summary>
		private void SetParticleRenderer(Camera particleCamera, ParticleSystem[] particles, RawImage renderRawImage, out RenderTexture renderTexture)
        {
            particleCamera.enabled = false;
            for (int i = 0; i < particles.Length; i++)
            {
                particles[i].Play();
                particles[i].enableEmission = false;
            }

            // Set the particle to a texture of the raw image to display.
            renderTexture = new RenderTexture(Screen.width, Screen.height, 24, RenderTextureFormat.ARGB32);
            particleCamera.targetTexture = renderTexture;
            renderRawImage.texture = renderTexture;
            particleCamera.Render();
        }

        private void EnableParticleEffect(Camera particleCamera, ParticleSystem[] particles, float duration, float delay)
        {
            // From here on the camera renders every frame into the texture set up in
            // SetParticleRenderer.
            particleCamera.enabled = true;
            for (int i = 0; i < particles.Length; i++)
            {
                // A positive delay is staggered by 0.25 seconds per system: with a delay of 1.0
                // and three systems, the start delays are 1.0, 1.25 and 1.5. With a delay of 0,
                // the existing start delay is left unchanged.
                if (delay > 0.0f)
                {
                    particles[i].startDelay = delay;
                    delay += 0.25f;
                }
                particles[i].enableEmission = true;
                particles[i].Play();
            }

            // Hide after duration amount.
            UpdateUtil.CallLaterSeconds(duration, () => 
            {
                // The callback can fire after disposal; the guard skips stopping systems that may
                // already be gone.
                if (this.IsDisposed)
                {
                    return;
                }

                for (int i = 0; i < particles.Length; i++)
                {
                    particles[i].Stop();
                }
            });
        }

        /// <summary>
        /// Each system i starts its life white, reaches colors[i] by 35% of its lifetime, stays
        /// opaque until 75% and fades out by the end. Systems beyond the end of colors stay white
        /// throughout; with three systems and two colors, the third stays white.
        /// </summary>
        private void SetParticleColorOverLifetime(ParticleSystem[] particles, Color[] colors)
        {
            for (int i = 0; i < particles.Length; i++)
            {
                ParticleSystem.ColorOverLifetimeModule col = particles[i].colorOverLifetime;

                Color firstColor = i < colors.Length ? colors[i] : Color.white;

                GradientColorKey[] colorKey = new GradientColorKey[2];

                colorKey[0].color = Color.white;
                colorKey[0].time = 0.0f;

                colorKey[1].color = firstColor;
                colorKey[1].time = 0.35f;

                GradientAlphaKey[] alphaKey = new GradientAlphaKey[2];
                alphaKey[0].alpha = 1.0f;
                alphaKey[0].time = 0.75f;

                alphaKey[1].alpha = 0.0f;
                alphaKey[1].time = 1.0f;

                Gradient gradient = new Gradient();
                gradient.SetKeys(colorKey, alphaKey);

                // col is a module handle, so assigning its color changes the particle system
                // itself.
                col.color = new ParticleSystem.MinMaxGradient(gradient);

                // The first birth sub-emitter gets the same color as its start color.
                particles[i].subEmitters.birth0.startColor = firstColor;
            }
        }

        /// <summary>
        /// Detaches the texture from its camera, then releases and destroys it.
        /// </summary>
        private void ReleaseRenderTexture(Camera particleCamera, RenderTexture renderTexture)
        {
            if (renderTexture == null)
            {
                return;
            }

            // The camera is detached only when it still targets this texture, so a target set
            // elsewhere is left alone.
            if (particleCamera != null && particleCamera.targetTexture == renderTexture)
            {
                particleCamera.targetTexture = null;
            }

            // Release frees the texture's GPU memory, and Destroy removes the texture object
            // itself.
            renderTexture.Release();
            UnityEngine.Object.Destroy(renderTexture);
        }

        #endregion -- Private Methods -----------------------------

        #region -- Events Handling ---------------------------

        private void HandleActionButtonOneOnClick(object sender, UGUIInteractionEventArgs e)
        {
            // The callback is stored rather than invoked: PlayOutComplete runs whatever
            // ClosingAction holds at that point, and a null callback leaves the no-op from
            // InitData.
            CloseGenericError();

            if(m_DataVO.ActionCallbackOne != null)
            {
                ClosingAction = m_DataVO.ActionCallbackOne;
            }
        }

        private void HandleActionButtonTwoOnClick(object sender, UGUIInteractionEventArgs e)
        {
            CloseGenericError();

            if (m_DataVO.ActionCallbackTwo != null)
            {
                ClosingAction = m_DataVO.ActionCallbackTwo;
            }
        }

        private void HandleActionButtonThreeOnClick(object sender, UGUIInteractionEventArgs e)
        {
            CloseGenericError();

            if (m_DataVO.ActionCallbackThree != null)
            {
                ClosingAction = m_DataVO.ActionCallbackThree;
            }
        }

        private void CloseGenericError()
        {
            // Unhooking first keeps further clicks from closing again or replacing the stored
            // callback.
            RemoveListeners();
            ClearSelf();
        }

        #endregion -- Events Handling ---------------------------

        #region -- UI -----------------------------

        #region -- UI: Control -----------------------------

        public override void PlayOutComplete()
        {
            base.PlayOutComplete();
            // Runs after the base completion, so the chosen callback fires once the popup has
            // played out.
            ClosingAction();
        }

        #endregion -- Control -----------------------------

        #endregion -- UI -----------------------------

        #region -- Clean Up -----------------------------

		protected override void AddListeners()
		{
            // Only shown buttons are subscribed; RemoveListeners checks the same flags, so each
            // subscription is undone.
            if (m_DataVO.ShouldShowActionBtnOne)
            {
                ActionButtonOne.OnClick += HandleActionButtonOneOnClick;
            }

            if (m_DataVO.ShouldShowActionBtnTwo)
            {
                ActionButtonTwo.OnClick += HandleActionButtonTwoOnClick;
            }

            if (m_DataVO.ShouldShowActionBtnThree)
            {
                ActionButtonThree.OnClick += HandleActionButtonThreeOnClick;
            }

		}

		protected override void RemoveListeners()
        {
            // Reads m_DataVO, so it relies on InitData having run and on DisposeSelf not having
            // cleared the field yet.
            if (m_DataVO.ShouldShowActionBtnOne)
            {
                ActionButtonOne.OnClick -= HandleActionButtonOneOnClick;
            }

            if (m_DataVO.ShouldShowActionBtnTwo)
            {
                ActionButtonTwo.OnClick -= HandleActionButtonTwoOnClick;
            }

            if (m_DataVO.ShouldShowActionBtnThree)
            {
                ActionButtonThree.OnClick -= HandleActionButtonThreeOnClick;
            }
        }
		
        protected override void DisposeSelf()
		{
			// Tweens are killed first so none keeps updating the labels or effects of a disposed
			// popup.
			TMProUtil.Kill(m_AmountDOTweenID);

            StarEffects.transform.DOKill();
            TokenEffects.transform.DOKill();

            m_Controller = null;
            m_DataVO = null;
            // Textures are released before the fields are cleared; ReleaseRenderTexture skips
            // effects that never created one.
            this.ReleaseRenderTexture(BalloonCamera, m_BalloonRenderTexture);
            this.ReleaseRenderTexture(ConfettiCamera, m_ConfettiRenderTexture);
            this.ReleaseRenderTexture(FireworkCamera, m_FireworkRenderTexture);
            m_BalloonRenderTexture = null;
            m_ConfettiRenderTexture = null;
            m_FireworkRenderTexture = null;

            base.DisposeSelf();
        }

        #endregion -- Clean Up -----------------------------
    }
}
