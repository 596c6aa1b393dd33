/*
 * Runs a six-cell scratch card. Three cells hold the server's real prize object and three hold
 * random decoys, and the cells are shuffled once in the constructor. The view reports each
 * scratched cell through CellRevealed. Once every distinct cell has been revealed, the controller
 * stops listening to the view, marks the card complete, highlights the winning cells and opens the
 * win prompt two seconds later. The completion flag decides whether CleanupController calls the
 * complete callback or the closed callback.
 */
using Altetia.Events;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Data.GamePath;
using DRAVAVAN.Frontpage.UI.Games;
using System.Collections.Generic;
using System;
using DRAVAVAN.Frontpage.Util;
using Altetia.Util;

namespace DRAVAVAN.Frontpage.Controllers.Games
{
	public class ScratchCardGameController : AbstractGameController
	{
        /// <summary>
        /// Decoy value pool, filled with the configured list twice. Each draw removes one entry.
        /// </summary>
        private readonly List<int>								    	m_lstFakePrizes;
        private readonly GameResultDataVO							    m_voScratchCardResultData;
        /// <summary>
        /// Distinct cell IDs the view has reported. The card is complete when this count equals the
        /// number of cells.
        /// </summary>
        private readonly List<int>										m_lstRevealedCellIds;
		private readonly List<BonusGamePrizeDataVO>						m_lstGamePrizeVOs;
		private readonly Dictionary<string, string>                     m_dicTrackingParams;
        private readonly int                                            m_nCurrentProgress;
		private readonly int                                            m_nTotalProgress;
        private bool															m_bScratchCardComplete;
        private Action															m_onGameComplete;
		private Action															m_onGameClosed;
		
		public ScratchCardGameController(GameResultDataVO scratchCardResultDataVO, int currentProgress, int totalProgress, Action OnGameComplete, Action OnGameClosed)
		{
            m_dicTrackingParams = new Dictionary<string, string>();
            m_dicTrackingParams.Add("currentProgress", currentProgress.ToString());
            m_dicTrackingParams.Add("totalProgress", totalProgress.ToString());

            m_lstFakePrizes = new List<int>();
			m_lstFakePrizes.AddRange(AppContent.Instance.AppData.Config.FakeScratchCardPrizes);
			m_lstFakePrizes.AddRange(AppContent.Instance.AppData.Config.FakeScratchCardPrizes);
			
            m_voScratchCardResultData = scratchCardResultDataVO;
			
			m_lstRevealedCellIds = new List<int>();
			m_lstGamePrizeVOs = new List<BonusGamePrizeDataVO>();

            m_nCurrentProgress = currentProgress;
            m_nTotalProgress = totalProgress;
			
			m_onGameComplete = OnGameComplete;
			m_onGameClosed = OnGameClosed;
			
			m_bScratchCardComplete = false;
			
			CreatePrizes();
		}
		
		public string GetGameCurrentProgress()															{ return m_nCurrentProgress.ToString(); }										
		public string GetGameTotalProgress()															{ return m_nTotalProgress.ToString(); }
		public string GetGameTopPrize()										                            { return m_voScratchCardResultData.TopPrize; }
		public string ScratchCardBGUrl																	{ get { return m_voScratchCardResultData.BackgroundImgURL; } }
		
		/// <summary>
		/// Hands the view an enumerator over the shuffled cells and CellRevealed as its per-cell
		/// callback.
		/// </summary>
		protected override void HandleViewOnComplete(object sender, UILoaderEventArgs<AbstractGame> e)	
		{
			base.HandleViewOnComplete(sender, e);
			
            (m_abstractGame as GameScratchCard).AddScratchCardCells(m_lstGamePrizeVOs.GetEnumerator(), m_voScratchCardResultData.BonusGamePrizeDataVO, m_voScratchCardResultData.ClaimWinner, CellRevealed);

		    AppContent.Instance.GlobalLoader.Hide();
		}
		
		public override void Show()
		{
			Show("GameScratchCard.prefab", null, new string[] { "LibraryAudio", "LibraryCommonUIAssets", "LibraryScratchCardUIAssets" });
		}

        /// <summary>
        /// Resetting the flag makes cleanup report a close rather than a completion.
        /// </summary>
        public void CloseScratchCardGame()
		{	
			m_bScratchCardComplete = false;
			ClearView();
		}
		
        public void ShowOfficialRules()
        {   
            AppContent.Instance.OpenInternalURL(m_voScratchCardResultData.RulesUrl, null);
        }

