/*
 * Drives a home-screen feature tile that shows either a downloaded banner image or, in rewards
 * mode, a rewards panel filled from a service call and its own product image. Init chooses the
 * path: the banner path downloads the given URL and falls back once to a default URL. The rewards
 * path calls the rewards service, and if that call or its product image download fails, it
 * downloads the given URL as a banner instead. A per-frame handler spins the loader until it is
 * hidden, an optional shimmer tween loops while the search timestamp has expired, and drags are
 * forwarded to an outer scroll rect and pull-to-refresh control so the tile can scroll without
 * firing its click. DisposeSelf kills the shimmer tween, destroys held textures and unhooks the
 * banner service, update and click handlers.
 */
using System;
using DG.Tweening;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Net;
using DRAVAVAN.Frontpage.UI.Controls;
using UnityEngine;
using Altetia.UGUI.Controls;
using Altetia.Util;
using TMPro;
using UnityEngine.UI;
using Altetia.NetworkREST;
using UnityEngine.EventSystems;
using System.Globalization;

namespace DRAVAVAN.Frontpage.UI.Cells.Home
{
    /// <summary>
    /// Implements the drag interfaces to forward drags to its parents and to measure drag distance
    /// for click suppression; clicks themselves arrive through the FPButton's OnClick event.
    /// </summary>
    public class FeaturesCell : Cell, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        /// <summary>
        /// Number of fallback downloads allowed after the banner fails: with 1, a failed banner is
        /// retried once with defaultImageUrl, and a second failure leaves the image hidden.
        /// </summary>
        private const int RETRY_DOWNLOAD_COUNT = 1;

        /// <summary>
        /// TextMeshPro rich-text color tag placed before the token amount; COLOR_SUFFIX closes it
        /// so the localized copy after it is not colored.
        /// </summary>
        private const string ORANGE_COLOR_PREFIX = "<#F4B52E>";
        private const string COLOR_SUFFIX = "</color>";

        #region RawImage fields
        [SerializeField]
        [Header("RawImages:")] private RawImage m_uiRawImage;
        /// <summary>
        /// Shows the rewards product image; the success handler for that image hides m_uiRawImage
        /// when it fills this one.
        /// </summary>
        [SerializeField] private RawImage m_uiRawImageToday;
        #endregion

        #region GameObject fields
        [Header("GameObjects:")]
        [SerializeField] private GameObject m_goLoader;
        [SerializeField] private GameObject m_goDRAVAVANRewards;
        #endregion

        #region FPButton fields
        [Header("FPButtons:")]
        [SerializeField] private FPButton m_btnCell;    
        #endregion

        #region Text MeshPro UGUI fields
        [SerializeField]
        [Header("TextMeshProUGUIs:")] private TextMeshProUGUI m_headerLbl;
        [SerializeField] private TextMeshProUGUI m_tokenLbl;
        [SerializeField] private TextMeshProUGUI m_enterNowBtnLbl;
        #endregion

        #region RectTransform fields
        [SerializeField]
        [Header("RectTransforms:")] private RectTransform m_ShimmerRect;
        #endregion

        /// <summary>
        /// Banner download in flight; set by DownloadTexture and nulled by
        /// CleanupGetTextureService, so the cell holds at most one banner service at a time.
        /// </summary>
        private GetTextureFromURLService m_getTextureService;
        /// <summary>
        /// Texture from a successful banner download, kept so DestroyLoadedTexture can free it on
        /// dispose.
        /// </summary>
        private Texture2D m_LoadedTexture;
        /// <summary>
        /// Download of the rewards product image, started only after the rewards service succeeds.
        /// </summary>
        private GetTextureFromURLService m_getTextureServiceToday;
        private Texture2D m_LoadedTextureToday;
        private LoadDRAVAVANRewardsService m_loadDRAVAVANRewardsService;
        private DRAVAVANRewardsDataVOs m_DRAVAVANRewardsDataVO;
        private Action<string> m_handleBtnOnClick;
        private string m_strAction;

        /// <summary>
        /// Fallback banner URL tried once when a banner download fails.
        /// </summary>
        private string defaultImageUrl;
        /// <summary>
        /// The imgUrl given to Init, downloaded as the banner when the rewards service or the
        /// rewards product image fails.
        /// </summary>
        private string m_backupImgUrl;
        /// <summary>
        /// Remaining fallback attempts; set to RETRY_DOWNLOAD_COUNT in Init and decremented by the
        /// failure handler.
        /// </summary>
        private int retryDownloadImg;
        private bool m_hasShimmer;
        private bool m_isDRAVAVANRewards;

