/*
 * Renders one selectable category as a two-state cell. Init copies the id, recommended flag,
 * selection state, title and colour from a HeadlineDataVO, applies the on or off look and
 * subscribes the button, whose click reports the id to the CategorySelectViewController and
 * switches the cell on. ShowCell and HideCell set the on or off look and then fade parts of it in
 * or out with DOTween after a delay. DisposeSelf unsubscribes and kills the tweens those methods
 * start.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Altetia.Util;
using DRAVAVAN.Frontpage.Net;
using Altetia.AssetManagement;
using Altetia.Events;
using Altetia.UGUI.Controls;
using DRAVAVAN.Frontpage.Controllers.Views;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Util;
using DRAVAVAN.Frontpage.UI.Controls;

namespace DRAVAVAN.Frontpage.UI.Cells.CategorySelect
{
    public class CategorySelectCell : 
        Cell
    {
        [Header("TextMeshProUGUIs:")]
        [SerializeField]
        TextMeshProUGUI m_lblCellMeasurement;
        [SerializeField]
        TextMeshProUGUI m_lblCategory;
        [SerializeField]
        TextMeshProUGUI m_lblRecomended;
        
        [Header("GameObjects:")]
        [SerializeField]
        GameObject m_goBorder;
        [SerializeField]
        GameObject m_goCellBg;
        [SerializeField]
        GameObject m_goCircleHollow;
        [SerializeField]
        GameObject m_goCircleFull;
        [SerializeField]
        GameObject m_goCheckmark;
        [SerializeField]
        GameObject m_RecomendedBanner;

        [Header("Images:")]
        [SerializeField]
        Image m_uiCellImage;
        [SerializeField]
        Image m_uiCircleImage;
        [SerializeField]
        Image m_uiCircleHollowImage;
        [SerializeField]
        Image m_uiCheckmarkImage;
        [SerializeField]
        Image m_uiBorder;

        //Toggle
        [SerializeField]
        [Header("Toggle:")]
        private Toggle m_uiToggle;

        [Header("FPButtons:")]
        [SerializeField]
        FPButton m_btnCell;

        [Header("Layout Elements:")]
        [SerializeField]
        LayoutElement m_uiLayoutElement;

        [Header("Rect Transforms:")]
        [SerializeField]
        RectTransform m_uiRectTransform;
        [SerializeField]
        RectTransform m_uiRectTransformCellMeasurement;

        /// <summary>
        /// Handle of the label fade tween from TMProUtil, kept so a new fade or TurnCellOn can stop
        /// the previous one first.
        /// </summary>
        private uint m_lblCategoryID;
        private int m_nCategoryId;
        /// <summary>
        /// 1 while the cell is on and 0 while it is off; m_nTotalStates is fixed at 2 by Init.
        /// </summary>
        private int m_nState;
        private int m_nTotalStates;

        private CategorySelectViewController viewController;
        private CategorySelectCell m_parentCell = null;
        private bool m_isButtonClicked;

        public int CategoryId
        {
            get { return m_nCategoryId; }
        }

        /// <summary>
        /// Reads the toggle, which TurnCellOn and TurnCellOff keep in step with the visuals.
        /// </summary>
        public bool IsSelected
        {
            get { return m_uiToggle.isOn; }
        }

        public string Title { get; private set; }


        public RectTransform RectTransform
        {
            get
            {
                return m_uiRectTransform;
            }
            set
            {
                m_uiRectTransform = value;
            }
        }

        public RectTransform RectTransformCellMeasurement
        {
            get
            {
                return m_uiRectTransformCellMeasurement;
            }
        }

        #region Unity Methods

        public override void Awake()
        {
            base.Awake();
            m_parentCell = null;
        }
        #endregion

        /// <summary>
        /// Call once per instance, because each call adds another click subscription that
        /// DisposeSelf removes only once.
        /// </summary>
        public void Init(HeadlineDataVO vo, CategorySelectViewController controller)
        {
            viewController = controller;
            m_nCategoryId = vo.Id;
            m_RecomendedBanner.SetActive(vo.IsRecommeneded);
            m_uiToggle.isOn = vo.IsSelected;
            m_nState = vo.IsSelected ? 1 : 0;
            // The toggle is set first, but TurnCellOn or TurnCellOff sets it again along with the
            // matching visuals.
            if(m_nState == 0)
            {
                TurnCellOff();
            }
            else
            {
                TurnCellOn();
            }
            m_nTotalStates = 2;
            m_btnCell.OnClick += HandleCellBtnOnClick;

            m_lblRecomended.text = AppContent.LocaleManagerInstance.GetCopy("CP_CATEGORY_RECOMENDED");
            
            Title = vo.Title.ToUpper();
            
            // Pads the title with spaces in the measurement label, so that label comes out wider
            // than the visible category text; its RectTransform is exposed as
            // RectTransformCellMeasurement.
            m_lblCellMeasurement.text = "            " + vo.Title.ToUpper() + "     ";
            m_lblCategory.text = vo.Title.ToUpper();
            // The category colour goes on the fill, the hollow circle and the checkmark; the
            // filled circle and the border keep their own colour.
            m_uiCellImage.color = vo.Color;
            m_uiCircleHollowImage.color = vo.Color;
            m_uiCheckmarkImage.color = vo.Color;
        }
        
        #region Event Handlers
        /// <summary>
        /// The controller is notified before the cell switches on; this handler never switches the
        /// cell off.
        /// </summary>
        private void HandleCellBtnOnClick(object sender, UGUIInteractionEventArgs e)
        {
            viewController.HandleHeadlineCellSelected(CategoryId);
            TurnCellOn();
        }
        #endregion

        #region Public Methods

	    /// <summary>
	    /// TurnCellOn sets full alpha, and the lines after it zero the label, fill, circle and
	    /// checkmark so the fades start from transparent. DOKill(false) stops earlier tweens
	    /// without snapping them to their end. Example: with delay 0.1 each part fades from 0 to 1
	    /// between 0.1 and 0.35 seconds.
	    /// </summary>
	    public void ShowCell(float delay)
	    {
            TurnCellOn();
            float animDuration = .25f;
            m_lblCategory.alpha = 0; 
            m_uiCellImage.color = new Color(m_uiCellImage.color.r, m_uiCellImage.color.g, m_uiCellImage.color.b, 0);;
            m_uiCircleImage.color = new Color(m_uiCircleImage.color.r, m_uiCircleImage.color.g, m_uiCircleImage.color.b, 0);;
            m_uiCheckmarkImage.color = new Color(m_uiCheckmarkImage.color.r, m_uiCheckmarkImage.color.g, m_uiCheckmarkImage.color.b, 0);;
            m_uiCircleImage.DOKill(false);
            m_uiCircleImage.DOFade(1, animDuration).SetDelay(delay);
            m_uiCellImage.DOKill(false);
            m_uiCellImage.DOFade(1, animDuration).SetDelay(delay);
            m_uiCheckmarkImage.DOKill(false);
            m_uiCheckmarkImage.DOFade(1, animDuration).SetDelay(delay);
            TMProUtil.Kill(m_lblCategoryID);
            m_lblCategoryID = TMProUtil.DOTweenTextMeshProUGUIFade(m_lblCategory, 1, animDuration, delay, Ease.Linear);
        }

        /// <summary>
        /// The off state applies at once, so the fill, filled circle and checkmark vanish right
        /// away; only the hollow circle, border and label fade from 1 to 0 over 0.15 seconds after
        /// the delay.
        /// </summary>
        public void HideCell(float delay)
        {
            TurnCellOff();
            float animDuration = .15f;
            m_lblCategory.alpha = 1; 
            m_uiCircleHollowImage.color = new Color(m_uiCircleHollowImage.color.r, m_uiCircleHollowImage.color.g, m_uiCircleHollowImage.color.b, 1);
            m_uiBorder.color = new Color(m_uiBorder.color.r, m_uiBorder.color.g, m_uiBorder.color.b, 1);    
            m_uiCircleHollowImage.DOKill(false);
            m_uiCircleHollowImage.DOFade(0, animDuration).SetDelay(delay);
            m_uiBorder.DOKill(false);
            m_uiBorder.DOFade(0, animDuration).SetDelay(delay);
            TMProUtil.Kill(m_lblCategoryID);
            m_lblCategoryID = TMProUtil.DOTweenTextMeshProUGUIFade(m_lblCategory, 0, animDuration, delay, Ease.Linear);
        }

        /// <summary>
        /// The label tween is killed before the alpha is forced to 1, so a running fade cannot
        /// overwrite it.
        /// </summary>
        public void TurnCellOn()
        {
            m_nState = 1;

            m_goBorder.SetActive(false);
            m_goCellBg.SetActive(true);
            m_goCircleHollow.SetActive(false);
            m_goCircleFull.SetActive(true);
            m_goCheckmark.SetActive(true);
            m_uiToggle.isOn = true;

            m_uiCellImage.color = new Color(m_uiCellImage.color.r, m_uiCellImage.color.g, m_uiCellImage.color.b, 1);
            m_uiCircleImage.color = new Color(m_uiCircleImage.color.r, m_uiCircleImage.color.g, m_uiCircleImage.color.b, 1);
            m_uiCheckmarkImage.color = new Color(m_uiCheckmarkImage.color.r, m_uiCheckmarkImage.color.g, m_uiCheckmarkImage.color.b, 1);
            TMProUtil.Kill(m_lblCategoryID);
            m_lblCategory.alpha = 1;
        }

        /// <summary>
        /// Unlike TurnCellOn, this leaves the label and its tween untouched, so the fade that
        /// HideCell starts right after it keeps running.
        /// </summary>
        public void TurnCellOff()
        {
            m_nState = 0;

            m_goBorder.SetActive(true);
            m_goCellBg.SetActive(false);
            m_goCircleHollow.SetActive(true);
            m_goCircleFull.SetActive(false);
            m_goCheckmark.SetActive(false);
            m_uiToggle.isOn = false;

            m_uiCircleHollowImage.color = new Color(m_uiCircleHollowImage.color.r, m_uiCircleHollowImage.color.g, m_uiCircleHollowImage.color.b, 1);
            m_uiBorder.color = new Color(m_uiBorder.color.r, m_uiBorder.color.g, m_uiBorder.color.b, 1);
        }
        #endregion

        /// <summary>
        /// Kills tweens on every image that ShowCell or HideCell can animate, plus the label fade.
        /// </summary>
        protected override void DisposeSelf()
        {
            m_btnCell.OnClick -= HandleCellBtnOnClick;
            m_parentCell = null;
            m_uiCellImage.DOKill(false);
            m_uiCircleImage.DOKill(false);
            m_uiCircleHollowImage.DOKill(false);
            m_uiCheckmarkImage.DOKill(false);
            m_uiBorder.DOKill(false);

            TMProUtil.Kill(m_lblCategoryID);
            base.DisposeSelf();
        }
    }
}
