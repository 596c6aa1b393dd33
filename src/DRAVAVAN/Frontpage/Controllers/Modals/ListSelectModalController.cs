/*
 * Modal controller for picking one string from a list. It holds a header, the current selection,
 * the options and a vertical pivot value for the view to read. After the view loads, it marks the
 * matching cell as selected and hides the loader. Tapping an option updates the selection, marks
 * the cells again and schedules the confirm step half a second later. Confirm raises Selected and
 * clears the modal stack and this controller.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Altetia.Events;
using Altetia.Util;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.UI;
using DRAVAVAN.Frontpage.UI.Cells.ListSelect;

namespace DRAVAVAN.Frontpage.Controllers.Modals
{
	/// <summary>
	/// List Select Modal Controller
	/// </summary>
    public class ListSelectModalController : AbstractModalController
    {
        #region Properties
        
        private string m_strHeaderCopy;
        /// <summary>
        /// Updated on each tap; listeners of Selected can read the final value through
        /// CurrentSelection.
        /// </summary>
        private string m_strCurrentSelection;
        private List<string> m_lstSelections;

        /// <summary>
        /// Defaults to 1 and is only passed through to the view via PivotY.
        /// </summary>
        private float m_PivotY;
        #endregion
        #region Events

        public event SelectEventHandler Selected;

        #endregion
        #region Initialization

        public ListSelectModalController(string headerCopy, string currentSelection, List<string> selections, float pivotY = 1f)
        {
            m_strHeaderCopy = headerCopy;
            m_strCurrentSelection = currentSelection;
            m_lstSelections = selections;

            m_PivotY = pivotY;
		}

        #endregion

        #region UI Update Properties

        /// <summary>
        /// Gets the header copy.
        /// </summary>
        /// <value>The header copy.</value>
        public string HeaderCopy
        {
            get { return m_strHeaderCopy; }
        }

        public string CurrentSelection
        {
            get { return m_strCurrentSelection; }
        }

        public IEnumerator<string> SelectionsIterator
        {
            // Each read returns a fresh enumerator positioned before the first item, over the live
            // list; changing the list during an iteration makes the next MoveNext throw.
            get { return m_lstSelections.GetEnumerator(); }
        }

        public float PivotY
        {
            get { return m_PivotY; }
        }

        #endregion

        protected override void HandleViewOnComplete(object sender, UILoaderEventArgs<AbstractModal> e)
        {
            base.HandleViewOnComplete(sender, e);

            // Runs after the base call, because RefreshSelections casts m_abstractModal.
            RefreshSelections();
            AppContent.Instance.GlobalLoader.Hide();
        }


        public void RegisterSelectBtnOnClick(string selection)
        {
            m_strCurrentSelection = selection;
            RefreshSelections();
            // The confirm step runs 0.5 s after the highlight has been refreshed, not immediately;
            // it is the same public method a confirm button can call.
            UpdateUtil.CallLaterSeconds(0.5f, RegisterConfirmBtnOnClick);
        }

        private void RefreshSelections()
        {
            // Update the currently selected state
            IEnumerator<ListSelectCell> cellItr = (m_abstractModal as ModalListSelect).SelectCellsIterator;
            while (cellItr.MoveNext())
            {
                // Uses exact string equality. With current selection "Sports", only a cell named
                // "Sports" is marked, not "sports". If no name matches, every cell ends up
                // unselected.
                cellItr.Current.IsSelected = cellItr.Current.SelectionName.Equals(m_strCurrentSelection);
            }
        }

        public void RegisterConfirmBtnOnClick()
        {
            // Listeners are notified before the modal stack and this controller are cleared.
            if (Selected != null)
            {
                Selected(this);
            }
            AppContent.UIFactory.ClearModalStack();
            AppContent.UIFactory.Clear(this);
        }


        public override void Show()
        {
            Show("ModalListSelect.prefab", null, new string[] { "LibraryAudio" });
        }
    }
}
