/*
 * Shows one day of a daily-bonus strip: bonus value, day label, token caption, and either the
 * incomplete state or an animated change to complete. For completed days, Init can first prepare a
 * screen-sized render texture for an optional star-particle camera, then it starts
 * AnimateComplete. In that animation the mask fills to half after the per-cell delay, the stars
 * play, the mask fills the rest of the way, a sound plays and the incomplete state hides; the
 * check mark scales in on its own timer. DisposeSelf kills both tweens and frees the render
 * texture.
 */
using DG.Tweening;
using DRAVAVAN.Frontpage.Data.Content;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using LocaleCopy = DRAVAVAN.Frontpage.Data.Constants.CopyConstants;

namespace DRAVAVAN.Frontpage.UI.Cells.DailyBonus
{
	public class DailyBonusCell : Cell
	{
	    [Header("TextMeshProUGUIs:")]
	    [SerializeField]
		private TextMeshProUGUI m_lblBonusValue = null;

	    [SerializeField]
	    private TextMeshProUGUI m_lblDayIncomplete = null;

	    [SerializeField]
	    private TextMeshProUGUI m_lblDayComplete = null;

	    [SerializeField]
	    private TextMeshProUGUI m_lblToken = null;

	    [Header("GameObjects:")]
	    [SerializeField]
        private GameObject m_goIncompleteState = null;

	    [SerializeField]
	    private GameObject m_goCompleteState = null;

        [Header("Transforms")]
	    [SerializeField]
	    private Transform CheckmarkIcon = null;

        [Header("Images:")]
	    [SerializeField]
        private Image CellMask = null;

	    [Header("Particles")]
        [SerializeField]
	    private GameObject m_StarsContainer;

	    [SerializeField]
	    private Camera m_StarsCamera;

	    [SerializeField]
	    private RawImage m_StarsRenderRawImage;

	    [SerializeField]
	    private ParticleSystem m_StarsParticles;

	    private RenderTexture m_StarsRenderTexture;

        public override void Awake()
		{
			base.Awake();
		}

        public void Init(string bonusValue, string day, bool isComplete, float delay)
        {
            m_lblBonusValue.text = bonusValue;
            m_lblDayComplete.text = day;
            m_lblDayIncomplete.text = day;
            m_lblToken.text = AppContent.LocaleManagerInstance.GetCopy(LocaleCopy.CP_DAILY_BONUS_TOKENS);
            if (isComplete)
            {
                // The stars are optional; this null check guards every star step here and in the
                // tween callback.
                if (m_StarsContainer != null)
                {
                    m_StarsContainer.SetActive(true);
                    // The camera stays off and the particles stopped until PlayParticles turns
                    // them on after the first fill.
                    m_StarsCamera.enabled = false;
                    m_StarsParticles.Stop(true);
                    // Any earlier texture is freed before a new one is allocated, so calling Init
                    // again on a completed cell does not pile up textures.
                    ReleaseStarsRenderTexture();
                    // Full screen size with a 24-bit depth buffer, shown through the raw image.
                    m_StarsRenderTexture = new RenderTexture(Screen.width, Screen.height, 24);
                    m_StarsCamera.targetTexture = m_StarsRenderTexture;
                    m_StarsRenderRawImage.texture = m_StarsRenderTexture;
                    // Draws one frame into the new texture while the camera is still disabled and
                    // the particles are stopped.
                    m_StarsCamera.Render();
                }

                AnimateComplete(delay);
            }
            else
            {
                // Only reached when isComplete is false, so the incomplete state is shown and the
                // complete state hidden.
                m_goIncompleteState.SetActive(!isComplete);
                m_goCompleteState.SetActive(isComplete);
            }
        }

	    private void AnimateComplete(float delay)
	    {
	        // The complete state is switched on at once, but with zero fill and a zero-scale check
	        // mark it starts out invisible; the incomplete state stays until the second fill ends.
	        m_goCompleteState.SetActive(true);

            CheckmarkIcon.localScale = Vector3.zero;
            CellMask.fillAmount = 0;

	        // DOKill stops earlier tweens on the same target, so a repeated Init does not stack
	        // animations.
	        CheckmarkIcon.DOKill();
	        // The check mark starts at 0.75 + delay + 0.5. With delay 0.2 it grows from 1.45s to
	        // 1.95s, after the mask fills (0.2 to 0.7s, then 0.7 to 1.2s).
	        CheckmarkIcon.DOScale(1, 0.5f)
	            .SetEase(Ease.OutBack)
	            .SetDelay(0.75f + delay +0.5f);

            CellMask.DOKill();
	        CellMask.DOFillAmount(0.5f, 0.5f)
	            .SetEase(Ease.InQuad)
	            .SetDelay(delay)
	            .OnComplete(() =>
	            {
	                if (m_StarsContainer != null)
	                {
	                    PlayParticles();
	                }
                    CellMask.DOFillAmount(1, 0.5f)
                   .SetEase(Ease.Linear)
                   .OnComplete(() =>
                   {
                       AppContent.Instance.AudioManager.Play("pop-ding-notification.wav");
                       m_goIncompleteState.SetActive(false);
                   });
                });
	    }

	    private void PlayParticles()
	    {
	        // Called from a tween callback, so it may run after disposal; the three-second stop
	        // callback checks again for the same reason.
	        if (IsDisposed)
	        {
	            return;
	        }
	        m_StarsCamera.enabled = true;
            m_StarsParticles.Play(true);
            Altetia.Util.UpdateUtil.CallLaterSeconds(3f, () =>
            {
                // Stop playing.
                if (IsDisposed)
                {
                    return;
                }
                m_StarsParticles.Stop(true);
            });
	    }

        /// <summary>
        /// Detaches the texture from the camera and the raw image before releasing and destroying
        /// it; it returns early when there is no texture.
        /// </summary>
        private void ReleaseStarsRenderTexture()
        {
            if (m_StarsRenderTexture == null)
            {
                return;
            }
            if (m_StarsCamera != null)
            {
                m_StarsCamera.targetTexture = null;
            }
            if (m_StarsRenderRawImage != null)
            {
                m_StarsRenderRawImage.texture = null;
            }
            m_StarsRenderTexture.Release();
            UnityEngine.Object.Destroy(m_StarsRenderTexture);
            m_StarsRenderTexture = null;
        }

        protected override void DisposeSelf()
		{
            // Killing the tweens drops their pending callbacks, so the sound and state change
            // cannot fire on a disposed cell.
            CellMask.DOKill();
            CheckmarkIcon.DOKill();
            ReleaseStarsRenderTexture();
		}
	}
}
