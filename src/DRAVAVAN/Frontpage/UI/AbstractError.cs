/*
 * Gives error popups a slide-and-fade entrance and exit: the modal drops in from one screen height
 * above while a black backdrop fades up to its authored alpha, and it leaves by sliding down while
 * the backdrop fades out. The base PlayIn and PlayOut run only when the matching tween finishes,
 * and subclasses add their listeners when PlayInComplete runs.
 */
using DG.Tweening;
using Altetia.UI;
using DRAVAVAN.Frontpage.Data.Content;
using UnityEngine;
using UnityEngine.UI;

namespace DRAVAVAN.Frontpage.UI
{
    [UILayerAttribute("INFO ERROR")]
    public abstract class AbstractError : BaseFrontpageUI
    {
        [Header("Images:")]
        [SerializeField]
        protected Image m_uiBlackBg;

        [SerializeField]
        [Header("Transforms:")]
        private Transform m_modalTransform;

        private Vector2 m_vInitialAnchoredPos;

        protected abstract void RemoveListeners();

        protected abstract void AddListeners();

        public override void PlayIn()
        {
            // An orthographic camera's view is twice orthographicSize tall, so this offset moves
            // the modal a full screen height up.
            float height = 2f * AppContent.Instance.Camera2DUI.orthographicSize;

            m_vInitialAnchoredPos = m_modalTransform.transform.position;
            m_modalTransform.transform.position = m_modalTransform.transform.position + new Vector3(0, height, 0);

            // The alpha set in the editor is read before zeroing so the fade returns to that
            // value.
            var blackBgAlpha = m_uiBlackBg.color.a;
            m_uiBlackBg.color = new Color(0, 0, 0, 0);

            m_uiBlackBg.DOKill();
            m_uiBlackBg.DOFade(blackBgAlpha, 1f).SetEase(Ease.Linear);

            m_modalTransform.transform.DOKill();
            m_modalTransform.transform.DOMoveY(m_vInitialAnchoredPos.y, 0.5f).SetEase(Ease.OutQuad).OnComplete(() =>
            {
                base.PlayIn();
            });
        }

        public override void PlayInComplete()
        {
            base.PlayInComplete();
            AddListeners();
        }

        public override void PlayOut()
        {
            float height = 2f * AppContent.Instance.Camera2DUI.orthographicSize;

            m_uiBlackBg.DOKill();
            // The fade takes one second and the slide below 0.5 seconds, so base.PlayOut waits for
            // the slower backdrop fade.
            m_uiBlackBg.DOFade(0, 1f).SetEase(Ease.Linear).OnComplete(() =>
            {
                base.PlayOut();
            });

            m_modalTransform.transform.DOKill();
            m_modalTransform.transform.DOMoveY((m_modalTransform.transform.position - new Vector3(0, height, 0)).y, 0.5f).SetEase(Ease.InQuad);
        }

        public override void PlayOutComplete()
        {
            base.PlayOutComplete();
        }

        protected override void DisposeSelf()
        {
            m_uiBlackBg.DOKill();
            m_modalTransform.transform.DOKill();

            base.DisposeSelf();
        }
    }
}
