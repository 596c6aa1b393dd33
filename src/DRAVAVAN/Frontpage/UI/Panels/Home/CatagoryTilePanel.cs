/*
 * Holds the home screen's category tiles and a separate add-category tile, and switches them
 * between normal and editing states. Init stores the two state callbacks, and callers then add
 * tiles with AddTile and AddCategoryTile. SwitchToEditingState puts every tile into editing and
 * reports it. SwitchToNormalState sorts the tiles, collects the ids of those still active and
 * hands that list to the finished-edit callback.
 */
#pragma warning disable 0219, 0414
using DRAVAVAN.Frontpage.UI.Cells.Home;
using System.Collections.Generic;
using Altetia.Util;
using UnityEngine;
using UnityEngine.UI;
using System;
using DRAVAVAN.Frontpage.UI.Cells;
using DRAVAVAN.Frontpage.UI.Controls;
using DRAVAVAN.Frontpage.Data.Content;

namespace DRAVAVAN.Frontpage.UI.Panels.Home
{
	public class CatagoryTilePanel : Panel
	{
		#region Inspector
		[SerializeField] private Transform m_tileContentPanel = null;

		#endregion

		#region Properties
		public bool IsEditingState
		{
			get { return m_bIsEditingState; }
		}
		#endregion

		#region Fields
		private List<CatagoryTileHomeCell> m_tiles = null;
		private AddCategoryTileHomeCell m_addCategoryTile = null;
		private Action<List<string>> m_handleTilesFinishedEdit = null;
		private Action m_handleTilesEdit = null;
		/// <summary>
		/// Reused between edits: it is cleared on each return to normal state, so anyone holding
		/// the earlier list sees it change.
		/// </summary>
		private List<string> m_lstCellIds = null;
		private bool m_bIsEditingState = false;
		#endregion

		#region monobehaviours
		public override void Awake()
		{
			base.Awake();
			m_tiles = new List<CatagoryTileHomeCell>();
			m_lstCellIds = new List<string>();
			m_bIsEditingState = false;
		}

		#endregion

		#region Methods
		public void Init(Action handleTileEdit, Action<List<string>> handleTilesFinishedEdit)
		{
			m_handleTilesFinishedEdit = handleTilesFinishedEdit;
			m_handleTilesEdit = handleTileEdit;
		}

		public void AddTile(int tileId, string tileCopy, string tileImageUrl, string action, int categoryId, Action<string, string, int> btnOnClickHandler, ScrollRect mainScrollRect, Action<CatagoryTileHomeCell> handleTileCloseBtnOnClick, ScrollRect sr, PullToRefreshBehaviour refreshBehaviour)
		{
			CatagoryTileHomeCell cell = Cell.Create("HomeCellCatagoryTile.prefab") as CatagoryTileHomeCell;
			cell.Init(tileId, tileCopy, tileImageUrl, action, categoryId, btnOnClickHandler, mainScrollRect, this, handleTileCloseBtnOnClick, sr,  refreshBehaviour);
			cell.SetContentPanel(m_tileContentPanel);

			m_tiles.Add(cell);
		}

		/// <summary>
		/// The "+" tile after the category tiles: it adds a category, or in edit mode ends editing.
		/// It sits outside the tile content panel, so counting, sorting and moving tiles skip it.
		/// </summary>
		public void AddCategoryTile(Action handleAddCategoryOnClick, Action handleTileEditDoneOnClick, ScrollRect sr, PullToRefreshBehaviour refreshBehaviour)
		{
			m_addCategoryTile = Cell.Create("HomeAddCatagoryTile.prefab") as AddCategoryTileHomeCell;
			m_addCategoryTile.Init(handleAddCategoryOnClick, handleTileEditDoneOnClick, sr, refreshBehaviour);
			m_addCategoryTile.SetContentPanel(transform);
		}

		public void AnimateTilesIn(float mainDelay, Action animateUIComplete)
		{
			float delay = 0.0f;
			foreach(CatagoryTileHomeCell tile in m_tiles)
			{
				tile.AnimateIn(mainDelay + delay);

				// Staggers tiles by 0.1 s: with mainDelay 0.5 and four tiles they start at 0.5,
				// 0.6, 0.7 and 0.8, and the add tile at 0.9.
				delay += 0.1f;
			}
			if (m_addCategoryTile != null)
			{
				m_addCategoryTile.AnimateIn(mainDelay + delay, delegate { });
			}

			// The completion callback waits only the summed stagger, 0.4 s in that case, without
			// mainDelay.
			UpdateUtil.CallLaterSeconds(delay, animateUIComplete);
		}

		public bool SwitchToNormalState()
		{
			// Returns false without calling back when not editing, so callers can tell whether an
			// edit ended.
			if (m_bIsEditingState == false)
			{
				return false;
			}

			m_bIsEditingState = false;
			if (m_addCategoryTile != null)
			{
				m_addCategoryTile.SetNormalMode();
			}

			// Uses the tiles' default comparison, so after editing the list order follows it.
			m_tiles.Sort();
			m_lstCellIds.Clear();
			foreach (CatagoryTileHomeCell tile in m_tiles)
			{
				tile.SwitchCellToNormalState();

				// Inactive tiles are left out of the reported ids.
				if (tile.gameObject.activeSelf)
				{
					m_lstCellIds.Add(tile.TileId.ToString());
				}
			}

			m_handleTilesFinishedEdit(m_lstCellIds);

			return true;
		}

		public void SwitchToEditingState()
		{
			// No guard: calling this while already editing reruns every tile switch and the edit
			// callback.
			m_bIsEditingState = true;

			foreach (CatagoryTileHomeCell tile in m_tiles)
			{
				tile.SwitchCellToEditingState();
			}
			if (m_addCategoryTile != null)
			{
				m_addCategoryTile.SetEditMode();
			}
			m_handleTilesEdit();
		}

		#endregion
	}
}
