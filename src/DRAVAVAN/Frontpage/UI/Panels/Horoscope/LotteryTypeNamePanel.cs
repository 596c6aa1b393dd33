using System.Collections.Generic;
using Altetia.Core;
using DRAVAVAN.Frontpage.UI.Cells.LotteryResults;
using UnityEngine;
using Altetia.AssetManagement;
using Altetia.Util;
using UnityEngine.UI;

namespace DRAVAVAN.Frontpage.UI.Panels.Horoscope
{
	/// <summary>
	/// Lists lottery names, one cell per name. It follows the same Clear, Add, BuildScroller
	/// sequence as LotteryResultsPanel.
	/// </summary>
	public class LotteryTypeNamePanel : Panel
	{
		//=============================================================================
		// SERIALIZED ACCESSORS
		//=============================================================================

		[Header("Transforms:")]
		[SerializeField]
		private Transform m_resultsContentPanel;
		/// <summary>
		/// The scroll behaviour that BuildScroller fills with the recorded cell transforms.
		/// </summary>
		[SerializeField]
		[Header("Behaviours:")]
		private DRAVAVAN.Frontpage.UI.Controls.ScrollBehaviour m_scrollBehaviour;

		//=============================================================================
		// PRIVATE ACCESSORS
		//=============================================================================

		private List<RectTransform> m_lstCellTranforms;

		/*===========================================================================
		MONOBEHAVIOUR METHODS
		=============================================================================*/

		public override void Awake()
		{
			// Kept so the base Panel still caches its CanvasGroup.
			base.Awake();
		}

		/*===========================================================================
		PUBLIC METHODS
		=============================================================================*/

		/// <summary>
		/// Initializes the panel with the parent scroll rect which will be used by the LotteryName panels scroller
		/// </summary>
		/// <param name="parentScrollRect">Parent scroll rect.</param>
		public void Init(ScrollRect parentScrollRect)
		{
			// Init must come before Clear or Add, because both use this list.
			m_lstCellTranforms = new List<RectTransform>();
			// The outer scroll rect this panel's scroller is attached to.
			m_scrollBehaviour.SetRootScrollRect(parentScrollRect);
		}

		/// <summary>
		/// Removes the previous cells from the panels scroller object
		/// </summary>
		public void ClearPreviousLotteryResults()
		{
			// Cells are detached first so the layout drops them at once, because Destroy only
			// completes at the end of the frame.
			for (int i = 0; i < m_lstCellTranforms.Count; i++)
			{
				m_lstCellTranforms[i].transform.SetParent(null);
				GameObject.Destroy(m_lstCellTranforms[i].gameObject);
				// ReSharper disable once RedundantAssignment
				m_lstCellTranforms[i] = null;
			}

			// Clearing the list keeps destroyed objects from being passed to the scroller in a
			// later build.
			m_lstCellTranforms.Clear();
		}

		/// <summary>
		/// Adds the cell to the scroller.
		/// </summary>
		/// <param name="lottoName">Lotto name.</param>
		public void AddLotteryResult(string lottoName)
		{
			// Each name gets a fresh cell built from the prefab.
			var cell = Cells.Cell.Create("LotteryResultsLottoNameCell.prefab") as LotteryResultsLottoNameCell;
			cell.Init(lottoName);
			cell.SetContentPanel(m_resultsContentPanel);
			// The scroller sees this cell only after BuildScroller runs.
			m_lstCellTranforms.Add(cell.RectTransform);
		}

		/// <summary>
		/// Builds the scroller according to all the cells supplied to this panel.
		/// This method MUST be called otherwise the scroller will not be generated
		/// and the result of the scroller is not specified.
		/// </summary>
		public void BuildScroller()
		{
			// Deferred by one frame so the cell sizes are final before the scroller measures them.
			UpdateUtil.CallLaterFrames(1, () => {
				if (IsDisposed) {return;}
				m_scrollBehaviour.RefreshItemsInScroller(m_lstCellTranforms);
				// The scroller starts at the first name.
				m_scrollBehaviour.ResetScrollerToIndex(0);
			});
		}

		//=============================================================================
		// PRIVATE METHODS
		//=============================================================================

		/// <summary>
		/// Disposes the self.
		/// </summary>
		protected override void DisposeSelf()
		{
			// The base disposal also stops any tweens on the CanvasGroup.
			base.DisposeSelf();
		}
	}
}
