/*
 * Shows one daily checklist entry. Init sets the text and completion flag, and every write to
 * IsGameComplete switches between the complete and incomplete objects so exactly one of them is
 * active.
 */
using System;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.UI.Controls;
using TMPro;
using UnityEngine;

namespace DRAVAVAN.Frontpage.UI.Cells.BonusGame
{
    public class BonusGameDailyCheckListCell : Cell
    {
        [SerializeField]
        TextMeshProUGUI m_lblCheckListItemDetails;

        [SerializeField]
        GameObject m_goComplete;

        [SerializeField]
        GameObject m_goIncomplete;

        bool m_bIsGameComplete;

        public BonusGameDailyCheckListCell()
        {
        }

        /// <summary>
        /// The setter refreshes the visuals on every write, even when the value does not change.
        /// </summary>
        public Boolean IsGameComplete
        {
            get { return m_bIsGameComplete; }
            set
            {
                m_bIsGameComplete = value;
                UpdateChecklistGo();
            }
        }

        public void Init(string checkListItemDetails, Boolean isGameComplete = false)
        {
            m_lblCheckListItemDetails.text = checkListItemDetails;
            IsGameComplete = isGameComplete;
        }

        void UpdateChecklistGo()
        {
            m_goComplete.SetActive(m_bIsGameComplete);
            m_goIncomplete.SetActive(!m_bIsGameComplete);
        }

        protected override void DisposeSelf()
        {
        }
    }
}
