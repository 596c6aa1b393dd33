/*
 * Runs a paged intro that pairs a horizontal scroller with a controller tracking the current step.
 * InitData links the scroll behaviour to the scroll rect, fills the header copy for each page, and
 * subscribes to buttons and swipe events. Next buttons and swipes only report to the controller,
 * apart from Next also moving the scroller. The controller then calls RefreshUI to set the next
 * label, its background, and whether skip is shown. Button handlers are removed in
 * RemoveListeners, while swipe handlers and list contents are released in DisposeSelf.
 */
using System;
using System.Collections.Generic;
using Altetia.UGUI.Controls;
using Altetia.Util;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.UI.Controls;
using DRAVAVAN.Frontpage.Controllers.Views;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DRAVAVAN.Frontpage.UI
{
    public class ViewIntro : AbstractView
    {
        #region Serialized Fields

        /// <summary>
        /// Paired by index with m_lblSubHeader, and filled from the controller for each page.
        /// </summary>
        [SerializeField, Header("TextMeshProUGUIs:")]
        private List<TextMeshProUGUI> m_lblHeader;

        [SerializeField] private List<TextMeshProUGUI> m_lblSubHeader;
        [SerializeField] private TextMeshProUGUI m_lblNextBtn;
        [SerializeField] private TextMeshProUGUI m_lblSkipBtn;

        [SerializeField, Header("FPButtons:")] private FPButton m_btnNext;
        [SerializeField] private FPButton m_btnSkip;

        [SerializeField, Header("Images:")] private List<Image> m_lstPaginationImages;
        [SerializeField] private List<GameObject> m_lstSlidesImageGos;
        [SerializeField] private List<GameObject> m_lstContentCards;

        [SerializeField, Header("Colors:")] private Color m_activePaginationColor;
        [SerializeField] private Color m_inActivePaginationColor;

        [SerializeField, Header("RectTransforms:")]
        private List<RectTransform> m_contentPanelRectTransform;

        [SerializeField, Header("Behaviours:")]
        private ScrollBehaviour m_scrollBehaviour;

        [SerializeField] private ScrollRect m_scrollRect;
        [SerializeField] private GameObject blueButtonBg;

        #endregion

        #region Member Fields

        private IntroViewController m_controller;

        /// <summary>
        /// Not read or written by any code in this class.
        /// </summary>
        private Vector2 m_InitialScrollerAnchoredPos;

        #endregion

        public override void InitData(object _data)
        {
            base.InitData(_data);

            m_scrollBehaviour.SetRootScrollRect(m_scrollRect);
            // Refreshing the items and snapping to page 0 is put off by one frame. The IsDisposed
            // check covers the view being torn down before that frame.
            UpdateUtil.CallLaterFrames(1, () =>
            {
                if (IsDisposed) return;
                m_scrollBehaviour.RefreshItemsInScroller(m_contentPanelRectTransform);
                m_scrollBehaviour.ResetScrollerToIndex(0);
            });

            m_controller = _data as IntroViewController;

            //Auxillary buttons
            m_lblNextBtn.text = string.Empty;
            m_lblSkipBtn.text = AppContent.LocaleManagerInstance.GetCopy("CP_CATEGORY_SELECT_SKIP_BTN");

            m_btnNext.OnClick += HandleNextBtnOnClick;
            m_btnSkip.OnClick += HandleSkipBtnOnClick;

            // Stops at the shorter of the two label lists. Example: 3 headers and 2 sub-headers
            // fill only pages 0 and 1.
            for (int i = 0; i < m_lblHeader.Count && i < m_lblSubHeader.Count; i++)
            {
                m_lblHeader[i].text = m_controller.GetHeaderCopyByIndex(i);
                m_lblSubHeader[i].text = m_controller.GetSubHeaderCopyByIndex(i);
            }

            m_scrollBehaviour.OnInstanceMoveLeft += HandleOnScrollBehaviourInstanceMoveLeft;
            m_scrollBehaviour.OnInstanceMoveRight += HandleOnScrollBehaviourInstanceMoveRight;
        }

        public override void PlayIn()
        {
            base.PlayIn();
        }

        private void HandleSkipBtnOnClick(object sender, UGUIInteractionEventArgs e)
        {
            m_controller.HandleSkipBtnOnClick();
        }

        private void HandleNextBtnOnClick(object sender, UGUIInteractionEventArgs e)
        {
            m_controller.HandleNextBtnOnClick();
            //Move scroller right
            m_scrollBehaviour.MoveRight();
        }

        private void HandleOnScrollBehaviourInstanceMoveRight(object sender, EventArgs e)
        {
            m_controller.HandleSwipeNext();
        }

        private void HandleOnScrollBehaviourInstanceMoveLeft(object sender, EventArgs e)
        {
            m_controller.HandleSwipePrevious();
        }

        /// <summary>
        /// Hides skip on the last step or beyond. Example: with TotalSteps 3, steps 0 and 1 show
        /// skip and step 2 hides it.
        /// </summary>
        public void RefreshUI(string nextBtnCopy, bool showBlueButtonBg)
        {
            m_lblNextBtn.text = nextBtnCopy;

            blueButtonBg.SetActive(showBlueButtonBg);
            // Text is white over the blue background, and otherwise uses the fixed hex colour.
            m_lblNextBtn.color = (showBlueButtonBg) ? Color.white : ColorUtil.HexToColor24("0xCDD2D7");

            if(m_controller.CurrentStep >= m_controller.TotalSteps - 1)
                SetSkipButtonActive(false);
            else
                SetSkipButtonActive(true);
        }

        public void SetSkipButtonActive(bool active)
        {
            m_btnSkip.gameObject.SetActive(active);
        }

        public override void RemoveListeners()
        {
            m_btnNext.OnClick -= HandleNextBtnOnClick;
            m_btnSkip.OnClick -= HandleSkipBtnOnClick;
        }

        /// <summary>
        /// Swipe handlers are removed here rather than in RemoveListeners, so they stay attached
        /// until the view is disposed. The serialized lists are cleared before the base dispose.
        /// </summary>
        protected override void DisposeSelf()
        {
            m_scrollBehaviour.OnInstanceMoveLeft -= HandleOnScrollBehaviourInstanceMoveLeft;
            m_scrollBehaviour.OnInstanceMoveRight -= HandleOnScrollBehaviourInstanceMoveRight;

            m_lstContentCards.Clear();
            m_lblHeader.Clear();
            m_lblSubHeader.Clear();
            m_controller = null;
            base.DisposeSelf();
        }
    }
}
