/*
 * Shows the game win prompt for one game result and reports on it: whether the prize is a token,
 * whether it is a cash claim, its image, value and formatted amount. Confirming opens the claim
 * URL when the result carries full claim details and then clears the prompt. Once play-out ends,
 * the controller is cleared, and two seconds after cleanup the game controller's view is cleared.
 */
using Altetia.AssetManagement;
using Altetia.Events;
using Altetia.Util;
using DRAVAVAN.Frontpage.Controllers.Games;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Data.GamePath;
using DRAVAVAN.Frontpage.Net;
using DRAVAVAN.Frontpage.UI;
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace DRAVAVAN.Frontpage.Controllers.Prompts
{
    public class GameWinPromptController : AbstractPromptController
    {
        private readonly GameResultDataVO m_voGameResultData;
        private readonly AbstractGameController m_gameController;
 
        public GameWinPromptController(GameResultDataVO gameResultData, AbstractGameController gameController) : base() 
        {
           m_voGameResultData = gameResultData;
           m_gameController = gameController;
        }

        #region View Complete and Setup

        public bool IsTokenWin()
        {
            // Compares the prize type name with the token constant. This assumes
            // BonusGamePrizeDataVO and PrizeType are set.
            return m_voGameResultData.BonusGamePrizeDataVO.PrizeType.Name.Equals(BonusGamePrizeDataVO.PRIZE_TYPE_TOKEN);
        }

        public bool IsCashWin()
        {
            // The claim flag alone decides a cash win, whatever the prize type.
            return m_voGameResultData.ClaimWinner;
        }

        public string CashWinImgUrl()
        {
            return m_voGameResultData.BonusGamePrizeDataVO.ImageURL;
        }

        public int PrizeValue()
        {
            return m_voGameResultData.BonusGamePrizeDataVO.PrizeValue;
        }

        /// <summary>
        /// Non-token prizes get a "$" prefix. The value uses N0 with the invariant culture, which
        /// gives comma grouping and no decimals. For example, 12500 gives "$12,500" for cash and
        /// "12,500" for a token.
        /// </summary>
        public string WinAmount()
        {
            StringBuilder o_strSB = new StringBuilder();   
            if (!IsTokenWin())
            {
                o_strSB.Append("$");
            }
            o_strSB.Append(m_voGameResultData.BonusGamePrizeDataVO.PrizeValue.ToString("N0", CultureInfo.InvariantCulture));
            return o_strSB.ToString();
        }

        protected override void HandleViewOnComplete(object sender, UILoaderEventArgs<AbstractPrompt> e)
        {
            base.HandleViewOnComplete(sender, e);

            AppContent.Instance.GlobalLoader.Hide();
            m_abstractPrompt.AnimateUIIn();
        }

        #endregion

        #region Prompt Handlers

        public void HandleConfirmBtnOnClick()
        {
            // All four conditions must hold: the winner flag, the claim info object, a claim URL
            // and a claim code. If any one is missing, the prompt just closes.
            if (m_voGameResultData.ClaimWinner
                && m_voGameResultData.BonusGamePrizeDataVO.BonusGameClaimInformationDataVO != null
                && !string.IsNullOrEmpty(m_voGameResultData.BonusGamePrizeDataVO.BonusGameClaimInformationDataVO.ClaimURL)
                && !string.IsNullOrEmpty(m_voGameResultData.BonusGamePrizeDataVO.BonusGameClaimInformationDataVO.ClaimCode))
            {
                HandleCashWin();
                return;
            }
            
            m_abstractPrompt.ClearSelf();
        }

        private void HandleCashWin()
        {
            AppContent.Instance.OpenInternalURL(m_voGameResultData.BonusGamePrizeDataVO.BonusGameClaimInformationDataVO.ClaimURL);
            m_abstractPrompt.ClearSelf();
        }

        #endregion

        #region Event Handlers

        public override void Show()
        {
            Show("GameWinPrompt.prefab", null, new string[] { "LibraryAudio", "LibraryScratchCardUIAssets" });
        }

        protected override void HandleOnPlayOutComplete(object sender, UIEventArgs e)
        {
            base.HandleOnPlayOutComplete(sender, e);
            AppContent.UIFactory.Clear(this);
        }

        #endregion

        protected override void CleanupController()
        {
            // The view is cleared two seconds later, after the prompt is gone. The closure reads
            // the field when it runs and skips a null controller.
            UpdateUtil.CallLaterSeconds(2.0f, delegate()
            {
                if (m_gameController != null)
                {
                    m_gameController.ClearView();
                }
            });
            
            base.CleanupController();
        }
    }
}