        private ScrollRect scrollRect;
        private PullToRefreshBehaviour pullToRefreshBehaviour;

        /// <summary>
        /// Sticky for one drag: once pull-to-refresh reports active, drag steps stop reaching the
        /// scroll rect until OnEndDrag clears it.
        /// </summary>
        private bool pullToRefreshActivated;
        /// <summary>
        /// Pointer positions at drag start and at the latest drag step, compared in HandleOnClick
        /// to tell a drag from a tap.
        /// </summary>
        private Vector2 startDragPos;
        private Vector2 endDragPos;

        /// <summary>
        /// Awake this instance.
        /// </summary>
        public override void Awake()
        {
            base.Awake();
        }

        /// <summary>
        /// Init the specified action, imgUrl, defaultImgUrl, handleBtnOnClick, hasShimmer, isDRAVAVANRewards, sr and refreshBehaviour.
        /// </summary>
        /// <param name="action">Action.</param>
        /// <param name="imgUrl">Image URL.</param>
        /// <param name="defaultImgUrl">Default image URL.</param>
        /// <param name="handleBtnOnClick">Handle button on click.</param>
        /// <param name="hasShimmer">If set to <c>true</c> has shimmer.</param>
        /// <param name="isDRAVAVANRewards">If set to <c>true</c> is DRAVAVAN rewards.</param>
        /// <param name="sr">Sr.</param>
        /// <param name="refreshBehaviour">Refresh behaviour.</param>
        public void Init(string action, string imgUrl, string defaultImgUrl, Action<string> handleBtnOnClick, bool hasShimmer, bool isDRAVAVANRewards, ScrollRect sr, PullToRefreshBehaviour refreshBehaviour)
        {
            m_strAction = action;
            m_handleBtnOnClick = handleBtnOnClick;
            // Subscribed before any download starts so the loader spins; HandleLoaderUpdate
            // removes itself once the loader is hidden.
            UpdateUtil.OnUpdate += HandleLoaderUpdate;
            defaultImageUrl = defaultImgUrl;
            m_backupImgUrl = imgUrl;

            // In rewards mode no banner download starts here; the banner is only fetched later as
            // a fallback from the rewards handlers.
            if (!isDRAVAVANRewards)
            {
                m_goDRAVAVANRewards.SetActive(false);
                DownloadTexture(imgUrl);
            }

            // Arms one fallback attempt for HandleGetTextureFromURLOnFailed.
            retryDownloadImg = RETRY_DOWNLOAD_COUNT;
            m_btnCell.OnClick += HandleOnClick;
            // Shimmer is used only if requested and the search timestamp has expired at init;
            // HandleShimmerEffect checks the timestamp again before every pass.
            m_hasShimmer = hasShimmer && AppContent.Instance.HasSearchTimestampExpired();
            m_isDRAVAVANRewards = isDRAVAVANRewards;

            if (!m_hasShimmer)
            {
                m_ShimmerRect.gameObject.SetActive(false);
            }
            else
            {
                HandleShimmerEffect();
            }

            if (m_isDRAVAVANRewards)
            {
                m_loadDRAVAVANRewardsService = new LoadDRAVAVANRewardsService();
                m_loadDRAVAVANRewardsService.OnSuccess += HandleDRAVAVANRewardsServiceOnSuccess;
                m_loadDRAVAVANRewardsService.OnFailure += HandleDRAVAVANRewardsServiceOnFailure;
                m_loadDRAVAVANRewardsService.CallService();
            }

            scrollRect = sr;
            pullToRefreshBehaviour = refreshBehaviour;
            pullToRefreshActivated = false;
        }

        /// <summary>
        /// Handles the shimmer effect.
        /// </summary>
        private void HandleShimmerEffect()
        {
            // Ends the loop: PlayShimmerEffect's completion calls back here, so the shimmer
            // repeats only while the timestamp stays expired.
            if(!m_hasShimmer || !AppContent.Instance.HasSearchTimestampExpired())
                return;

            PlayShimmerEffect ();
        }

        /// <summary>
        /// Plaies the shimmer effect.
        /// </summary>
        /// <param name="delay">Delay.</param>
        public void PlayShimmerEffect(float delay = 15f)
        {
            // Kills any running sweep before snapping the shimmer to its left start position, so
            // an older tween cannot move it afterwards.
            m_ShimmerRect.DOKill(false);
            m_ShimmerRect.anchoredPosition = new Vector2(-1000f,0f);

            m_ShimmerRect.DOKill(false);  
            // Waits delay seconds, then sweeps from x -1000 to 1000 in 0.5 s; with the default 15
            // s delay, a pass starts about every 15.5 s while HandleShimmerEffect keeps
            // re-entering.
            m_ShimmerRect.DOAnchorPosX(1000f, 0.5f).SetDelay(delay).SetEase(Ease.Linear).OnComplete(HandleShimmerEffect);
        }

