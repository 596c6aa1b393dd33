/*
 * Shows a category picker that is filled in by CategorySelectViewController. InitData creates a
 * category list panel inside the content panel and sets the localized texts.
 * RefreshHeadlineListPanel then appends categories and collects their parent cells. SetStartupMode
 * picks whether a back or a skip button is shown, and AddListeners reads the same flag to wire the
 * matching handler, so the mode must be set first. Each button handler removes every listener
 * before handing off to the controller, so further taps on the view do nothing.
 */
using Altetia.UGUI.Controls;

using DRAVAVAN.Frontpage.Controllers.Views;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.UI.Cells.CategorySelect;
using DRAVAVAN.Frontpage.UI.Controls;
using DRAVAVAN.Frontpage.UI.Panels.CategorySelect;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DRAVAVAN.Frontpage.UI
{
	public class ViewCategorySelect : AbstractView
	{
		[SerializeField]
		[Header ("TextMeshProUGUIs:")]
		private TextMeshProUGUI m_lblHeader = null;

        [SerializeField]
        private TextMeshProUGUI m_lblInfo = null;

		[SerializeField]
		private TextMeshProUGUI m_lblMyFeaturedCategoryHeader = null;

		[SerializeField]
		private TextMeshProUGUI m_lblMyFeaturedCategorySubHeader = null;

		[SerializeField]
		private TextMeshProUGUI m_lblDoneBtn = null;

		[SerializeField]
		private TextMeshProUGUI m_lblSkipBtn = null;

        [SerializeField]
		[Header ("FPButtons:")]
		private FPButton m_btnDone = null;

		[SerializeField]
		private FPButton m_btnBack = null;

		[SerializeField]
		private FPButton m_btnSkip = null;

		[SerializeField]
        [Header ("Transforms:")]
		private Transform m_contentPanel = null;

		[SerializeField]
		private Transform m_goDoneBtnPanel = null;

        private CategorySelectViewController m_controller;
        private CategoryListPanel m_categoryListPanel;
        private List<CategorySelectCell> m_lstParentCells;

		private bool m_IsStartUp;
		
		/// <summary>
		/// Each read returns a new boxed enumerator over the collected parent cells. Adding cells
		/// while one is in use makes its next MoveNext throw.
		/// </summary>
		public IEnumerator<CategorySelectCell> ParentCells
		{
			get
			{
				return (IEnumerator<CategorySelectCell>)m_lstParentCells.GetEnumerator();
			}
		}
		
		#region Init
		public override void InitData(object _data)
	    {
	        base.InitData(_data);

	        m_lstParentCells = new List<CategorySelectCell>();
	        // The list panel is created once per InitData and receives every category added later.
	        m_categoryListPanel = UI.Panels.Panel.Create("CategorySelectPanelCategoryList.prefab") as CategoryListPanel;
			m_categoryListPanel.SetContentPanel(m_contentPanel);

	        m_controller = _data as CategorySelectViewController;

			//HEADER
			m_lblHeader.text = AppContent.LocaleManagerInstance.GetCopy("CP_CATEGORY_SELECT_HDR");
            m_lblInfo.text = AppContent.LocaleManagerInstance.GetCopy("CP_CATEGORY_SELECT_INFO");
			m_lblMyFeaturedCategoryHeader.text = AppContent.LocaleManagerInstance.GetCopy("CP_CATEGORY_MY_FEATURED_HEADER");
			m_lblMyFeaturedCategorySubHeader.text = AppContent.LocaleManagerInstance.GetCopy("CP_CATEGORY_MY_FEATURED_SUBHEADER");
			
			//BUTTONS
			m_lblDoneBtn.text = AppContent.LocaleManagerInstance.GetCopy("CP_CATEGORY_SELECT_DONE_BTN");
			m_lblSkipBtn.text = AppContent.LocaleManagerInstance.GetCopy("CP_CATEGORY_SELECT_SKIP_BTN");
	    }

		public void AddCategorySelectRecommendedPanel(string buttonLabel, Action handleBtnOnClicked)
		{
			RecommendedPanel recommendedPanel = UI.Panels.Panel.Create("CategorySelectPanelRecommended.prefab") as RecommendedPanel;
			recommendedPanel.Init(buttonLabel, handleBtnOnClicked);
			recommendedPanel.SetContentPanel(m_contentPanel);
		}
		
		/// <summary>
		/// After each AddCategory the panel's ParentCell is read, so it must point to the cell for
		/// the category just added.
		/// </summary>
		public void RefreshHeadlineListPanel(IEnumerator<HeadlineDataVO> it)
	    {
	        while (it.MoveNext())
	        {
	             m_categoryListPanel.AddCategory(it.Current, m_controller);
	             m_lstParentCells.Add(m_categoryListPanel.ParentCell);
            }
			// Moves the done-button panel to the sibling index equal to the number of parent
			// cells. For example, 5 categories put it at index 5.
			m_goDoneBtnPanel.SetSiblingIndex(m_lstParentCells.Count);
		}
		#endregion

		#region Listeners
		/// <summary>
		/// Listeners are removed before forwarding, so a second tap cannot reach the controller
		/// twice.
		/// </summary>
		private void HandleDoneBtnOnClick(object sender, UGUIInteractionEventArgs e)
        {
			RemoveListeners();
			m_controller.HandleDoneBtnOnClicked();
        }
		
		private void HandleSkipBtnOnClick(object sender, UGUIInteractionEventArgs e)
		{
			RemoveListeners();
			m_controller.HandleSkipBtnOnClick();
		}
        
        private void HandleBackBtnOnClick(object sender, UGUIInteractionEventArgs e)
        {
			RemoveListeners();
            m_controller.HandleBackBtnOnClick();
		}

        /// <summary>
        /// In startup mode only skip is visible; otherwise only back is visible.
        /// </summary>
        public void SetStartupMode(bool _isStartUp)
        {
            m_IsStartUp = _isStartUp;
            m_btnBack.gameObject.SetActive(!m_IsStartUp);
            m_btnSkip.gameObject.SetActive(m_IsStartUp);
        }

        public override void AddListeners()
		{
			m_btnDone.OnClick += HandleDoneBtnOnClick;
			// Subtracting a handler that was never added has no effect. This branch safely clears
			// the unused button's handler in case the mode changed since an earlier AddListeners.
			if(m_IsStartUp)
			{
				m_btnBack.OnClick -= HandleBackBtnOnClick;
				m_btnSkip.OnClick += HandleSkipBtnOnClick;
			}
			else
			{
				m_btnBack.OnClick += HandleBackBtnOnClick;
				m_btnSkip.OnClick -= HandleSkipBtnOnClick;
			}
		}

        public override void RemoveListeners()
        {
            m_btnDone.OnClick -= HandleDoneBtnOnClick;
			m_btnBack.OnClick -= HandleBackBtnOnClick;
			m_btnSkip.OnClick -= HandleSkipBtnOnClick;
        }
        #endregion
		
		/// <summary>
		/// Listeners are detached before the controller reference is dropped, so no late tap
		/// reaches a null controller.
		/// </summary>
		protected override void DisposeSelf()
		{
			RemoveListeners();
			m_controller = null;

			base.DisposeSelf();
		}
	}
}
