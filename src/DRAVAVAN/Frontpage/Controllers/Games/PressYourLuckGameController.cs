/*
 * Builds and runs a sixteen-cell Press Your Luck board: the server's real prize plus fifteen
 * decoys whose values are drawn without replacement from a configured pool. The constructor builds
 * the board at once. CreatePrizes makes decoys of alternating type, and OrganizeRandomizedList
 * shuffles the cells, interleaves cash and token cells and records where the real prize landed.
 * The loaded view receives the ordered cells. m_bGameComplete is set by ShowGameWinModal and
 * cleared by CloseGame, and it decides which constructor callback CleanupController fires.
 */
using Altetia.Events;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Data.GamePath;
using DRAVAVAN.Frontpage.UI.Games;
using System.Collections.Generic;
using System;
using DRAVAVAN.Frontpage.Util;
using UnityEngine;
using Altetia.Data;
using Altetia.Util;

namespace DRAVAVAN.Frontpage.Controllers.Games
{
	public class PressYourLuckGameController : AbstractGameController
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
		
		/// <summary>
		/// Slot of the real prize in the final ordered list, set by OrganizeRandomizedList.
		/// </summary>
		private int														m_PrizeValueIndex;
		
		public PressYourLuckGameController(GameResultDataVO gameResultDataVO, int currentProgress, int totalProgress, Action OnGameComplete, Action OnGameClosed)
		{
            m_dicTrackingParams = new Dictionary<string, string>();
            m_dicTrackingParams.Add("currentProgress", currentProgress.ToString());
            m_dicTrackingParams.Add("totalProgress", totalProgress.ToString());
            
            m_lstFakePrizes = new List<int>();
			// Adding the configured list twice puts each configured value into the pool two times.
			// Every draw removes one entry.
			m_lstFakePrizes.AddRange(AppContent.Instance.AppData.Config.FakePressYourLuckPrizes);
			m_lstFakePrizes.AddRange(AppContent.Instance.AppData.Config.FakePressYourLuckPrizes);
			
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
		/// Reads the cell holding the real prize. It is valid only until CleanupController clears
		/// the list.
		/// </summary>
		public string WinningPrizeType																	{ get { return m_lstGamePrizeVOs[m_PrizeValueIndex].PrizeType.Name; } }
		
		protected override void HandleViewOnComplete(object sender, UILoaderEventArgs<AbstractGame> e)
		{
			base.HandleViewOnComplete(sender, e);
			
            (m_abstractGame as GamePressYourLuck).AddGameCells(m_lstGamePrizeVOs.GetEnumerator(), m_voGameResultData.BonusGamePrizeDataVO, m_voGameResultData.ClaimWinner);

		    AppContent.Instance.GlobalLoader.Hide();
		}
		
		public override void Show()
		{
		    Show("GamePressYourLuck.prefab", null, new string[] { "LibraryAudio", "LibraryCommonUIAssets", "LibraryPressYourLuckUIAssets" });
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
		/// The flag is set at once, not inside the delayed call, so a cleanup during the two-second
		/// wait still reports completion.
		/// </summary>
		public void ShowGameWinModal()
		{
			m_bGameComplete = true;
		    UpdateUtil.CallLaterSeconds(2.0f, () =>
		    {
				AppContent.UIFactory.Create(new Controllers.Prompts.GameWinPromptController(m_voGameResultData, this));	
		    });
			
		}
		
		private void CreatePrizes()
		{
			System.Random rand = new System.Random();
			BonusGamePrizeDataVO prize = null;
			bool flag = false;
			
			m_lstGamePrizeVOs.Add(m_voGameResultData.BonusGamePrizeDataVO);
			
			// The flag starts true when the real prize is cash, so the first decoy is a token, and
			// it flips every pass. Example: a real cash prize gives token, cash, token and so on,
			// which is eight token and seven cash decoys, so the board has eight of each type. A
			// real token prize likewise gives eight cash and seven token decoys.
			flag = m_voGameResultData.BonusGamePrizeDataVO.PrizeType.Name == BonusGamePrizeDataVO.PRIZE_TYPE_CASH ? true : false;
			
            for (int i = 0; i < 15; i++)
			{
				prize = new BonusGamePrizeDataVO();
				prize.PrizeType = new BonusGamePrizeDataVO.PrizeTypeDataVO();
				prize.PrizeType.Name = flag ? BonusGamePrizeDataVO.PRIZE_TYPE_TOKEN : BonusGamePrizeDataVO.PRIZE_TYPE_CASH;
                prize.PrizeType.Description = prize.PrizeType.Name;
				int prizeValue = GetRandomPrize(rand);
				// A decoy is redrawn until its value differs from the real prize value, so no
				// decoy shows the winning amount, or until the pool is spent.
				while (prizeValue == m_voGameResultData.BonusGamePrizeDataVO.PrizeValue && m_lstFakePrizes.Count > 0)
				{
					prizeValue = GetRandomPrize(rand);
				}
                prize.PrizeValue = prizeValue;
                
                m_lstGamePrizeVOs.Add(prize);
				
				flag = !flag;
			}
			
			// After fifteen flips the flag is the opposite of the real prize's cash test. The
			// board therefore starts with the type opposite to the real prize.
			OrganizeRandomizedList(flag, rand);
		}
	
		/// <summary>
		/// Draws one pool value and removes it. System.Random.Next excludes its upper bound, so the
		/// index falls in 0..Count-2, or is 0 when one value is left. An empty pool yields 10.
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
		
		private void OrganizeRandomizedList(bool isCash, System.Random seed)
		{
			for (int i = 0; i < m_lstGamePrizeVOs.Count; i++)
			{
				BonusGamePrizeDataVO tempBonusGamePrizeDataVO = m_lstGamePrizeVOs[i];
				// Range with int arguments excludes its maximum, so each slot swaps with itself or
				// a later slot, which is a Fisher-Yates pass.
				int randomIndex = UnityEngine.Random.Range(i, m_lstGamePrizeVOs.Count);
				m_lstGamePrizeVOs[i] = m_lstGamePrizeVOs[randomIndex];
				m_lstGamePrizeVOs[randomIndex] = tempBonusGamePrizeDataVO;
			}
			
			// Any type name other than cash goes to the token list.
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
			
			m_lstGamePrizeVOs.Clear();
			
			// Interleaving by index needs the token list to be at least as long as the cash list.
			// With eight of each, this gives sixteen cells that alternate type, token first when
			// isCash is false.
			for (int i = 0; i < m_lstCashPrize.Count; i++)
			{
				if (isCash)
				{
					m_lstGamePrizeVOs.Add(m_lstCashPrize[i]);
					m_lstGamePrizeVOs.Add(m_lstTokenPrize[i]);
				}
				else
				{
					m_lstGamePrizeVOs.Add(m_lstTokenPrize[i]);
					m_lstGamePrizeVOs.Add(m_lstCashPrize[i]);
				}
			}
			
			// The real prize is the only cell that is that exact instance, so this reference check
			// matches a single index.
			for (int i = 0; i < m_lstGamePrizeVOs.Count; i++)
			{
				if (m_lstGamePrizeVOs[i] == m_voGameResultData.BonusGamePrizeDataVO)
				{
					m_PrizeValueIndex = i;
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
