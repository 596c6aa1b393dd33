/*
 * Shows one tile of a press-your-luck grid. The tile covers either a cash prize or a token prize,
 * records whether it holds the winning prize, and can fade its cover away. Awake hides the win,
 * cash and token visuals. Init turns on the cash or token visual, formats the amount and, for a
 * cash winner with an image URL, downloads an icon that replaces the default one once it succeeds.
 * Reveal returns its fade tween so the caller can sequence tiles, and SetSelectionActive toggles
 * the win highlight.
 */
using DG.Tweening;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Data.GamePath;
using DRAVAVAN.Frontpage.Net;
using DRAVAVAN.Frontpage.UI.Controls;
using System;
using System.Globalization;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using LocaleCopy = DRAVAVAN.Frontpage.Data.Constants.CopyConstants;

namespace DRAVAVAN.Frontpage.UI.Cells.Games
{
    public class PressYourLuckGameCell : Cell
    {
        [Header("GameObjects:")]
        [SerializeField]
        private GameObject m_Win;

        [SerializeField]
        private GameObject m_Cash;

        [SerializeField]
        private GameObject m_Token;

        [Header("TextMeshProUGUIs:")]
        [SerializeField]
        private TextMeshProUGUI m_TokenLbl;

        [SerializeField]
        private TextMeshProUGUI m_TokenAmountLbl;

        [SerializeField]
        private TextMeshProUGUI m_CashLbl;

        [SerializeField]
        private TextMeshProUGUI m_CashAmountLbl;

        [Header("Images:")]
        [SerializeField]
        private Image m_Tile;

        [SerializeField]
        private Image m_CashIcon;

        [SerializeField]
        private RawImage m_RawCashIcon;

        private int m_nCellId;

        private GetTextureFromURLService m_getTextureService;

        public bool IsWinner { get; private set; }

        public override void Awake()
        {
            base.Awake();
            m_nCellId = 0;
            m_Win.SetActive(false);
            m_Cash.SetActive(false);
            m_Token.SetActive(false);
        }

        public void Init(int cellId, BonusGamePrizeDataVO prize, BonusGamePrizeDataVO bonusGamePrizeDataVO, bool isCashWinner)
        {
            m_nCellId = cellId;
            // The downloaded icon stays hidden unless a download succeeds.
            m_RawCashIcon.enabled = false;

            // Check if the selected cell is the win prize.
            IsWinner = prize.Equals(bonusGamePrizeDataVO);

            // "N0" with the invariant culture adds comma group separators and no decimals, and
            // cash gets a "$" prefix. For example, cash 12500 gives "$12,500" and tokens 300 gives
            // "300". A null PrizeType falls into the token branch.
            StringBuilder sb = new StringBuilder();
            if (prize.PrizeType != null && prize.PrizeType.Name.Equals(BonusGamePrizeDataVO.PRIZE_TYPE_CASH))
            {
                sb.Append("$");
            }
            sb.Append(prize.PrizeValue.ToString("N0", CultureInfo.InvariantCulture));

            // Handle the view for both situtation whereby the cell will show cash prize or token prize 
            if (prize.PrizeType != null && prize.PrizeType.Name.Equals(BonusGamePrizeDataVO.PRIZE_TYPE_CASH))
            {
                m_Cash.SetActive(true);
                m_CashLbl.text = AppContent.LocaleManagerInstance.GetCopy(LocaleCopy.CP_PRESS_YOUR_LUCK_CASH_LBL);
                m_CashAmountLbl.text = sb.ToString();
            }
            else
            {
                m_Token.SetActive(true);
                m_TokenLbl.text = AppContent.LocaleManagerInstance.GetCopy(LocaleCopy.CP_PRESS_YOUR_LUCK_TOKEN_LBL);
                m_TokenAmountLbl.text = sb.ToString();
            }
            
            // The download depends on the caller's isCashWinner flag and a non-empty URL, not on
            // the prize type checked above.
            if (isCashWinner && !String.IsNullOrEmpty(prize.ImageURL))
            {
                m_getTextureService = new GetTextureFromURLService(prize.ImageURL, m_RawCashIcon);
                m_getTextureService.OnImageProcessedSuccess += HandleGetTextureFromURLOnSuccess;
                m_getTextureService.OnImageProcessedFailed += HandleGetTextureFromURLOnFailed;
                m_getTextureService.StartDownload();
            }
        }

        /// <summary>
        /// Kills any running tile tween, then fades the cover's alpha to 0 over the given duration
        /// and returns the tweener for the caller to chain.
        /// </summary>
        public Tweener Reveal(float duration)
        {
            m_Tile.DOKill();
            return m_Tile.DOFade(0, duration);
        }

        public void SetSelectionActive(bool isActive)
        {
            m_Win.SetActive(isActive);
        }

        /// <summary>
        /// On failure the default icon stays and the raw image stays disabled; the service is still
        /// unsubscribed and disposed.
        /// </summary>
        private void HandleGetTextureFromURLOnFailed(object sender, EventArgs e)
        {
            // Callbacks can arrive after disposal, when the service has already been cleaned up.
            if (IsDisposed)
            {
                return;
            }

            RemoveGetTextureServiceListeners();
            CleanupGetTextureService();
        }

        private void HandleGetTextureFromURLOnSuccess(object sender, EventArgs e)
        {
            if (IsDisposed)
            {
                return;
            }

            RemoveGetTextureServiceListeners();

            // The raw image is enabled and the default icon hidden before the service is disposed.
            m_RawCashIcon.enabled = true;
            m_CashIcon.enabled = false;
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

        private void CleanupGetTextureService()
        {
            if (m_getTextureService != null)
            {
                m_getTextureService.Dispose();
                m_getTextureService = null;
            }
        }

        /// <summary>
        /// Unsubscribes before disposing so an in-flight download cannot call back, and stops the
        /// tile fade.
        /// </summary>
        protected override void DisposeSelf()
        {
            RemoveGetTextureServiceListeners();
            CleanupGetTextureService();
            m_Tile.DOKill();
            base.DisposeSelf();
        }
    }
}
