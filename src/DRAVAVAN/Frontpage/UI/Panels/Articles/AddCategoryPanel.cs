/*
 * A tappable tile that offers to add a category. Init sets its label and tints the border and plus
 * sign, starts downloading a background image into the RawImage and wires a click that reports the
 * category id to the caller's callback. Only a successful download is handled: the service is then
 * disposed and the texture kept until DisposeSelf destroys it.
 */
using System;
using Altetia.UGUI.Controls;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Net;
using DRAVAVAN.Frontpage.UI.Cells;
using DRAVAVAN.Frontpage.UI.Controls;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DRAVAVAN.Frontpage.UI.Panels.Articles
{
    public class AddCategoryPanel : Panel
    {
        #region Fields

        [SerializeField, Header("TextMeshProUGUIs:")]
        private TextMeshProUGUI m_lblBtnAddCategory = null;

        [SerializeField, Header("FPButtons:")]
        private FPButton m_btnAddCategory = null;

        [SerializeField, Header("RawImages:")]
        private RawImage m_uiCellRawImage = null;

        [SerializeField, Header("Images:")]
        private Image m_uiCellBorder = null;

        [SerializeField] private Image m_uiPlus = null;
        /// <summary>
        /// Receives m_nNextContentId when the tile is tapped.
        /// </summary>
        private Action<int> m_handleAddCategoryBtnOnClick;
        private int m_nNextContentId;

        private GetTextureFromURLService m_getTextureService;

        // loaded texture
        private Texture2D m_LoadedTexture;

        #endregion

        #region Constructor

        public AddCategoryPanel() { }

        public override void Awake()
        {
            base.Awake();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// The download starts straight away. On failure no handler runs, so the service stays
        /// until DisposeSelf cleans it up.
        /// </summary>
        public void Init(string btnLabel, int categoryId, string imgUrl, Color cellColor,
            Action<int> handleAddCategoryBtnOnCLick)
        {
            m_lblBtnAddCategory.text = btnLabel;
            m_nNextContentId = categoryId;
            m_handleAddCategoryBtnOnClick = handleAddCategoryBtnOnCLick;
            m_getTextureService = new GetTextureFromURLService(imgUrl, m_uiCellRawImage);
            m_getTextureService.OnImageProcessedSuccess += HandleOnImageProcessedSuccess;
            m_getTextureService.StartDownload();
            // The border and the plus sign always share the same tint.
            m_uiCellBorder.color = cellColor;
            m_uiPlus.color = cellColor;
            m_btnAddCategory.OnClick += HandleAddCategoryBtnOnClick;
        }

        #endregion

        #region Private methods

        private void HandleOnImageProcessedSuccess(object sender, EventArgs e)
        {
            // Skips the work when the download finishes after the panel has been disposed.
            if (IsDisposed)
            {
                return;
            }

            // get loaded texture
            m_LoadedTexture = m_getTextureService.Texture2D;
            // Only the service is released here; the texture stays referenced so DisposeSelf can
            // destroy it.
            CleanupGetTextureService();
        }

        private void HandleAddCategoryBtnOnClick(object sender, UGUIInteractionEventArgs e)
        {
            // The handler is removed before the callback runs and nothing adds it back, so the
            // tile reports one tap per Init. For example, with categoryId 7 the callback receives
            // 7 exactly once.
            m_btnAddCategory.OnClick -= HandleAddCategoryBtnOnClick;
            m_handleAddCategoryBtnOnClick.Invoke(m_nNextContentId);
        }

        private void CleanupGetTextureService()
        {
            if (m_getTextureService != null)
            {
                // The listener is detached before disposing, so the service cannot call back into
                // this panel afterwards.
                m_getTextureService.OnImageProcessedSuccess -= HandleOnImageProcessedSuccess;
                m_getTextureService.Dispose();
                m_getTextureService = null;
            }
        }

        private void DestroyLoadedTexture()
        {
            if (m_LoadedTexture != null)
            {
                UnityEngine.Object.Destroy(m_LoadedTexture);
                m_LoadedTexture = null;
            }
        }

        protected override void DisposeSelf()
        {
            DestroyLoadedTexture();

            // Removing a handler that the first tap already removed has no effect.
            m_btnAddCategory.OnClick -= HandleAddCategoryBtnOnClick;

            CleanupGetTextureService();

            base.DisposeSelf();
        }

        #endregion
    }
}
