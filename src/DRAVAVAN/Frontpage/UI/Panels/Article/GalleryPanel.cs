/*
 * Builds a gallery of cells, one for each item an iterator yields, places them under a content
 * transform and passes them to a ScrollBehaviour one frame later. Init must come first so the
 * behaviour knows the outer scroll rect it sits inside. The panel is hidden when there are no
 * items, and pagination shows only when there are two or more.
 */
using System;
using DRAVAVAN.Frontpage.UI.Cells;
using System.Collections.Generic;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.UI.Cells.Home;
using DRAVAVAN.Frontpage.UI.Controls;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DRAVAVAN.Frontpage.UI.Panels.Article
{
    public class GalleryPanel : Panel
    {
        #region Fields

        [SerializeField, Header("Transforms:")]
        private Transform m_contentPanel = null;

        [SerializeField, Header("TextMeshProUGUIs:")]
        private TextMeshProUGUI m_lblGalleryPosition = null;

        [SerializeField, Header("GameObjects:")]
        private GameObject m_goPagination = null;

        [SerializeField, Header("Behaviours:")]
        private ScrollBehaviour m_scrollBehaviour = null;

        [SerializeField] private TextMeshProUGUI m_lblGalleryPositionText = null;

        // main scroll rect
        private ScrollRect m_uiMainViewScrollRect;

        // stuff for scrolling
        private List<RectTransform> m_lstCellTransforms;
        private List<TexturedCell> m_lstCells;

        #endregion

        #region Constructor

        public GalleryPanel() { }

        public override void Awake()
        {
            base.Awake();
            // The lists are created in Awake, so AddGalleryCells relies on Awake having run.
            m_lstCellTransforms = new List<RectTransform>();
            m_lstCells = new List<TexturedCell>();
        }

        #endregion

        #region Public methods

        public void Init(ScrollRect mainViewScrollRect)
        {
            m_lblGalleryPositionText.text = AppContent.LocaleManagerInstance.GetCopy("CP_ARTICLE_GALLERY_POSITION_TXT");
            m_uiMainViewScrollRect = mainViewScrollRect;
            // The behaviour is given the article's main scroll rect, which it holds as its root.
            m_scrollBehaviour.SetRootScrollRect(m_uiMainViewScrollRect);
        }

        /// <summary>
        /// This runs the iterator to its end, so the same iterator cannot be used again. A second
        /// call appends to the cells already held and rebuilds the scroller with all of them.
        /// </summary>
        public void AddGalleryCells(IEnumerator<ContentGalleryDataVO> galleryIterator, Action handleGalleryCellOnClick)
        {
            bool isGalleryActive = false;
            int galleryLength = 0;

            while(galleryIterator.MoveNext())
            {
                isGalleryActive = true;
                galleryLength++;

                // The as cast gives null if the prefab's cell is not an ArticleGalleryCell.
                var cell = Cell.Create("ArticleCellGallery.prefab") as ArticleGalleryCell;
                cell.Init(galleryIterator.Current.Link, handleGalleryCellOnClick);
                cell.SetContentPanel(m_contentPanel);

                // add cell transform to scrolling stuffz
                m_lstCellTransforms.Add(cell.RectTransform);
                m_lstCells.Add(cell);
            }

            // Examples: 0 items hide the whole panel, 1 item shows the panel without pagination,
            // and 3 items show both.
            m_goPagination.SetActive(isGalleryActive && galleryLength > 1);
            gameObject.SetActive(isGalleryActive);
            // This also runs when there are no items, and then it passes empty lists.
            BuildScroller();
        }

        #endregion

        #region Private methods

        private void BuildScroller()
        {
            // Deferred by one frame. If the panel is disposed before then, the guard skips the
            // refresh.
            Altetia.Util.UpdateUtil.CallLaterFrames(1, () =>
                {
                    if (IsDisposed)
                    {
                        return;
                    }
                    m_scrollBehaviour.RefreshItemsInScroller(m_lstCellTransforms);
                    m_scrollBehaviour.AddInnerGameObjectCells(m_lstCells);
                }
            );
        }

        protected override void DisposeSelf()
        {
            // Only the lists are released here; the cells themselves are not destroyed by this
            // method.
            if(m_lstCellTransforms != null)
            {
                m_lstCellTransforms.Clear();
                m_lstCellTransforms = null;
            }

            if(m_lstCells != null)
            {
                m_lstCells.Clear();
                m_lstCells = null;
            }

            base.DisposeSelf();
        }

        #endregion
    }
}