        public void ShowSweepsakeFacts()
        {
            AppContent.Instance.OpenInternalURL(m_voScratchCardResultData.FactsUrl, null);
        }

		/// <summary>
		/// Repeat reports of the same cell are ignored, so scratching a cell twice cannot move the
		/// card toward completion.
		/// </summary>
		private void CellRevealed(int cellId)
		{
			if (m_lstRevealedCellIds.Contains(cellId))
			{
				return;
			}
			
			m_lstRevealedCellIds.Add(cellId);
			
			// With six cells, the sixth distinct ID passes this check. View listeners are removed
			// before the flag is set and the win sequence starts.
			if (CheckCardCompletion())
			{   
				(m_abstractGame as GameScratchCard).RemoveListeners();
				m_bScratchCardComplete = true;
				ShowScratchCardWinModal();
			}
		}
		
		private void ShowScratchCardWinModal()
		{
			(m_abstractGame as GameScratchCard).ShowWinningCells();
			
			UpdateUtil.CallLaterSeconds(2.0f, () => 
			{
				AppContent.UIFactory.Create(new Controllers.Prompts.GameWinPromptController(m_voScratchCardResultData, this));	
			});
		}
		
		private bool CheckCardCompletion()
		{
			if (m_lstRevealedCellIds.Count.Equals(m_lstGamePrizeVOs.Count))
			{
				return true;
			}
			return false;
		}
		
		private void CreatePrizes()
		{
			System.Random rand = new System.Random();
			BonusGamePrizeDataVO prize = null;
			// The first three passes add the same real prize instance, so three cells match. The
			// last three are new decoys. rand.Next(0, 2) returns 0 or 1, so a decoy is cash on 1
			// and token on 0.
			for (int i = 0; i < 6; i++)
			{
				if (i < 3)
				{
					m_lstGamePrizeVOs.Add(m_voScratchCardResultData.BonusGamePrizeDataVO);
				}
				else
				{
					prize = new BonusGamePrizeDataVO();
					prize.PrizeType = new BonusGamePrizeDataVO.PrizeTypeDataVO();
					prize.PrizeType.Name = rand.Next(0, 2) == 1 ? BonusGamePrizeDataVO.PRIZE_TYPE_CASH : BonusGamePrizeDataVO.PRIZE_TYPE_TOKEN;
					prize.PrizeType.Description = prize.PrizeType.Name;
					int prizeValue = GetRandomPrize(rand);
					// A decoy is redrawn until its value differs from the real prize value, so
					// only the three winning cells share that amount, or until the pool is spent.
					while (prizeValue == m_voScratchCardResultData.BonusGamePrizeDataVO.PrizeValue && m_lstFakePrizes.Count > 0)
					{
						prizeValue = GetRandomPrize(rand);
					}
					prize.PrizeValue = prizeValue;
					
					m_lstGamePrizeVOs.Add(prize);
				}
			}
			// Reorders the cells with a uniform random shuffle.
			m_lstGamePrizeVOs.Shuffle();
		}
	
		/// <summary>
		/// Draws and removes one pool value. Next excludes its upper bound, so the index is in
		/// 0..Count-2, or 0 with one value left. An empty pool yields 10.
		/// </summary>
		public int GetRandomPrize(System.Random seed)
		{
		    if (m_lstFakePrizes.Count == 0)
		    {
                return 10;
		    }
		    
			int index = seed.Next(0, m_lstFakePrizes.Count - 1);
			int returnValue = m_lstFakePrizes[index];
			m_lstFakePrizes.RemoveAt(index);
			return returnValue;
		}

        protected override void HandleOnPlayOutComplete(object sender, UIEventArgs e)
		{
			base.HandleOnPlayOutComplete(sender, e);
			AppContent.UIFactory.Clear(this);
		}
		
		/// <summary>
		/// Calls one callback chosen by the completion flag, then empties the lists and drops both
		/// callbacks before the base cleanup.
		/// </summary>
		protected override void CleanupController()
		{	
			if (m_bScratchCardComplete)
			{
				m_onGameComplete();
			}
			else
			{
				m_onGameClosed();
			}
			
			m_lstFakePrizes.Clear();
			m_lstGamePrizeVOs.Clear();
			m_lstRevealedCellIds.Clear();
			
			m_dicTrackingParams.Clear();
			
			m_onGameComplete = null;
			m_onGameClosed = null;

            base.CleanupController();
		}	
	}
}
