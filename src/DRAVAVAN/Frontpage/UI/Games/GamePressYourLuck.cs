/*
 * A prize-reveal mini game: InitData fills localized labels, shows the global loader and downloads
 * a background texture, and on success the loader hides and AnimateIn runs half a second later to
 * grow the modal. PlayInComplete then starts a coroutine that highlights the cells one at a time
 * until the press button is clicked. AddGameCells builds the cells from a prize sequence and
 * shuffles their list order. A press stops the loop audio and plays a squash tween, then
 * HandleRevealWinningTile moves a winning cell into the highlighted spot if the highlighted one is
 * not a winner, reveals it, and asks the controller for the win modal. m_CurrentSelectedCell and
 * m_IsPressed are shared between the coroutine and the click path.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DRAVAVAN.Frontpage.Controllers.Games;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Data.GamePath;
using DRAVAVAN.Frontpage.UI.Cells;
using DRAVAVAN.Frontpage.UI.Cells.Games;
using DRAVAVAN.Frontpage.UI.Controls;
using DRAVAVAN.Frontpage.Util;
using DRAVAVAN.Frontpage.Net;
using Altetia.Audio;
using Altetia.Util;
using Altetia.UGUI.Controls;
using DG.Tweening;
using System;
using System.Collections;
using TMPro;
namespace DRAVAVAN.Frontpage.UI.Games
{
    public class GamePressYourLuck : AbstractGame
    {
        /// <summary>
        /// TextMeshPro rich-text opening tag for a hex RGBA color, closed by END_COLOR_TAG.
        /// </summary>
        private const string ORANGE_COLOR_TAG = "<#F4B52EFF>";
        private const string END_COLOR_TAG = "</color>";

        /// <summary>
        /// Seconds each cell stays highlighted in the intro cycle, so with six cells one full pass
        /// takes 1.2 seconds.
        /// </summary>
        private const float ANIMATE_INTRO_SPEED = 0.2f;

        /* ------------------------------- UI PROPS -------------------------------- */
        #region UI_PROPS
        
        [Header("TextMeshProUGUIs:")]
        [SerializeField] private TextMeshProUGUI m_lblPressTitle;
        [SerializeField] private TextMeshProUGUI m_lblPressAmount;
        [SerializeField] private TextMeshProUGUI m_lblDisclaimer;
        [SerializeField] private TextMeshProUGUI m_lblOfficialRulesBtn;
        [SerializeField] private TextMeshProUGUI m_lblSweepstakesFactsBtn;
        [SerializeField] private TextMeshProUGUI m_lblGameProgress;

        [Header("FPButtons:")]
        [SerializeField] private FPButton m_btnClose;
        [SerializeField] private FPButton m_btnPress;
        [SerializeField] private FPButton m_btnOfficialRules;
        [SerializeField] private FPButton m_btnSweepstakesFacts;

        [Header("RawImages:")]
        [SerializeField] private RawImage m_uiRawImage;

        [Header("Transforms:")]
        [SerializeField] private Transform m_GameCells;
        /// <summary>
        /// Layout anchors matched to cells by creation index; AddGameCells reads index 0 to n-1, so
        /// there must be at least as many entries as prizes.
        /// </summary>
        [SerializeField] private Transform[] m_CellPositions;
        
        [Header("ParticleSystem")]
        [SerializeField] private ParticleSystem m_StarParticles;

        #endregion //UI_PROPS

        private GetTextureFromURLService m_getTextureService;
        private Texture2D m_LoadedTexture;
        private PressYourLuckGameController m_controller;
        /// <summary>
        /// Filled by AddGameCells in shuffled order and set to null on dispose, which the intro
        /// coroutine checks for.
        /// </summary>
        private List<PressYourLuckGameCell> m_GameCellList;
        private AudioElement m_GameLoopAudio;
        /// <summary>
        /// Index into the shuffled m_GameCellList of the highlighted cell, written by the intro
        /// coroutine and possibly reassigned by the reveal.
        /// </summary>
        private int m_CurrentSelectedCell;
        /// <summary>
        /// Set once on press; the intro coroutine ends at its next check of it.
        /// </summary>
        private bool m_IsPressed;

        /* ------------------------------- PUBLIC METHODS -------------------------------- */
        #region PUBLIC_METHODS

