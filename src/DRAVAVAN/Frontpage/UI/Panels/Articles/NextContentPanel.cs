/*
 * A button with a caller-supplied label that runs a caller-supplied action once. Init subscribes
 * the handler, the handler removes itself before invoking the action, and DisposeSelf removes it
 * again in case it was never tapped.
 */
using System;
using Altetia.UGUI.Controls;
using Altetia.Util;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.UI.Controls;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DRAVAVAN.Frontpage.UI.Panels.Articles
{
    public class NextContentPanel : Panel
    {
        #region Fields

        [SerializeField, Header("TextMeshProUGUIs:")]
        private TextMeshProUGUI m_lblBtnNextContent = null;

        [SerializeField, Header("FPButtons:")]
        private FPButton m_btnNextContent = null;

        private Action m_handleNextContentOnClick;

        #endregion

        #region Constructor

        public NextContentPanel() { }

        public override void Awake()
        {
            base.Awake();
        }

        #endregion

        #region Public methods

        public void Init(string btnLabel, Action handleNextContentOnCLick)
        {
            m_lblBtnNextContent.text = btnLabel;
            m_handleNextContentOnClick = handleNextContentOnCLick;
            // Each Init adds one more subscription, so after two calls a single tap invokes the
            // action twice.
            m_btnNextContent.OnClick += HandleNextContentBtnOnClick;
        }

        #endregion

        #region Private methods

        private void HandleNextContentBtnOnClick(object sender, UGUIInteractionEventArgs e)
        {
            // Unsubscribing first makes later taps do nothing, even while the action is still
            // running.
            m_btnNextContent.OnClick -= HandleNextContentBtnOnClick;
            m_handleNextContentOnClick.Invoke();
        }

        protected override void DisposeSelf()
        {
            // This does nothing when a tap has already removed the handler.
            m_btnNextContent.OnClick -= HandleNextContentBtnOnClick;

            base.DisposeSelf();
        }

        #endregion
    }
}