        /// <summary>
        /// Downloads the texture.
        /// </summary>
        /// <param name="imgUrl">Image URL.</param>
        private void DownloadTexture(string imgUrl)
        {
            // Skips starting a download after dispose, since DisposeSelf has already run and would
            // not release a new service.
            if(IsDisposed)
                return;
            
            // The RawImage is handed to the service at construction; the banner success handler
            // never assigns m_uiRawImage.texture itself.
            m_getTextureService = new GetTextureFromURLService(imgUrl, m_uiRawImage);
            m_getTextureService.OnImageProcessedSuccess += HandleGetTextureFromURLOnSuccess;
            m_getTextureService.OnImageProcessedFailed += HandleGetTextureFromURLOnFailed;
            m_getTextureService.StartDownload();
        }

        /// <summary>
        /// Handles the on click.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">The event data.</param>
        private void HandleOnClick(object sender, UGUIInteractionEventArgs e)
        {
            // A move of more than 1 pixel between drag start and end counts as a drag: the stored
            // positions are reset and the click is swallowed. A plain tap leaves both at zero, so
            // the distance is 0 and the click proceeds.
            if (Math.Abs((startDragPos - endDragPos).magnitude) > 1f) {
                startDragPos = Vector2.zero;
                endDragPos = Vector2.zero;
                return;
            }
            
            // Clicks are ignored while a user whose type is not 0 has a daily bonus available, and
            // until the tutorial is complete.
            if (AppContent.Instance.UserData.UserType != 0 && AppContent.Instance.UserData.DailyBonus.IsBonusAvailable)
                return;
            
            if (!AppContent.Instance.RemoteUserDataVO.TutorialDataVO.IsTutorialComplete)
                return;
            
            m_handleBtnOnClick.Invoke (m_strAction);
        }

