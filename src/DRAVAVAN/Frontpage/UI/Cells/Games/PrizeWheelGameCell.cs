/*
 * Fills one prize-wheel cell with a prize's formatted value and shows either the token or the cash
 * icon and label, depending on the prize type. When the caller flags a cash winner and the prize
 * has an image URL, it starts a texture download into the raw image. The success and failure
 * handlers both unhook the download service and dispose it. DisposeSelf runs the same cleanup, and
 * handlers that fire after disposal return at once. Awake resets the cell id to zero, so Init has
 * to run after it or the id is lost.
 */
namespace DRAVAVAN.Frontpage.UI.Cells.Games
{
    using System.Text;
    using System.Globalization;
    using UnityEngine.UI;
    using UnityEngine;
    using DRAVAVAN.Frontpage.Data.Content;
    using DRAVAVAN.Frontpage.Data.GamePath;
    using TMPro;
    using DRAVAVAN.Frontpage.Net;
    using System;

    public class PrizeWheelGameCell : Cell
    {
        [Header("GameObjects:")]
        [SerializeField]
        private GameObject m_goTokenIcon;

        [SerializeField]
        private GameObject m_goTokenPrizeLbl;

        [SerializeField]
        private GameObject m_goCashIcon;

        [SerializeField]
        private GameObject m_goCashPrizeLbl;

        [Header("TextMeshProUGUIs:")]
        [SerializeField]
        private TextMeshProUGUI m_lblTokenPrize;

        [SerializeField]
        private TextMeshProUGUI m_lblCashPrize;

        [Header("RawImages:")]
        [SerializeField]
        private RawImage m_uiRawImage;

        private int m_nCellId;
        /// <summary>
        /// True only when the prize type name equals the token constant. Every other type, cash
        /// included, counts as not token and shows the cash visuals.
        /// </summary>
        private bool m_bIsToken;

        /// <summary>
        /// Non-null only while a download is pending. Both handlers and DisposeSelf set it back to
        /// null.
        /// </summary>
        private GetTextureFromURLService m_getTextureService;

        public override void Awake()
        {
            base.Awake();
            
            m_nCellId = 0;
        }

        public void Init(int cellId, BonusGamePrizeDataVO prize, BonusGamePrizeDataVO bonusGamePrizeDataVO, bool isCashWinner)
        {
            m_nCellId = cellId;

            StringBuilder prizeValueBuilder = new StringBuilder();

            // Only a cash prize gets the "$" prefix. A token prize is shown as the bare number.
            if (prize.PrizeType != null && prize.PrizeType.Name.Equals(BonusGamePrizeDataVO.PRIZE_TYPE_CASH))
            {
                prizeValueBuilder.Append("$");
            }

            // "N0" with the invariant culture adds comma grouping and no decimals. For example,
            // 12500 becomes "12,500", and for a cash prize the result is "$12,500".
            prizeValueBuilder.Append(prize.PrizeValue.ToString("N0", CultureInfo.InvariantCulture));

            // Both labels are filled every time. The SetActive calls below decide which of the two
            // is actually visible.
            m_lblTokenPrize.text = prizeValueBuilder.ToString() + " " + AppContent.LocaleManagerInstance.GetCopy("CP_PRIZE_WHEEL_TOKEN_LBL");
            m_lblCashPrize.text = prizeValueBuilder.ToString() + " " + AppContent.LocaleManagerInstance.GetCopy("CP_PRIZE_WHEEL_CASH_LBL");

            m_bIsToken = prize.PrizeType.Name.Equals(BonusGamePrizeDataVO.PRIZE_TYPE_TOKEN);

            m_goTokenIcon.SetActive(m_bIsToken);
            m_goTokenPrizeLbl.SetActive(m_bIsToken);

            m_goCashIcon.SetActive(!m_bIsToken);
            m_goCashPrizeLbl.SetActive(!m_bIsToken);

            if (isCashWinner && !string.IsNullOrEmpty(prize.ImageURL))
            {
                m_getTextureService = new GetTextureFromURLService(prize.ImageURL, m_uiRawImage);
                // Handlers are attached before StartDownload, so a result raised during that call
                // still reaches this cell.
                m_getTextureService.OnImageProcessedSuccess += HandleGetTextureFromURLOnSuccess;
                m_getTextureService.OnImageProcessedFailed += HandleGetTextureFromURLOnFailed;
                m_getTextureService.StartDownload();
            }
        }

        private void HandleGetTextureFromURLOnFailed(object sender, EventArgs e)
        {
            // Once disposed, DisposeSelf has already unhooked and released the service, so there
            // is nothing left to clean up.
            if (IsDisposed) return;

            RemoveGetTextureServiceListeners();
            CleanupGetTextureService();
        }

        private void HandleGetTextureFromURLOnSuccess(object sender, EventArgs e)
        {
            if (IsDisposed) return;

            // Listeners are removed before Dispose so the released service keeps no reference back
            // to this cell.
            RemoveGetTextureServiceListeners();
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
        /// Covers disposal while a download is still running. Both helpers skip a service that is
        /// already null.
        /// </summary>
        protected override void DisposeSelf()
        {
            RemoveGetTextureServiceListeners();
            CleanupGetTextureService();

            base.DisposeSelf();
        }
    }
}
