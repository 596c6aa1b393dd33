/*
 * Runs a search modal that slides in from the right over a darkening overlay, lets the user pick a
 * topic cell or type a term, and hands every chosen term to the SearchModalController passed to
 * InitData. InitData must run first, since it creates the lists, sets labels and computes the
 * screen width the slide animations use. The intro waits for both PlayInComplete and AnimateUIIn,
 * in either order. Input handlers are attached only when the intro finishes in
 * AnimateUIInComplete. While a web view is shown, the controller swaps input between the main box
 * and a top bar with ShowTopSearchBar and HideTopSearchBar. PlayOut and DisposeSelf cancel pending
 * calls, tweens and handlers.
 */
using DG.Tweening;
using Altetia.Events;
using Altetia.Util;
using DRAVAVAN.Frontpage.Controllers.Modals;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Events;
using DRAVAVAN.Frontpage.Net;
using DRAVAVAN.Frontpage.UI.Cells;
using DRAVAVAN.Frontpage.UI.Cells.Search;
using DRAVAVAN.Frontpage.UI.Controls;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DRAVAVAN.Frontpage.UI
{
    /// <summary>
    /// Modal view for search; all state changes flow through InitData, the play-in/out overrides,
    /// and the show/hide methods the controller calls.
    /// </summary>
    public class ModalSearch : AbstractModal
    {
        [Header("TextMeshProUGUIs:")]
        [SerializeField] TextMeshProUGUI m_lblSearchTopicPanelHeader;
        [SerializeField] TextMeshProUGUI m_lblSearchBtn;
        [SerializeField] TextMeshProUGUI m_lblTopSearchBtn;
        [SerializeField] TextMeshProUGUI m_lblOfficialRulesBtn;
        [SerializeField] TextMeshProUGUI m_lblSweepstakesFactsBtn;

        [Header("FPButtons:")]
        [SerializeField] FPButton m_btnClose;
        [SerializeField] FPButton m_btnTopHUDClose;
        [SerializeField] FPButton m_btnSearch;
        [SerializeField] FPButton m_btnTopSearch;
        [SerializeField] FPButton TopCloseWebViewBtn;
        [SerializeField] FPButton BottomCloseWebViewBtn;
        [SerializeField] FPButton MidWebViewBlockerBtn;
        [SerializeField] FPButton RulesBtn;
        [SerializeField] FPButton FactsBtn;

        [Header("Transforms:")]
        [SerializeField] Transform m_goHUDTopMaxAnchor;
        [SerializeField] Transform m_goHUDTopMinAnchor;
        [SerializeField] Transform m_goHUDBottomMaxAnchor;
        [SerializeField] Transform m_goHUDBottomMinAnchor;
        [SerializeField] Transform m_searchTopicContentPanel;
        [SerializeField] Transform m_modalTransform;

        [Header("Unity Input:")]
        [SerializeField] FPInputField m_inputSearch;
        [SerializeField] FPInputField m_inputTopSearch;
        [SerializeField] Text m_txtSearchPlaceholderInput;
        [SerializeField] Text m_txtTopSearchPlaceholderInput;

        [Header("RawImages:")]
        [SerializeField] RawImage m_uiHeaderRawImage;
        [SerializeField] Image m_uiBlackOverlay;

        [Header("GameObjects:")]
        [SerializeField] GameObject m_goScrollView;
        [SerializeField] GameObject m_goTopSearch;
        [SerializeField] GameObject m_goWebViewLoader;
        [SerializeField] GameObject m_goWebViewLoaderSpinner;
        [SerializeField] GameObject m_goSearchImageLoaderSpinner;

        [Header("RectTransforms:")]
        [SerializeField] RectTransform m_SearchImageRect;
        [SerializeField] RectTransform m_DividerRect_01;
        [SerializeField] RectTransform m_DividerRect_02;
        [SerializeField] RectTransform m_SearchButtonsRect;
        [SerializeField] RectTransform m_SearchTopicHeaderRect;
        [SerializeField] RectTransform m_ShimmerRect;
        [SerializeField] RectTransform m_SearchBtnShimmerRect;

        [Header("Misc")]
        [SerializeField] VerticalLayoutGroup m_SearchTopicPanelVerticalLayoutGroup;
        [SerializeField] List<CanvasGroup> m_ElementCanvasGroups;

        /// <summary>
        /// World-space width of the 2D UI camera, set in InitData and used as the horizontal offset
        /// that pushes the modal and its elements offscreen to the right.
        /// </summary>
        private float m_fScreenWidth;
        /// <summary>
        /// Resting anchored position of the modal, captured in PlayIn before the offscreen shift;
        /// AnimateUIIn tweens back to it.
        /// </summary>
        Vector2 m_InitialScrollerAnchoredPos;
        /// <summary>
        /// Anchored position after the offscreen shift; PlayOut tweens back to it.
        /// </summary>
        Vector2 offscreenAnchoredPos;

        private RectTransform m_mainScrollRectTreansform;

        /// <summary>
        /// Ensures the intro in AnimateUIIn runs at most once.
        /// </summary>
        private bool m_bHasAnimatedIn;
        /// <summary>
        /// Set by PlayInComplete; AnimateUIIn returns early until it is true.
        /// </summary>
        private bool m_bPlayInComplete;
        /// <summary>
        /// Set by any call to AnimateUIIn, so a call made before PlayInComplete is replayed from
        /// there.
        /// </summary>
        private bool m_bWaitForPlayInComplete;

        /// <summary>
        /// World positions of the HUD anchor transforms, read live on each access.
        /// </summary>
        public Vector3 HUDTopAnchorMax { get { return m_goHUDTopMaxAnchor.position; } }
        public Vector3 HUDTopAnchorMin { get { return m_goHUDTopMinAnchor.position; } }
        public Vector3 HUDBottomAnchorMax { get { return m_goHUDBottomMaxAnchor.position; } }
        public Vector3 HUDBottomAnchorMin { get { return m_goHUDBottomMinAnchor.position; } }

        private SearchModalController m_controller;
        private List<SearchTopicCell> m_SearchTopicCells;

        /// <summary>
        /// Elements staggered in by AnimateElementsIn; DisposeSelf kills their tweens.
        /// </summary>
        private List<RectTransform> m_Elements;
        /// <summary>
        /// Header texture this modal owns once downloaded; DestroyLoadedTexture releases it.
        /// </summary>
        private Texture2D m_LoadedTexture;

        /// <summary>
        /// Id of the scheduled AnimateUIInComplete call; 0 means nothing is pending, and every
        /// cancel site resets it to 0.
        /// </summary>
        private uint m_updateUtilID;

        public override void InitData(object _data)
        {
            base.InitData(_data);

            // Both lists are created here, so AddSearchTopicCells and AnimateElementsIn depend on
            // InitData having run.
            m_Elements = new List<RectTransform>();

            m_ShimmerRect.gameObject.SetActive(false);

            // The as cast leaves m_controller null when _data is not a SearchModalController;
            // among the handlers, only HandleCloseBtnOnClick checks for null.
            m_controller = _data as SearchModalController;
            m_SearchTopicCells = new List<SearchTopicCell>();

            m_lblSearchTopicPanelHeader.text = AppContent.LocaleManagerInstance.GetCopy("CP_SEARCH_TOPIC_HEADER");
            m_lblSearchBtn.text = AppContent.LocaleManagerInstance.GetCopy("CP_SEARCH_SEARCH_BTN");
            m_lblTopSearchBtn.text = AppContent.LocaleManagerInstance.GetCopy("CP_SEARCH_SEARCH_BTN");
            m_txtSearchPlaceholderInput.text = AppContent.LocaleManagerInstance.GetCopy("CP_SEARCH_PLACEHOLDER_INPUT");
            m_inputSearch.ErrorColor = Color.red;
            m_inputSearch.ActiveColor = Color.white;
            // Hides the native text box that mobile platforms show above the on-screen keyboard.
            m_inputSearch.Input.shouldHideMobileInput = true;

            m_inputTopSearch.ErrorColor = Color.red;
            m_inputTopSearch.ActiveColor = Color.white;
            m_inputTopSearch.Input.shouldHideMobileInput = true;

            // The top search bar and the web-view buttons stay hidden until ShowTopSearchBar.
            m_goTopSearch.SetActive(false);

            TopCloseWebViewBtn.gameObject.SetActive(false);
            BottomCloseWebViewBtn.gameObject.SetActive(false);
            MidWebViewBlockerBtn.gameObject.SetActive(false);

            // Content stays invisible until AnimateElementsIn sets these alphas back to 1.
            for (int i = 0; i < m_ElementCanvasGroups.Count; i++) { m_ElementCanvasGroups[i].alpha = 0; }

            HideWebViewLoader();

            m_lblOfficialRulesBtn.text = AppContent.LocaleManagerInstance.GetCopy("CP_OFFICIAL_RULES_BTN");
            m_lblSweepstakesFactsBtn.text = AppContent.LocaleManagerInstance.GetCopy("CP_SWEEPSTAKES_FACTS_BTN");

            // orthographicSize is half the view height, so doubling it gives the full height and
            // multiplying by aspect gives the width; e.g. size 5 and aspect 0.5625 give 10 ×
            // 0.5625 = 5.625 world units.
            float tCameraDistance = (2f * AppContent.Instance.Camera2DUI.orthographicSize);
            m_fScreenWidth = tCameraDistance * AppContent.Instance.Camera2DUI.aspect;
        }

        public override void PlayIn()
        {
            // The global loader stays visible until AnimateUIIn actually starts the intro.
            AppContent.Instance.GlobalLoader.Show();

            // The overlay starts fully transparent; AnimateUIIn fades it to 0.8 alpha.
            m_uiBlackOverlay.color = new Color(0, 0, 0, 0);

            m_mainScrollRectTreansform = m_modalTransform.gameObject.GetComponent<RectTransform>();
            // The resting position must be read before the shift below, or the modal would tween
            // back to the offscreen spot.
            m_InitialScrollerAnchoredPos = m_mainScrollRectTreansform.anchoredPosition;

            // Moves one screen width right in world space; the anchored position read next
            // reflects that offset.
            m_modalTransform.transform.position += new Vector3(m_fScreenWidth, 0, 0);
            offscreenAnchoredPos = m_mainScrollRectTreansform.anchoredPosition;

            base.PlayIn();
        }

        public override void PlayInComplete()
        {
            // Starts the shimmer loop on the search button as soon as the modal has played in.
            HandleSearchBtnShimmerEffect();

            m_bPlayInComplete = true;

            // Replays an AnimateUIIn request that arrived before play-in had finished.
            if (m_bWaitForPlayInComplete)
            {
                AnimateUIIn();
            }

            base.PlayInComplete();
        }

        public override void AnimateUIIn()
        {
            // Set before the guard so an early return still records the request for PlayInComplete
            // to replay.
            m_bWaitForPlayInComplete = true;

            if (IsDisposed || m_bHasAnimatedIn || !m_bPlayInComplete) { return; }

            AppContent.Instance.GlobalLoader.Hide();

            m_bHasAnimatedIn = true;

            m_uiBlackOverlay.DOKill();
            m_uiBlackOverlay.DOFade(.8f, 1).SetEase(Ease.InOutExpo);

            m_mainScrollRectTreansform.DOKill();
            // First-time viewers see the elements stagger in after the 1-second slide; on later
            // visits they are set up immediately below, alongside the slide.
            m_mainScrollRectTreansform.DOAnchorPos(m_InitialScrollerAnchoredPos, 1).SetEase(Ease.InOutExpo).OnComplete(() =>
            {
                if (!AppContent.Instance.HasSeenSearch)
                {
                    AnimateElementsIn();
                }
            });

            if (AppContent.Instance.HasSeenSearch)
            {
                AnimateElementsIn();
            }
            
        }

        private void AnimateElementsIn()
        {
            float delay = 0;

            // Disabled so the layout group does not overwrite the anchored positions being
            // tweened; AnimateUIInComplete turns it back on.
            m_SearchTopicPanelVerticalLayoutGroup.enabled = false;

            // The order of these adds is the stagger order: image, divider, buttons, divider,
            // header, then the topic cells.
            m_Elements.Add(m_SearchImageRect);
            m_Elements.Add(m_DividerRect_01);
            m_Elements.Add(m_SearchButtonsRect);
            m_Elements.Add(m_DividerRect_02);
            m_Elements.Add(m_SearchTopicHeaderRect);

            // Only cells added by AddSearchTopicCells before this point take part in the
            // animation.
            for (int i = 0; i < m_SearchTopicCells.Count; i++)
            {
                m_Elements.Add(m_SearchTopicCells[i].RectTransform);
            }

            for (int i = 0; i < m_ElementCanvasGroups.Count; i++) { m_ElementCanvasGroups[i].alpha = 1; }

            float animTime = 0.75f;

            // The slide-in stagger plays only on the first viewing; otherwise the elements stay
            // where the layout placed them.
            if (!AppContent.Instance.HasSeenSearch)
            {
                for (int i = 0; i < m_Elements.Count; i++)
                {
                    // The layout position is captured before shifting, so each element tweens back
                    // to where it started.
                    Vector2 endPos = m_Elements[i].anchoredPosition;

                    m_Elements[i].transform.position += new Vector3(m_fScreenWidth, 0, 0);

                    m_Elements[i].DOKill();
                    m_Elements[i].DOAnchorPos(endPos, animTime).SetEase(Ease.InOutExpo).SetDelay(delay);

                    // Each element starts 0.1 s after the previous one; with 5 fixed elements and
                    // 3 cells, the delays run 0 to 0.7, and delay ends at 0.8.
                    delay += 0.1f;
                }
            }

            // In that example complTimer is 0.8 + 0.75 = 1.55 s, about 0.1 s after the last tween
            // ends at 1.45 s; returning viewers get 0.
            float complTimer = AppContent.Instance.HasSeenSearch ? 0 : delay + animTime;

            m_updateUtilID = UpdateUtil.CallLaterSeconds(complTimer, AnimateUIInComplete);
        }

        protected override void AnimateUIInComplete()
        {
            // Clears the pending id even when this call arrives from the scheduler itself, so
            // later cancel sites see nothing pending.
            if (m_updateUtilID != 0) { UpdateUtil.CancelCall(m_updateUtilID); m_updateUtilID = 0; }

            if (IsDisposed) { return; }

            m_SearchTopicPanelVerticalLayoutGroup.enabled = true;

            if (!AppContent.Instance.HasSeenSearch)
            {
                // From now on AnimateUIIn skips the first-time stagger.
                AppContent.Instance.HasSeenSearch = true;
            }

            // Hides the view behind the modal; PlayOut shows it again.
            AppContent.UIFactory.HideCurrentView();

            // Handlers are attached only now, so no input is handled while the intro plays.
            m_btnClose.OnClick += HandleCloseBtnOnClick;
            m_btnTopHUDClose.OnClick += HandleCloseBtnOnClick;
            m_btnSearch.OnClick += HandleSearchBtnOnClick;
            m_inputSearch.OnSubmitted += HandleSearchBtnOnClick;
            m_inputSearch.Input.onEndEdit.AddListener(HandleSearchInputFieldOnEditEnd);
            RulesBtn.OnClick += HandleRulesBtnOnClick;
            FactsBtn.OnClick += HandleFactsOnClick;
        }

        public override void PlayOut()
        {
            // Cancelling stops AnimateUIInComplete from attaching handlers while the modal is
            // leaving.
            if (m_updateUtilID != 0) { UpdateUtil.CancelCall(m_updateUtilID); m_updateUtilID = 0; }

            AppContent.UIFactory.ShowCurrentView();

            m_mainScrollRectTreansform.DOKill();
            
            m_mainScrollRectTreansform.DOAnchorPos(offscreenAnchoredPos, 1).SetEase(Ease.OutCubic);

            m_uiBlackOverlay.DOKill();
            // base.PlayOut runs only after the overlay fade ends, 0.5 s delay plus 1 s, so 1.5 s
            // after the call, while the slide out takes 1 s.
            m_uiBlackOverlay.DOFade(0, 1).SetEase(Ease.OutCubic).SetDelay(0.5f).OnComplete(base.PlayOut);
        }

        /// <summary>
        /// While the search timestamp counts as expired, each pass resets the shimmer to x = -400,
        /// waits 15.1 s, sweeps to 400 over 0.5 s and calls itself again; once it is not expired,
        /// the shimmer is hidden and the loop ends.
        /// </summary>
        private void HandleSearchBtnShimmerEffect()
        {
            if (AppContent.Instance.HasSearchTimestampExpired())
            {
                m_SearchBtnShimmerRect.anchoredPosition = new Vector2(-400, 0);

                m_SearchBtnShimmerRect.DOKill();
                m_SearchBtnShimmerRect.DOAnchorPosX(400, .5f).SetDelay(15.1f).SetEase(Ease.Linear).OnComplete(HandleSearchBtnShimmerEffect);
            }
            else
            {
                m_SearchBtnShimmerRect.gameObject.SetActive(false);
            }
        }

        private void HandleFactsOnClick(object sender, Altetia.UGUI.Controls.UGUIInteractionEventArgs e)
        {
            AppContent.Instance.OpenInternalURL(AppContent.Instance.AppData.Config.SweepstakesFactsURL, null);
        }

        private void HandleRulesBtnOnClick(object sender, Altetia.UGUI.Controls.UGUIInteractionEventArgs e)
        {
            AppContent.Instance.OpenInternalURL(AppContent.Instance.AppData.Config.OfficialRulesURL, null);
        }

        /// <summary>
        /// Attached only while the top search bar is shown; the controller decides what closing the
        /// web view means.
        /// </summary>
        private void HandleCloseWebViewBtnOnClick(object sender, Altetia.UGUI.Controls.UGUIInteractionEventArgs e)
        {
            m_controller.RegisterCloseWebviewBtnClicked();
        }

        /// <summary>
        /// Starts a download of the header image and shows its spinner; the success handler hides
        /// the spinner and applies the texture.
        /// </summary>
        public void ShowHeaderImg(string url)
        {
            GetTextureFromURLService txtService = new GetTextureFromURLService(url, null);
            txtService.OnImageProcessedSuccess += HandleGetTextureFromURLOnSuccess;

            m_goSearchImageLoaderSpinner.SetActive(true);
            txtService.StartDownload();
        }

        void HandleGetTextureFromURLOnSuccess(object sender, EventArgs e)
        {
            GetTextureFromURLService txtService = sender as GetTextureFromURLService;
            // Unsubscribes first so the service holds no reference back to this modal.
            txtService.OnImageProcessedSuccess -= HandleGetTextureFromURLOnSuccess;

            if (IsDisposed)
            {
                // After disposal nothing would own the downloaded texture, so it is destroyed
                // here.
                if (txtService.Texture2D != null) { UnityEngine.Object.Destroy(txtService.Texture2D); }
                return;
            }

            m_goSearchImageLoaderSpinner.SetActive(false);

            // Kept so DestroyLoadedTexture can release it on disposal.
            m_LoadedTexture = txtService.Texture2D;
            m_uiHeaderRawImage.texture = (Texture)txtService.Texture2D;
        }

        /// <summary>
        /// Drains the iterator, creating one SearchTopicCell per item, subscribing to its search
        /// requests and parenting it to the topic panel; an empty iterator adds nothing, and
        /// DisposeSelf removes the subscriptions.
        /// </summary>
        public void AddSearchTopicCells(IEnumerator<SearchTopicDataVO> topicsIterator)
        {
            while (topicsIterator.MoveNext())
            {
                var newCell = Cell.Create("SearchTopicCell.prefab") as SearchTopicCell;
                newCell.OnSearchRequested += HandleOnSearchRequested;

                SearchTopicDataVO item = topicsIterator.Current;

                newCell.Init(item);
                newCell.SetContentPanel(m_searchTopicContentPanel);
                m_SearchTopicCells.Add(newCell);
            }
        }

        private void HandleOnSearchRequested(object _sender, SearchRequestedEventArgs _args)
        {
            OpenWebViewToTopic(_args.SearchTerm);
        }

        /// <summary>
        /// Ending an edit in the main field runs the same path as pressing the search button.
        /// </summary>
        private void HandleSearchInputFieldOnEditEnd(string arg0)
        {
            HandleSearchBtnOnClick(null, null);
        }

        /// <summary>
        /// Logs a SEARCH_CATCHALL tracking event, then searches for the main field's current text.
        /// </summary>
        private void HandleSearchBtnOnClick(object sender, Altetia.UGUI.Controls.UGUIInteractionEventArgs e)
        {
            Dictionary<string, string> trackingData = new Dictionary<string, string>();
            trackingData.Add("Location", "Search Box");

            AppContent.Instance.TrackingManager.TrackEvent("SEARCH_CATCHALL", trackingData);

            OpenWebViewToTopic(m_inputSearch.Input.text);
        }

        private void HandleTopSearchInputFieldOnEditEnd(string arg0)
        {
            HandleTopSearchBtnOnClick(null, null);
        }

        /// <summary>
        /// Same as the main search handler but reads the top bar's field; it sends the same
        /// tracking location.
        /// </summary>
        private void HandleTopSearchBtnOnClick(object sender, Altetia.UGUI.Controls.UGUIInteractionEventArgs e)
        {
            Dictionary<string, string> trackingData = new Dictionary<string, string>();
            trackingData.Add("Location", "Search Box");

            AppContent.Instance.TrackingManager.TrackEvent("SEARCH_CATCHALL", trackingData);

            OpenWebViewToTopic(m_inputTopSearch.Input.text);
        }

        private void OpenWebViewToTopic(string _topic)
        {            
            // Both fields are set to the term so whichever bar is visible shows what was searched.
            m_inputSearch.Input.text = _topic;
            m_inputTopSearch.Input.keyboardType = TouchScreenKeyboardType.Default;
            m_inputTopSearch.Input.text = _topic;
            m_controller.HandleSearchTopicCellOnClick(_topic);
        }

        private void HandleCloseBtnOnClick(object sender, Altetia.UGUI.Controls.UGUIInteractionEventArgs e)
        {
            // Handlers come off before the controller is told, so no further input reaches this
            // modal while it closes.
            RemoveListeners();

            if (m_controller != null)
            {
                m_controller.RegisterCloseBtnClicked();
            }

            
        }

        /// <summary>
        /// Swaps input from the main search box to the top bar and replaces the close buttons with
        /// the web-view close buttons; HideTopSearchBar undoes each step.
        /// </summary>
        public void ShowTopSearchBar()
        {
            m_btnSearch.OnClick -= HandleSearchBtnOnClick;
            m_inputSearch.OnSubmitted -= HandleSearchBtnOnClick;
            m_inputSearch.Input.onEndEdit.RemoveListener(HandleSearchInputFieldOnEditEnd);

            m_btnClose.OnClick -= HandleCloseBtnOnClick;
            m_btnTopHUDClose.OnClick -= HandleCloseBtnOnClick;
            m_btnTopSearch.OnClick += HandleTopSearchBtnOnClick;
            m_inputTopSearch.OnSubmitted += HandleTopSearchBtnOnClick;
            m_inputTopSearch.Input.onEndEdit.AddListener(HandleTopSearchInputFieldOnEditEnd);

            m_goTopSearch.SetActive(true);

            TopCloseWebViewBtn.gameObject.SetActive(true);
            BottomCloseWebViewBtn.gameObject.SetActive(true);
            MidWebViewBlockerBtn.gameObject.SetActive(true);

            TopCloseWebViewBtn.OnClick += HandleCloseWebViewBtnOnClick;
            BottomCloseWebViewBtn.OnClick += HandleCloseWebViewBtnOnClick;
        }

        /// <summary>
        /// Restores the main search box and close handlers and hides the top bar and web-view
        /// buttons.
        /// </summary>
        public void HideTopSearchBar()
        {
            m_btnSearch.OnClick += HandleSearchBtnOnClick;
            m_inputSearch.OnSubmitted += HandleSearchBtnOnClick;
            m_inputSearch.Input.onEndEdit.AddListener(HandleSearchInputFieldOnEditEnd);

            m_btnClose.OnClick += HandleCloseBtnOnClick;
            m_btnTopHUDClose.OnClick += HandleCloseBtnOnClick;
            m_btnTopSearch.OnClick -= HandleTopSearchBtnOnClick;
            m_inputTopSearch.OnSubmitted -= HandleTopSearchBtnOnClick;
            m_inputTopSearch.Input.onEndEdit.RemoveListener(HandleTopSearchInputFieldOnEditEnd);

            m_goTopSearch.SetActive(false);

            TopCloseWebViewBtn.gameObject.SetActive(false);
            BottomCloseWebViewBtn.gameObject.SetActive(false);
            MidWebViewBlockerBtn.gameObject.SetActive(false);

            TopCloseWebViewBtn.OnClick -= HandleCloseWebViewBtnOnClick;
            BottomCloseWebViewBtn.OnClick -= HandleCloseWebViewBtnOnClick;
        }

        /// <summary>
        /// Replaces the scroll view with the loader and starts spinning it every frame.
        /// </summary>
        public void ShowWebViewLoader()
        {
            m_goWebViewLoader.SetActive(true);
            m_goScrollView.SetActive(false);

            UpdateUtil.OnUpdate += HandleWebViewLoaderSpinnerUpdate;
        }

        /// <summary>
        /// Also called from InitData and DisposeSelf, where removing a handler that was never added
        /// has no effect.
        /// </summary>
        public void HideWebViewLoader()
        {
            m_goWebViewLoader.SetActive(false);
            m_goScrollView.SetActive(true);

            UpdateUtil.OnUpdate -= HandleWebViewLoaderSpinnerUpdate;
        }

        private void HandleWebViewLoaderSpinnerUpdate(object _sender, UpdateEventArgs _args)
        {
            if (IsDisposed)
            {
                return;
            }

            if (m_goWebViewLoaderSpinner.activeSelf)
            {
                // Multiplying by deltaTime makes the spin 74 degrees per second whatever the frame
                // rate.
                m_goWebViewLoaderSpinner.transform.Rotate(new Vector3(0.0f, 0.0f, -74.0f * Time.deltaTime));
            }
            else
            {
                // The handler removes itself once the spinner object is inactive, so no per-frame
                // work remains.
                UpdateUtil.OnUpdate -= HandleWebViewLoaderSpinnerUpdate;
            }
        }

        /// <summary>
        /// Removes every handler this class can attach; removing one that is not attached has no
        /// effect, so this can run in any state.
        /// </summary>
        public override void RemoveListeners()
        {
            m_btnClose.OnClick -= HandleCloseBtnOnClick;
            m_btnTopHUDClose.OnClick -= HandleCloseBtnOnClick;
            m_btnSearch.OnClick -= HandleSearchBtnOnClick;
            m_inputSearch.OnSubmitted -= HandleSearchBtnOnClick;
            m_inputSearch.Input.onEndEdit.RemoveListener(HandleSearchInputFieldOnEditEnd);

            m_btnTopSearch.OnClick -= HandleTopSearchBtnOnClick;
            m_inputTopSearch.OnSubmitted -= HandleTopSearchBtnOnClick;
            m_inputTopSearch.Input.onEndEdit.RemoveListener(HandleTopSearchInputFieldOnEditEnd);

            TopCloseWebViewBtn.OnClick -= HandleCloseWebViewBtnOnClick;
            BottomCloseWebViewBtn.OnClick -= HandleCloseWebViewBtnOnClick;

            RulesBtn.OnClick -= HandleRulesBtnOnClick;
            FactsBtn.OnClick -= HandleFactsOnClick;
        }

        private void DestroyLoadedTexture()
        {
            if (m_LoadedTexture != null)
            {
                UnityEngine.Object.Destroy(m_LoadedTexture);
                m_LoadedTexture = null;
            }
        }

        /// <summary>
        /// Cancels the pending completion call and kills every tween first, so no callback or
        /// completion touches this modal once its fields are cleared below.
        /// </summary>
        protected override void DisposeSelf()
        {
            if (m_updateUtilID != 0) { UpdateUtil.CancelCall(m_updateUtilID); m_updateUtilID = 0; }

            m_modalTransform.transform.DOKill();

            m_mainScrollRectTreansform.DOKill();
            m_uiBlackOverlay.DOKill();
            m_SearchBtnShimmerRect.DOKill();
            m_ShimmerRect.DOKill();

            for (int i = 0; i < m_Elements.Count; i++) { m_Elements[i].DOKill(); }

            m_Elements.Clear();
            m_Elements = null;

            m_ElementCanvasGroups.Clear();
            m_ElementCanvasGroups = null;

            DestroyLoadedTexture();
            UpdateUtil.OnUpdate -= HandleWebViewLoaderSpinnerUpdate;

            if (m_SearchTopicCells != null)
            {
                // Cells are unsubscribed before the list is dropped so they hold no reference back
                // to this modal.
                for (int i = 0, count = m_SearchTopicCells.Count; i < count; i++) { m_SearchTopicCells[i].OnSearchRequested -= HandleOnSearchRequested; }

                m_SearchTopicCells.Clear();
                m_SearchTopicCells = null;
            }

            RemoveListeners();
            // Reactivates the scroll view and removes the spinner handler again, which has no
            // effect if it is already removed.
            HideWebViewLoader();

            m_controller = null;

            // The base cleanup runs last, after this class has released its own state.
            base.DisposeSelf();
        }
    }
}
