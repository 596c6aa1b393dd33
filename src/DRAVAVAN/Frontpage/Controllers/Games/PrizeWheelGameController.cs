/*
 * Builds and runs a sixteen-segment prize wheel: the server's real prize plus fifteen decoys of
 * alternating type, with values drawn without replacement from a configured pool. All setup
 * happens in the constructor. CreatePrizes makes the decoys, and OrganizeRandomizedList shuffles
 * them, puts the lowest-valued token cell first, alternates cash and token after it and records
 * the real prize's position. The loaded wheel view receives the ordered segments. m_bGameComplete
 * is set by ShowGameWinModal and cleared by CloseGame, and it picks the callback CleanupController
 * fires.
 */
using Altetia.Events;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Data.GamePath;
using DRAVAVAN.Frontpage.UI.Games;
using System.Collections.Generic;
using System;
using DRAVAVAN.Frontpage.Controllers.Prompts;
using DRAVAVAN.Frontpage.Util;
using UnityEngine;
using Altetia.Data;
using Altetia.Util;

namespace DRAVAVAN.Frontpage.Controllers.Games
{
	public class PrizeWheelGameController : AbstractGameController
	{
		private readonly List<int>								    	m_lstFakePrizes;
        private readonly GameResultDataVO								m_voGameResultData;
		private readonly List<BonusGamePrizeDataVO>						m_lstGamePrizeVOs;
        private readonly Dictionary<string, string>                     m_dicTrackingParams;
		private List<BonusGamePrizeDataVO>								m_lstCashPrize;
		private List<BonusGamePrizeDataVO>								m_lstTokenPrize;
        private readonly int                                            m_nCurrentProgress;
        private readonly int                                            m_nTotalProgress;
		private bool													m_bGameComplete;
		private Action													m_onGameComplete;
		private Action													m_onGameClosed;
		
		private int														m_PrizeValueIndex;
		
		public PrizeWheelGameController(GameResultDataVO gameResultDataVO, int currentProgress, int totalProgress, Action OnGameComplete, Action OnGameClosed)
		{
            m_dicTrackingParams = new Dictionary<string, string>();
            m_dicTrackingParams.Add("currentProgress", currentProgress.ToString());
            m_dicTrackingParams.Add("totalProgress", totalProgress.ToString());
            
            m_lstFakePrizes = new List<int>();
			// Each configured value enters the pool twice, and every draw removes one entry.
			m_lstFakePrizes.AddRange(AppContent.Instance.AppData.Config.FakePrizeWheelPrizes);
			m_lstFakePrizes.AddRange(AppContent.Instance.AppData.Config.FakePrizeWheelPrizes);
			
            m_voGameResultData = gameResultDataVO;
			
			m_lstGamePrizeVOs = new List<BonusGamePrizeDataVO>();
			m_lstCashPrize = new List<BonusGamePrizeDataVO>();
			m_lstTokenPrize = new List<BonusGamePrizeDataVO>();
			
			m_nCurrentProgress = currentProgress;
			m_nTotalProgress = totalProgress;

			m_onGameComplete = OnGameComplete;
			m_onGameClosed = OnGameClosed;
			
			m_bGameComplete = false;
			
			CreatePrizes();
		}
		
		public string GetGameCurrentProgress															{ get { return m_nCurrentProgress.ToString(); } }										
		public string GetGameTotalProgress																{ get { return m_nTotalProgress.ToString(); } }
		public string GameTopPrize																		{ get { return m_voGameResultData.TopPrize; } }
		public string BGUrl																				{ get { return m_voGameResultData.BackgroundImgURL; } }
		public int PrizeValueIndex																		{ get { return m_PrizeValueIndex; } }
		/// <summary>
		/// Reads the segment holding the real prize. It is valid only until CleanupController
		/// clears the list.
		/// </summary>
		public string WinningPrizeType																	{ get { return m_lstGamePrizeVOs[m_PrizeValueIndex].PrizeType.Name; } }
		
		protected override void HandleViewOnComplete(object sender, UILoaderEventArgs<AbstractGame> e)
		{
			base.HandleViewOnComplete(sender, e);
			
			(m_abstractGame as GamePrizeWheel).AddPrizeWheelCells(m_lstGamePrizeVOs.GetEnumerator(), m_voGameResultData.BonusGamePrizeDataVO, m_voGameResultData.ClaimWinner);
			
			AppContent.Instance.GlobalLoader.Hide();		
		}
		
		public override void Show()
		{
			Show("GamePrizeWheel.prefab", null, new string[] { "LibraryAudio", "LibraryCommonUIAssets", "LibraryPrizeWheelUIAssets", "LibraryPrizeWheelBGUIAssets", "LibraryScratchCardUIAssets" });
		}
		
		public void CloseGame()
		{	
			m_bGameComplete = false;
			ClearView();
		}
		
        public void ShowOfficialRules()
        {
            AppContent.Instance.OpenInternalURL(m_voGameResultData.RulesUrl, null);
        }

        public void ShowSweepsakeFacts()
        {
            AppContent.Instance.OpenInternalURL(m_voGameResultData.FactsUrl, null);
        }
		
		/// <summary>
		/// The flag is set before the two-second delay, so a cleanup during the wait still reports
		/// completion.
		/// </summary>
		public void ShowGameWinModal()
		{
			m_bGameComplete = true;
			UpdateUtil.CallLaterSeconds(2.0f, () => 	
			{
				AppContent.UIFactory.Create(new GameWinPromptController(m_voGameResultData, this));	
			});		
		}
		
