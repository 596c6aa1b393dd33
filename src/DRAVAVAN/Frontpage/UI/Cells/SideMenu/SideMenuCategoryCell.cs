/*
 * Side-menu cell for one category: it shows the category name next to a coloured circle that grows
 * in shortly after setup. A tap plays the press animation and a bounce on the circle. Only when
 * that bounce finishes does it hand the category id, name and action to the callback given to
 * Init. Down and up events only drive the shared ButtonPressFadeBehaviour. DisposeSelf undoes
 * everything Init wired up.
 */
using DG.Tweening;
using Altetia.UGUI.Controls;
using DRAVAVAN.Frontpage.UI.Controls;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DRAVAVAN.Frontpage.UI.Cells.SideMenu
{
    public class SideMenuCategoryCell : Cell
    {
        [SerializeField]
        [Header("TextMeshProUGUIs:")]
        private TextMeshProUGUI m_lblCategory;

        [Header("Images:")]
        [SerializeField]
        private Image m_uiCategoryCircle;      
                
        [SerializeField]
        [Header("FPButtons:")]
        private FPButton m_btnCell;

		[SerializeField] private ButtonPressFadeBehaviour btnPressAnimator;

		private int m_nCategoryId;
        private string m_strAction;
        private string m_strCategoryName;

        private Action<int, string, string> m_handleCategoryCellOnClick;

        public string CategoryName { get { return m_strCategoryName; } }

        public override void Awake()
        {
            base.Awake();
            // The circle starts at zero scale so that the delayed grow-in started by Init pops it
            // into view.
            m_uiCategoryCircle.transform.localScale = Vector3.zero;
        }

		public void Init(int categoryId, string categoryName, Color categoryColor, string action, Action<int, string, string> HandleCategoryCellOnClick)
        {
            m_nCategoryId = categoryId;
            m_strAction = action;
            m_strCategoryName = categoryName;
            m_lblCategory.text = m_strCategoryName;
            m_uiCategoryCircle.color = categoryColor;
            m_handleCategoryCellOnClick = HandleCategoryCellOnClick;

            // These three subscriptions are removed again in DisposeSelf, so each Init should be
            // balanced by disposing the cell.
            m_btnCell.OnClick += HandleCellBtnOnClick;
			m_btnCell.OnDown += HandleCellBtnOnDown;
			m_btnCell.OnUp += HandleCellBtnOnUp;

			// Half a second after Init, the circle grows to scale 1 over 0.5 s, overshooting
			// slightly with OutBack. The IsDisposed check keeps the delayed call from touching a
			// cell torn down during the wait.
			Altetia.Util.UpdateUtil.CallLaterSeconds(0.5f, () =>
			{
				if (IsDisposed) return;
				// Complete any running tween so the grow-in does not fight a tap bounce or an earlier
				// call, and a bounce still passes its category on.
				m_uiCategoryCircle.transform.DOKill(true);
				m_uiCategoryCircle.transform.DOScale(1, 0.5f).SetEase(Ease.OutBack);
			});
        }

		private void HandleCellBtnOnClick(object sender, UGUIInteractionEventArgs e)
		{
			// The click handler unhooks itself first, so the cell accepts one tap and cannot start
			// a second bounce or send its category twice, unless Init subscribes it again.
			m_btnCell.OnClick -= HandleCellBtnOnClick;
			btnPressAnimator.OnTap();
			// The circle bounces to 1.3 times its size over 0.5 s, and the callback runs from
			// OnComplete, so the owner hears of the tap only about half a second later.
			m_uiCategoryCircle.transform.DOScale(1.3f, 0.5f).SetEase(Ease.OutBounce).OnComplete(HandleCategoryCellAnimationOnComplete);


		}

		private void HandleCellBtnOnDown(object sender, UGUIInteractionEventArgs e)
		{
			btnPressAnimator.OnDown();
		}

		private void HandleCellBtnOnUp(object sender, UGUIInteractionEventArgs e)
		{
			btnPressAnimator.OnUp();
		}

		private void HandleCategoryCellAnimationOnComplete()
        {
            // Passes the id, the name and the action string, in that order, as stored by Init.
            m_handleCategoryCellOnClick(m_nCategoryId, m_strCategoryName, m_strAction);
        }

        protected override void DisposeSelf()
        {
            // DOKill here does not complete the tween, so a bounce still in flight is dropped
            // without firing the callback, which is also cleared below.
            m_uiCategoryCircle.transform.DOKill();
            m_btnCell.OnClick -= HandleCellBtnOnClick;
			m_btnCell.OnDown -= HandleCellBtnOnDown;
			m_btnCell.OnUp -= HandleCellBtnOnUp;

			m_handleCategoryCellOnClick = null;
            base.DisposeSelf();
        }
    }
}
