/*
 * Shows one headline category as a selectable tile and keeps only one tile selected within a group
 * of sibling tiles. Init places the tile under its parent, fills its label and colours from the
 * HeadlineDataVO, applies the stored selection and subscribes to the button.
 * UpdateCategoryCellsList must hand over the group list before any click, because the click
 * handler walks that list to deselect the other tiles. SetSelected also writes the state back into
 * the data object, so the selection survives in the VO after the cell is disposed.
 */
using Altetia.UGUI.Controls;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.UI.Controls;
using DRAVAVAN.Frontpage.Net;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using LocaleCopy = DRAVAVAN.Frontpage.Data.Constants.CopyConstants;

namespace DRAVAVAN.Frontpage.UI.Cells.CategorySelect
{
    public class TutorialCategorySelectCell : Cell
    {
        [Header("RectTransforms")]
        [SerializeField]
        public RectTransform Visuals;

        [Header("Images")]
        [SerializeField]
        private Image BGFilled;

        [SerializeField]
        private Image BGOutlined;

        [SerializeField]
        private Image CheckMark;

        [SerializeField]
        private Image CheckMarkCircleFull;

        [SerializeField]
        private Image CheckMarkCircleHollow;

        [Header("GameObjects")]
        [SerializeField]
        private GameObject RecomendedBanner;

        [SerializeField]
        [Header("TextMeshProUGUIs")]
        private TextMeshProUGUI CategoryNameLbl;

        [SerializeField]
        private TextMeshProUGUI RecomendedLbl;

        [SerializeField]
        [Header("Buttons")]
        private FPButton SelectedBtn;
        
        private List<TutorialCategorySelectCell> m_AllCategoryCells;
        private SetHeadlinesService m_HeadlineService;

        public HeadlineDataVO DataVO { get; private set; }
        public bool IsSelected { get; private set; }
        
        public void Init(HeadlineDataVO vo, Transform parent)
        {
            DataVO = vo;
            // SetParent keeps the world transform by default, so the local position, rotation and
            // scale are reset afterwards to seat the tile at its parent's origin at unit size.
            transform.SetParent(parent);
            transform.localPosition = Vector3.zero;
            transform.localEulerAngles = Vector3.zero;
            transform.localScale = Vector3.one;
            RecomendedBanner.SetActive(DataVO.IsRecommeneded);
            RecomendedLbl.text = AppContent.LocaleManagerInstance.GetCopy(LocaleCopy.CP_CATEGORY_RECOMENDED);
            CategoryNameLbl.text = DataVO.Title.ToUpper();
            CheckMark.color = DataVO.Color;
            BGFilled.color = DataVO.Color;
            CheckMarkCircleHollow.color = DataVO.Color;
            // DataVO is assigned first because SetSelected writes the selection back into it.
            SetSelected(DataVO.IsSelected);
            AddListeners();
        }

        public void UpdateCategoryCellsList(List<TutorialCategorySelectCell> categoryCellList)
        {
            m_AllCategoryCells = categoryCellList;
        }

        /// <summary>
        /// A selected tile shows the filled background, check mark and full circle. An unselected
        /// tile shows the outline and the hollow circle. The button is non-interactive while the
        /// tile is selected, so a selected tile cannot be clicked again.
        /// </summary>
        public void SetSelected(bool isSelected)
        {
            IsSelected = isSelected;
            DataVO.IsSelected = IsSelected;
            SelectedBtn.IsInteractible = !isSelected;
            CheckMark.enabled = IsSelected;
            CheckMarkCircleFull.enabled = IsSelected;
            BGFilled.enabled = IsSelected;
            CheckMarkCircleHollow.enabled = !IsSelected;
            BGOutlined.enabled = !IsSelected;
        }

        /// <summary>
        /// Blocks clicks without touching the selection visuals; a later SetSelected(false) makes
        /// the button interactive again.
        /// </summary>
        public void DisableCell()
        {
            SelectedBtn.IsInteractible = false;
        }

        /// <summary>
        /// Disposes the held headline service and drops the reference, so a repeat call does
        /// nothing.
        /// </summary>
        private void ClearHeadlineService()
        {
            if (m_HeadlineService != null)
            {
                m_HeadlineService.Dispose();
                m_HeadlineService = null;
            }
        }

        /// <summary>
        /// Works like a radio group. For example, with A selected and B clicked, B becomes selected
        /// and A and C are set unselected. m_AllCategoryCells must already be set through
        /// UpdateCategoryCellsList.
        /// </summary>
        private void HandleSelectedBtnOnClick(object sender, UGUIInteractionEventArgs e)
        {
            if (!IsSelected)
            {
                SetSelected(true);

                foreach (TutorialCategorySelectCell cell in m_AllCategoryCells)
                {
                    // IsSelected was just set to true, so every other tile in the list receives
                    // false.
                    if (cell != this)
                        cell.SetSelected(!IsSelected);
                }
            }
        }

        private void AddListeners()
        {
            SelectedBtn.OnClick += HandleSelectedBtnOnClick;
        }

        private void RemoveListeners()
        {
            SelectedBtn.OnClick -= HandleSelectedBtnOnClick;
        }

        protected override void DisposeSelf()
        {
            RemoveListeners();
            ClearHeadlineService();
            DataVO = null;
            // Clears, in place, the list object that was passed in, and not a copy of it.
            m_AllCategoryCells?.Clear();
            m_AllCategoryCells = null;
            base.DisposeSelf();
        }
    }
}
