/*
 * Shows one selectable option as a text label in a list and passes that text to a caller-supplied
 * callback when its button is clicked. Init sets the text, the selection flag and the callback,
 * and subscribes to the button. The IsSelected setter restyles the label, and DisposeSelf
 * unsubscribes.
 */
using System;
using TMPro;
using UnityEngine;

namespace DRAVAVAN.Frontpage.UI.Cells.ListSelect
{
    public class ListSelectCell : Cell
    {
        [SerializeField]
        private TextMeshProUGUI m_lblSelection;

        [SerializeField]
        private Frontpage.UI.Controls.FPButton m_btnCell;

        [SerializeField]
        private TMPro.TextMeshProFont selectedFont;
        [SerializeField]
        private TMPro.TextMeshProFont deselectedFont;
        [SerializeField]
        private float selectedLineSpacing;
        [SerializeField]
        private float deselectedLineSpacing;

        private bool m_bIsSelected = false;

        private Action<string> m_handleSelectBtnOnClick = null;

        /// <summary>
        /// The label colors for the two states are fixed here, while each state's font and line
        /// spacing come from the serialized fields above.
        /// </summary>
        private readonly Color SELECTED_COLOR = new Color(0.2f, 0.2f, 0.2f);
        private readonly Color DESELECTED_COLOR = new Color(0.48f, 0.54f, 0.59f);

        public string SelectionName
        {
            get { return m_lblSelection.text; }
        }

        public bool IsSelected
        {
            get
            {
                return m_bIsSelected;
            }
            // Assigning IsSelected, even to its current value, reapplies the color, font and line
            // spacing for that state.
            set
            {
                m_bIsSelected = value;
                if (value)
                {
                    m_lblSelection.color = SELECTED_COLOR;
                    m_lblSelection.font = selectedFont;
                    m_lblSelection.lineSpacing = selectedLineSpacing;
                }
                else
                {
                    m_lblSelection.color = DESELECTED_COLOR;
                    m_lblSelection.font = deselectedFont;
                    m_lblSelection.lineSpacing = deselectedLineSpacing;
                }
            }
        }

        /// <summary>
        /// Init writes the backing field directly, so the label keeps its current styling until
        /// IsSelected is assigned.
        /// </summary>
        public void Init(string selectionName, Action<string> handleSelectBtnOnClick, bool isSelected = false)
        {
            m_lblSelection.text = selectionName;
            m_bIsSelected = isSelected;
            m_handleSelectBtnOnClick = handleSelectBtnOnClick;

            m_btnCell.OnClick += HandleBtnOnClick;
        }

        /// <summary>
        /// Passes the label's current text to the callback given to Init; SelectionName returns the
        /// same value.
        /// </summary>
        private void HandleBtnOnClick(object sender, Altetia.UGUI.Controls.UGUIInteractionEventArgs e)
        {
            m_handleSelectBtnOnClick(m_lblSelection.text);
        }

        protected override void DisposeSelf()
        {
            m_btnCell.OnClick -= HandleBtnOnClick;
            base.DisposeSelf();
        }
    }
}
