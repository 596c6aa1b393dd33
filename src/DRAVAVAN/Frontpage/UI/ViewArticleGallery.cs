/*
 * Builds a gallery-style article screen from panels that the ArticleViewController adds, in order,
 * into m_contentPanel. It offers the same text-resize, ad, next-content and category panels as
 * ViewArticle. AddGalleryPanel, however, creates a new gallery panel on each call and binds it to
 * this view's own serialized scroll rect. InitData must run before any Add call because it creates
 * the resizable-text list and takes the controller. The back button is wired only in
 * PlayInComplete, after the in-animation finishes, and is unwired by RemoveListeners and
 * DisposeSelf.
 */
using DRAVAVAN.Frontpage.Controllers.Views;
using DRAVAVAN.Frontpage.UI.Panels.Article;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DRAVAVAN.Frontpage.Data;
using System.Collections.Generic;
using DRAVAVAN.Frontpage.UI.Panels.Articles;
using DRAVAVAN.Frontpage.UI.Panels;
using DRAVAVAN.Frontpage.UI.Panels.Generic;
using DRAVAVAN.Frontpage.Data.Content;

namespace DRAVAVAN.Frontpage.UI
{
    public class ViewArticleGallery : MonetizedContentView
    {
        #region SerializedFields
        [SerializeField] private DRAVAVAN.Frontpage.UI.Controls.FPButton m_btnBack;
        [SerializeField] private TextMeshProUGUI    m_lblHeader;
        /// <summary>
        /// Gallery panels bind to this serialized scroll rect rather than the main one that
        /// ViewArticle uses.
        /// </summary>
        [SerializeField] private ScrollRect         m_uiScrollRect;
        #endregion // SerializedFields

        #region private properties
        private ArticleViewController m_controller;
        private List<TextMeshProUGUI> m_lstResizableText;
        #endregion // private properties

        #region public methods
        public override void InitData(object _data)
        {
            base.InitData(_data);
            m_lstResizableText = new List<TextMeshProUGUI>();
            // _data must be an ArticleViewController; the next line dereferences the result of the
            // cast.
            m_controller = _data as ArticleViewController;
            m_lblHeader.text = m_controller.HeaderCopy;
        }
        public override void PlayInComplete()
        {
            base.PlayInComplete();
            // Subscribing here rather than in InitData keeps the back button inert until the
            // in-animation completes.
            m_btnBack.OnClick += HandleBackBtnOnClick;
        }
        private void HandleBackBtnOnClick(object sender, Altetia.UGUI.Controls.UGUIInteractionEventArgs e)
        {
            // Listeners stay attached here; RemoveListeners or DisposeSelf detaches them.
            m_controller.RegisterBackBtnOnClicked();
        }
        /// <summary>
        /// Sets one absolute size on every label gathered from header and text panels. Panels added
        /// later keep their prefab size.
        /// </summary>
        public void ResizeText(float size)
        {
            foreach (var item in m_lstResizableText)
            {
                item.fontSize = size;
            }
        }
        public void AddTextResizePanel(float normalizedSliderValue, System.Action<float> handleOnSliderUpdate)
        {
            TextResizerPanel panel = DRAVAVAN.Frontpage.UI.Panels.Panel.Create("ArticlePanelTextResizer.prefab") as TextResizerPanel;
            panel.Init(normalizedSliderValue, handleOnSliderUpdate);
            panel.SetContentPanel(m_contentPanel);
        }
        public void AddHeaderPanel(string headline, string date)
        {
            HeaderPanel panel = DRAVAVAN.Frontpage.UI.Panels.Panel.Create("ArticlePanelHeader.prefab") as HeaderPanel;
            panel.Init(headline, date);
            panel.SetContentPanel(m_contentPanel);
            m_lstResizableText.AddRange(panel.GetResizableText());
        }
        public void AddArticlePanel(string articleText)
        {
            TextPanel panel = DRAVAVAN.Frontpage.UI.Panels.Panel.Create("ArticlePanelText.prefab") as TextPanel;
            panel.Init(articleText);
            panel.SetContentPanel(m_contentPanel);
            m_lstResizableText.AddRange(panel.GetResizableText());
        }
        public void AddAdvertisementPanel(string adType, System.Action handleShowAdvertisement)
        {
            AdvertisementPanel panel = DRAVAVAN.Frontpage.UI.Panels.Panel.Create("GenericPanelAdvertisement.prefab") as AdvertisementPanel;
            // The label shows the ad type in brackets, e.g. "AD (banner)" for adType "banner".
            panel.Init("AD (" + adType + ")", handleShowAdvertisement);
            panel.SetContentPanel(m_contentPanel);
        }
        public void AddNextContentPanel(string buttonCopy, System.Action handleGoToNextContent)
        {
            NextContentPanel panel = DRAVAVAN.Frontpage.UI.Panels.Panel.Create("ArticlePanelNextContent.prefab") as NextContentPanel;
            panel.Init(buttonCopy, handleGoToNextContent);
            panel.SetContentPanel(m_contentPanel);
        }
        public void AddCategoryPanel(string buttonCopy, int categoryId, string imageUrl, Color cellColor, System.Action<int> handleAddCategory)
        {
            // The panel is not stored in a field, so this view has no way to hide it afterwards.
            AddCategoryPanel panel = DRAVAVAN.Frontpage.UI.Panels.Panel.Create("ArticlePanelAddCategory.prefab") as AddCategoryPanel;
            panel.Init(buttonCopy, categoryId, imageUrl, cellColor, handleAddCategory);
            panel.SetContentPanel(m_contentPanel);
        }

        public void AddVideoPanel(string descriptionText, string url)
        {
            Debug.Log("AddVideoPanel stubbed. descriptionText: " + descriptionText + " url: " + url);
        }

        public void AddGalleryPanel(IEnumerator<ContentGalleryDataVO> galleryIterator, System.Action handleGalleryCellOnClick)
        {
            // Each call creates and fills a separate gallery panel. Cells are added before the
            // panel is attached to the content.
            GalleryPanel panel = DRAVAVAN.Frontpage.UI.Panels.Panel.Create("ArticlePanelGallery.prefab") as GalleryPanel;
            panel.Init(m_uiScrollRect);
            panel.AddGalleryCells(galleryIterator, handleGalleryCellOnClick);
            panel.SetContentPanel(m_contentPanel);
        }
        #endregion // public methods

        #region public overrides
        public override void RemoveListeners()
        {
            m_btnBack.OnClick -= HandleBackBtnOnClick;
        }
        #endregion // public overrides

        #region DisposeSelf
        protected override void DisposeSelf()
        {
            // Only the back button is unhooked, then the controller reference is dropped before
            // base cleanup runs.
            RemoveListeners();
            m_controller = null;

            base.DisposeSelf();
        }
        #endregion //DisposeSelf
    } // class
} // namespace
