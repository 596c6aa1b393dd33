/*
 * Shows a scrollable list of lottery result cells. Init must run first, because it creates the
 * cell list and gives the root scroll rect to the scroll behaviour. Callers then clear the old
 * cells, add one cell per result and call BuildScroller. One frame later, BuildScroller hands the
 * collected RectTransforms to the scroll behaviour and scrolls to the first item.
 */
using Altetia.Core;
using System.Collections.Generic;
using UnityEngine;
using Altetia.AssetManagement;
using Altetia.Util;
using DRAVAVAN.Frontpage.UI.Cells.LotteryResults;

namespace DRAVAVAN.Frontpage.UI.Panels.LotteryResults
{
	public class LotteryResultsPanel : Panel
	{		
		//=============================================================================
		// SERIALIZED ACCESSORS
		//=============================================================================

		[Header("Transforms:")]
		[SerializeField]
		private Transform m_resultsContentPanel;
		[Header("Behaviours:")]
		[SerializeField]
		private DRAVAVAN.Frontpage.UI.Controls.ScrollBehaviour m_scrollBehaviour;

		private List<RectTransform> m_lstCellTranforms;

		/*===========================================================================
		PUBLIC METHODS
		=============================================================================*/

		public void Init(UnityEngine.UI.ScrollRect rootScrollRect)
		{
			m_lstCellTranforms = new List<RectTransform>();
			m_scrollBehaviour.SetRootScrollRect(rootScrollRect);
		}

		public void ClearPreviousLotteryResults()
		{
			for (int i = 0; i < m_lstCellTranforms.Count; i++)
			{
				// The cell is detached before Destroy because Destroy only takes effect at the end
				// of the frame, and the cell should leave the content panel at once.
				m_lstCellTranforms[i].transform.SetParent(null);
				GameObject.Destroy(m_lstCellTranforms[i].gameObject);
				// ReSharper disable once RedundantAssignment
				m_lstCellTranforms[i] = null;
			}
			
			m_lstCellTranforms.Clear();
		}

		public void AddLotteryResult(string date, IEnumerator<string> numbers,
			string multiplier, string special, string prize,
			string jackpotLblCopy, string nextDrawing, 
			string jackport)
		{
			var cell = Cells.Cell.Create("LotteryResultsCell.prefab") as LotteryResultsCell;
			cell.Init(date, numbers, multiplier, special, prize, jackpotLblCopy, nextDrawing, jackport);
			cell.SetContentPanel(m_resultsContentPanel);
			// Only the RectTransform is kept, because it is what BuildScroller passes to the
			// scroll behaviour and what ClearPreviousLotteryResults later destroys.
			m_lstCellTranforms.Add(cell.RectTransform);
		}

		public void BuildScroller()
		{
			UpdateUtil.CallLaterFrames(1, () =>
				{
					// The panel may be disposed during the one-frame wait, so this check stops the
					// callback from touching a disposed panel.
					if(IsDisposed) return;
					m_scrollBehaviour.RefreshItemsInScroller(m_lstCellTranforms);
					m_scrollBehaviour.ResetScrollerToIndex(0);
				});
		}

		//=============================================================================
		// PRIVATE METHODS
		//=============================================================================
		protected override void DisposeSelf()
		{
			base.DisposeSelf();
		}
	}
}
