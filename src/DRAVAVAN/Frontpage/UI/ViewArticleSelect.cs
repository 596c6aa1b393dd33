/*
 * Builds and switches between two scrolling lists of article previews, a large-cell list and a
 * small-cell list, for stories fed in by ArticleSelectViewController. InitData must run first: it
 * binds the controller, creates the cell lists and parks the layout prompt 50 units above its
 * resting place, hidden. CreateArticlePreviewCells and RefreshArticleCells pull a headline, body,
 * date and first gallery image from each story, then create or reuse one large and one small cell
 * per story. New cells go into temporary lists and are merged into the main lists by
 * SavePreviewCells. Outbrain recommendation cells are slotted among them by sibling index, and a
 * flag in UserData decides which set is shown.
 */
using Altetia.UGUI.Controls;
using DG.Tweening;
using Altetia.AssetManagement;
using Outbrain;
using DRAVAVAN.Frontpage.Controllers.Views;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.UI.Cells;
using DRAVAVAN.Frontpage.UI.Cells.ArticleSelect;
using DRAVAVAN.Frontpage.UI.Controls;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DRAVAVAN.Frontpage.UI
{
    public class ViewArticleSelect : AbstractView
    {
		#region UI Fields
		[Header ("RectTransforms:")]
		[SerializeField]
		private RectTransform m_PresentationPrompt = null;

        [SerializeField]
        [Header ("CanvasGroup:")]
        private CanvasGroup m_PresentationCanvasGroup = null;
        #region Header
        [SerializeField]
        [Header ("TextMeshProUGUIs:")]
        private TextMeshProUGUI m_lblHeader = null;

        [SerializeField]
        private TextMeshProUGUI m_MagazineBtnLbl = null;

        [SerializeField]
        private TextMeshProUGUI m_CardsBtnLbl = null;
        #endregion

        [Header ("FPButtons:")]
        [SerializeField]
        private FPButton m_btnBack = null;
		
		[SerializeField]
		private FPButton m_MoreBtn = null;
		
		[SerializeField]
		private FPButton m_CloseMoreBtn = null;

        [SerializeField]
        private FPButton m_MagazineBtn = null;

        [SerializeField]
        private FPButton m_CardsBtn = null;

        [SerializeField]
		[Header ("Transforms:")]
		private Transform m_panel = null;

        [SerializeField]
        private Transform m_TopScrollTransform = null;

        [SerializeField]
        private Transform m_BottomScrollTransform = null;

        [Header ("GameObjects:")]
        [SerializeField]
        private GameObject m_MagazineActiveBG = null;

        [SerializeField]
        private GameObject m_CardsActiveBG = null;
        #endregion

        private ArticleSelectViewController m_controller;
        /// <summary>
        /// Main large and small cell lists. Index i in each holds the cell for the i-th story, so
        /// RefreshArticleCells can walk them in step with the story sequence.
        /// </summary>
        private List<ArticlePreviewCell> m_lstArticleLargePreviewCells;
		private List<ArticlePreviewCell> m_lstArticleSmallPreviewCells;
        /// <summary>
        /// One large and one small Outbrain cell per CreateOutbrainContentAds call, kept in the
        /// same order so RefreshOutbrainAds can address both by one index.
        /// </summary>
        private List<OutbrainArticlePreviewCell> oubtrianLargePreviewCells;
        private List<OutbrainArticlePreviewCell> oubtrianSmallPreviewCells;
        /// <summary>
        /// Staging lists for newly created cells. RefreshArticleCells enumerates the main lists
        /// while it creates cells, and adding to a List&lt;T&gt; during enumeration makes the next
        /// MoveNext throw, so new cells wait here until SavePreviewCells.
        /// </summary>
        private List<ArticlePreviewCell> m_lstTempArticleLargePreviewCells;
        private List<ArticlePreviewCell> m_lstTempArticleSmallPreviewCells;
		
        /// <summary>
        /// Hidden and shown positions of the layout prompt. The start position is the end position
        /// raised by 50 on y, so showing it slides it down into place.
        /// </summary>
        private Vector2 m_PresentationStartPos;
		private Vector2 m_PresentationEndPos;

		#region Init
		/// <summary>
		/// Must run before any other member. It casts the data to the controller and creates every
		/// list the later methods add to.
		/// </summary>
		public override void InitData(object _data)
		{
			base.InitData(_data);
			m_controller = _data as ArticleSelectViewController;
            m_lblHeader.text = m_controller.HeaderCopy;
			m_lstArticleLargePreviewCells = new List<ArticlePreviewCell>();
			m_lstArticleSmallPreviewCells = new List<ArticlePreviewCell>();
            m_lstTempArticleLargePreviewCells = new List<ArticlePreviewCell>();
            m_lstTempArticleSmallPreviewCells = new List<ArticlePreviewCell>();
            oubtrianLargePreviewCells = new List<OutbrainArticlePreviewCell>();
            oubtrianSmallPreviewCells = new List<OutbrainArticlePreviewCell>();
            // The prompt's laid-out position becomes the end point. For example, an anchored y of
            // -120 gives an end y of -120 and a start y of -70, and the prompt is moved to the
            // start position at once.
            m_PresentationEndPos = m_PresentationPrompt.anchoredPosition;
            m_PresentationStartPos = m_PresentationEndPos;
            m_PresentationStartPos.y += 50;
			m_PresentationPrompt.anchoredPosition = m_PresentationStartPos;
			
			m_MagazineBtnLbl.text = AppContent.LocaleManagerInstance.GetCopy("CP_PRESENTATION_DETAILED");
            m_CardsBtnLbl.text = AppContent.LocaleManagerInstance.GetCopy("CP_PRESENTATION_THUMBNAIL");

			// The prompt starts inactive and fully transparent, matching what
			// HidePresentationPrompt leaves behind, so the first ShowPresentationPrompt fades and
			// slides it in.
			m_PresentationPrompt.gameObject.SetActive(false);
			m_CloseMoreBtn.gameObject.SetActive(false);
            m_PresentationCanvasGroup.alpha = 0;
		}

		/// <summary>
		/// The id counts stories from 0 and becomes each cell's article position. Both a large and
		/// a small cell are built per story, so n stories add n cells to each list.
		/// </summary>
		public void CreateArticlePreviewCells(IEnumerator<StoryPreviewItemsDataVO> storyPreviewIterator)
		{
			int id = 0;
            while (storyPreviewIterator.MoveNext())
            {
                int storyId = storyPreviewIterator.Current.Id;
                int categoryId = storyPreviewIterator.Current.CategoryId;
                IEnumerator<ContentDataVO> contentDataVOIterator = (IEnumerator<ContentDataVO>)storyPreviewIterator.Current.StoryPreviewContentDataVOs.GetEnumerator();
                string contentType = string.Empty;
                string headline = string.Empty;
                string articleBody = string.Empty; ;
                string imageURL = string.Empty;
                string date = string.Empty;

                // Walks the story's content blocks. A later block of the same type overwrites an
                // earlier one, so the last header and last article win.
                while (contentDataVOIterator.MoveNext())
                {
                    contentType = contentDataVOIterator.Current.Type;

                    // Blocks with a null or empty type are skipped, and types other than header,
                    // article and gallery are ignored.
                    if (string.IsNullOrEmpty(contentType))
                        continue;

                    else if (contentType.Equals("header"))
                    {
                        headline = contentDataVOIterator.Current.Text;
                        // The timestamp is turned to text, parsed as a double and truncated to int
                        // before formatting. For example, 1500000000.7 becomes 1500000000. Text
                        // that is not a number makes double.Parse throw.
                        date = AppContent.Instance.ConvertUnixTimeToString((int)(double.Parse(contentDataVOIterator.Current.Timestamp.ToString())));

                    }
                    else if (contentType.Equals("article"))
                    {
                        articleBody = contentDataVOIterator.Current.Text;
                    }
                    else if (contentType.Equals("gallery"))
                    {
                        // Only the first gallery item's link is used. An empty gallery leaves the
                        // image URL empty.
                        IEnumerator<ContentGalleryDataVO> galleryItems = (IEnumerator<ContentGalleryDataVO>)contentDataVOIterator.Current.GalleryContent.GetEnumerator();

                        if (galleryItems.MoveNext())
                        {
                            imageURL = galleryItems.Current.Link;
                        }
                    }
                }

                CreateLargePreviewCells(storyId, categoryId, id, headline, articleBody, imageURL, date);
				CreateSmallPreviewCells(storyId, categoryId, id, headline, articleBody, imageURL, date);

				id++;
            }
			
			// Moves this batch of staged cells into the main lists so the show and refresh methods
			// see them.
			SavePreviewCells();
		}

        /// <summary>
        /// Appends both staging lists to the main lists, then empties them. With nothing staged it
        /// changes nothing, so calling it extra times is harmless.
        /// </summary>
        void SavePreviewCells ()
		{
			m_lstArticleLargePreviewCells.AddRange(m_lstTempArticleLargePreviewCells);
			m_lstArticleSmallPreviewCells.AddRange(m_lstTempArticleSmallPreviewCells);

			m_lstTempArticleLargePreviewCells.Clear();
			m_lstTempArticleSmallPreviewCells.Clear();
		}

        /// <summary>
        /// Places one large and one small Outbrain cell for the recommendation at the given index,
        /// positioned among the article cells by sibling index.
        /// </summary>
        public void CreateOutbrainContentAds(OutbrainRecommendation rec, int index)
        {
            int placement = 0;
            if (index < AppContent.Instance.AppData.Config.ArticleSelectSponsoredPlacementOrder.Count)
            {
                // The configured order entry is doubled, then 2 to the power of index is added for
                // every index but 0. For example, index 0 with entry "3" gives 6, and index 2 with
                // entry "5" gives 10 + 4 = 14. When the index is past the end of the config list,
                // placement stays 0. An entry that is not an integer makes int.Parse throw.
                placement = int.Parse(AppContent.Instance.AppData.Config.ArticleSelectSponsoredPlacementOrder[index]) * 2 + (index == 0 ? 0 : (int)Math.Pow(2.0, (double)index));
            }
            OutbrainArticlePreviewCell cell = AssetManager.Instance.GetNewAssetComponent<Cell>("OutbrainArticlePreviewCellLarge.prefab") as OutbrainArticlePreviewCell;

            cell.InitCell(rec, m_TopScrollTransform.position.y, m_BottomScrollTransform.position.y, m_uiMainScrollRect, pullToRefreshBehaviour);
            cell.SetContentPanel(m_panel);
            // The large cell takes the computed slot and the small cell the next one. The two
            // layouts alternate under the same panel, so each ad keeps a pair of adjacent slots.
            cell.transform.SetSiblingIndex(placement);
            oubtrianLargePreviewCells.Add(cell);

            cell = AssetManager.Instance.GetNewAssetComponent<Cell>("OutbrainArticlePreviewCellSmall.prefab") as OutbrainArticlePreviewCell;

            cell.InitCell(rec, m_TopScrollTransform.position.y, m_BottomScrollTransform.position.y, m_uiMainScrollRect, pullToRefreshBehaviour);
            cell.SetContentPanel(m_panel);
            cell.transform.SetSiblingIndex(placement + 1);
            oubtrianSmallPreviewCells.Add(cell);

            SavePreviewCells();
        }

        /// <summary>
        /// Re-binds the existing Outbrain pair at the index to a new recommendation. The index must
        /// be below the number of CreateOutbrainContentAds calls, or the list indexer throws.
        /// </summary>
        public void RefreshOutbrainAds(OutbrainRecommendation rec, int index)
        {
            oubtrianLargePreviewCells[index].RefreshCell(rec);
            oubtrianSmallPreviewCells[index].RefreshCell(rec);
            SavePreviewCells();
        }

        /// <summary>
        /// Hides all small cells and shows all large ones, article and Outbrain alike. The
        /// background highlights follow the stored flag rather than the cells shown: cards are
        /// highlighted when the flag is false.
        /// </summary>
        public void ShowLargeArticlePreviewCells()
        {
            m_CardsActiveBG.SetActive(!AppContent.Instance.UserData.DisplayMagazineArticlePreview);
            m_MagazineActiveBG.SetActive(AppContent.Instance.UserData.DisplayMagazineArticlePreview);

            for(int i = 0; i < m_lstArticleSmallPreviewCells.Count; ++i)
            {
                m_lstArticleSmallPreviewCells[i].Hide();
            }

            for (int i = 0; i < m_lstArticleLargePreviewCells.Count; ++i)
			{
				m_lstArticleLargePreviewCells[i].Show();
			}

            for (int i = 0; i < oubtrianLargePreviewCells.Count; ++i)
            {
                oubtrianLargePreviewCells[i].Show();
            }

            for (int i = 0; i < oubtrianSmallPreviewCells.Count; ++i)
            {
                oubtrianSmallPreviewCells[i].Hide();
            }
        }

		/// <summary>
		/// Mirror of ShowLargeArticlePreviewCells. Large cells are hidden and small cells shown;
		/// the magazine highlight is active when the flag is true.
		/// </summary>
		public void ShowSmallArticlePreviewCells()
		{
            m_CardsActiveBG.SetActive(!AppContent.Instance.UserData.DisplayMagazineArticlePreview);
            m_MagazineActiveBG.SetActive(AppContent.Instance.UserData.DisplayMagazineArticlePreview);

            foreach (ArticlePreviewCell cell in m_lstArticleLargePreviewCells)
            {
                cell.Hide();
            }

            foreach (ArticlePreviewCell cell in m_lstArticleSmallPreviewCells)
            {
                cell.Show();
            }

            for (int i = 0; i < m_lstArticleLargePreviewCells.Count; ++i)
			{
				m_lstArticleLargePreviewCells[i].Hide();
			}

			for (int i = 0; i < m_lstArticleSmallPreviewCells.Count; ++i)
			{
				m_lstArticleSmallPreviewCells[i].Show();
			}
		
            for (int i = 0; i < oubtrianLargePreviewCells.Count; ++i)
            {
                oubtrianLargePreviewCells[i].Hide();
            }

            for (int i = 0; i < oubtrianSmallPreviewCells.Count; ++i)
            {
                oubtrianSmallPreviewCells[i].Show();
            }
        }

		/// <summary>
		/// The large cell is given empty body and date strings, so only headline and image reach
		/// it. The preview and date parameters are not passed on.
		/// </summary>
		void CreateLargePreviewCells (int storyId, int categoryId, int articlePosition, string headline, string preview, string imageURL, string date)
		{
			string headlineString = headline;

            ArticlePreviewCell cell = AssetManager.Instance.GetNewAssetComponent<Cell>("ArticlePreviewCellLarge.prefab") as ArticlePreviewCell;

            // The click callback is the controller's handler, so taps on a cell go straight to the
            // controller with this cell's story and category ids.
            cell.InitCell(
                storyId,
				categoryId,
				articlePosition,
				headlineString,
                string.Empty,
				string.Empty,
                imageURL,
				m_controller.HandleViewContentOnClick,
				m_TopScrollTransform.position.y,
                m_BottomScrollTransform.position.y,
                m_uiMainScrollRect,
                pullToRefreshBehaviour);
            cell.SetContentPanel(m_panel);

            m_lstTempArticleLargePreviewCells.Add(cell);
        }

        /// <summary>
        /// Builds a small cell carrying headline, body, date and image, and stages it like the
        /// large variant.
        /// </summary>
        void CreateSmallPreviewCells(int storyId, int categoryId, int articlePosition, string headline, string preview, string imageURL, string date)
        {
            ArticlePreviewCell cell = AssetManager.Instance.GetNewAssetComponent<Cell>("ArticlePreviewCellSmall.prefab") as ArticlePreviewCell;

            cell.InitCell(
                storyId,
                categoryId,
                articlePosition,
                headline,
                preview,
                date,
                imageURL,
                m_controller.HandleViewContentOnClick,
                m_TopScrollTransform.position.y,
                m_BottomScrollTransform.position.y,
                m_uiMainScrollRect,
                pullToRefreshBehaviour);
            cell.SetContentPanel(m_panel);

            m_lstTempArticleSmallPreviewCells.Add(cell);
        }

        /// <summary>
        /// Reuses existing cells in order, re-binding the i-th cell of each list to the i-th story.
        /// Once a list runs out, it creates fresh cells for the remaining stories. Surplus cells
        /// beyond the story count are neither refreshed nor removed.
        /// </summary>
        public void RefreshArticleCells(IEnumerator<StoryPreviewItemsDataVO> storyPreviewIterator)
		{
			// The enumerators walk the main lists, never the staging lists. This is why new cells
			// must be staged until the loop ends.
			IEnumerator<ArticlePreviewCell> iteratorLargeArticle = (IEnumerator<ArticlePreviewCell>)m_lstArticleLargePreviewCells.GetEnumerator();
            IEnumerator<ArticlePreviewCell> iteratorSmallArticle = (IEnumerator<ArticlePreviewCell>)m_lstArticleSmallPreviewCells.GetEnumerator();
			int indexArticle = 0;

			while (storyPreviewIterator.MoveNext())
			{
				int storyId = storyPreviewIterator.Current.Id;
				int categoryId = storyPreviewIterator.Current.CategoryId;
				IEnumerator<ContentDataVO> contentDataVOIterator = (IEnumerator<ContentDataVO>)storyPreviewIterator.Current.StoryPreviewContentDataVOs.GetEnumerator();
				string contentType = string.Empty;
				string headline = string.Empty;
				string articleBody = string.Empty; ;
				string imageURL = string.Empty;
                string date = string.Empty;

                while (contentDataVOIterator.MoveNext())
				{
                    contentType = contentDataVOIterator.Current.Type;

                    if (string.IsNullOrEmpty(contentType))
                        continue;

                    else if (contentType.Equals("header"))
					{
						headline = contentDataVOIterator.Current.Text;
						date = AppContent.Instance.ConvertUnixTimeToString((int)(double.Parse(contentDataVOIterator.Current.Timestamp.ToString())));
					}
					else if (contentType.Equals("article"))
					{
						articleBody = contentDataVOIterator.Current.Text;
					}
					else if (contentType.Equals("gallery"))
					{
						IEnumerator<ContentGalleryDataVO> galleryItems = (IEnumerator<ContentGalleryDataVO>)contentDataVOIterator.Current.GalleryContent.GetEnumerator();

						if (galleryItems.MoveNext())
						{
							imageURL = galleryItems.Current.Link;
						}
					}
				}
				
				// Each list advances independently, so differing list lengths are handled
				// separately for large and small cells.
				if (iteratorLargeArticle.MoveNext())
				{
					iteratorLargeArticle.Current.RefreshCell(storyId, categoryId, indexArticle, headline, string.Empty, string.Empty, imageURL);
				}
				else
				{
					CreateLargePreviewCells(storyId, categoryId, indexArticle, headline, articleBody, imageURL, date);
				}
				
				if (iteratorSmallArticle.MoveNext())
				{
					iteratorSmallArticle.Current.RefreshCell(storyId, categoryId, indexArticle, headline, articleBody, date, imageURL);
				}
				else
				{
					CreateSmallPreviewCells(storyId, categoryId, indexArticle, headline, articleBody, imageURL, date);
                }

                indexArticle++;
            }
			
			// Merges any newly created cells, then runs the view refresh. That reaches RefreshView
			// below and so the controller.
			SavePreviewCells();
            RefreshViewOnComplete();

        }
        #endregion


        #region UI Methods
        /// <summary>
        /// Fades to transparent and slides back to the raised start position over 0.4 s. The prompt
        /// and close button are deactivated only once the slide finishes.
        /// </summary>
        private void HidePresentationPrompt()
		{
			// Killing running tweens on each target first stops an unfinished show animation from
			// fighting this hide.
			DOTween.Kill(m_PresentationCanvasGroup);
			m_PresentationCanvasGroup.DOFade(0f, 0.4f)
				.SetEase(Ease.OutQuad);

			DOTween.Kill(m_PresentationPrompt);
			m_PresentationPrompt.DOAnchorPos(m_PresentationStartPos, 0.4f)
				.SetEase(Ease.OutQuad)
				.OnComplete(()=>
				{
					m_PresentationPrompt.gameObject.SetActive(false);
					m_CloseMoreBtn.gameObject.SetActive(false);
				});
		}
		
		/// <summary>
		/// The objects are activated before tweening, since an inactive prompt would not be visible
		/// while it animates in.
		/// </summary>
		private void ShowPresentationPrompt()
		{
			m_PresentationPrompt.gameObject.SetActive(true);
			m_CloseMoreBtn.gameObject.SetActive(true);
			
			DOTween.Kill(m_PresentationCanvasGroup);
			m_PresentationCanvasGroup.DOFade(1, 0.4f)
				.SetEase(Ease.OutQuad);

			DOTween.Kill(m_PresentationPrompt);
			m_PresentationPrompt.DOAnchorPos(m_PresentationEndPos, 0.4f)
				.SetEase(Ease.OutQuad);
        }
        #endregion

        #region Listeners
        void HandleBackBtnOnClick(object sender, UGUIInteractionEventArgs e)
        {
            m_controller.RegisterBackBtnOnClicked();
        }

		void HandleMoreBtnOnClick(object sender, UGUIInteractionEventArgs e)
		{
			ShowPresentationPrompt ();
			m_CloseMoreBtn.gameObject.SetActive(true);
		}
		
		void HandleCloseMoreBtnOnClick(object sender, UGUIInteractionEventArgs e)
		{
			HidePresentationPrompt ();
			m_CloseMoreBtn.gameObject.SetActive(false);
		}

        /// <summary>
        /// Acts only when the flag actually changes. Setting it true selects the small-cell list,
        /// and the prompt is closed afterwards.
        /// </summary>
        void HandleMagazineBtnOnClick(object sender, UGUIInteractionEventArgs e)
        {
            if (!AppContent.Instance.UserData.DisplayMagazineArticlePreview)
            {
                AppContent.Instance.UserData.DisplayMagazineArticlePreview = true;
                ShowSmallArticlePreviewCells();
                HidePresentationPrompt();
            }
        }

        /// <summary>
        /// Clearing the flag selects the large-cell list. A tap while already in that mode does
        /// nothing, and the prompt stays open.
        /// </summary>
        void HandleCardsBtnOnClick(object sender, UGUIInteractionEventArgs e)
        {
            if (AppContent.Instance.UserData.DisplayMagazineArticlePreview)
            {
                AppContent.Instance.UserData.DisplayMagazineArticlePreview = false;
                ShowLargeArticlePreviewCells();
                HidePresentationPrompt();
            }
        }

        /// <summary>
        /// Every subscription made in AddListeners is removed here, one for one.
        /// </summary>
        public override void RemoveListeners()
        {
            m_btnBack.OnClick -= HandleBackBtnOnClick;
			m_MoreBtn.OnClick -= HandleMoreBtnOnClick;
			m_CloseMoreBtn.OnClick -= HandleCloseMoreBtnOnClick;
            m_MagazineBtn.OnClick -= HandleMagazineBtnOnClick;
            m_CardsBtn.OnClick -= HandleCardsBtnOnClick;

        }

        public override void AddListeners()
        {
            m_btnBack.OnClick += HandleBackBtnOnClick;
			m_MoreBtn.OnClick += HandleMoreBtnOnClick;
			m_CloseMoreBtn.OnClick += HandleCloseMoreBtnOnClick;
            m_MagazineBtn.OnClick += HandleMagazineBtnOnClick;
            m_CardsBtn.OnClick += HandleCardsBtnOnClick;
        }
        #endregion

        /// <summary>
        /// The base refresh runs first, then the controller's own refresh.
        /// </summary>
        protected override void RefreshView()
        {
            base.RefreshView ();

            m_controller.RefreshView ();
        }

        /// <summary>
        /// Listeners are detached first so no click reaches a controller that is about to be
        /// dropped.
        /// </summary>
        protected override void DisposeSelf()
        {
            RemoveListeners();
            // Saves the user's local storage. UserData holds the preview-mode flag that the layout
            // buttons change.
            AppContent.Instance.UserData.LocalStorage.Save();

            if (m_lstArticleLargePreviewCells != null)
            {
                m_lstArticleLargePreviewCells.Clear();
                m_lstArticleLargePreviewCells = null;
            }

            if (m_lstArticleSmallPreviewCells != null)
            {
                m_lstArticleSmallPreviewCells.Clear();
                m_lstArticleSmallPreviewCells = null;
            }

            // Killing the prompt tweens keeps a pending hide callback from running after the view
            // is torn down.
            DOTween.Kill(m_PresentationPrompt);
            DOTween.Kill(m_PresentationCanvasGroup);

            m_controller = null;

            base.DisposeSelf();
        }
    }
}
