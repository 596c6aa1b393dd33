/*
 * Side-menu cell that shows a navigation label and calls the Action given to Init on every tap.
 * Button down and up only drive the shared press-fade animator.
 */
using Altetia.UGUI.Controls;
using DRAVAVAN.Frontpage.UI.Controls;
using System;
using TMPro;
using UnityEngine;

namespace DRAVAVAN.Frontpage.UI.Cells.SideMenu
{
    public class SideMenuNavigationCell : Cell
    {
        [Header("TextMeshProUGUIs:")]
        [SerializeField]
        private TextMeshProUGUI m_lblNavigation;

		[SerializeField] private ButtonPressFadeBehaviour btnPressAnimator;
		[SerializeField]
        [Header("FPButtons:")]
        private FPButton m_btnCell;

        private Action m_handleNavigationCellOnClick;

        public override void Awake()
        {
            base.Awake();
        }

        public void Init(string navigationName, Action HandleNavigationCellOnClick)
        {
            m_lblNavigation.text = navigationName;
            m_handleNavigationCellOnClick = HandleNavigationCellOnClick;

            // Each Init adds these handlers; DisposeSelf removes them.
            m_btnCell.OnClick += HandleCellBtnOnClick;
			m_btnCell.OnDown += HandleCellBtnOnDown;
			m_btnCell.OnUp += HandleCellBtnOnUp;
		}

        /// <summary>
        /// The click handler stays subscribed, so every tap invokes the callback. The callback runs
        /// before the tap animation is started.
        /// </summary>
        private void HandleCellBtnOnClick(object sender, UGUIInteractionEventArgs e)
		{
			m_handleNavigationCellOnClick();
			btnPressAnimator.OnTap();
		}

		private void HandleCellBtnOnDown(object sender, UGUIInteractionEventArgs e)
		{
			btnPressAnimator.OnDown();
		}

		private void HandleCellBtnOnUp(object sender, UGUIInteractionEventArgs e)
		{
			btnPressAnimator.OnUp();
		}

		protected override void DisposeSelf()
        {
			m_btnCell.OnClick -= HandleCellBtnOnClick;
			m_btnCell.OnDown -= HandleCellBtnOnDown;
			m_btnCell.OnUp -= HandleCellBtnOnUp;
			// Clearing the callback after unsubscribing keeps a disposed cell from holding on to
			// its owner.
			m_handleNavigationCellOnClick = null;
            base.DisposeSelf();
        }
	}
}