		private void CreatePrizes()
		{
			System.Random rand = new System.Random();
			BonusGamePrizeDataVO prize = null;
			bool flag = false;
			
			m_lstGamePrizeVOs.Add(m_voGameResultData.BonusGamePrizeDataVO);
			
			// The flag is true for a real cash prize, so decoys run token, cash, token and so on,
			// flipping every pass. Either way the fifteen decoys plus the real prize give eight
			// cash and eight token cells, provided the real type is cash or token.
			flag = m_voGameResultData.BonusGamePrizeDataVO.PrizeType.Name == BonusGamePrizeDataVO.PRIZE_TYPE_CASH ? true : false;
			
			for (int i = 0; i < 15; i++)
			{
				prize = new BonusGamePrizeDataVO();
				prize.PrizeType = new BonusGamePrizeDataVO.PrizeTypeDataVO();
				prize.PrizeType.Name = flag ? BonusGamePrizeDataVO.PRIZE_TYPE_TOKEN : BonusGamePrizeDataVO.PRIZE_TYPE_CASH;
				prize.PrizeType.Description = prize.PrizeType.Name;
				int prizeValue = GetRandomPrize(rand);
				// A decoy is redrawn until its value differs from the real prize value, or until
				// the pool is spent.
				while (prizeValue == m_voGameResultData.BonusGamePrizeDataVO.PrizeValue && m_lstFakePrizes.Count > 0)
				{
					prizeValue = GetRandomPrize(rand);
				}
				prize.PrizeValue = prizeValue;
				
				m_lstGamePrizeVOs.Add(prize);
				
				flag = !flag;
			}
			
			OrganizeRandomizedList(rand);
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
		
		private void OrganizeRandomizedList(System.Random seed)
		{
			for (int i = 0; i < m_lstGamePrizeVOs.Count; i++)
			{
				BonusGamePrizeDataVO tempBonusGamePrizeDataVO = m_lstGamePrizeVOs[i];
				// Range excludes its int maximum, so each slot swaps with itself or a later one in
				// a Fisher-Yates pass.
				int randomIndex = UnityEngine.Random.Range(i, m_lstGamePrizeVOs.Count);
				m_lstGamePrizeVOs[i] = m_lstGamePrizeVOs[randomIndex];
				m_lstGamePrizeVOs[randomIndex] = tempBonusGamePrizeDataVO;
			}
			
			// Any type name other than cash is sorted into the token list.
			for (int i = 0; i < m_lstGamePrizeVOs.Count; i++)
			{
				if (m_lstGamePrizeVOs[i].PrizeType.Name == BonusGamePrizeDataVO.PRIZE_TYPE_CASH)
				{
					m_lstCashPrize.Add(m_lstGamePrizeVOs[i]);
				}
				else
				{
					m_lstTokenPrize.Add(m_lstGamePrizeVOs[i]);
				}
			}
			
			// Finds the lowest token value. i == 0 seeds the minimum, and on ties the earliest one
			// in shuffled order wins. Example: token values 50, 5, 20, 5 give index 1.
			int minTokenPrizeValue = 0;
			int indexOfMinTokenPrizeValue = 0;
			for (int i = 0; i < m_lstTokenPrize.Count; i++)
			{
				if (i == 0 || m_lstTokenPrize[i].PrizeValue < minTokenPrizeValue)
				{
					minTokenPrizeValue = m_lstTokenPrize[i].PrizeValue;
					indexOfMinTokenPrizeValue = i;
				}
			}
			
			m_lstGamePrizeVOs.Clear();
			
			// The lowest token takes slot 0. This needs at least one token cell, otherwise the
			// index throws ArgumentOutOfRangeException.
			m_lstGamePrizeVOs.Add(m_lstTokenPrize[indexOfMinTokenPrizeValue]);
			m_lstTokenPrize.RemoveAt(indexOfMinTokenPrizeValue);
			
			// Each cash cell is followed by the next remaining token while any are left. With
			// eight cash and seven remaining tokens, the order is the lowest token, then C T C T
			// and so on, ending on C, for sixteen segments.
			for (int i = 0; i < m_lstCashPrize.Count; i++)
			{
				m_lstGamePrizeVOs.Add(m_lstCashPrize[i]);
				if (i < m_lstTokenPrize.Count)
				{
					m_lstGamePrizeVOs.Add(m_lstTokenPrize[i]);
				}
			}
			
			// Only the real prize is that exact instance, so the first reference match is its
			// slot. The slot is 0 when the real prize was the lowest token.
			for (int i = 0; i < m_lstGamePrizeVOs.Count; i++)
			{
				if (m_lstGamePrizeVOs[i] == m_voGameResultData.BonusGamePrizeDataVO)
				{
					m_PrizeValueIndex = i;
					break;
				}
			}
		}
		
		protected override void HandleOnPlayOutComplete(object sender, UIEventArgs e)
		{
			base.HandleOnPlayOutComplete(sender, e);
			AppContent.UIFactory.Clear(this);
		}
		
		/// <summary>
		/// Calls one callback chosen by m_bGameComplete, then empties the lists and drops both
		/// callbacks before the base cleanup.
		/// </summary>
		protected override void CleanupController()
		{	
			if (m_bGameComplete)
			{
				m_onGameComplete();
			}
			else
			{
				m_onGameClosed();
			}
			
			m_lstFakePrizes.Clear();
			m_lstGamePrizeVOs.Clear();
			m_lstCashPrize.Clear();
			m_lstTokenPrize.Clear();
			
            m_dicTrackingParams.Clear();
			
			m_onGameComplete = null;
			m_onGameClosed = null;

            base.CleanupController();
		}	
	}
}
