/*
 * Lays out sub-category cells two per row, centred across the panel, and opens or shuts the panel
 * by tweening a LayoutElement's preferred height. AddCategory fills the cell list, and
 * BuildWordCloud positions the cells and records the full height and a hide delay. ShowPanel and
 * HidePanel read those values, so BuildWordCloud must run before either, or both tween toward
 * zero.
 */
#pragma warning disable 0219, 0414
using UnityEngine;
using TMPro;
using System.Collections.Generic;
using DG.Tweening;
using DRAVAVAN.Frontpage.UI.Cells.CategorySelect;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.UI.Cells;

namespace DRAVAVAN.Frontpage.UI.Panels.CategorySelect
{
	public class SubCategoryListPanel : Panel
	{
		#region Inspector
		[Header("Transforms:")]
		[SerializeField] private Transform m_contentPanel = null;

        [Header("Layout Elements:")]
		[SerializeField] private UnityEngine.UI.LayoutElement m_uiLayoutElement = null;

		[Header("Rect Transforms:")]
		[SerializeField] private RectTransform m_uiRectTransform = null;
		[SerializeField] private float m_fSpacing = 0;

		#endregion

		#region Properties
		public List<CategorySelectCell> SubCategorySelectCells
		{
			get { return m_lstSubCategorySelectCells; }
		}

		#endregion

		#region Fields
		private List<CategorySelectCell> m_lstSubCategorySelectCells = null;
		/// <summary>
		/// Overwritten by each AddCategory, so every row uses the last added cell's height.
		/// </summary>
		private float m_fCellHeight = 0.0f;
		private float m_SubListHeight = 0.0f;
		private float m_HideDelay = 0.0f;

		#endregion

		#region monobehaviours
		public override void Awake()
		{
			base.Awake();
			m_lstSubCategorySelectCells = new List<CategorySelectCell>();
		}
		#endregion

		public Tweener ShowPanel()
		{
			float preferredHeight = 0.0f;
			// Show and hide share this id, so whichever of the two tweens is running is killed
			// before the new one starts.
			uint tweenId = (uint)m_uiLayoutElement.GetHashCode();
			DOTween.Kill(tweenId);

			// Always starts from zero, not from the current height.
			return DOTween.To(() => preferredHeight, value => preferredHeight = value, m_SubListHeight, 0.75f).SetId(tweenId).OnUpdate(() =>
			{
				if (m_uiLayoutElement != null)
				{
					m_uiLayoutElement.preferredHeight = preferredHeight;
				}
			});
		}

		public Tweener HidePanel()
		{
			float preferredHeight = m_SubListHeight;
			uint tweenId = (uint)m_uiLayoutElement.GetHashCode();
			DOTween.Kill(tweenId);

			return DOTween.To(() => preferredHeight, value => preferredHeight = value, 0.0f, 0.75f).SetId(tweenId).OnUpdate(() =>
			{
				if (m_uiLayoutElement != null)
				{
					m_uiLayoutElement.preferredHeight = preferredHeight;
				}
			}).SetDelay(m_HideDelay);
		}

		public void AddCategory(int categoryId, bool active, string categoryName, CategorySelectCell parentCategory, Color categoryColor)
		{
			CategorySelectCell cell = Cell.Create("SubCategorySelectCell.prefab") as CategorySelectCell;
			cell.SetContentPanel(m_contentPanel);
			m_fCellHeight = cell.RectTransform.rect.height;
			m_lstSubCategorySelectCells.Add(cell);
		}

		public void BuildWordCloud()
		{
			CategorySelectCell cell = null;
			int rowCount = 0;
			for (int i = 0; i < m_lstSubCategorySelectCells.Count; i++)
			{
				cell = m_lstSubCategorySelectCells[i];
				if (i + 1 < m_lstSubCategorySelectCells.Count)
				{
					// Centres the pair by their combined width: in a panel 600 wide with cells 200
					// and 150, x = (600 - 350) * 0.5 = 125, and the second cell sits at 125 + 200
					// + 2 * spacing.
					float xPosition = ((m_uiRectTransform.rect.width - (cell.RectTransformCellMeasurement.rect.width + m_lstSubCategorySelectCells[i + 1].RectTransformCellMeasurement.rect.width)) * 0.5f);

					// Each row steps down by cell height plus twice the spacing; height 40 and
					// spacing 5 put row 1 at y = -50.
					cell.RectTransform.anchoredPosition = new Vector2(xPosition, (m_fCellHeight + m_fSpacing * 2) * -rowCount);
					m_lstSubCategorySelectCells[i + 1].RectTransform.anchoredPosition = new Vector2(xPosition + cell.RectTransformCellMeasurement.rect.width + m_fSpacing * 2, (m_fCellHeight + m_fSpacing * 2) * -rowCount);
					// Skips the partner that was just placed.
					i++;
				}
				else
				{
					cell.RectTransform.anchoredPosition = new Vector2((m_uiRectTransform.rect.width - cell.RectTransformCellMeasurement.rect.width)* 0.5f, (m_fCellHeight + m_fSpacing * 2) * -rowCount);
				}
				rowCount++;
			}

			// Five cells make three rows, so with the numbers above the height is 3 * 50 = 150 and
			// the hide delay is 0.3 s.
			m_uiLayoutElement.preferredHeight = (m_fCellHeight + m_fSpacing * 2) * rowCount;
			m_SubListHeight = m_uiLayoutElement.preferredHeight;
			m_HideDelay = 0.1f * rowCount;
		}

		protected override void DisposeSelf()
		{
			base.DisposeSelf();
		}
	}
}