//--------------------------------------
//  INIT/START/SETUP METHODS
//--------------------------------------
        public override void InitData(object _data)
        {
            base.InitData(_data);

            // An as-cast yields null for any other data type, and the lines below would then
            // throw.
            m_controller = _data as PressYourLuckGameController;

            // The list is created here, so AddGameCells can only be called after InitData.
            m_GameCellList = new List<PressYourLuckGameCell>();
            
            m_lblDisclaimer.text = AppContent.LocaleManagerInstance.GetCopy("CP_PRESS_YOUR_LUCK_DISCLAIMER_LBL");
            m_lblOfficialRulesBtn.text = AppContent.LocaleManagerInstance.GetCopy("CP_OFFICIAL_RULES_BTN");
            m_lblSweepstakesFactsBtn.text = AppContent.LocaleManagerInstance.GetCopy("CP_SWEEPSTAKES_FACTS_BTN");

            Dictionary<string, string> variables = new Dictionary<string, string>();
            variables.Add("CV_GAME_CURRENT_PROGRESS", m_controller.GetGameCurrentProgress);
            variables.Add("CV_GAME_TOTAL_PROGRESS", m_controller.GetGameTotalProgress);
            m_lblGameProgress.text = AppContent.LocaleManagerInstance.ReplaceVariables(AppContent.LocaleManagerInstance.GetCopy("CP_BONUS_GAME_PRESS_YOUR_LUCK_PROGRESS"), variables);

            AppContent.Instance.GlobalLoader.Show();

            // The press button stays hidden at scale zero until the PlayIn tween grows it.
            m_btnPress.transform.localScale = Vector3.zero;

            m_getTextureService = new GetTextureFromURLService(m_controller.BGUrl, null);
            // Handlers are attached before StartDownload so a result raised right away is not
            // missed.
            m_getTextureService.OnImageProcessedSuccess += HandleGetTextureFromURLOnSuccess;
            m_getTextureService.OnImageProcessedFailed += HandleGetTextureFromURLOnFailed;
            m_getTextureService.StartDownload();


        }
        public override void PlayIn()
        {
            // The modal starts collapsed; AnimateIn grows it once the texture has arrived.
            m_modalTransform.localScale = Vector3.zero;

            m_btnPress.transform.DOKill();
            // After a 0.75s delay the button grows to 1.05 over 0.5s, then the pulse loop takes
            // over; DOKill first drops any running scale tween.
            m_btnPress.transform.DOScale(1.05f, 0.5f).SetDelay(0.75f).SetEase(Ease.OutQuad).OnComplete(DoPressButtonPulse);            
        }
        public override void AnimateIn()
        {
            m_modalTransform.transform.DOScale(1, 0.5f).SetEase(Ease.OutQuad).OnComplete(PlayInComplete);
        }
        public override void PlayInComplete()
        {
            base.PlayInComplete();
            StartCoroutine(AnimateCellsIntro());
        }

        private IEnumerator AnimateCellsIntro()
        {
            // The handle is kept so the press handler and DisposeSelf can stop the loop.
            m_GameLoopAudio = AppContent.Instance.AudioManager.Play("press_your_luck_game_loop.wav", -1, -1);

            // Each outer pass restarts from cell 0, so the highlight cycles until the press.
            while (!m_IsPressed)
            {
                // Exits once disposed, because DisposeSelf nulls the list the loop indexes.
                if (IsDisposed || (m_GameCellList == null))
                {
                    StopCoroutine(AnimateCellsIntro());
                    yield break;
                }

                for (int i = 0; i < m_GameCellList.Count; i++)
                {
                    if (IsDisposed || (m_GameCellList == null))
                    {
                        StopCoroutine(AnimateCellsIntro());
                        yield break;
                    }

                    m_CurrentSelectedCell = i;

                    m_GameCellList[m_CurrentSelectedCell].SetSelectionActive(true);

                    // Checking the flag on both sides of the wait leaves the current cell
                    // highlighted when a press arrives, so the reveal starts from that cell.
                    if (m_IsPressed) { yield break; }

                    yield return new WaitForSeconds(ANIMATE_INTRO_SPEED);

                    if (m_IsPressed) { yield break; }

                    m_GameCellList[m_CurrentSelectedCell].SetSelectionActive(false);
                }
            }
        }

        /// <summary>
        /// Scales between 0.95 and 1.05 every 0.5s, a 1s cycle that reschedules itself until DOKill
        /// stops it.
        /// </summary>
        private void DoPressButtonPulse()
        {
            m_btnPress.transform.DOKill();
            m_btnPress.transform.DOScale(0.95f, 0.5f).SetEase(Ease.InOutQuad).OnComplete(() =>
            {
                m_btnPress.transform.DOScale(1.05f, 0.5f).SetEase(Ease.InOutQuad).OnComplete(DoPressButtonPulse);
            });
        }

        /// <summary>
        /// Squashes to 0.7 and back to 1.0, 0.2s in all, before the reveal; DOKill first stops the
        /// pulse loop.
        /// </summary>
        private void DoPressButtonPress()
        {
            m_btnPress.transform.DOKill();
            m_btnPress.transform.DOScale(0.7f, 0.1f).SetEase(Ease.Linear).OnComplete(() =>
            {
                m_btnPress.transform.DOScale(1.0f, 0.1f).SetEase(Ease.Linear).OnComplete(HandleRevealWinningTile);
            });
        }

