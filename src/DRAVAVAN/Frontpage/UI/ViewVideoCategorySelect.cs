/*
 * Lists video categories as cells cloned from one template. InitData hides the template, stores
 * the VideoCategorySelectViewController and takes the header text from it.
 * CreateVideoCategoryCells then clones the template once per supplied item, handing each clone the
 * panel, its item and the controller. The back button is the only handler and forwards to the
 * controller; RefreshView also defers to the controller after the base refresh.
 */
using Altetia.UGUI.Controls;
using DRAVAVAN.Frontpage.Controllers.Views;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.UI.Cells;
using DRAVAVAN.Frontpage.UI.Controls;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace DRAVAVAN.Frontpage.UI
{
    public class ViewVideoCategorySelect : AbstractView
    {
        [Header("TextMeshProUGUIs:")]
        [SerializeField] private TextMeshProUGUI m_lblHeader                    = null;
        [Header("FPButtons:")]
        [SerializeField] private FPButton m_btnBack                             = null;
        [Header("Transforms:")]
        [SerializeField] private RectTransform m_Panel 							= null;
        [SerializeField] private Transform m_TopScrollTransform 				= null;
		[SerializeField] private Transform m_BottomScrollTransform 				= null;

        [Header("Cells")]
		[SerializeField] private VideoCategoryCell m_VideoCategoryCell			= null;
        
        private VideoCategorySelectViewController m_controller      = null;
        private List<VideoCategoryCell> m_VideoCategoryCellList     = null;

        public override void InitData(object _data)
        {
            base.InitData(_data);
            // The template is hidden so that only the clones appear.
            m_VideoCategoryCell.gameObject.SetActive(false);
            m_controller = _data as VideoCategorySelectViewController;
            m_lblHeader.text = m_controller.HeaderCopy;
            m_VideoCategoryCellList = new List<VideoCategoryCell>();
        }

        public void ShowCategoriesPanel(bool isActive)
        {
            m_Panel.gameObject.SetActive(isActive);
        }

        public void CreateVideoCategoryCells(IEnumerator<VideoCategoryItemDataVO> itemIterator)
        {
            // Drains the iterator from its current position; cells are appended, so a second call
            // adds to the existing cells rather than replacing them.
            while (itemIterator.MoveNext())
            {
                CreateVideoCategoryCell(itemIterator.Current);
            }
        }

        private void CreateVideoCategoryCell(VideoCategoryItemDataVO item)
        {
            VideoCategoryCell cell = GameObject.Instantiate(m_VideoCategoryCell);
            cell.InitCell(m_Panel, item, m_controller);
            cell.gameObject.SetActive(true);
            m_VideoCategoryCellList.Add(cell);
        }

        private void HandleBackBtnOnClick(object sender, UGUIInteractionEventArgs e)
        {
            m_controller.RegisterBackBtnOnClicked();
        }

        public override void RemoveListeners()
        {
            m_btnBack.OnClick -= HandleBackBtnOnClick;
        }

        public override void AddListeners()
        {
            m_btnBack.OnClick += HandleBackBtnOnClick;
        }

        protected override void RefreshView()
        {
            base.RefreshView();
            m_controller.RefreshView();
        }

        protected override void DisposeSelf()
        {
            m_controller = null;

            // Only the list's references are dropped; the cell objects themselves are not
            // destroyed here.
            if (m_VideoCategoryCellList != null)
            {
                m_VideoCategoryCellList.Clear();
                m_VideoCategoryCellList = null;
            }

            base.DisposeSelf();
        }
    }
}
