using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

using DRAVAVAN.Frontpage.Data.Content;

namespace DRAVAVAN.Frontpage.UI
{
	// Custom Attributes
	[Altetia.UI.UILayerAttribute("PROMPT")]
	public abstract class AbstractPrompt : BaseFrontpageUI
	{
		#region images

		[SerializeField] [HeaderAttribute("Images:")]
		private Image m_uiBlackBg;

		#endregion images

		#region transforms

		[HeaderAttribute("Transforms:")]
		[SerializeField] private RectTransform m_promptRectTransform;

		#endregion transforms

		// private
		private Vector2 m_vInitialAnchoredPos;

		#region abstract methods

		public abstract void RemoveListeners();

		#endregion abstract methods

		public virtual void AddListeners()
		{
		}
		#region animations
		
		/// <summary>
		/// Suppresses the base play-in; AnimateUIIn calls base.PlayIn when the slide finishes.
		/// </summary>
		public override void PlayIn()
		{
			// do nothing here, let the animateIn finish, then call the override
		}

		public override void PlayInComplete()
		{
			// add event listeners
			AddListeners();

			base.PlayInComplete();
		}

		public virtual void AnimateUIIn()
		{
			// Twice the orthographic size is the camera's full visible height, so the panel starts
			// fully below the screen.
			float distance = 2 * AppContent.Instance.Camera2DUI.orthographicSize;

			// Save panels initial position. 
			m_vInitialAnchoredPos = m_promptRectTransform.anchoredPosition;

			// Set panels start position.
			m_promptRectTransform.transform.position = (m_promptRectTransform.transform.position + new Vector3(0f, -distance, 0f));

			// Fade in background to 80% opacity
			m_uiBlackBg.color = new Color(0f, 0f, 0f, 0f);
			// Kills any running tween first so a repeated call cannot leave two fades fighting.
			m_uiBlackBg.DOKill();
			m_uiBlackBg.DOFade(0.8f, 1f).SetEase(Ease.OutExpo);

			// Slide panel in from the bottom
			m_promptRectTransform.DOKill();
			m_promptRectTransform.DOAnchorPos(m_vInitialAnchoredPos, 0.5f).SetDelay(0.25f).SetEase(Ease.OutBack).OnComplete(base.PlayIn);
		}

		public override void PlayOut()
		{
			// Skipped after disposal because the tweened components may already be gone.
			if (IsDisposed)
			{
				return;
			}

			float distance = 2 * AppContent.Instance.Camera2DUI.orthographicSize;

			// Fade out background to 0% opacity
			m_uiBlackBg.DOKill();
			m_uiBlackBg.DOFade(0f, 1f).SetEase(Ease.OutExpo);

			// Slide panel out back to the bottom
			m_promptRectTransform.DOKill();
			// Moves down from the current position by one screen height; base.PlayOut runs only
			// once the slide finishes.
			m_promptRectTransform.transform.DOMoveY((m_promptRectTransform.transform.position - new Vector3(0f, distance, 0f)).y, 0.5f).SetDelay(0.25f).SetEase(Ease.OutBack).OnComplete(base.PlayOut);
		}

		public override void PlayOutComplete()
		{
			base.PlayOutComplete();
		}

		#endregion animations

		protected override void DisposeSelf()
		{
			// kill any related DOTween animations
			m_uiBlackBg.DOKill();
			m_promptRectTransform.DOKill();

			base.DisposeSelf();
		}
	}
}
