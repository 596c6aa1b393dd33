/*
 * Builds an article screen by stacking panels into m_contentPanel in whatever order the
 * ArticleViewController calls the Add methods. It also tracks when an in-line Outbrain ad is
 * scrolled into view. InitData must run first: it takes the controller, sets the per-article ad
 * parameters, creates the resizable-text list and prepares a hidden gallery panel bound to the
 * main scroll rect. Header and text panels register their labels so that ResizeText can change
 * every font size at once. AddListeners wires the back button and, when Outbrain is enabled, the
 * scroll handler.
 */
using System.Collections;
using System.Collections.Generic;
using DRAVAVAN.Frontpage.Controllers.Views;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.UI.Panels;
using DRAVAVAN.Frontpage.UI.Panels.Article;
using DRAVAVAN.Frontpage.UI.Panels.Articles;
using DRAVAVAN.Frontpage.UI.Panels.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DRAVAVAN.Frontpage.UI
{
    public class ViewArticle : MonetizedContentView
    {
        #region SerializedFields

        [Header("FPButtons:")]
        [SerializeField] private DRAVAVAN.Frontpage.UI.Controls.FPButton m_btnBack;

        [Header("TextMeshProUGUIs:")]
        [SerializeField] private TextMeshProUGUI m_lblHeader;

        #endregion // SerializedFields

        #region private properties
        private ArticleViewController m_controller;
        /// <summary>
        /// AddGalleryPanel fills the cells of this single instance created in InitData rather than
        /// creating a new panel.
        /// </summary>
        private GalleryPanel          m_galleryPanel;
        /// <summary>
        /// Holds only the most recently added category panel, which is the one RemoveCategoryPanel
        /// hides.
        /// </summary>
        private AddCategoryPanel      m_addCategoryPanel;
        /// <summary>
        /// Filled by AddHeaderPanel and AddArticlePanel, and walked by ResizeText.
        /// </summary>
        private List<TextMeshProUGUI> m_lstResizableText;
        private OutbrainAdPanel       outbrainAdPanel;

        /// <summary>
        /// A normalized scroll-y threshold, not a 0 to 100 percentage. A value above 1 (an ad near
        /// the top, e.g. 1 - 0 + 0.2 = 1.2) is met at any usual scroll position.
        /// </summary>
        private float outbrainAdLocationPercentage;
        #endregion // private properties

        #region public methods
        public override void InitData(object _data)
        {
            base.InitData(_data);

            outbrainAdLocationPercentage = -1;
            // _data must be an ArticleViewController; the lines below dereference the result of
            // the cast.
            m_controller = _data as ArticleViewController;
            // The ad frequency and ad types come from the server config for article taps, keyed by
            // this article's category.
            SetViewAdParameters(AppContent.Instance.AppData.Config.AdPerArticleTap, AppContent.Instance.AppData.Config.AdTypesArticleTap, m_controller.CategoryName);
            m_lstResizableText = new List<TextMeshProUGUI>();
            m_lblHeader.text = m_controller.HeaderCopy;

            //Gallery:
            m_galleryPanel = DRAVAVAN.Frontpage.UI.Panels.Panel.Create("ArticlePanelGallery.prefab") as GalleryPanel;
            m_galleryPanel.gameObject.SetActive(false);
            // The gallery is bound to the same main scroll rect whose value changes drive ad
            // tracking.
            m_galleryPanel.Init(m_uiMainScrollRect);
            m_galleryPanel.SetContentPanel(m_contentPanel);
        }

        protected override void AnimateUIInComplete()
        {
            base.AnimateUIInComplete();
        }

        private void HandleBackBtnOnClick(object sender, Altetia.UGUI.Controls.UGUIInteractionEventArgs e)
        {
            // Listeners are removed before the controller is told, so further taps or scroll
            // events cannot reach a view that is being left.
            RemoveListeners();
            m_controller.RegisterBackBtnOnClicked();
        }

        /// <summary>
        /// Applies one absolute size to every registered label. Panels added after this call keep
        /// their prefab size until the next call.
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

        public void AddCategoryPanel(string buttonCopy, int categoryId, string imgUrl, Color cellColor, System.Action<int> handleAddCategory)
        {
            // Overwrites the stored reference, so only the latest category panel can later be
            // hidden.
            m_addCategoryPanel = DRAVAVAN.Frontpage.UI.Panels.Panel.Create("ArticlePanelAddCategory.prefab") as AddCategoryPanel;
            m_addCategoryPanel.Init(buttonCopy, categoryId, imgUrl, cellColor, handleAddCategory);
            m_addCategoryPanel.SetContentPanel(m_contentPanel);
            m_addCategoryPanel.gameObject.SetActive(true);
        }

        private void OnScrollValueChanged(Vector2 value)
        {
            // Without an ad panel (in-line ads off, or no ad in the story) there is nothing to track.
            if (outbrainAdPanel == null)
            {
                return;
            }

            // The ad position is measured lazily, on the first scroll, once the content size has
            // settled.
            if (outbrainAdLocationPercentage == -1)
            {
                // One minus the normalized ad offset, plus a 0.2 margin. Example: ad at y = -1500 in
                // 3000-high content gives 1 - 0.5 + 0.2 = 0.7.
                outbrainAdLocationPercentage = 1f - System.Math.Abs(outbrainAdPanel.RectTransform.anchoredPosition.y / m_uiMainScrollRect.content.sizeDelta.y) + 0.2f;
            }

            // ScrollRect y runs from 1 at the top to 0 at the bottom. With a threshold of 0.7, for
            // example, y = 0.65 fires and y = 0.75 does not.
            if (value.y <= outbrainAdLocationPercentage)
            {
                // The handler is removed before tracking so the impression is reported once per
                // AddListeners hookup.
                m_uiMainScrollRect.onValueChanged.RemoveListener(OnScrollValueChanged);
                m_controller.TrackInlineAdShown();
            }
        }

        /// <summary>
        /// Requires a prior AddCategoryPanel call, because only that method sets the field.
        /// </summary>
        public void RemoveCategoryPanel()
        {
            m_addCategoryPanel.gameObject.SetActive(false);
        }

        /// <summary>
        /// Until this runs, scroll events while Outbrain is enabled track nothing, since
        /// OnScrollValueChanged measures outbrainAdPanel.
        /// </summary>
        public void AddOutbrainAd()
        {
            // Created through Cell.Create, not Panel.Create, and left without a recommendation
            // until RefreshOutbrainAd supplies one.
            outbrainAdPanel = DRAVAVAN.Frontpage.UI.Cells.Cell.Create("OutbrainAdPanel.prefab") as OutbrainAdPanel;
            outbrainAdPanel.SetContentPanel(m_contentPanel);
        }

        /// <summary>
        /// Requires AddOutbrainAd to have run first; this fills the existing panel rather than
        /// adding a new one.
        /// </summary>
        public void RefreshOutbrainAd(Outbrain.OutbrainRecommendation rec)
        {
            outbrainAdPanel.Init(rec);
        }

        public void AddVideoPanel(string descriptionText, string url)
        {
        }

        /// <summary>
        /// Requires InitData, which creates m_galleryPanel.
        /// </summary>
        public void AddGalleryPanel(IEnumerator<ContentGalleryDataVO> galleryIterator, System.Action handleGalleryCellOnClick)
        {
            m_galleryPanel.AddGalleryCells(galleryIterator, handleGalleryCellOnClick);
        }
        #endregion // public methods

        #region public overrides
        public override void RemoveListeners()
        {
            m_btnBack.OnClick -= HandleBackBtnOnClick;
            m_uiMainScrollRect.onValueChanged.RemoveListener(OnScrollValueChanged);
        }

        public override void AddListeners()
        {
            m_btnBack.OnClick += HandleBackBtnOnClick;

            // Without Outbrain enabled the scroll handler is never attached, so no in-line ad is
            // tracked.
            if (AppContent.Instance.OutbrainSDK.IsOubtrainEnabled == true)
            {
                m_uiMainScrollRect.onValueChanged.AddListener(OnScrollValueChanged);
            }
        }
        #endregion // public overrides

        #region DisposeSelf
        protected override void DisposeSelf()
        {
            // Unhooking first stops the scroll handler from reaching the fields cleared below.
            RemoveListeners();
            m_controller = null;
            if (outbrainAdPanel != null)
            {
                Destroy(outbrainAdPanel);
                outbrainAdPanel = null;
            }
            if (m_lstResizableText != null)
            {
                m_lstResizableText.Clear();
                m_lstResizableText = null;
            }

            // Base cleanup runs last, after this class has released its own references.
            base.DisposeSelf();
        }
#endregion //DisposeSelf
    }// class
} // namespace
