/*
 * Lays out search-term chips across two rows of the panel, each row with its own width budget.
 * Awake and ClearSearchTerms set each budget to the panel width less 30. AddSearchTerm creates a
 * chip and, one frame later, charges the chip's width to the second row first and then to the
 * first row, parenting the chip to whichever row still fits. AnimateIn shows the panel either with
 * a fade or at once.
 */
using DRAVAVAN.Frontpage.UI.Cells;
using DRAVAVAN.Frontpage.UI.Cells.Home;
using DRAVAVAN.Frontpage.Data.Content;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using Altetia.Util;
using DRAVAVAN.Frontpage.UI.Controls;

namespace DRAVAVAN.Frontpage.UI.Panels.Home
{
	public class SearchPanel : Panel
	{
		#region Editor Fields
		[SerializeField] private Transform m_firstLine;
		[SerializeField] private Transform m_secondLine;
		[SerializeField] private ScrollRect m_panelScrollRect;
		#endregion
		
		#region Private Fields
		private float m_firstLineWidth;
		private float m_secondLineWidth;
		#endregion
	
		#region Constructors
		public override void Awake()
		{
			base.Awake();
			
			m_uiCanvasGroup.alpha = 0f;
			// Both rows start with the same budget: a panel 300 wide gives 270 for each row.
			m_firstLineWidth = ((RectTransform)transform).sizeDelta.x - 30f;
			m_secondLineWidth = ((RectTransform)transform).sizeDelta.x - 30f;
		}
		#endregion
		
		#region Public Methods
		public void AnimateIn(float delay)
		{
			if (m_bCanvasGroupExists)
			{
				if (!AppContent.Instance.HasSeenLobby)
				{
					// Before the lobby has been seen, the panel fades in over one second after the
					// delay; otherwise it appears at once.
					m_uiCanvasGroup.DOFade(1f, 1f).SetEase(Ease.OutQuad).SetDelay(delay);
				}
				else
				{
					m_uiCanvasGroup.alpha = 1f;
				}
			}
		}

		public SearchTermCell AddSearchTerm(string searchTerm, ScrollRect sr, PullToRefreshBehaviour refreshBehaviour)
		{
			SearchTermCell cell = Cell.Create("HomeSearchTermCell.prefab") as SearchTermCell;
			
			// The chip gets a click callback that does nothing.
			cell.Init(searchTerm,() => { return; }, sr, refreshBehaviour);
			
			//shunt into place on next frame
			UpdateUtil.CallLaterFrames(1, ()=> {
				// This runs one frame after the chip is created. The second-row budget is charged
				// even when the chip doesn't fit, so once it goes negative every later chip falls
				// through to the first row. With 270 per row, a chip of 100 leaves 170 on the
				// second row. A chip of 200 then makes that -30, so it is charged to the first row
				// instead, leaving 70 there. A chip that fits neither row keeps the parent
				// Cell.Create gave it.
				float newWidth = ((RectTransform)cell.transform).sizeDelta.x;
				m_secondLineWidth -= newWidth;
				if (m_secondLineWidth >= 0)
				{
						cell.SetContentPanel(m_secondLine);
				}
				else
				{
					m_firstLineWidth -= newWidth;
					if (m_firstLineWidth >= 0)
					{
						cell.SetContentPanel(m_firstLine);
					}
				}	
			});
			
			return cell;
		}

		/// <summary>
		/// Takes an earlier load's chips out of the rows and gives the rows their full width again, so
		/// a reload shows its terms once.
		/// </summary>
		public void ClearSearchTerms()
		{
			foreach (Transform line in new[] { m_firstLine, m_secondLine })
			{
				foreach (Transform chip in line)
				{
					Destroy(chip.gameObject);
				}
			}
			m_firstLineWidth = ((RectTransform)transform).sizeDelta.x - 30f;
			m_secondLineWidth = ((RectTransform)transform).sizeDelta.x - 30f;
		}
		#endregion
		#region Disposal
		protected override void DisposeSelf()
		{
			base.DisposeSelf();
		}
		#endregion
	}
}
