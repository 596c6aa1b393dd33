/*
 * Shows a scratch card bonus game and links its buttons and cells to a ScratchCardGameController.
 * InitData fills the labels with localized copy, shows the global loader and starts downloading
 * the card background. On success the texture goes into the raw image, the loader hides and
 * AnimateIn runs half a second later. On failure a fatal error offers an application restart. The
 * controller supplies the cells through AddScratchCardCells, and DisposeSelf releases the texture,
 * the download service and the button handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Altetia.UGUI.Controls;
using Altetia.Util;
using DRAVAVAN.Frontpage.Controllers.Games;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Data.GamePath;
using DRAVAVAN.Frontpage.Net;
using DRAVAVAN.Frontpage.UI.Cells;
using DRAVAVAN.Frontpage.UI.Cells.Games;
using DRAVAVAN.Frontpage.UI.Controls;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DRAVAVAN.Frontpage.UI.Games
{
    /// <summary>
    /// Relies on AbstractGame for IsDisposed, AnimateIn and the dispose sequence, and overrides its
    /// listener and dispose hooks.
    /// </summary>
    public class GameScratchCard : AbstractGame
    {
        [SerializeField][Header("TextMeshProUGUIs:")] private TextMeshProUGUI m_lblScratchOff;
        [SerializeField] private TextMeshProUGUI m_lblToSee;
        [SerializeField] private TextMeshProUGUI m_lblTopPrize;
        [SerializeField] private TextMeshProUGUI m_lblTopValue;
        [SerializeField] private TextMeshProUGUI m_lblRevealAllBtn;
        [SerializeField] private TextMeshProUGUI m_lblMatch;
        [SerializeField] private TextMeshProUGUI m_lblWinCash;
        [SerializeField] private TextMeshProUGUI m_lblDisclaimer;
        [SerializeField] private TextMeshProUGUI m_lblGameProgress;
        [SerializeField] private TextMeshProUGUI m_lblOfficialRulesBtn;
        [SerializeField] private TextMeshProUGUI m_lblSweepstakesFactsBtn;
        [SerializeField][Header("FPButtons:")] private FPButton m_btnClose;
        [SerializeField] private FPButton m_btnRevealAll;
        [SerializeField] private FPButton m_btnOfficialRules;
        [SerializeField] private FPButton m_btnSweepstakesFacts;
        [SerializeField][Header("RawImages:")] private RawImage m_uiRawImage;
        [SerializeField] private Transform m_scratchCardPanel;

        /// <summary>
        /// TextMeshPro rich-text tags that wrap the top prize value in orange.
        /// </summary>
        const string ORANGE_COLOR_TAG = "<#F4B52EFF>";
        const string END_COLOR_TAG = "</color>";


        /// <summary>
        /// Lives only while the background downloads; both handlers dispose and null it when they
        /// finish.
        /// </summary>
        GetTextureFromURLService m_getTextureService;
        /// <summary>
        /// Keeps its own reference to the downloaded texture, so DestroyLoadedTexture can still
        /// free it after the service is gone.
        /// </summary>
        Texture2D m_LoadedTexture;
        ScratchCardGameController m_controller;
        /// <summary>
        /// Holds cells in creation order so ShowWinningCells and reveal-all can reach every cell.
        /// </summary>
        List<ScratchCardGameCell> m_lstScratchCardCells;

        public GameScratchCard() : base() {}

        public override void InitData(object _data)
        {
            base.InitData(_data);

            // _data must be a ScratchCardGameController; the code below calls into it without a
            // null check.
            m_controller = _data as ScratchCardGameController;
            // A fresh list on each InitData, so cells from an earlier init are no longer tracked
            // here.
            m_lstScratchCardCells = new List<ScratchCardGameCell>();

            m_lblScratchOff.text               = AppContent.LocaleManagerInstance.GetCopy("CP_SCRATCH_CARD_SCRATCH_OFF_LBL");
            m_lblToSee.text                    = AppContent.LocaleManagerInstance.GetCopy("CP_SCRATCH_CARD_TO_SEE_LBL");
            m_lblTopPrize.text                 = AppContent.LocaleManagerInstance.GetCopy("CP_SCRATCH_CARD_TOP_PRIZE_LBL");
            m_lblRevealAllBtn.text             = AppContent.LocaleManagerInstance.GetCopy("CP_SCRATCH_CARD_REVEAL_ALL_BTN");
            m_lblMatch.text                    = AppContent.LocaleManagerInstance.GetCopy("CP_SCRATCH_CARD_MATCH_LBL");
            m_lblWinCash.text                  = AppContent.LocaleManagerInstance.GetCopy("CP_SCRATCH_CARD_WIN_CASH_LBL");
            m_lblDisclaimer.text               = AppContent.LocaleManagerInstance.GetCopy("CP_SCRATCH_CARD_DISCLAIMER_LBL");

            // For a top prize of "$1,000" the label becomes "<#F4B52EFF>$1,000!</color>", the
            // value and exclamation mark in orange.
            m_lblTopValue.text          = ORANGE_COLOR_TAG + m_controller.GetGameTopPrize() + "!" + END_COLOR_TAG;

            // ReplaceVariables puts these values into the progress copy; for example, current "2"
            // and total "5" fill the two placeholders.
            var replaceVars = new Dictionary<string, string>();
            replaceVars.Add("CV_GAME_CURRENT_PROGRESS", m_controller.GetGameCurrentProgress());
            replaceVars.Add("CV_GAME_TOTAL_PROGRESS", m_controller.GetGameTotalProgress());

            m_lblGameProgress.text      = AppContent.LocaleManagerInstance.ReplaceVariables(AppContent.LocaleManagerInstance.GetCopy("CP_BONUS_GAME_SCRATCH_CARD_PROGRESS"), replaceVars);

            // Both handlers are attached before StartDownload is called, so neither result can
            // arrive without a listener.
            m_getTextureService      = new GetTextureFromURLService(m_controller.ScratchCardBGUrl, null);
            m_getTextureService.OnImageProcessedSuccess += HandleGetTextureFromURLOnSuccess;
            m_getTextureService.OnImageProcessedFailed += HandleGetTextureFromURLOnFailed;

            m_lblOfficialRulesBtn.text = AppContent.LocaleManagerInstance.GetCopy("CP_OFFICIAL_RULES_BTN");
            m_lblSweepstakesFactsBtn.text = AppContent.LocaleManagerInstance.GetCopy("CP_SWEEPSTAKES_FACTS_BTN");

            // Only the success handler hides this loader; the failure path passes control to the
            // fatal error screen instead.
            AppContent.Instance.GlobalLoader.Show();
            m_getTextureService.StartDownload();
        }

        protected override void AddListeners()
        {
            m_btnClose.OnClick += HandleCloseBtnOnClick;
            m_btnRevealAll.OnClick += HandleRevealAllBtnOnClick;
            m_btnOfficialRules.OnClick += HandleOfficialRulesBtnOnClick;
            m_btnSweepstakesFacts.OnClick += HandleSweepstakesFactsBtnOnClick;
        }

        private void HandleGetTextureFromURLOnFailed(object sender, EventArgs e)
        {
            // The download can finish after this view is disposed; the guard stops it from
            // touching destroyed UI.
            if(IsDisposed) return;

            RemoveGetTextureServiceListeners();

            // The error URL is read from the service here, before CleanupGetTextureService
            // disposes and nulls it on the next line.
            AppContent.UIFactory.ShowFatalError(GenericErrorDataVO.Create().AddHeader("CP_GET_SCRATCH_CARD_TEXTURE_ERROR_HDR").AddMessage("CP_GET_SCRATCH_CARD_TEXTURE_ERROR_BDY").AddButton("CP_BTN_RESTART", AppContent.Instance.RestartApplication).AddErrorDetails("Failed to get scratch card  bg by sign data.").AddErrorURL(m_getTextureService.URL));
            CleanupGetTextureService();
        }

        private void HandleGetTextureFromURLOnSuccess(object sender, EventArgs e)
        {
            if(IsDisposed) return;

            // Stored so DisposeSelf can destroy the texture later through DestroyLoadedTexture.
            m_LoadedTexture = m_getTextureService.Texture2D;
            m_uiRawImage.texture = m_getTextureService.Texture2D;

            AppContent.Instance.GlobalLoader.Hide();
            // AnimateIn runs half a second after the loader hides.
            UpdateUtil.CallLaterSeconds(.5f, () =>
                {
                    AnimateIn();
                }
            );

            RemoveGetTextureServiceListeners();
            CleanupGetTextureService();
        }

        /// <summary>
        /// The null check lets this run again after cleanup, as it does from DisposeSelf after a
        /// handler has already finished.
        /// </summary>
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
                m_getTextureService.Dispose();
                m_getTextureService = null;
            }
        }

        /// <summary>
        /// Reads the enumerator to its end without resetting it. Cells are numbered from 1, so
        /// three prizes give indexes 1, 2 and 3. Every cell gets the same prize data, cash-winner
        /// flag and reveal callback, and is placed under the scratch card panel.
        /// </summary>
        public void AddScratchCardCells(IEnumerator<BonusGamePrizeDataVO> prizes, BonusGamePrizeDataVO bonusGamePrizeDataVO, bool isCashWinner, Action<int> handlePrizeRevealed)
        {
            int index = 0;
            while (prizes.MoveNext())
            {
                index++;
                var cell = Cell.Create("ScratchCardCell.prefab") as ScratchCardGameCell;
                cell.Init(index, prizes.Current, bonusGamePrizeDataVO, isCashWinner, handlePrizeRevealed);
                cell.SetContentPanel(m_scratchCardPanel);
                m_lstScratchCardCells.Add(cell);
            }
        }

        /// <summary>
        /// Acts only on cells added through AddScratchCardCells.
        /// </summary>
        public void ShowWinningCells()
        {
            foreach (var cell in m_lstScratchCardCells)
            {
                cell.ShowWinningBackground();
            }
        }

        private void HandleCloseBtnOnClick(object sender, UGUIInteractionEventArgs e)
        {
            // Handlers are removed first, so further button clicks do nothing while the controller
            // closes the game.
            RemoveListeners();
            m_controller.CloseScratchCardGame();
        }

        private void HandleRevealAllBtnOnClick(object sender, UGUIInteractionEventArgs e)
        {
            RemoveListeners();
            
            // Range with int bounds leaves out the maximum, so the index is 0 or 1 and one of the
            // two clips plays.
            string[] sfx = { "human-scratch-1-Sec-A.wav", "human-scratch-1-Sec-B.wav" };
            int randomIndex = UnityEngine.Random.Range(0, sfx.Length);
            AppContent.Instance.AudioManager.Play(sfx[randomIndex],-1,0,0,null);

            foreach (var cell in m_lstScratchCardCells)
            {
                // Every tracked cell is revealed; the other buttons stay inactive because their
                // handlers were removed above.
                cell.RevealCell(false);
            }
        }

        private void HandleOfficialRulesBtnOnClick(object sender, UGUIInteractionEventArgs e)
        {
            m_controller.ShowOfficialRules();
        }

        private void HandleSweepstakesFactsBtnOnClick(object sender, UGUIInteractionEventArgs e)
        {
            m_controller.ShowSweepsakeFacts();
        }

        /// <summary>
        /// Mirrors AddListeners. Removing a handler that is not attached has no effect, so this can
        /// run after a close or reveal-all click and again in DisposeSelf.
        /// </summary>
        public override void RemoveListeners()
        {
            m_btnClose.OnClick -= HandleCloseBtnOnClick;
            m_btnRevealAll.OnClick -= HandleRevealAllBtnOnClick;
            m_btnOfficialRules.OnClick -= HandleOfficialRulesBtnOnClick;
            m_btnSweepstakesFacts.OnClick -= HandleSweepstakesFactsBtnOnClick;
        }

        /// <summary>
        /// Unity's Destroy frees the texture, and the field is nulled so a second call does
        /// nothing.
        /// </summary>
        private void DestroyLoadedTexture()
        {
            if(m_LoadedTexture != null)
            {
                Destroy(m_LoadedTexture);
                m_LoadedTexture = null;
            }
        }

        /// <summary>
        /// Releases the texture, the download service and the button handlers before dropping the
        /// controller and running the base dispose.
        /// </summary>
        protected override void DisposeSelf()
        {
            DestroyLoadedTexture();

            RemoveGetTextureServiceListeners();
            CleanupGetTextureService();

            RemoveListeners();

            m_controller = null;

            base.DisposeSelf();
        }
    }
}
