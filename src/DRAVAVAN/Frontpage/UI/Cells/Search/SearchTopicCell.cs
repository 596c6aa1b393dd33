/*
 * Shows a search topic button with a label and an image downloaded from a URL, and raises
 * OnSearchRequested with the topic's search term when clicked. Init fills the label, hides the raw
 * image, starts the download and subscribes to the button. The success handler swaps in the
 * downloaded texture and keeps it, so DisposeSelf can destroy it while also removing the listeners
 * and subscribers. If the download does not succeed, no handler here runs and the default image is
 * left as it is.
 */
using Altetia.UGUI.Controls;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Events;
using DRAVAVAN.Frontpage.Net;
using DRAVAVAN.Frontpage.UI.Controls;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DRAVAVAN.Frontpage.UI.Cells.Search
{
    public class SearchTopicCell : Cell
    {
        [SerializeField]
        private RawImage m_uiCellRawImage;// Display the search topic image from server

        [SerializeField]
        private TextMeshProUGUI m_lblSearchTopic; //Display the search topic text received from server

        [SerializeField]
        private FPButton m_btnCell;

        [SerializeField]
        private Image m_uiCellDefaultImage;   // Display the search topic default image

        /// <summary>
        /// Holds the data given to Init; the click handler reads its search term, and it is cleared
        /// on dispose.
        /// </summary>
        private SearchTopicDataVO m_DataVO; 
        /// <summary>
        /// After a successful download this cell owns the texture, and DestroyLoadedTexture
        /// destroys it.
        /// </summary>
        private Texture2D m_LoadedTexture;

        public event EventHandler<SearchRequestedEventArgs> OnSearchRequested;
        public RectTransform RectTransform { get; private set; }

        public void Init(SearchTopicDataVO _dataVO)
        {
            m_DataVO = _dataVO;
            m_lblSearchTopic.text = m_DataVO.SearchButtonLbl;
            m_uiCellRawImage.gameObject.SetActive(false);
            RectTransform = gameObject.GetComponent<RectTransform>();

            // The service is held only in this local variable; the success handler gets it back
            // from the sender to read the texture and dispose it.
            GetTextureFromURLService getTextureService = new GetTextureFromURLService(m_DataVO.SearchButtonImageURL, null);
            getTextureService.OnImageProcessedSuccess += HandleGetTextureFromURLOnSuccess;
            getTextureService.StartDownload();

            m_btnCell.OnClick += HandleCellBtnOnClick;
        }

        private void HandleCellBtnOnClick(object sender, UGUIInteractionEventArgs e)
        {
            // Every click sends a tracking event before listeners are notified.
            Dictionary<string, string> dictionaryTracking = new Dictionary<string, string>();
            dictionaryTracking.Add("Location", "Guided Search - Search Tab");
            AppContent.Instance.TrackingManager.TrackEvent("SEARCH_CATCHALL", dictionaryTracking);

            // Notify anyone who is listening that a search needs performing
            EventUtil.NotifyEvent(OnSearchRequested, this, new SearchRequestedEventArgs(m_DataVO.SearchTerm));
        }

        private void HandleGetTextureFromURLOnSuccess(object sender, EventArgs e)
        {
            GetTextureFromURLService tempGetTextureService = sender as GetTextureFromURLService;

            // The download can finish after the cell was disposed; its texture is then destroyed, the
            // service disposed, and nothing in the UI is touched.
            if (IsDisposed)
            {
                if (tempGetTextureService.Texture2D != null) { UnityEngine.Object.Destroy(tempGetTextureService.Texture2D); }
                tempGetTextureService.Dispose();
                return;
            }

            // Stored even when null, so DestroyLoadedTexture has something to destroy only if a
            // texture actually arrived.
            m_LoadedTexture = tempGetTextureService.Texture2D;
            tempGetTextureService.OnImageProcessedSuccess -= HandleGetTextureFromURLOnSuccess;

            m_uiCellRawImage.texture = tempGetTextureService.Texture2D;
            // A null texture leaves the raw image hidden and the default image in place.
            if (tempGetTextureService.Texture2D != null)
            {
                m_uiCellRawImage.gameObject.SetActive(true);
                m_uiCellDefaultImage.gameObject.SetActive(false);
            }

            tempGetTextureService.Dispose();
        }

        private void RemoveListeners()
        {
            m_btnCell.OnClick -= HandleCellBtnOnClick;
        }

        private void DestroyLoadedTexture()
        {
            if (m_LoadedTexture != null)
            {
                UnityEngine.Object.Destroy(m_LoadedTexture);
                m_LoadedTexture = null;
            }
        }

        protected override void DisposeSelf()
        {
            DestroyLoadedTexture();
            RemoveListeners();
            OnSearchRequested = null;
            m_DataVO = null;

            base.DisposeSelf();
        }
    }
}
