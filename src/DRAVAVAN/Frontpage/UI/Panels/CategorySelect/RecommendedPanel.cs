/*
 * A labelled button that runs a caller-supplied action once for the panel's whole life. The click
 * is subscribed in Awake, while Init only supplies the label and the action.
 */
using System;
using Altetia.UGUI.Controls;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.UI.Controls;
using TMPro;
using UnityEngine;

namespace DRAVAVAN.Frontpage.UI.Panels.CategorySelect
{
    public class RecommendedPanel : Panel
    {
        #region Fields

        [SerializeField]
        private TextMeshProUGUI m_btnLbl = null;

        [SerializeField]
        private FPButton m_btn = null;

        private Action m_handleBtnOnClick;

        #endregion

        #region Constructor

        public RecommendedPanel() { }

        public override void Awake()
        {
            base.Awake();

            // Subscribing here rather than in Init means repeated Init calls never add extra
            // subscriptions.
            m_btn.OnClick += HandleBtnOnClicked;
        }

        #endregion

        #region Public methods

        public void Init(string buttonLabel, Action handleBtnOnClicked)
        {
            m_btnLbl.text = buttonLabel;
            // Init replaces the action, and a tap invokes whichever action was set most recently.
            m_handleBtnOnClick = handleBtnOnClicked;
        }

        #endregion

        #region Private methods

        private void HandleBtnOnClicked(object sender, UGUIInteractionEventArgs e)
        {
            // Nothing subscribes the handler again after this, so only the first tap invokes the
            // action.
            m_btn.OnClick -= HandleBtnOnClicked;
            m_handleBtnOnClick.Invoke();
        }

        protected override void DisposeSelf()
        {
            // This does nothing if a tap has already removed the handler.
            m_btn.OnClick -= HandleBtnOnClicked;

            base.DisposeSelf();
        }

        #endregion
    }
}
