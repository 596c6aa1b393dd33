/*
 * Modal controller that shows an article's photo gallery. It keeps a category name, an article
 * title and a list of gallery items from its constructor, and loads the gallery prefab together
 * with the audio library. Once the base class has stored the loaded view, the items are handed to
 * it as gallery cells and the global loader is hidden. Closing raises OnClosed, clears the modal
 * stack and then this controller; cleanup drops the list and all OnClosed subscribers before the
 * base cleanup.
 */
using System.Collections.Generic;

using Altetia.Events;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.UI;

namespace DRAVAVAN.Frontpage.Controllers.Modals
{
	/// <summary>
	/// Article Gallery Modal Controller
	/// </summary>
    public class ArticleGalleryModalController : AbstractModalController
    {
        #region Properties
        
        private List<ContentGalleryDataVO> m_lstGalleryImageContent;
        private readonly string m_strHeaderCopy;
        private readonly string m_strPhotoGalleryTitle;
		#endregion
		#region Events

        /// <summary>
        /// Raised from HandleBackBtnOnClick with this controller as the argument, before the modal
        /// closes.
        /// </summary>
        public event SelectEventHandler OnClosed;

		#endregion
		#region Initialization

        public ArticleGalleryModalController(string categoryName, string artilceTitle, List<ContentGalleryDataVO> galleryImageContent)
        {
            m_strHeaderCopy = categoryName;
            m_strPhotoGalleryTitle = artilceTitle;
            m_lstGalleryImageContent = galleryImageContent;

		}

        #endregion

        #region UI Update Properties

        /// <summary>
        /// Gets the header copy.
        /// </summary>
        /// <value>The header copy.</value>
        public string HeaderCopy
        {
            get { return this.m_strHeaderCopy; }
        }

        public string PhotoGalleryTitle
        {
            get { return this.m_strPhotoGalleryTitle; }
        }
        
		#endregion

        protected override void HandleViewOnComplete(object sender, UILoaderEventArgs<AbstractModal> e)
        {
            // Runs first so the base stores the view and attaches its play-in and play-out
            // listeners.
            base.HandleViewOnComplete(sender, e);

            var articleGallery = e.Loader.UIInstance as ModalArticleGallery;
            // The view receives an enumerator over the stored list rather than the list itself, so
            // the list must be non-null when the view completes.
            articleGallery.AddGalleryCell(m_lstGalleryImageContent.GetEnumerator());

            // The loader stays up until the cells have been handed to the view.
            AppContent.Instance.GlobalLoader.Hide();
        }

        public void HandleBackBtnOnClick()
        {
            if (OnClosed != null)
            {
                OnClosed(this);
            }
            // Subscribers are notified first; then the modal stack and this controller are
            // cleared.
            AppContent.UIFactory.ClearModalStack();
            AppContent.UIFactory.Clear(this);
        }

        public override void Show()
        {
            Show("ModalArticleGallery.prefab", null, new string[] { "LibraryAudio" });
        }
        
		protected override void CleanupController()
		{
            m_lstGalleryImageContent = null;

            // Clearing the event inside its declaring class releases every subscriber at once.
            OnClosed = null;

			base.CleanupController();
		}
    }
}
