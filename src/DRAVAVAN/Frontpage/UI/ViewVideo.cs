/*
 * Shows one video entry: a header, a thumbnail downloaded from the controller's URL, a blurred and
 * enlarged copy of that thumbnail as a backdrop, play or replay state, and a claim-reward panel
 * supplied by the MonetizedContentView base. InitData sets up labels and the reward panel, starts
 * the thumbnail download and hooks a per-frame update that spins the loader until the download
 * succeeds or fails. Either outcome detaches its handlers and disposes the download service, and
 * textures created here are destroyed on disposal. Navigation clicks detach the button handlers
 * before the VideoViewController takes over, and AddListeners is guarded so handlers are never
 * attached twice.
 */
using Altetia.Events;
using Altetia.UGUI.Controls;
using Altetia.Util;
using DRAVAVAN.Frontpage.Controllers.Views;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Net;
using DRAVAVAN.Frontpage.UI.Cells;
using DRAVAVAN.Frontpage.UI.Controls;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DRAVAVAN.Frontpage.UI
{
    public class ViewVideo : MonetizedContentView
    {
        [Header("RectTransforms:")]
        [SerializeField] private RectTransform RectTransform                = null;
        /// <summary>
        /// Parent that SetupClaimRewardButton moves the claim-reward panel under.
        /// </summary>
        [SerializeField] private Transform RewardsPanel                     = null;

        [Header("TextMeshProUGUIs:")]
        [SerializeField] private TextMeshProUGUI m_lblHeader                    = null;
        [SerializeField] private TextMeshProUGUI m_lblSubHeader                 = null;
        [SerializeField] private TextMeshProUGUI m_lblVideoHeader               = null;
        [SerializeField] private TextMeshProUGUI m_lblBackBtn                   = null;
        [SerializeField] private TextMeshProUGUI m_lblNextBtn                   = null;

        [Header("FPButtons:")]
        [SerializeField] private FPButton m_btnBack                              = null;
        [SerializeField] private FPButton m_btnNext                              = null;
        [SerializeField] private FPButton m_btnPrevious                          = null;
        [SerializeField] private FPButton m_btnPlayVideo                         = null;
        [SerializeField] private FPButton m_btnClaimReward                       = null;

        [Header("GameObjects:")]
        [SerializeField] private GameObject m_goPlayImg                          = null;
        [SerializeField] private GameObject m_goReplayImg                        = null;
        [SerializeField] private GameObject m_goLoader                           = null;
        [SerializeField] private GameObject m_goRawImageHolder                   = null;

        [Header("RawImages:")]
        [SerializeField] private RawImage m_uiCellRawImage                       = null;
        [SerializeField] private RawImage m_uiCellRawImageStretched              = null;

        [Header("Materials:")]
        [SerializeField] private Material m_BlurMaterial                         = null;

        private VideoViewController m_controller                                 = null;
        private GetTextureFromURLService m_getTextureService                     = null;
        /// <summary>
        /// Texture read from the download service on success; destroyed in DisposeSelf.
        /// </summary>
        private Texture2D m_LoadedTexture                                        = null;
        /// <summary>
        /// Quarter-size blurred copy shown by m_uiCellRawImageStretched; created on download
        /// success and destroyed in DisposeSelf.
        /// </summary>
        private RenderTexture m_RenderTexture                                    = null;
        /// <summary>
        /// Guards AddListeners against double subscription; cleared by RemoveListeners and at each
        /// InitData.
        /// </summary>
        private bool m_hasAddedListeners                                         = false;

        public override void InitData(object _data)
        {
            base.InitData(_data);
            // Content panel and image holders start hidden; AnimateUIIn shows the content panel,
            // and the image holder appears only after a successful download.
            m_contentPanel.gameObject.SetActive(false);
            m_hasAddedListeners = false;
            m_goRawImageHolder.SetActive(false);
            m_uiCellRawImageStretched.gameObject.SetActive(false);
            // _data is expected to be the VideoViewController; the lines below read from it
            // straight away.
            m_controller = _data as VideoViewController;
            // The reward panel must exist before ShowPlayImageButton below locks it.
            SetupClaimRewardButton();

            m_lblHeader.text          = m_controller.m_strCategoryName;
            m_lblBackBtn.text         = AppContent.LocaleManagerInstance.GetCopy("CP_VIDEO_PREVIOUS_VIDEO_BTN");
            m_lblNextBtn.text         = AppContent.LocaleManagerInstance.GetCopy("CP_VIDEO_NEXT_VIDEO_BTN");
            m_lblVideoHeader.text     = m_controller.VideoHeader;

            // The loader spins every frame until either download outcome hides it, after which
            // HandleLoaderUpdate unsubscribes itself.
            UpdateUtil.OnUpdate += HandleLoaderUpdate;
            
            m_getTextureService = new GetTextureFromURLService(m_controller.VideoThumbnailUrl, m_uiCellRawImage);

            // Handlers are attached before StartDownload so that an outcome reported during that
            // call is not missed.
            m_getTextureService.OnImageProcessedSuccess += HandleGetTextureFromURLOnSuccess;
            m_getTextureService.OnImageProcessedFailed  += HandleGetTextureFromURLOnFailed;

            m_getTextureService.StartDownload();

            // A freshly opened video starts in the not-watched state with the reward button
            // locked.
            ShowPlayImageButton();

            SetTrackingClaimRewardID("videos");
        }

        public override void AnimateUIIn()
        {
            // On the first animation in, all button handlers are detached so the view starts the
            // animation with none attached.
            if (!m_bHasAnimatedIn)
            {
                RemoveListeners();
            }

            base.AnimateUIIn();
            m_contentPanel.gameObject.SetActive(true);
        }

        protected override void AnimateUIInComplete()
        {
            base.AnimateUIInComplete();

            if (IsDisposed)
                return;
        }

        private void HandlePrevBtnOnClick(object sender, UGUIInteractionEventArgs e)
        {
            // Detaching first stops a second tap from triggering another navigation while the
            // controller handles the first.
            RemoveListeners();
            m_controller.HandlePrevBtnOnClick();
        }

        private void HandlePlayBtnOnClick(object sender, UGUIInteractionEventArgs e)
        {
            // Play keeps its handler, so the video can be started again from this view.
            m_controller.HandlePlayBtnOnClick();
        }

        private void HandleNextBtnOnClick(object sender, UGUIInteractionEventArgs e)
        {
            RemoveListeners();
            m_controller.HandleNextBtnOnClick();
        }

        private void HandleBackBtnOnClick(object sender, UGUIInteractionEventArgs e)
        {
            RemoveListeners();
            m_controller.HandleBackBtnOnClicked();
        }

        /// <summary>
        /// Switches to the watched state: watched header, replay icon, and the reward button
        /// unlocked so the reward can be claimed.
        /// </summary>
        public void ShowRePlayImageButton()
        {
            m_lblSubHeader.text = AppContent.LocaleManagerInstance.GetCopy("CP_VIDEO_WATCHED_VIDEO_HDR");
            m_goPlayImg.SetActive(false);
            m_goReplayImg.SetActive(true);
            m_claimRewardPanel.UnlockRewardButton();
        }

        public void ShowPlayImageButton()
        {
            m_lblSubHeader.text = AppContent.LocaleManagerInstance.GetCopy("CP_VIDEO_NOT_WATCH_VIDEO_HDR");
            m_goPlayImg.SetActive(true);
            m_goReplayImg.SetActive(false);
            m_claimRewardPanel.LockRewardButton(false);
        }

        private void HandleGetTextureFromURLOnFailed(object sender, EventArgs e)
        { 
            // Results that arrive after disposal are ignored.
            if (IsDisposed)
                return;

            RemoveGetTextureServiceListeners();
            // Hiding the loader also ends the spin, because HandleLoaderUpdate unsubscribes on the
            // next frame that finds it inactive.
            m_goLoader.SetActive(false);
            m_goRawImageHolder.SetActive(false);
            m_uiCellRawImageStretched.gameObject.SetActive(false);
            CleanupGetTextureService();
        }

        public void SetupClaimRewardButton()
        {
            AddClaimRewardPanel();
            // Centres the panel in RewardsPanel with anchors at (0.5, 0.5), zero local position
            // and rotation and unit scale, so its placement does not depend on where
            // AddClaimRewardPanel created it.
            RectTransform rectTransform = m_claimRewardPanel.GetComponent<RectTransform>();
            rectTransform.SetParent(RewardsPanel);
            rectTransform.anchorMax = Vector3.one * 0.5f;
            rectTransform.anchorMin = Vector3.one * 0.5f;
            rectTransform.localPosition = Vector3.zero;
            rectTransform.localEulerAngles = Vector3.zero;
            rectTransform.localScale = Vector3.one;
        }

        public void LockClaimRewardButton(bool hasClaimed = false)
        {
            m_claimRewardPanel.LockRewardButton(hasClaimed);
        }

        private void HandleGetTextureFromURLOnSuccess(object sender, EventArgs e)
        {
            if (IsDisposed)
                return;

            m_LoadedTexture = m_getTextureService.Texture2D;

            if (m_uiCellRawImageStretched != null)
            {
                float width = RectTransform.rect.width;
                // SetNativeSize below sizes the image to the quarter-size render texture, so four
                // times rect width over texture width makes it exactly fill the width; a 1280x720
                // thumbnail in a 640-wide rect gives a 320x180 render texture and a scale of 640 /
                // 1280 * 4 = 2, so 320 * 2 = 640.
                float scale = width / m_LoadedTexture.width * 4;

                // The blur runs on a quarter-size copy, so the material processes fewer pixels;
                // the int cast truncates, so a 1001-pixel width gives 250.
                m_RenderTexture = new RenderTexture((int)(m_LoadedTexture.width * 0.25f),
                                                  (int)(m_LoadedTexture.height * 0.25f),
                                                  0,
                                                  RenderTextureFormat.ARGB32);

                // Clamping stops edge pixels wrapping around, and bilinear filtering without
                // mipmaps interpolates smoothly when the small texture is scaled up.
                m_RenderTexture.wrapMode = TextureWrapMode.Clamp;
                m_RenderTexture.filterMode = FilterMode.Bilinear;
                m_RenderTexture.useMipMap = false;
                m_RenderTexture.generateMips = false;
                m_RenderTexture.Create();
                Graphics.Blit(m_LoadedTexture, m_RenderTexture, m_BlurMaterial);

                m_uiCellRawImageStretched.texture = m_RenderTexture;
                m_uiCellRawImageStretched.SetNativeSize();
                m_uiCellRawImageStretched.transform.localScale = new Vector3(scale, scale, 1);
                m_uiCellRawImageStretched.gameObject.SetActive(true);
            }

            // The service is disposed only after its texture has been read into m_LoadedTexture,
            // which this view destroys in DisposeSelf.
            RemoveGetTextureServiceListeners();
            m_goLoader.SetActive(false);
            m_goRawImageHolder.SetActive(true);
            CleanupGetTextureService();
        }

        private void RemoveGetTextureServiceListeners()
        {
            if (m_getTextureService != null)
            {
                m_getTextureService.OnImageProcessedSuccess -= HandleGetTextureFromURLOnSuccess;
                m_getTextureService.OnImageProcessedFailed  -= HandleGetTextureFromURLOnFailed;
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

        private void HandleLoaderUpdate(object _sender, UpdateEventArgs _args)
        {
            if (IsDisposed)
                return;

            if (m_goLoader.activeSelf)
            {
                // Rotates by -74 degrees per second around Z, scaled by frame time so the speed
                // does not depend on frame rate.
                m_goLoader.transform.Rotate(new Vector3(0f, 0f, (-74) * Time.deltaTime));
            }
            else
            {
                UpdateUtil.OnUpdate -= HandleLoaderUpdate;
            }
        }

        public override void AddListeners()
        {
            if(m_hasAddedListeners)
            {
                return;
            }

            m_hasAddedListeners = true;

            m_btnBack.OnClick       += HandleBackBtnOnClick;
            m_btnNext.OnClick       += HandleNextBtnOnClick;
            m_btnPrevious.OnClick   += HandlePrevBtnOnClick;
            m_btnPlayVideo.OnClick  += HandlePlayBtnOnClick;
        }

        public override void RemoveListeners()
        {
            // The flag is cleared first so a later AddListeners attaches the handlers again.
            m_hasAddedListeners = false;

            m_btnBack.OnClick       -= HandleBackBtnOnClick;
            m_btnNext.OnClick       -= HandleNextBtnOnClick;
            m_btnPrevious.OnClick   -= HandlePrevBtnOnClick;
            m_btnPlayVideo.OnClick  -= HandlePlayBtnOnClick;
        }

        private void DestroyLoadedTexture()
        {
            if(m_LoadedTexture != null)
            {
                Destroy(m_LoadedTexture);
                m_LoadedTexture = null;
            }
        }

        private void DestroyRenderTexture()
        {
            if(m_RenderTexture != null)
            {
                Destroy(m_RenderTexture);
                m_RenderTexture = null;
            }
        }

        protected override void DisposeSelf()
        {
            // The texture and service helpers check for null, so disposal works whether the
            // download finished, failed or is still pending.
            DestroyLoadedTexture();
            DestroyRenderTexture();

            RemoveListeners();
            m_controller = null;
            
            RemoveGetTextureServiceListeners();
            CleanupGetTextureService();

            // Unsubscribing here covers disposal while the loader is still visible, when the
            // update handler would not yet have removed itself.
            UpdateUtil.OnUpdate -= HandleLoaderUpdate;

            base.DisposeSelf();
        }
    }
}
