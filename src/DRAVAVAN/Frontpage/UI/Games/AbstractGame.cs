/*
 * Base class for game modals that slide up from below the view and drop back down with DOTween.
 * PlayIn only parks the modal one view height below its resting spot; a subclass must then call
 * AnimateIn, and the base PlayIn runs only when that tween ends. Input is hooked up in
 * PlayInComplete.
 */
using DG.Tweening;
using Altetia.UI;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.UI.Controls;
using UnityEngine;

namespace DRAVAVAN.Frontpage.UI.Games
{
    [UILayer("Games")]
	public abstract class AbstractGame : BaseFrontpageUI
	{
		#region -- Properties -----------------------------

		[SerializeField]
		[Header("Transforms:")]
		protected Transform m_modalTransform;

		/// <summary>
		/// World position captured in PlayIn; AnimateIn returns the modal's y to it.
		/// </summary>
		private Vector2 m_vInitialAnchoredPos;

        public abstract void RemoveListeners();

        #endregion -- Properties -----------------------------

        #region -- Control -----------------------------

        /// <summary>
        /// orthographicSize is half the camera's view height, so the offset is one full view
        /// height: with a size of 5 the modal starts 10 units below.
        /// </summary>
        public override void PlayIn()
		{
			//Set initial anchored position
			m_vInitialAnchoredPos = m_modalTransform.transform.position;

			//Set initial position
			m_modalTransform.transform.position = (m_modalTransform.transform.position + new Vector3(0, -AppContent.Instance.Camera2DUI.orthographicSize * 2));
		}

		public virtual void AnimateIn()
		{
			//Animate the whole flow
			m_modalTransform.transform.DOKill();
			m_modalTransform.transform.DOMoveY(m_vInitialAnchoredPos.y, 0.5f, false).SetEase(Ease.OutBack).OnComplete(() =>
				{
					base.PlayIn();
				});
		}

		public override void PlayInComplete()
		{
            base.PlayInComplete();

			AddListeners();
		}

		protected abstract void AddListeners();

		public override void PlayOut()
        {
            float fVirtualBottom = Frontpage.Data.Content.AppContent.Instance.Camera2DUI.orthographicSize * 2;
			//Animate the whole flow
			m_modalTransform.transform.DOKill();
			m_modalTransform.transform.DOMoveY((m_modalTransform.transform.position - new Vector3(0, fVirtualBottom, 0)).y, 0.5f).SetEase(Ease.InBack).OnComplete(() =>
				{
					base.PlayOut();
				});
		}

		public override void PlayOutComplete()
		{
			base.PlayOutComplete();
		}

		#endregion -- Control -----------------------------

		#region -- Clean Up -----------------------------

		protected override void DisposeSelf()
		{
			// Killing the tween first keeps a pending OnComplete from running base PlayIn or
			// PlayOut on a disposed object.
			m_modalTransform.transform.DOKill();
			RemoveListeners();

			base.DisposeSelf();
		}

		#endregion -- Clean Up -----------------------------
	}
}
