/*
 * Shows a token-info modal that slides in from the right over a darkening overlay and lists
 * localized headers, the user's credit total and one level badge. InitData fills the labels and
 * starts an optional image download. PlayIn moves the panel one screen width to the right and
 * records both anchored positions, and AnimateUIIn tweens it back before wiring the buttons. A
 * successful download reveals the contest button and replays AnimateUIIn, unless m_bPlayingOut
 * shows that PlayOut has already begun. PlayOut slides the panel back off-screen and calls
 * base.PlayOut only once the overlay fade finishes.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Altetia.UGUI.Controls;
using DRAVAVAN.Frontpage.Controllers.Modals;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Net;
using DRAVAVAN.Frontpage.UI.Controls;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DRAVAVAN.Frontpage.UI
{
    public class ModalTokenInfo : AbstractModal
    {
        #region Fields
        [SerializeField, Header("TextMeshProUGUIs:")]
        private TextMeshProUGUI m_lblHeader = null;
        [SerializeField] private TextMeshProUGUI m_lblDRAVAVANStatusHeader = null;
        [SerializeField] private TextMeshProUGUI m_lblTokenBalanceHeader = null;
        [SerializeField] private TextMeshProUGUI m_lblDRAVAVANStatus = null;
        [SerializeField] private TextMeshProUGUI m_lblTokenBalance = null;
        [SerializeField] private TextMeshProUGUI m_lblTokenHistoryBtn = null;
        [SerializeField] private TextMeshProUGUI m_lblRedeemTokenBtn = null;

        [SerializeField, Header("FPButtons:")]
        private FPButton m_btnBack = null;
        [SerializeField] private FPButton m_btnTokenHistory = null;
        [SerializeField] private FPButton m_btnRedeemToken = null;
        [SerializeField] private FPButton m_btnContest = null;

        [SerializeField, Header("GameObjects:")]
        private List<GameObject> m_goLevelBadges = null;

        [SerializeField, Header("Transforms:")]
        private Transform m_modalTransform = null;

        [SerializeField, Header("Images:")] private RawImage m_uiContestRawImage = null;
        [SerializeField] private Image m_uiBlackOverlay = null;

        // Animation vars
        private Vector2 m_InitialScrollerAnchoredPos;
        /// <summary>
        /// Anchored position of the panel after PlayIn has shifted it one screen width to the
        /// right; PlayOut tweens back to it.
        /// </summary>
        private Vector2 offscreenAnchoredPos;
        private RectTransform m_mainScrollRectTreansform;
        /// <summary>
        /// World-space width of the 2D UI camera's view. For example, orthographicSize 5 and aspect
        /// 0.5625 give a height of 10 and a width of 5.625 units.
        /// </summary>
        private float m_fScreenWidth;

        // Controller
        private TokenInfoModalController m_controller;

        // get texture from URL service
        private GetTextureFromURLService m_getTextureService;

        // loaded texture
        private Texture2D m_LoadedTexture;

        // set once the slide-out has begun
        private bool m_bPlayingOut;

        #endregion

        #region Constructor

        public ModalTokenInfo() { }

        #endregion

        #region Overrides

        public override void InitData(object _data)
        {
            base.InitData(_data);

            // The as cast gives null rather than throwing when _data is some other type; every
            // button handler calls through m_controller.
            m_controller = _data as TokenInfoModalController;

            m_lblHeader.text = AppContent.LocaleManagerInstance.GetCopy("CP_TOKEN_INFO_POPUP_HDR");
            m_lblDRAVAVANStatusHeader.text = AppContent.LocaleManagerInstance.GetCopy("CP_TOKEN_INFO_POPUP_STATUS_HDR");
            m_lblTokenBalanceHeader.text = AppContent.LocaleManagerInstance.GetCopy("CP_TOKEN_INFO_POPUP_BALANCE_HDR");
            m_lblTokenHistoryBtn.text = AppContent.LocaleManagerInstance.GetCopy("CP_TOKEN_INFO_POPUP_TOKEN_HISTORY_BTN");
            m_lblRedeemTokenBtn.text = AppContent.LocaleManagerInstance.GetCopy("CP_TOKEN_INFO_POPUP_REDEEM_TOKEN_BTN");

            // An orthographic camera's size is half the visible height, so doubling it gives the
            // full height, and the aspect ratio turns that into a width.
            float ScreenHeight = 2.0f * AppContent.Instance.Camera2DUI.orthographicSize;
            m_fScreenWidth = ScreenHeight * AppContent.Instance.Camera2DUI.aspect;
            // N0 with the invariant culture groups thousands with commas and drops decimals on
            // every device, so 1234567 shows as 1,234,567.
            m_lblTokenBalance.text = AppContent.Instance.UserData.CreditTotal.ToString("N0",
                System.Globalization.CultureInfo.InvariantCulture);
            SetDRAVAVANStatus(AppContent.Instance.UserData.LevelData.LevelName);
            // The download finishes at an unknown point in the modal's life, so its handlers check
            // IsDisposed and m_bPlayingOut.
            LoadImage();
        }

        public override void PlayIn()
        {
            m_bPlayingOut = false;
            // The overlay starts fully transparent, and AnimateUIIn fades it to 0.8 alpha.
            m_uiBlackOverlay.color = new Color(0, 0, 0, 0);
            m_mainScrollRectTreansform = m_modalTransform.gameObject.GetComponent<RectTransform>();
            // The on-screen position must be read before the shift below, because AnimateUIIn and
            // PlayOut both tween between these two captured positions.
            m_InitialScrollerAnchoredPos = m_mainScrollRectTreansform.anchoredPosition;
            // The shift is made in world units through position, and the next line reads it back
            // as an anchored position, so offscreenAnchoredPos holds the same offset in the space
            // DOAnchorPos uses.
            m_modalTransform.transform.position += new Vector3(m_fScreenWidth, 0, 0);
            offscreenAnchoredPos = m_mainScrollRectTreansform.anchoredPosition;
            base.PlayIn();
        }

        public override void PlayInComplete()
        {
            base.PlayInComplete();
        }

        public override void AnimateUIIn()
        {
            // DOKill stops any running tween on the same target, so a replay after the image loads
            // does not stack on the first slide-in.
            m_uiBlackOverlay.DOKill();
            m_uiBlackOverlay.DOFade(0.8f, 1.0f).SetEase(Ease.InOutSine);

            m_mainScrollRectTreansform.DOKill();
            // The buttons are only wired in AnimateUIInComplete, which runs once this 1-second
            // slide ends.
            m_mainScrollRectTreansform.DOAnchorPos(m_InitialScrollerAnchoredPos, 1.0f).SetEase(Ease.InOutSine)
                .OnComplete(AnimateUIInComplete);
        }

        /// <summary>
        /// Buttons are wired only once the slide-in finishes, so taps during the animation do
        /// nothing; this can run twice when the image load replays the animation, so each
        /// handler is taken off before it is added and a tap acts once.
        /// </summary>
        protected override void AnimateUIInComplete()
        {
            // hide the current view
            AppContent.UIFactory.HideCurrentView();

            m_btnBack.OnClick -= HandleBackBtnOnClick;
            m_btnTokenHistory.OnClick -= HandleTokenHistoryOnClick;
            m_btnRedeemToken.OnClick -= HandleRedeemTokenOnClick;
            m_btnBack.OnClick += HandleBackBtnOnClick;
            m_btnTokenHistory.OnClick += HandleTokenHistoryOnClick;
            m_btnRedeemToken.OnClick += HandleRedeemTokenOnClick;
        }

        public override void PlayOut()
        {
            // This flag is set first so that an image download finishing during the slide-out does
            // not reveal the contest button or restart the slide-in.
            m_bPlayingOut = true;

            // show the current view
            AppContent.UIFactory.ShowCurrentView();

            // unpan left
            m_mainScrollRectTreansform.DOKill();
            m_mainScrollRectTreansform.DOAnchorPos(offscreenAnchoredPos, 1.0f).SetEase(Ease.InOutSine);

            // bring bg opacity to zero
            m_uiBlackOverlay.DOKill();
            // The fade starts 0.5 s later and lasts 1 s, so it ends at 1.5 s, after the 1-second
            // slide; base.PlayOut waits for it.
            m_uiBlackOverlay.DOFade(0.0f, 1.0f).SetEase(Ease.InOutSine).SetDelay(0.5f)
                .OnComplete(base.PlayOut);
        }

        public override void PlayOutComplete()
        {
            base.PlayOutComplete();
        }

        private void LoadImage()
        {
            // With no configured URL nothing is downloaded, and the contest button keeps whatever
            // active state the prefab gives it.
            if (string.IsNullOrEmpty(AppContent.Instance.AppData.Config.RedeemTokensImgURL))
            {
                return;
            }

            // The service is given the RawImage directly and shows the downloaded picture in it.
            m_getTextureService = new GetTextureFromURLService(AppContent.Instance.AppData.Config.RedeemTokensImgURL,
                m_uiContestRawImage);
            m_getTextureService.OnImageProcessedSuccess += HandleGetTextureFromURLOnSuccess;
            m_getTextureService.OnImageProcessedFailed += HandleGetTextureFromURLOnFailed;
            m_getTextureService.StartDownload();
        }

        private void HandleGetTextureFromURLOnFailed(object sender, EventArgs e)
        {
            // The callback can arrive after the modal has been torn down, and then it does
            // nothing.
            if (IsDisposed)
            {
                return;
            }

            RemoveGetTextureServiceListeners();
            // When the download fails, the contest button is hidden, so it only appears after a
            // successful load.
            m_btnContest.gameObject.SetActive(false);
            CleanupGetTextureService();
        }

        private void HandleGetTextureFromURLOnSuccess(object sender, EventArgs e)
        {
            if (IsDisposed)
            {
                return;
            }

            // get loaded texture
            m_LoadedTexture = m_getTextureService.Texture2D;
            RemoveGetTextureServiceListeners();
            // During the slide-out the texture is still kept for destruction, but the button stays
            // as it is and the slide-in is not replayed.
            if (m_bPlayingOut)
            {
                CleanupGetTextureService();
                return;
            }
            // RemoveListeners detaches this handler; AnimateUIInComplete never touches it.
            m_btnContest.OnClick += HandleContestBtnOnClick;
            m_btnContest.gameObject.SetActive(true);
            // This replays the slide-in and overlay fade, which runs AnimateUIInComplete a second
            // time and calls HideCurrentView again.
            AnimateUIIn();
            CleanupGetTextureService();
        }

        private void RemoveGetTextureServiceListeners()
        {
            if (m_getTextureService != null)
            {
                m_getTextureService.OnImageProcessedSuccess -= HandleGetTextureFromURLOnSuccess;
                m_getTextureService.OnImageProcessedFailed -= HandleGetTextureFromURLOnFailed;
            }
        }

        private void HandleContestBtnOnClick(object sender, UGUIInteractionEventArgs e)
        {
            m_controller.HandleContestBtnOnClick();
        }

        private void CleanupGetTextureService()
        {
            if (m_getTextureService != null)
            {
                m_getTextureService.Dispose();
                m_getTextureService = null;
            }
        }

        private void SetDRAVAVANStatus(string levelName)
        {
            // Null, empty or one-character names fall back to the localized bronze copy. It is
            // lowercased for the badge lookup, so a badge only shows if that copy lowercases to
            // one of the keys in UpdateDRAVAVANStatus.
            if (string.IsNullOrEmpty(levelName) || levelName.Length < 2)
            {
                m_lblDRAVAVANStatus.text = AppContent.LocaleManagerInstance.GetCopy("CP_DRAVAVAN_STATUS_BRONZE");
                UpdateDRAVAVANStatus(AppContent.LocaleManagerInstance.GetCopy("CP_DRAVAVAN_STATUS_BRONZE").ToLower());
                return;
            }

            // Only the first character is capitalised: gold shows as Gold, and black_diamond shows
            // as Black_diamond.
            m_lblDRAVAVANStatus.text = char.ToUpper(levelName[0]) + levelName.Substring(1);
            // The badge lookup gets the raw name rather than the capitalised label, because the
            // keys below are lowercase.
            UpdateDRAVAVANStatus(levelName);
        }

        private void UpdateDRAVAVANStatus(string levelName)
        {
            // Every badge is hidden first, so at most one is visible afterwards.
            foreach (GameObject fp_badge in m_goLevelBadges)
            {
                fp_badge.SetActive(false);
            }

            // Equals compares case-sensitively, so a name such as Gold matches no key and leaves
            // all badges hidden. The indices require the list to hold the badges in order from
            // bronze to black_diamond, with at least 8 entries.
            if (levelName.Equals("bronze"))
            {
                m_goLevelBadges[0].SetActive(true);
            }
            else if (levelName.Equals("silver"))
            {
                m_goLevelBadges[1].SetActive(true);
            }
            else if (levelName.Equals("gold"))
            {
                m_goLevelBadges[2].SetActive(true);
            }
            else if (levelName.Equals("platinum"))
            {
                m_goLevelBadges[3].SetActive(true);
            }
            else if (levelName.Equals("emerald"))
            {
                m_goLevelBadges[4].SetActive(true);
            }
            else if (levelName.Equals("sapphire"))
            {
                m_goLevelBadges[5].SetActive(true);
            }
            else if (levelName.Equals("diamond"))
            {
                m_goLevelBadges[6].SetActive(true);
            }
            else if (levelName.Equals("black_diamond"))
            {
                m_goLevelBadges[7].SetActive(true);
            }
        }

        private void HandleRedeemTokenOnClick(object sender, UGUIInteractionEventArgs e)
        {
            m_controller.HandleRedeemTokenBtnOnClick();
            // The tracking event is sent after the controller has handled the tap.
            AppContent.Instance.TrackingManager.TrackEvent("TOKENS_ABOUT_TAP", null);
        }

        private void HandleTokenHistoryOnClick(object sender, UGUIInteractionEventArgs e)
        {
            m_controller.HandleTokenHistoryBtnOnClick();
        }

        private void HandleBackBtnOnClick(object sender, UGUIInteractionEventArgs e)
        {
            // Handlers are removed before the controller runs, so further taps on any button do
            // nothing while the modal closes.
            RemoveListeners();
            m_controller.HandleBackBtnOnClick();
        }

        /// <summary>
        /// Unlike AnimateUIInComplete, this also detaches the contest button handler that the
        /// image-success path added.
        /// </summary>
        public override void RemoveListeners()
        {
            m_btnBack.OnClick -= HandleBackBtnOnClick;
            m_btnTokenHistory.OnClick -= HandleTokenHistoryOnClick;
            m_btnRedeemToken.OnClick -= HandleRedeemTokenOnClick;
            m_btnContest.OnClick -= HandleContestBtnOnClick;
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
            // Killing the tweens, which does not complete them by default, keeps pending
            // OnComplete callbacks such as base.PlayOut and AnimateUIInComplete from firing on a
            // disposed modal.
            m_modalTransform.transform.DOKill();
            m_uiBlackOverlay.DOKill();
            m_mainScrollRectTreansform.DOKill();

            DestroyLoadedTexture();

            m_controller = null;

            // The listeners are detached before the service is disposed, so a late event cannot
            // reach this modal.
            RemoveGetTextureServiceListeners();
            CleanupGetTextureService();

            base.DisposeSelf();
        }

        #endregion
    }
}