//--------------------------------------
//  EVENT HANDLERS
//--------------------------------------

        private void HandleGetTextureFromURLOnFailed(object sender, EventArgs e)
        {
            // A late callback after dispose is ignored.
            if (IsDisposed) { return; }

            RemoveGetTextureServiceListeners();

            // The error URL is read from the service here, before CleanupGetTextureService sets it
            // to null.
            AppContent.UIFactory.ShowFatalError(GenericErrorDataVO.Create()
                .AddHeader("CP_GET_SCRATCH_CARD_TEXTURE_ERROR_HDR")
                .AddMessage("CP_GET_SCRATCH_CARD_TEXTURE_ERROR_BDY")
                .AddButton("CP_BTN_RESTART", AppContent.Instance.RestartApplication)
                .AddErrorDetails("Failed to get scratch card  bg by sign data.")
                .AddErrorURL(m_getTextureService.URL));

            CleanupGetTextureService();
        }

        private void HandleGetTextureFromURLOnSuccess(object sender, EventArgs e)
        {
            if (IsDisposed) { return; }

            // The texture is kept so DestroyLoadedTexture can free it on dispose.
            m_LoadedTexture = m_getTextureService.Texture2D;
            m_uiRawImage.texture = m_getTextureService.Texture2D;
            AppContent.Instance.GlobalLoader.Hide();

            Altetia.Util.UpdateUtil.CallLaterSeconds(0.5f, () => AnimateIn());

            // Handlers are unhooked before the service is disposed.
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
        /// Cells get indices 0, 1, 2... in enumerator order and are placed at the matching anchor,
        /// then the list is shuffled, so the highlight order differs from the layout; for three
        /// prizes the list might become cell 2, cell 0, cell 1.
        /// </summary>
        public void AddGameCells(IEnumerator<BonusGamePrizeDataVO> prizes, BonusGamePrizeDataVO bonusGamePrizeDataVO, bool isCashWinner)
        {
            int index = 0;

            while (prizes.MoveNext())
            {
                PressYourLuckGameCell cell = Cell.Create("PressYourLuckCell.prefab") as PressYourLuckGameCell;
                cell.Init(index, prizes.Current, bonusGamePrizeDataVO, isCashWinner);
                cell.SetContentPanel(m_GameCells);
                cell.transform.localPosition = m_CellPositions[index].transform.localPosition;
                m_GameCellList.Add(cell);
                index++;
            }

            RandomizeGameCells();
        }

        /// <summary>
        /// Fisher-Yates shuffle: each slot i swaps with a random slot from i up to Count-1 (the int
        /// Range maximum is exclusive), giving every order equal odds; an empty list is left
        /// unchanged.
        /// </summary>
        private void RandomizeGameCells()
        {
            for (int i = 0; i < m_GameCellList.Count; i++)
            {
                PressYourLuckGameCell tmpValue = m_GameCellList[i];
                int randomIndex = UnityEngine.Random.Range(i, m_GameCellList.Count);
                
                m_GameCellList[i] = m_GameCellList[randomIndex];
                m_GameCellList[randomIndex] = tmpValue;
            }
        }

        /// <summary>
        /// Listeners are removed first so a second click cannot close the game twice.
        /// </summary>
        private void HandleCloseBtnOnClick(object sender, UGUIInteractionEventArgs e)
        {
            RemoveListeners();

            m_controller.CloseGame();
        }

        private void HandlePressBtnOnClick(object sender, UGUIInteractionEventArgs e)
        {
            // Removing all listeners blocks a second press and closing during the reveal.
            RemoveListeners();

            m_IsPressed = true;

            if (m_GameLoopAudio != null)
            {
                m_GameLoopAudio.Stop();
            }

            DoPressButtonPress();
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
        /// If the highlighted cell is a winner, the first iteration breaks. Otherwise the first
        /// winner found swaps world positions and highlight with it, and m_CurrentSelectedCell
        /// moves to the winner. For example, with index 3 highlighted and the winner at index 1,
        /// cell 1 takes cell 3's spot and the index becomes 1. If no cell is a winner, the
        /// highlighted cell is revealed as it is.
        /// </summary>
        private void HandleRevealWinningTile()
        {
            //set the picked tile as won
            //if there is a winning tile somweher else swap the tile with the picked one
            for (int i = 0; i < m_GameCellList.Count; i++)
            {
                if (m_GameCellList[m_CurrentSelectedCell].IsWinner) { break; }
                else if (m_GameCellList[i].IsWinner)
                {
                    //do a simple swap to move the position to the tile that has been picked
                    Vector3 pos = m_GameCellList[i].transform.position;
                    m_GameCellList[i].transform.position = m_GameCellList[m_CurrentSelectedCell].transform.position;
                    m_GameCellList[i].SetSelectionActive(true);

                    m_GameCellList[m_CurrentSelectedCell].transform.position = pos;
                    m_GameCellList[m_CurrentSelectedCell].SetSelectionActive(false);

                    m_CurrentSelectedCell = i;
                    break;
                }
            }

            AppContent.Instance.AudioManager.Play("press_your_luck_reveal_01.wav", -1, 0);
            //do the reveal animation for the picked tile

            m_StarParticles.transform.position = m_GameCellList[m_CurrentSelectedCell].transform.position;
            m_StarParticles.Play();

            // The win modal opens only after the reveal tween completes.
            m_GameCellList[m_CurrentSelectedCell].Reveal(1f).OnComplete(HandlePrizeWinOnComplete);
        }

        private void HandlePrizeWinOnComplete()
        {
            m_controller.ShowGameWinModal();
        }

        protected override void AddListeners()
        {
            // These four subscriptions are mirrored one to one in RemoveListeners.
            m_btnClose.OnClick += HandleCloseBtnOnClick;
            m_btnPress.OnClick += HandlePressBtnOnClick;
            m_btnOfficialRules.OnClick += HandleOfficialRulesBtnOnClick;
            m_btnSweepstakesFacts.OnClick += HandleSweepstakesFactsBtnOnClick;
        }

        public override void RemoveListeners()
        {
            m_btnClose.OnClick -= HandleCloseBtnOnClick;
            m_btnPress.OnClick -= HandlePressBtnOnClick;
            m_btnOfficialRules.OnClick -= HandleOfficialRulesBtnOnClick;
            m_btnSweepstakesFacts.OnClick -= HandleSweepstakesFactsBtnOnClick;
        }

        public override void PlayOut()
        {
            m_modalTransform.transform.DOKill();
            // The modal collapses with a back ease before the base PlayOut runs.
            m_modalTransform.transform.DOScale(0, 0.5f).SetEase(Ease.InBack).OnComplete(base.PlayOut); ;
        }

        private void DestroyLoadedTexture()
        {
            if (m_LoadedTexture != null)
            {
                // A Texture2D created at runtime is not freed by garbage collection in Unity and
                // has to be destroyed explicitly.
                UnityEngine.Object.Destroy(m_LoadedTexture);
                m_LoadedTexture = null;
            }
        }

        protected override void DisposeSelf()
        {
            StopCoroutine(AnimateCellsIntro());

            DestroyLoadedTexture();
            // Unhooking before disposal keeps a pending download result from reaching this object.
            RemoveGetTextureServiceListeners();
            CleanupGetTextureService();

            RemoveListeners();

            m_controller = null;

            if (m_GameLoopAudio != null)
            {
                m_GameLoopAudio.Stop();
                m_GameLoopAudio = null;
            }

            if (m_GameCellList != null)
            {
                // Setting the list to null also makes the intro coroutine exit at its next check.
                m_GameCellList.Clear();
                m_GameCellList = null;
            }

            // Kills the pulse loop, which would otherwise keep rescheduling itself on a disposed
            // object.
            m_btnPress.transform.DOKill();

            base.DisposeSelf();
        }

        #endregion //PUBLIC_METHODS
    }
}
