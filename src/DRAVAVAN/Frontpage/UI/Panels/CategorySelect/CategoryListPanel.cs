/*
 * Holds one category cell created from a prefab. AddCategory sets it up with the headline data and
 * the view controller, parents it under the content transform and exposes it through ParentCell.
 */
using DRAVAVAN.Frontpage.Controllers.Views;
using DRAVAVAN.Frontpage.UI.Cells;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.UI.Cells.CategorySelect;
using UnityEngine;

namespace DRAVAVAN.Frontpage.UI.Panels.CategorySelect
{
    public class CategoryListPanel : Panel
    {
        #region Fields

        [SerializeField]
        private Transform m_contentPanel = null;

        private CategorySelectCell m_parentCell;
        /// <summary>
        /// This is null until AddCategory has run.
        /// </summary>
        public CategorySelectCell ParentCell => m_parentCell;

        #endregion

        #region Constructor

        public CategoryListPanel() { }

        public override void Awake()
        {
            base.Awake();
        }

        #endregion

        #region Public methods

        public void AddCategory(HeadlineDataVO vo, CategorySelectViewController controller)
        {
            // Each call creates a new cell and replaces this reference; an earlier cell stays
            // under the content panel but ParentCell no longer returns it. The as cast gives null
            // if the prefab's cell has another type.
            m_parentCell = Cell.Create("CategorySelectCell.prefab") as CategorySelectCell;
            m_parentCell.Init(vo, controller);
            m_parentCell.SetContentPanel(m_contentPanel);
        }

        #endregion

        #region Private methods

        protected override void DisposeSelf()
        {
            base.DisposeSelf();
        }

        #endregion
    }
}
