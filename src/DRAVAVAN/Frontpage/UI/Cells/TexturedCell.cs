/*
 * Shows a cell image downloaded from m_ImageURL as a blurred background scaled to cover the cell.
 * A loader spins while the image loads, and a blue background is shown instead when the URL is
 * empty or the download fails. EnableCell and DisableCell drive the cycle. Enabling refreshes the
 * image and starts a GetTextureFromURLService download, and its success or failure handler swaps
 * which layer is visible. Disabling clears and destroys the textures. Async paths check
 * m_isEnabled and IsDisposed, so a callback arriving after disable or dispose only tears down the
 * service.
 */
using Altetia.Core;
using Altetia.Events;
using Altetia.Util;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Net;
using DRAVAVAN.Frontpage.UI.Controls;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DRAVAVAN.Frontpage.UI.Cells
{
    public class TexturedCell : Cell
    {
        [Header("RectTransforms:")]
        [SerializeField]
        public RectTransform RectTransform;

        [SerializeField]
        [Header("GameObjects:")]
        private GameObject m_goLoader;

        [SerializeField]
        private GameObject m_goRawImageHolder;

        [SerializeField]
        private GameObject m_goBlueBG;

        [SerializeField]
        protected GameObject m_InnerCell;

        [SerializeField]
        [Header("RawImages:")]
        protected RawImage m_uiCellRawImage;

        [SerializeField]
        protected RawImage m_uiCellRawImageStretch;

        [SerializeField]
        [Header("Materials:")]
        private Material m_BlurMaterial;

        [SerializeField]
        [Header("Images:")]
        protected Image m_uiCellBGImage;

        /// <summary>
        /// An empty or null value makes LoadImage show the blue background instead of downloading.
        /// </summary>
        protected string m_ImageURL;

        /// <summary>
        /// Setting this to true makes the next RefreshImage reload even when an image is already
        /// marked as present. RefreshImage clears it again.
        /// </summary>
        protected bool hasRefreshed = false;
        private float m_fInitialRawImageWidth = 0;
        private float m_fInitialRawImageHeight = 0;

        /// <summary>
        /// Set as soon as a load starts, not when it succeeds, so repeated EnableCell calls do not
        /// download again. DisableCell clears it.
        /// </summary>
        private bool m_bHasImage = false;
        private bool m_isEnabled = false;

        private GetTextureFromURLService m_getTextureService;

        /// <summary>
        /// Taken from the service on success and destroyed by this cell in DestroyLoadedTexture.
        /// </summary>
        private Texture2D m_LoadedTexture;
        private RenderTexture m_RenderTexture;

        public override void Awake()
        {
            base.Awake();
            // The design-time size of the raw image is captured once so RefreshImage can restore
            // it on every refresh.
            m_fInitialRawImageWidth = m_uiCellRawImage.rectTransform.rect.width;
            m_fInitialRawImageHeight = m_uiCellRawImage.rectTransform.rect.height;
            m_goRawImageHolder.SetActive(false);
            m_uiCellRawImageStretch.gameObject.SetActive(false);
            m_goBlueBG.SetActive(false);

            // The per-frame loader spin is hooked up for the whole life of the cell and removed in
            // DisposeSelf.
            AddListeners();
        }

        private void LoadImage()
        {
            if(!m_isEnabled || IsDisposed)
                return;

            if(string.IsNullOrEmpty(m_ImageURL))
            {
                m_goLoader.SetActive(false);
                m_goRawImageHolder.SetActive(false);
                m_uiCellRawImageStretch.gameObject.SetActive(false);
                m_goBlueBG.SetActive(true);
                return;
            }

            // Textures from a previous load are destroyed before the new download so they are not
            // leaked when replaced.
            DestroyLoadedTexture();
            DestroyRenderTexture();
            
            // Unhooking and disposing any earlier service first keeps a slow earlier download from
            // landing on this cell after a newer one starts.
            RemoveGetTextureServiceListeners();
            CleanupGetTextureService();
            m_getTextureService = new GetTextureFromURLService(m_ImageURL, m_uiCellRawImage);
            m_getTextureService.OnImageProcessedSuccess += HandleGetTextureFromURLOnSuccess;
            m_getTextureService.OnImageProcessedFailed += HandleGetTextureFromURLOnFailed;
            m_getTextureService.StartDownload();
        }

        public virtual void DisableCell()
        {
            // Guarded so that repeated calls do not hide the cell or destroy textures twice.
            if(!m_isEnabled)
                return;
            m_isEnabled = false;
            m_InnerCell.SetActive(false);
            
            // Clearing this makes the next EnableCell start a fresh download.
            m_bHasImage = false;
            
            // The RawImages drop their references before the textures they show are destroyed
            // below.
            m_uiCellRawImage.texture = null;
            m_uiCellRawImageStretch.texture = null;

            DestroyLoadedTexture();
            DestroyRenderTexture();
        }

        public virtual void EnableCell()
        {
            if(m_isEnabled)
                return;
            
            m_isEnabled = true;

            // The image refresh runs before the inner cell is shown again, so the loader is
            // already visible when it appears.
            RefreshImage();
            m_InnerCell.SetActive(true);
        }

        protected virtual void RefreshImage()
        {
            // A load starts only when no image has been requested yet or a refresh is forced.
            // Otherwise only the raw image size and scale are reset.
            if(!m_bHasImage || hasRefreshed)
            {
                m_goLoader.SetActive(true);
                m_uiCellRawImage.gameObject.SetActive(false);
                m_uiCellRawImageStretch.gameObject.SetActive(false);
                hasRefreshed = false;
                m_bHasImage = true;
                LoadImage();
            }

            m_uiCellRawImage.rectTransform.sizeDelta = new Vector2(m_fInitialRawImageWidth, m_fInitialRawImageHeight);
            m_uiCellRawImage.rectTransform.localScale = Vector2.one;

        }

        /// <summary>
        /// Listeners are removed first so this handler runs once per service. If the cell was
        /// disabled or disposed meanwhile, only the service is disposed and the visuals are left
        /// alone.
        /// </summary>
        private void HandleGetTextureFromURLOnFailed(object sender, EventArgs e)
        {
            RemoveGetTextureServiceListeners();
            if(!m_isEnabled || IsDisposed)
            {
                CleanupGetTextureService();
                return;
            }
            m_goLoader.SetActive(false);
            m_goRawImageHolder.SetActive(false);
            m_goBlueBG.SetActive(true);
            CleanupGetTextureService();
        }

        /// <summary>
        /// Listeners come off before anything else so a second event from the same service is
        /// ignored. A disabled or disposed cell just disposes the service.
        /// </summary>
        private void HandleGetTextureFromURLOnSuccess(object sender, EventArgs e)
        {
            RemoveGetTextureServiceListeners();
            if(!m_isEnabled || IsDisposed)
            {
                CleanupGetTextureService();
                return;
            }

            if(m_uiCellRawImageStretch != null && m_getTextureService != null && m_getTextureService.Texture2D != null)
            {
                m_LoadedTexture = m_getTextureService.Texture2D;

                if(m_LoadedTexture.width > 0 && m_LoadedTexture.height > 0)
                {                    
                    // The blurred copy is rendered at a quarter of the texture size, hence the
                    // factor of 4, and the larger of the two ratios makes it cover the cell. For a
                    // 400x300 cell and an 800x400 texture: width gives 400/800*4 = 2 and height
                    // gives 300/400*4 = 3, so the ratio is 3 + 0.1 = 3.1. The 200x100 render
                    // texture, set to native size and scaled by 3.1, becomes 620x310, which covers
                    // 400x300.
                    float widthRatio = RectTransform.rect.width / m_LoadedTexture.width * 4f;
                    float heightRatio = RectTransform.rect.height / m_LoadedTexture.height * 4f;
                    float ratio = Math.Max(widthRatio, heightRatio) + 0.1f; // to prevent bleeding from .25 image blur

                    // Quarter-size target, with width and height truncated to whole pixels, for
                    // example 800x400 becomes 200x100.
                    m_RenderTexture = new RenderTexture((int)(m_LoadedTexture.width * 0.25f), (int)(m_LoadedTexture.height * 0.25f), 0, RenderTextureFormat.ARGB32);
                   
                    m_RenderTexture.wrapMode = TextureWrapMode.Clamp; // to prevent bleeding from .25 image blur
                    m_RenderTexture.filterMode = FilterMode.Bilinear;
                    m_RenderTexture.useMipMap = false;
                    m_RenderTexture.generateMips = false;
                    m_RenderTexture.Create();
                    
                    // Copies the downloaded texture into the small render texture through the blur
                    // material, producing the downscaled blurred image.
                    Graphics.Blit(m_LoadedTexture, m_RenderTexture, m_BlurMaterial);

                    m_uiCellRawImageStretch.texture = m_RenderTexture;
                    // Native size makes the RawImage exactly the render texture's pixel size,
                    // which the ratio above then scales up.
                    m_uiCellRawImageStretch.SetNativeSize();
                    m_uiCellRawImageStretch.transform.localScale = new Vector3(ratio, ratio, 1);
                    m_uiCellRawImageStretch.gameObject.SetActive(true);
                }
            }

            // These visibility changes run on every success, even when the texture had no usable
            // size and no blurred copy was made.
            m_uiCellBGImage.sprite = null;
            m_uiCellBGImage.enabled = false;
            m_goLoader.SetActive(false);
            m_goRawImageHolder.SetActive(true);
            m_goBlueBG.SetActive(false);
            CleanupGetTextureService();
        }

        private void HandleLoaderUpdate(object _sender, UpdateEventArgs _args)
        {
            if(!m_isEnabled || IsDisposed)
                return;
            // The loader turns 74 degrees per second clockwise about z, scaled by frame time, and
            // only while it is active.
            if(m_goLoader.activeSelf)
            {
                m_goLoader.transform.Rotate(new Vector3(0, 0, -74 * Time.deltaTime));
            }
        }

        private void RemoveGetTextureServiceListeners()
        {
            if(m_getTextureService != null)
            {
                m_getTextureService.OnImageProcessedSuccess -= HandleGetTextureFromURLOnSuccess;
                m_getTextureService.OnImageProcessedFailed -= HandleGetTextureFromURLOnFailed;
            }
        }

        private void CleanupGetTextureService()
        {
            if(m_getTextureService != null)
            {
                // Disposing also nulls the field, so later cleanup calls and handler checks see no
                // service.
                m_getTextureService.Dispose();
                m_getTextureService = null;
            }
        }
        
        /// <summary>
        /// Virtual so subclasses can add their own subscriptions. An override that skips base loses
        /// the loader spin.
        /// </summary>
        protected virtual void AddListeners()
        {
            UpdateUtil.OnUpdate += HandleLoaderUpdate;
        }

        protected virtual void RemoveListeners()
        {
            UpdateUtil.OnUpdate -= HandleLoaderUpdate;
        }

        private void DestroyLoadedTexture()
        {
            if(m_LoadedTexture != null)
            {
                UnityEngine.Object.Destroy(m_LoadedTexture);
                m_LoadedTexture = null;
            }
        }

        private void DestroyRenderTexture()
        {
            if(m_RenderTexture != null)
            {
                UnityEngine.Object.Destroy(m_RenderTexture);
                m_RenderTexture = null;
            }
        }

        /// <summary>
        /// Textures are destroyed and every subscription and the service are released before the
        /// base dispose runs.
        /// </summary>
        protected override void DisposeSelf()
        {
            DestroyLoadedTexture();
            DestroyRenderTexture();
            RemoveListeners();
            RemoveGetTextureServiceListeners();
            CleanupGetTextureService();
            base.DisposeSelf();
        }
    }
}
