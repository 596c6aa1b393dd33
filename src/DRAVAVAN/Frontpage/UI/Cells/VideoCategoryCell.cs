/*
 * Shows one video category tile and forwards clicks to the view controller that created it.
 * InitCell places the cell under the given parent, stores the controller and data, and takes the
 * image address from the data's digital assets. It then enables the cell and subscribes to its
 * button, and DisposeSelf undoes the subscription.
 */
using UnityEngine;
using DRAVAVAN.Frontpage.Controllers.Views;
using TMPro;
using DRAVAVAN.Frontpage.UI.Controls;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using Altetia.UGUI.Controls;

namespace DRAVAVAN.Frontpage.UI.Cells
{
    public class VideoCategoryCell : BaseTexturedCell
    {
        [Header("TextMeshProUGUIs")]
        [SerializeField]
        TextMeshProUGUI CategoryLbl;

        [Header("Buttons")]
        [SerializeField]
        FPButton CellBtn;

        VideoCategorySelectViewController m_Controller;
        VideoCategoryItemDataVO m_DataVO;

        #region Public Methods

        public void InitCell(Transform parent, VideoCategoryItemDataVO data, VideoCategorySelectViewController controller)
        {
            // Local position, rotation and scale are reset after reparenting so the cell sits at
            // the parent's origin at unit scale, whatever values it had before.
            transform.SetParent(parent);
            transform.localPosition = Vector3.zero;
            transform.localEulerAngles = Vector3.zero;
            transform.localScale = Vector3.one;

            m_Controller = controller;

            m_DataVO = data;

            m_ImageURL = m_DataVO.DigitalAssets.URL;            

            EnableCell();

            AddListeners();
        }
        #endregion

        #region Private Methods 

        void HandleCellBtnOnClick(object sender, UGUIInteractionEventArgs e)
        {
            // The controller receives only the category, not the whole data object.
            m_Controller.HandleCategoryOnClick(m_DataVO.Category);
        }

        void AddListeners()
        {
            CellBtn.OnClick += HandleCellBtnOnClick;
        }

        void RemoveListeners()
        {
            CellBtn.OnClick -= HandleCellBtnOnClick;
        }

        protected override void DisposeSelf()
        {
            RemoveListeners();            
            // The controller reference is dropped after unsubscribing, so no click can reach it
            // after disposal.
            m_Controller = null;

            base.DisposeSelf();
        }
        #endregion
    }
}
