/*
 * Base for modal prompts that rise from below the camera view over a black backdrop and sink back
 * on exit. PlayIn only stages the modal one view height lower with a clear backdrop. AnimateUIIn
 * fades the backdrop in, slides the modal up, and calls the base PlayIn when the slide ends.
 * PlayOut runs the reverse before the base PlayOut.
 */
using UnityEngine;
using UnityEngine.UI;
using Altetia.UI;
using DRAVAVAN.Frontpage.Data.Content;

namespace DRAVAVAN.Frontpage.UI
{
	using DG.Tweening;

	[UILayer("UPPER PROMPT")]
	public abstract class AbstractUpperPrompt : BaseFrontpageUI
	{
		[SerializeField]
		[Header("Images:")]
		private Image m_uiBlackBg;

		// Transforms.
		[Header("Transforms:")]
		[SerializeField]
		private Transform m_modalTransform;

		/// <summary>
		/// World-space x and y of the modal, captured in PlayIn; AnimateUIIn slides the modal back
		/// to this y.
		/// </summary>
		private Vector2 m_vInitialAnchoredPos;

		// *************************************************************************
		// Abstract Methods
		// *************************************************************************
		public abstract void RemoveListeners();

		// *************************************************************************
		// Public Methods
		// *************************************************************************
		/// << Constructors >>
		protected AbstractUpperPrompt() { }

		public virtual void AddListeners() {
		}

		public override void PlayIn()
		{
			float fHeight = 2.0f * AppContent.Instance.Camera2DUI.orthographicSize;
			m_vInitialAnchoredPos = m_modalTransform.transform.position;
			// One full view height, e.g. orthographicSize 5 gives 10 units, so the modal starts 10
			// units below its resting spot.
			m_modalTransform.transform.position += new Vector3 (0.0f, -fHeight, 0.0f);
			m_uiBlackBg.color = new Color (0.0f, 0.0f, 0.0f, 0.0f);
		}
		
		public override void PlayInComplete()
		{
			AddListeners();
			base.PlayInComplete();
		}
		
		public virtual void AnimateUIIn()
		{
			// *DOTween* - *Animate modal itself*
			DOTween.Kill(m_uiBlackBg);
			m_uiBlackBg.DOFade(0.8f, 1.0f).SetEase(Ease.OutExpo);
            
            DOTween.Kill(m_modalTransform.transform);
			// Passing base.PlayIn binds the base implementation, so the completion callback does
			// not re-run this class's offset.
			m_modalTransform.transform.DOMoveY(m_vInitialAnchoredPos.y, 1.0f).SetEase(Ease.OutBack).SetDelay(0.25f).OnComplete(base.PlayIn);
		}

		public override void PlayOut()
		{
			float fHeight = 2.0f * AppContent.Instance.Camera2DUI.orthographicSize;
            
			// *DOTween* - *Animate modal itself*
			DOTween.Kill(m_uiBlackBg);
			m_uiBlackBg.DOFade(0.0f, 1.0f).SetEase(Ease.OutExpo);
            
            DOTween.Kill(m_modalTransform.transform);
			m_modalTransform.transform.DOMoveY(m_modalTransform.transform.position.y - fHeight, 1.0f).SetEase(Ease.OutBack).SetDelay(0.25f).OnComplete(base.PlayOut);
		}
		
		public override void PlayOutComplete()
		{
			base.PlayOutComplete();
		}

		protected override void DisposeSelf()
		{
			// *DOTween*  Cleanup
			DOTween.Kill (m_uiBlackBg);
			// Killing both targets drops pending OnComplete callbacks, so they cannot reach a
			// disposed prompt.
			DOTween.Kill (m_modalTransform.transform);

			base.DisposeSelf();
		}
	}
}