        /// <summary>
        /// Handles the get texture from UR lon failed.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">The event data.</param>
        private void HandleGetTextureFromURLOnFailed(object sender, EventArgs e)
        {
            if(IsDisposed)
                return;
            
            // Listeners are removed and the failed service disposed before any retry, because
            // DownloadTexture overwrites m_getTextureService; disposing afterwards would free the
            // new download instead.
            RemoveGetTextureServiceListeners();
            m_goLoader.SetActive(false);
            m_uiRawImage.gameObject.SetActive(false);
            CleanupGetTextureService();

            // Example: the Init URL fails with retryDownloadImg at 1, so defaultImageUrl is
            // downloaded and the count drops to 0; if that fails too, 0 < 1 and the image stays
            // hidden.
            if (retryDownloadImg >= RETRY_DOWNLOAD_COUNT)
            {
                DownloadTexture(defaultImageUrl);
                retryDownloadImg--;
            }
            else
            {
                m_goLoader.SetActive(false);
                m_uiRawImage.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Handles the get texture from UR lon success.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">The event data.</param>
        private void HandleGetTextureFromURLOnSuccess(object sender, EventArgs e)
        {
            if(IsDisposed)
                return;
            
            // Keeps the texture so dispose can destroy it; hiding the loader also lets
            // HandleLoaderUpdate unsubscribe on its next call.
            m_LoadedTexture = m_getTextureService.Texture2D;
            RemoveGetTextureServiceListeners();

            m_goLoader.SetActive(false);
            CleanupGetTextureService();
        }

        /// <summary>
        /// Removes the get texture service listeners.
        /// </summary>
        private void RemoveGetTextureServiceListeners()
        {
            if (m_getTextureService != null)
            {
                m_getTextureService.OnImageProcessedSuccess -= HandleGetTextureFromURLOnSuccess;
                m_getTextureService.OnImageProcessedFailed -= HandleGetTextureFromURLOnFailed;
            }
        }

        /// <summary>
        /// Cleanups the get texture service.
        /// </summary>
        private void CleanupGetTextureService()
        {
            if (m_getTextureService != null)
            {
                m_getTextureService.Dispose();
                m_getTextureService = null;
            }
        }

        /// <summary>
        /// Handles the PC hR ewards service on failure.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">The event data.</param>
        private void HandleDRAVAVANRewardsServiceOnFailure(object sender, RESTServiceEventArgs e)
        {
            // On rewards failure the tile falls back to a banner from the Init image URL;
            // m_goDRAVAVANRewards is not changed on this path.
            RemoveDRAVAVANRewardsListeners();
            DownloadTexture(m_backupImgUrl);
            CleanupDRAVAVANRewardsService();
        }

        /// <summary>
        /// Handles the PC hR ewards service on success.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">The event data.</param>
        private void HandleDRAVAVANRewardsServiceOnSuccess(object sender, RESTServiceEventArgs e)
        {
            // Hidden only here on success; the failure path leaves the global loader untouched.
            AppContent.Instance.GlobalLoader.Hide();
            RemoveDRAVAVANRewardsListeners();

            m_DRAVAVANRewardsDataVO = m_loadDRAVAVANRewardsService.DRAVAVANRewardsDataVOs as DRAVAVANRewardsDataVOs;

            m_headerLbl.text = AppContent.LocaleManagerInstance.GetCopy("CP_DRAVAVAN_REWARDS_FEATURE_HEADER_LBL");
            // Builds an orange amount followed by the localized tokens copy, e.g. 12500 becomes
            // 12,500: N0 with the invariant culture groups thousands with commas and shows no
            // decimals.
            m_tokenLbl.text = ORANGE_COLOR_PREFIX + m_DRAVAVANRewardsDataVO.DRAVAVANRewardsTodayDataVO.TokenValue.ToString("N0", CultureInfo.InvariantCulture) + COLOR_SUFFIX + AppContent.LocaleManagerInstance.GetCopy("CP_DRAVAVAN_REWARDS_FEATURE_TOKENS_LBL");
            m_enterNowBtnLbl.text = AppContent.LocaleManagerInstance.GetCopy("CP_DRAVAVAN_REWARDS_FEATURE_ENTER_NOW_LBL");

            // The product image download can only start now that the rewards data supplies its
            // URL.
            m_getTextureServiceToday = new GetTextureFromURLService(m_DRAVAVANRewardsDataVO.DRAVAVANRewardsTodayDataVO.ProductImageURL, null);
            m_getTextureServiceToday.OnImageProcessedSuccess += HandleGetTextureTodayFromURLOnSuccess;
            m_getTextureServiceToday.OnImageProcessedFailed += HandleGetTextureTodayFromURLOnFailed;
            m_getTextureServiceToday.StartDownload();

            // Disposes the rewards service only; m_getTextureServiceToday is a separate object
            // whose handlers are still subscribed.
            CleanupDRAVAVANRewardsService();
        }

        /// <summary>
        /// Removes the PC hR ewards listeners.
        /// </summary>
        private void RemoveDRAVAVANRewardsListeners()
        {
            if (m_loadDRAVAVANRewardsService != null)
            {
                m_loadDRAVAVANRewardsService.OnSuccess -= HandleDRAVAVANRewardsServiceOnSuccess;
                m_loadDRAVAVANRewardsService.OnFailure -= HandleDRAVAVANRewardsServiceOnFailure;
            }
        }

        /// <summary>
        /// Cleanups the PC hR ewards service.
        /// </summary>
        private void CleanupDRAVAVANRewardsService()
        {
            if (m_loadDRAVAVANRewardsService != null)
            {
                m_loadDRAVAVANRewardsService.Dispose();
                m_loadDRAVAVANRewardsService = null;
            }
        }

        /// <summary>
        /// Handles the get texture today from UR lon failed.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">The event data.</param>
        private void HandleGetTextureTodayFromURLOnFailed(object sender, EventArgs e)
        {
            if(IsDisposed)
                return;
            
            RemoveGetTextureServiceTodayListeners();
            // A failed product image falls back to the banner from the Init URL, which then has
            // its own one-time fallback to defaultImageUrl.
            DownloadTexture(m_backupImgUrl);
            CleanupGetTextureServiceToday();
        }

        /// <summary>
        /// Handles the get texture today from UR lon success.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">The event data.</param>
        private void HandleGetTextureTodayFromURLOnSuccess(object sender, EventArgs e)
        {
            if(IsDisposed)
                return;
            
            RemoveGetTextureServiceTodayListeners();
            // Swaps the view to the rewards panel: loader and banner image hidden, rewards group
            // shown with the product texture, which is kept for DestroyLoadedTexture.
            m_goLoader.SetActive(false);
            m_uiRawImage.gameObject.SetActive(false);
            m_goDRAVAVANRewards.SetActive(true);
            m_LoadedTextureToday = m_getTextureServiceToday.Texture2D;
            m_uiRawImageToday.texture = m_LoadedTextureToday;
            CleanupGetTextureServiceToday();
        }

        /// <summary>
        /// Removes the get texture service today listeners.
        /// </summary>
        private void RemoveGetTextureServiceTodayListeners()
        {
            if (m_getTextureServiceToday != null)
            {
                m_getTextureServiceToday.OnImageProcessedSuccess -= HandleGetTextureTodayFromURLOnSuccess;
                m_getTextureServiceToday.OnImageProcessedFailed -= HandleGetTextureTodayFromURLOnFailed;
            }
        }

        /// <summary>
        /// Cleanups the get texture service today.
        /// </summary>
        private void CleanupGetTextureServiceToday()
        {
            if (m_getTextureServiceToday != null)
            {
                m_getTextureServiceToday.Dispose();
                m_getTextureServiceToday = null;
            }
        }

        /// <summary>
        /// Raises the begin drag event.
        /// </summary>
        /// <param name="eventData">Event data.</param>
        public void OnBeginDrag(PointerEventData eventData)
        {
            // Records the start position, then hands the drag to the scroll rect and
            // pull-to-refresh so the tile does not block scrolling.
            startDragPos = eventData.position;

            if (scrollRect != null) {
                ExecuteEvents.beginDragHandler (scrollRect, eventData);
            }

            if (pullToRefreshBehaviour != null) {
                ExecuteEvents.beginDragHandler (pullToRefreshBehaviour, eventData);
            }
        }

        /// <summary>
        /// Raises the drag event.
        /// </summary>
        /// <param name="eventData">Event data.</param>
        public void OnDrag(PointerEventData eventData)
        {
            if (pullToRefreshBehaviour != null) {
                // The or-assignment keeps the flag true for the rest of the drag even if IsActive
                // later returns false.
                pullToRefreshActivated |= pullToRefreshBehaviour.IsActive ();
            }
            
            endDragPos = eventData.position;
            // While pull-to-refresh is active the scroll rect gets no drag steps, so the two do
            // not both follow the finger; pull-to-refresh still receives every step.
            if (scrollRect != null && pullToRefreshActivated == false) {
                ExecuteEvents.dragHandler (scrollRect, eventData);
            }

            if (pullToRefreshBehaviour != null) {
                ExecuteEvents.dragHandler (pullToRefreshBehaviour, eventData);
            }
        }

        /// <summary>
        /// Raises the end drag event.
        /// </summary>
        /// <param name="eventData">Event data.</param>
        public void OnEndDrag(PointerEventData eventData)
        {
            // Reset so the next drag starts with the scroll rect receiving steps again; the end
            // position is stored for HandleOnClick's distance check.
            pullToRefreshActivated = false;

            endDragPos = eventData.position;
            
            if (scrollRect != null) {                
                ExecuteEvents.endDragHandler (scrollRect, eventData);
            }

            if (pullToRefreshBehaviour != null) {
                ExecuteEvents.endDragHandler (pullToRefreshBehaviour, eventData);
            }
        }

        /// <summary>
        /// Handles the loader update.
        /// </summary>
        /// <param name="_sender">Sender.</param>
        /// <param name="_args">Arguments.</param>
        private void HandleLoaderUpdate(object _sender, Altetia.Events.UpdateEventArgs _args)
        {
            if(IsDisposed)
                return;
            
            if (m_goLoader.activeSelf) {
                // Rotating by -74 degrees per second around z, scaled by frame time, spins the
                // loader clockwise.
                m_goLoader.transform.Rotate(new Vector3(0f, 0f, -74 * UnityEngine.Time.deltaTime));
                return;
            }
            
            // Once the loader is hidden the handler unsubscribes itself; DisposeSelf also removes
            // it, which does nothing if it is already gone.
            UpdateUtil.OnUpdate -= HandleLoaderUpdate;
        }

        /// <summary>
        /// Destroies the loaded texture.
        /// </summary>
        private void DestroyLoadedTexture()
        {
            // Textures are Unity objects not freed by the garbage collector, so each held texture
            // is destroyed explicitly and its field cleared.
            if (m_LoadedTexture != null)
            {
                UnityEngine.Object.Destroy(m_LoadedTexture);
                m_LoadedTexture = null;
            }

            if (m_LoadedTextureToday != null)
            {
                UnityEngine.Object.Destroy(m_LoadedTextureToday);
                m_LoadedTextureToday = null;
            }
        }

        /// <summary>
        /// Disposes the self.
        /// </summary>
        protected override void DisposeSelf()
        {
            // Killing the shimmer tween stops its OnComplete loop from calling back into a
            // disposed cell.
            m_ShimmerRect.DOKill(false);
            DestroyLoadedTexture();
            RemoveGetTextureServiceListeners();
            CleanupGetTextureService();           
            UpdateUtil.OnUpdate -= HandleLoaderUpdate;
            m_btnCell.OnClick-= HandleOnClick;
            base.DisposeSelf();
        }
    }
}
