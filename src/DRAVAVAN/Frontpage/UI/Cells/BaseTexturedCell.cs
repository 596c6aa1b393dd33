/*
 * Loads a remote image into a RawImage for a list cell, and only while the cell is enabled.
 * EnableCell calls RefreshImage, which shows the loader, hides the image and starts a
 * GetTextureFromURLService download. The success or failure handler then detaches and disposes the
 * service and hides the loader. DisableCell drops the texture and resets m_bHasImage so the next
 * enable downloads again. Awake subscribes a per-frame handler that spins the loader, and
 * DisposeSelf removes it and discards any pending download.
 */
using System;
using Altetia.AssetManagement;
using Altetia.Events;
using Altetia.Util;
using DRAVAVAN.Frontpage.Net;
using UnityEngine;
using UnityEngine.UI;

namespace DRAVAVAN.Frontpage.UI.Cells
{
    public class BaseTexturedCell : Cell
    {
        [Header("RectTransforms:")]
        [SerializeField]
        public RectTransform RectTransform;

        [SerializeField]
        [Header("GameObjects:")]
        GameObject m_goLoader;

        [SerializeField]
        [Header("RawImages:")]
        protected RawImage m_uiCellRawImage;

        /// <summary>
        /// Subclasses set this before the cell is enabled. Null or empty means no download is
        /// started and the loader is only hidden.
        /// </summary>
        protected String m_ImageURL;

        /// <summary>
        /// Subclasses set this when content changes so RefreshImage reloads even though an image is
        /// already loaded; RefreshImage clears it.
        /// </summary>
        protected Boolean hasRefreshed = false;

        private float m_fInitialRawImageWidth;
        private float m_fInitialRawImageHeight;
        /// <summary>
        /// Becomes true when a load is started, not when it succeeds, and blocks further loads
        /// until DisableCell or hasRefreshed.
        /// </summary>
        private Boolean m_bHasImage = false;
        private Boolean m_isEnabled = false;

        private GetTextureFromURLService m_getTextureService;

        /// <summary>
        /// AddListeners is virtual, so a subclass override also runs from here, during Awake.
        /// </summary>
        public override void Awake()
        {
            base.Awake();
            m_fInitialRawImageWidth = m_uiCellRawImage.rectTransform.rect.width;
            m_fInitialRawImageHeight = m_uiCellRawImage.rectTransform.rect.height;
            m_uiCellRawImage.gameObject.SetActive(false);
            AddListeners();
        }

        /// <summary>
        /// Any running download is detached and disposed first, so only one service writes to the
        /// RawImage and a stale one cannot call back into this cell.
        /// </summary>
        private void LoadImage()
        {
            if (!m_isEnabled || IsDisposed)
                return;

            if (string.IsNullOrEmpty(m_ImageURL))
            {
                m_goLoader.SetActive(false);
                return;
            }

            RemoveGetTextureServiceListeners();
            CleanupGetTextureService();
            m_getTextureService = new GetTextureFromURLService(m_ImageURL, m_uiCellRawImage);
            m_getTextureService.OnImageProcessedSuccess += HandleGetTextureFromURLOnSuccess;
            m_getTextureService.OnImageProcessedFailed += HandleGetTextureFromURLOnFailed;
            m_getTextureService.StartDownload();
        }

        /// <summary>
        /// Clearing the texture and m_bHasImage means that when the cell scrolls back into view, a
        /// fresh download starts.
        /// </summary>
        public virtual void DisableCell()
        {
            if (!m_isEnabled)
                return;

            m_isEnabled = false;
            m_bHasImage = false;
            m_uiCellRawImage.texture = null;
        }

        public virtual void EnableCell()
        {
            if (m_isEnabled)
                return;

            m_isEnabled = true;
            RefreshImage();
        }

        /// <summary>
        /// Example: on the first enable m_bHasImage is false, so the image loads and the flag
        /// becomes true. A later call with no content change does nothing until DisableCell runs or
        /// hasRefreshed is set.
        /// </summary>
        protected virtual void RefreshImage()
        {
            if (!m_bHasImage || hasRefreshed)
            {
                m_goLoader.SetActive(true);
                m_uiCellRawImage.gameObject.SetActive(false);

                hasRefreshed = false;
                m_bHasImage = true;
                LoadImage();
            }
        }

        /// <summary>
        /// Listeners come off first so the service cannot call back again; if the cell was disabled
        /// or disposed in the meantime, the loader is left as it is.
        /// </summary>
        private void HandleGetTextureFromURLOnFailed(object sender, EventArgs e)
        {
            RemoveGetTextureServiceListeners();

            if (!m_isEnabled || IsDisposed)
            {
                CleanupGetTextureService();
                return;
            }

            m_goLoader.SetActive(false);
            CleanupGetTextureService();
        }


        private void HandleGetTextureFromURLOnSuccess(object sender, EventArgs e)
        {
            RemoveGetTextureServiceListeners();
            if (!m_isEnabled || IsDisposed)
            {
                CleanupGetTextureService();
                return;
            }

            m_goLoader.SetActive(false);
            CleanupGetTextureService();
        }

        /// <summary>
        /// Turns the loader 74 degrees per second, scaled by frame time, and only while it is
        /// active.
        /// </summary>
        private void HandleLoaderUpdate(object _sender, UpdateEventArgs _args)
        {
            if (!m_isEnabled || IsDisposed)
                return;

            if (m_goLoader.activeSelf)
            {
                m_goLoader.transform.Rotate(new Vector3(0f, 0f, -74f * Time.deltaTime));
            }
        }

        private void RemoveGetTextureServiceListeners()
        {
            if (m_getTextureService != null)
            {
                m_getTextureService.OnImageProcessedSuccess -= HandleGetTextureFromURLOnSuccess;
                m_getTextureService.OnImageProcessedFailed -= HandleGetTextureFromURLOnFailed;
            }
        }

        private void CleanupGetTextureService()
        {
            if (m_getTextureService != null)
            {
                m_getTextureService.Dispose();
                m_getTextureService = null;
            }
        }

        protected virtual void AddListeners()
        {
            UpdateUtil.OnUpdate += HandleLoaderUpdate;
        }

        protected virtual void RemoveListeners()
        {
            UpdateUtil.OnUpdate -= HandleLoaderUpdate;
        }

        /// <summary>
        /// Handlers are removed before the service is disposed, so no callback reaches a disposed
        /// cell.
        /// </summary>
        protected override void DisposeSelf()
        {
            RemoveListeners();
            RemoveGetTextureServiceListeners();
            CleanupGetTextureService();
            base.DisposeSelf();
        }
    }
}
