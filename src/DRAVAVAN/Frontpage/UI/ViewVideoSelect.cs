/*
 * Builds and updates a vertical list of large video preview cells for a video-selection screen.
 * InitData must run first: it takes the controller, sets the header and creates the list that both
 * CreateVideoPreviewCells and RefreshVideoCells add to. The first build turns each item of a
 * VideoDataVO iterator into a new cell from the large preview prefab, with clicks wired to the
 * controller. Later refreshes reuse the existing cells in order and create new ones only once
 * those run out. Back-button clicks and view refreshes are passed on to the controller.
 */
using DRAVAVAN.Frontpage.Controllers;
using DRAVAVAN.Frontpage.Controllers.Views;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.UI.Controls;
using UnityEngine;
using TMPro;
using DRAVAVAN.Frontpage.UI.Cells;
using System.Collections.Generic;
using System.Collections;
using DRAVAVAN.Frontpage.UI.Cells.ArticleSelect;

namespace DRAVAVAN.Frontpage.UI
{
	public class ViewVideoSelect : AbstractView
    {
        [SerializeField]
        [Header("TextMeshProUGUIs:")]
        private TextMeshProUGUI m_lblHeader;

        [SerializeField]
        [Header("FPButtons:")]
        private FPButton m_btnBack;

        [SerializeField]
        [Header("Transforms:")]
        private RectTransform m_panel;

        /// <summary>
        /// World-space anchors whose y positions are handed to each cell at creation as the top and
        /// bottom bounds of the scroll area.
        /// </summary>
        [SerializeField] private Transform m_TopScrollTransform;
        [SerializeField] private Transform m_BottomScrollTransform;

        private VideoSelectViewController m_controller;

        /// <summary>
        /// Cells in creation order; a cell's index here matches the position it was given, which
        /// RefreshVideoCells relies on when it reuses them in order.
        /// </summary>
        private List<VideoPreviewCell> m_lstVideoLargePreviewCells;
        private bool m_bIsDisplayLargeCell;

        public ViewVideoSelect()
        {
            // Empty
        }

        public override void InitData(object _data)
        {
            base.InitData(_data);
            // The data must be a VideoSelectViewController; any other type leaves the controller
            // null and the header line throws.
            m_controller = _data as VideoSelectViewController;
            m_lblHeader.text = m_controller.HeaderCopy;
            m_lstVideoLargePreviewCells = new List<VideoPreviewCell>();
        }

        public void CreateVideoPreviewCells(IEnumerator<VideoDataVO> videoIterator)
        {
            // nCount is the zero-based position of each video and is passed on as the cell's
            // position.
            int nCount = 0;
            while (videoIterator.MoveNext())
            {
                CreateVideoPreviewCells(nCount, videoIterator.Current.Name, videoIterator.Current.Description,
                    videoIterator.Current.FeedThumbnail.ImageURL, string.Empty, videoIterator.Current.RewardData.Redeemed);
                ++nCount;
            }
        }
        private void CreateVideoPreviewCells(int videoPosition, string headline, string preview, string imageURL, string date, bool isRedeemed)
        {
            string hl = headline;
            // Each call creates a new cell from the large preview prefab; clicks go to the
            // controller's HandleViewVideoOnClick, and the scroll bounds, main scroll rect and
            // pull-to-refresh behaviour come from this view.
            VideoPreviewCell articleLarge = Altetia.AssetManagement.AssetManager.Instance.GetNewAssetComponent<Cells.Cell>("VideoPreviewCellLarge.prefab") as VideoPreviewCell;
            articleLarge.InitCell(videoPosition, hl, string.Empty, string.Empty, imageURL, m_controller.HandleViewVideoOnClick, m_TopScrollTransform.position.y, m_BottomScrollTransform.position.y, m_uiMainScrollRect, pullToRefreshBehaviour, isRedeemed);
            articleLarge.SetContentPanel(m_panel);
            articleLarge.Show();
            // Recorded so RefreshVideoCells can reuse the cell and DisposeSelf can drop it.
            m_lstVideoLargePreviewCells.Add(articleLarge);
        }
        public void RefreshVideoCells(IEnumerator<VideoDataVO> videoIterator)
        {
            IEnumerator<VideoPreviewCell> cellEnum = m_lstVideoLargePreviewCells.GetEnumerator();
            int nCount = 0;
            // The flag keeps the list enumerator from being advanced after new cells are appended,
            // since List enumerators throw InvalidOperationException once their list changes.
            // Example: 3 cells and 5 videos refresh cells 0 to 2 and create cells for positions 3
            // and 4; with fewer videos than cells, the extra cells are left as they were.
            bool hasRunOutOfCells = false;
            while (videoIterator.MoveNext())
            {
                if (!hasRunOutOfCells && cellEnum.MoveNext())
                {
                    cellEnum.Current.RefreshCell(nCount, videoIterator.Current.Name, videoIterator.Current.Description, string.Empty, videoIterator.Current.FeedThumbnail.ImageURL, videoIterator.Current.RewardData.Redeemed);
                }
                else
                {
                    hasRunOutOfCells = true;
                    CreateVideoPreviewCells(nCount, videoIterator.Current.Name, videoIterator.Current.Description, videoIterator.Current.FeedThumbnail.ImageURL, string.Empty, videoIterator.Current.RewardData.Redeemed);
                }
                ++nCount;
            }
            // Called once, after every video has been applied to a cell.
            RefreshViewOnComplete();
        }

	    private void HandleBackBtnOnClick(object sender, Altetia.UGUI.Controls.UGUIInteractionEventArgs e)
        {
            m_controller.RegisterBackBtnOnClicked();
        }

        /// <summary>
        /// Mirrors AddListeners so the back button's handler does not stay subscribed.
        /// </summary>
        public override void RemoveListeners()
        {
            m_btnBack.OnClick -= HandleBackBtnOnClick;
        }

        public override void AddListeners()
        {
            m_btnBack.OnClick += HandleBackBtnOnClick;
        }

        /// <summary>
        /// Runs the base refresh first, then asks the controller to refresh its data.
        /// </summary>
        protected override void RefreshView()
        {
            base.RefreshView();
            m_controller.RefreshView();
        }

        /// <summary>
        /// Releases the controller and the cell list before the base dispose; the null check lets
        /// this run even if InitData never did.
        /// </summary>
        protected override void DisposeSelf()
        {
            m_controller = null;
            if (m_lstVideoLargePreviewCells != null)
            {
                m_lstVideoLargePreviewCells.Clear();
                m_lstVideoLargePreviewCells = null;
            }
            
            base.DisposeSelf();
        }
    }
}
