/*
 * Side-menu cell for the user's account, showing a label and a profile texture. It forwards button
 * down and up to the press-fade animator, and on the first tap plays the tap animation and calls
 * the Action given to Init.
 */
using Altetia.UGUI.Controls;
using DRAVAVAN.Frontpage.UI.Controls;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DRAVAVAN.Frontpage.UI.Cells.SideMenu
{
    public class SideMenuMyAccountCell : Cell
    {
        [Header("TextMeshProUGUIs:")]
        [SerializeField]
        private TextMeshProUGUI m_lblMyAccount;

        [SerializeField]
        [Header("Raw Images:")]
        private RawImage m_uiUserProfileRawImage;

		[SerializeField] private ButtonPressFadeBehaviour btnPressAnimator;
		[SerializeField]
        [Header("FPButtons:")]
        private FPButton m_btnCell;

        private Action m_handleMyAccountCellOnClick;

        public override void Awake()
        {
            base.Awake();
        }

        public void Init(string myAccountCellCopy, Texture userProfileTexture, Action HandleMyAccountCellOnClick)
        {
            m_lblMyAccount.text = myAccountCellCopy;
            m_uiUserProfileRawImage.texture = userProfileTexture;
            m_handleMyAccountCellOnClick = HandleMyAccountCellOnClick;

            // Each Init adds these handlers; DisposeSelf is where they are removed.
            m_btnCell.OnClick += HandleCellBtnOnClick;
			m_btnCell.OnDown += HandleCellBtnOnDown;
			m_btnCell.OnUp += HandleCellBtnOnUp;
		}

        private void HandleCellBtnOnClick(object sender, UGUIInteractionEventArgs e)
        {
            // Unhooking before anything else means only the first click acts until Init subscribes
            // again.
            m_btnCell.OnClick -= HandleCellBtnOnClick;
			btnPressAnimator.OnTap();
			// Runs synchronously after the tap animation starts; a null callback passed to Init
			// would throw here.
			m_handleMyAccountCellOnClick();
        }

		private void HandleCellBtnOnDown(object sender, UGUIInteractionEventArgs e)
		{
			btnPressAnimator.OnDown();
		}

		private void HandleCellBtnOnUp(object sender, UGUIInteractionEventArgs e)
		{
			btnPressAnimator.OnUp();
		}

		/// <summary>
		/// Unsubscribes all three button events and drops the callback so a disposed cell cannot
		/// invoke it.
		/// </summary>
		protected override void DisposeSelf()
        {
			m_btnCell.OnClick -= HandleCellBtnOnClick;
			m_btnCell.OnDown -= HandleCellBtnOnDown;
			m_btnCell.OnUp -= HandleCellBtnOnUp;
			m_handleMyAccountCellOnClick = null;
        }
    }
}
