/*
 * Runs one scratch-card cell. Init formats the prize, picks token or cash visuals, parks the
 * winner art at zero alpha, optionally downloads a prize image and wires the scratch button. A tap
 * on the surface, or a direct call to RevealCell, reveals the cell once. That reveal hides the
 * surface, plays a random scratch sound, starts the 1X or 2X animation and reports the cell id
 * through the callback passed to Init. ShowWinningBackground then fades in the star border and
 * winner image, but only for the cell whose prize equals the winning prize. DisposeSelf kills
 * tweens, destroys any kept texture and unhooks the service and the button.
 */
namespace DRAVAVAN.Frontpage.UI.Cells.Games
{
    using System.Text;
    using System.Globalization;
    using Altetia.AssetManagement;
    using DRAVAVAN.Frontpage.Data.Content;
    using DRAVAVAN.Frontpage.Data.GamePath;
    using DRAVAVAN.Frontpage.UI.Controls;
    using UnityEngine.UI;
    using UnityEngine;
    using DG.Tweening;
    using Altetia.UGUI.Controls;
    using TMPro;
    using DRAVAVAN.Frontpage.Net;
    using System;

    public class ScratchCardGameCell : Cell
    {

        [Header("GameObjects:")]
        [SerializeField]
        private GameObject m_goScratchSurface;

        [SerializeField]
        private GameObject m_goPrizeImage;

        [SerializeField]
        private GameObject m_goTokenPrizeLbl;

        [SerializeField]
        private GameObject m_goTokenTypeLbl;

        [SerializeField]
        private GameObject m_goCashPrizeLbl;

        [SerializeField]
        private GameObject m_goCashTypeLbl;

        [SerializeField]
        private GameObject m_goStarBorder;

        [SerializeField]
        private GameObject m_goRegularToken;

        [SerializeField]
        private GameObject m_goRegularCash;

        [SerializeField]
        private GameObject m_goCashStack;

        [SerializeField]
        private GameObject m_goScratchCardAnimation1X;

        [SerializeField]
        private GameObject m_goScratchCardAnimation2X;

        [Header("TextMeshProUGUIs:")]
        [SerializeField]
        private TextMeshProUGUI m_lblTokenPrize;

        [SerializeField]
        private TextMeshProUGUI m_lblTokenPrizeType;

        [SerializeField]
        private TextMeshProUGUI m_lblCashPrize;

        [SerializeField]
        private TextMeshProUGUI m_lblCashPrizeType;

        [Header("RawImages:")]
        [SerializeField]
        RawImage m_uiRawImage;

        [SerializeField]
        Image m_uiWinnerTokenImg;

        [SerializeField]
        Image m_uiWinnerCashImg;

        [Header("FPButtons:")]
        [SerializeField]
        private FPButton m_btnScratchSurface;

        /// <summary>
        /// Set only for the winning cell, taken from the star border. ShowWinningBackground relies
        /// on it being non-null.
        /// </summary>
        private Image m_uiWinningBackground;

        /// <summary>
        /// Invoked by RevealCell with no null check, so Init must have run before any reveal.
        /// </summary>
        private Action<int> m_handlePrizeRevealed;
        private int m_nCellId;
        /// <summary>
        /// Makes RevealCell run only once. HideCell clears it.
        /// </summary>
        private bool m_bCellRevealed;
        private bool m_bIsWinner;
        private bool m_bIsToken;

        private GetTextureFromURLService m_getTextureService;
        /// <summary>
        /// Texture kept from a successful download. It outlives the service and is destroyed in
        /// DisposeSelf.
        /// </summary>
        private Texture2D m_LoadedTexture;

        public override void Awake()
        {
            base.Awake();
            // The surface covers the prize from the start, before Init fills anything in.
            HideCell();

            m_nCellId = 0;
        }

        public void Init(int cellId, BonusGamePrizeDataVO prize, BonusGamePrizeDataVO bonusGamePrizeDataVO, bool isCashWinner, Action<int> handlePizeRevealed)
        {
            m_nCellId = cellId;

            StringBuilder prizeValueBuilder = new StringBuilder();

            if (prize.PrizeType != null && prize.PrizeType.Name.Equals(BonusGamePrizeDataVO.PRIZE_TYPE_CASH))
            {
                prizeValueBuilder.Append("$");
            }

            prizeValueBuilder.Append(prize.PrizeValue.ToString("N0", CultureInfo.InvariantCulture));

            m_lblTokenPrize.text = prizeValueBuilder.ToString();
            m_lblCashPrize.text = prizeValueBuilder.ToString();

            m_lblCashPrizeType.text = AppContent.LocaleManagerInstance.GetCopy("CP_SCRATCH_CARD_WIN_PROMPT_CASH");
            m_lblTokenPrizeType.text = AppContent.LocaleManagerInstance.GetCopy("CP_SCRATCH_CARD_WIN_PROMPT_TOKENS");

            m_handlePrizeRevealed = handlePizeRevealed;

            // A cell is the winner when its prize equals the winning prize under
            // BonusGamePrizeDataVO.Equals.
            m_bIsWinner = bonusGamePrizeDataVO.Equals(prize);
            m_bIsToken = prize.PrizeType.Name.Equals(BonusGamePrizeDataVO.PRIZE_TYPE_TOKEN);

            m_goRegularToken.SetActive(m_bIsToken);
            m_goRegularCash.SetActive(!m_bIsToken);

            // Winner images start transparent and inactive. ShowWinningBackground activates them
            // and fades alpha from 0 to 1.
            m_uiWinnerTokenImg.color = new Color(1f, 1f, 1f, 0f);
            m_uiWinnerTokenImg.gameObject.SetActive(false);

            m_uiWinnerCashImg.color = new Color(1f, 1f, 1f, 0f);
            m_uiWinnerCashImg.gameObject.SetActive(false);

            // A cash prize shows the cash stack unless the caller flagged a cash winner, which is
            // the case where the prize image is downloaded below.
            m_goCashStack.SetActive(!m_bIsToken && !isCashWinner);

            m_goTokenPrizeLbl.SetActive(m_bIsToken);
            m_goTokenTypeLbl.SetActive(m_bIsToken);

            m_goCashPrizeLbl.SetActive(!m_bIsToken);
            m_goCashTypeLbl.SetActive(!m_bIsToken);

            m_goStarBorder.SetActive(false);

            if (m_bIsWinner)
            {
                m_uiWinningBackground = m_goStarBorder.GetComponent<Image>();
                // Alpha starts at zero so the later fade has something to reveal.
                m_uiWinningBackground.color = new Color(1f, 1f, 1f, 0f);
            }

            if (isCashWinner && !string.IsNullOrEmpty(prize.ImageURL))
            {
                m_getTextureService = new GetTextureFromURLService(prize.ImageURL, m_uiRawImage);
				m_getTextureService.OnImageProcessedSuccess += HandleGetTextureFromURLOnSuccess;
				m_getTextureService.OnImageProcessedFailed += HandleGetTextureFromURLOnFailed;
                m_getTextureService.StartDownload();
            }

            // The handler is removed again in RevealCell and in DisposeSelf.
            m_btnScratchSurface.OnClick += HandleScratchSurfaceBtnOnClick;
        }

		private void HandleGetTextureFromURLOnFailed (object sender, EventArgs e)
		{
			if (IsDisposed) return;

			RemoveGetTextureServiceListeners ();
			CleanupGetTextureService ();
		}

		private void HandleGetTextureFromURLOnSuccess (object sender, EventArgs e)
		{
			if (IsDisposed) return;

			// The texture must be read here, before CleanupGetTextureService disposes the service
			// and nulls the field.
			m_LoadedTexture = m_getTextureService.Texture2D;

			RemoveGetTextureServiceListeners ();
			CleanupGetTextureService ();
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

        public void RevealCell(bool _shouldPlayAudio = true) 
        {
            // A repeat call would otherwise play a second sound, start the animation again and
            // report the cell twice.
            if(m_bCellRevealed) 
                return;

            m_bCellRevealed = true;

            if(_shouldPlayAudio) 
            {
                string[] audioFilePaths = new string[]{ "human-scratch-1-Sec-A.wav", "human-scratch-1-Sec-B.wav" };
                // The integer overload excludes the upper bound, so this picks index 0 or 1.
                var clip = UnityEngine.Random.Range( 0, audioFilePaths.Length );
                AppContent.Instance.AudioManager.Play( audioFilePaths[clip], -1, 0, 0f, null );
            }

            // Unhooking here makes later taps on the button do nothing.
            m_btnScratchSurface.OnClick -= HandleScratchSurfaceBtnOnClick;
            m_goScratchSurface.SetActive(false);

            // Only a multiplier of exactly 2 selects the 2X animation. Any other value, such as 1
            // or 1.5, falls through to 1X.
            if(AssetManager.Instance.ActiveAssetModeVO.AssetMultiplier != 2f)
            {
                Debug.Log("Doing Animation on 1X");
                m_goScratchCardAnimation1X.SetActive(true);
            } 
            else 
            {
                Debug.Log("Doing Animation on 2X");
                m_goScratchCardAnimation2X.SetActive(true);
            } 

            m_handlePrizeRevealed(m_nCellId);
        }

        /// <summary>
        /// Restores the surface and allows another reveal. The click handler is attached again only
        /// through Init.
        /// </summary>
        public void HideCell () 
        {
            m_bCellRevealed = false;
            m_goScratchSurface.SetActive(true);
        }

        public void ShowWinningBackground()
        {
            // Non-winning cells never fetched the background, so they skip this block entirely.
            if (m_bIsWinner && m_uiWinningBackground != null)
            {
                m_goStarBorder.SetActive(m_bIsWinner);

                if (m_bIsToken)
                {
                    m_uiWinnerTokenImg.gameObject.SetActive(true);
                    // Killing first means a repeated call restarts the 1.5 s fade from the current
                    // alpha instead of stacking tweens.
                    m_uiWinnerTokenImg.DOKill();
                    m_uiWinnerTokenImg.DOFade(1f, 1.5f).SetEase(Ease.OutQuad);
                }
                else
                {
                    m_uiWinnerCashImg.gameObject.SetActive(true);
                    m_uiWinnerCashImg.DOKill();
                    m_uiWinnerCashImg.DOFade(1f, 1.5f).SetEase(Ease.OutQuad);
                }

                m_uiWinningBackground.DOKill();
                m_uiWinningBackground.DOFade(1f, 1.5f).SetEase(Ease.OutQuad);
            }
        }

        private void HandleScratchSurfaceBtnOnClick(object sender, UGUIInteractionEventArgs e)
        {
            RevealCell();
        }

        /// <summary>
        /// Destroy is needed because Texture2D objects are not freed just by dropping the
        /// reference.
        /// </summary>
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
            // Tweens are killed first so none keeps animating an image on a disposed cell.
            m_uiWinnerTokenImg.DOKill();
            m_uiWinnerCashImg.DOKill();

            DestroyLoadedTexture();
            RemoveGetTextureServiceListeners();
            CleanupGetTextureService();

            m_btnScratchSurface.OnClick -= HandleScratchSurfaceBtnOnClick;

            if (m_uiWinningBackground != null)
            {
                m_uiWinningBackground.DOKill();
                m_uiWinningBackground = null;
            }

            base.DisposeSelf();
        }
    }
}
