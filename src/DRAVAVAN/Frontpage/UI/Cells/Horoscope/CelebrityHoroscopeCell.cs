using Altetia.Events;
using Altetia.UGUI.Controls;
using Altetia.Util;
using DRAVAVAN.Frontpage.UI.Controls;
using DRAVAVAN.Frontpage.Net;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DRAVAVAN.Frontpage.UI.Cells.Horoscope
{
    public class CelebrityHoroscopeCell : Cell
    {
		[SerializeField]
		[Header ("RectTransforms")]
		private RectTransform m_CelebrityImageRect;     // Used to calculate proper scale to "Fill" frame with picture, no matter how many pixels it is.

        [Header("GameObjects")]
        [SerializeField]
        private GameObject m_DefaultBG;                 // Default Placeholder
        
        [SerializeField]
        private GameObject m_Loader;                    // Loader is Shown While cell is loading photo and other Assets

        [SerializeField]
        [Header("TextMeshProUGUIs")]
        private TextMeshProUGUI m_CelebrityFirstName;   // Celebrity First Name UI Text

        [SerializeField]
        private TextMeshProUGUI m_CelebrityBirthday;    // Celebrity Birthday UI Text

        [SerializeField]
        [Header("Images")]
        private RawImage m_uiImage;                     // Profile Image

        [SerializeField]
        [Header("Buttons")]
        private FPButton m_btnPictures;                 // Show More Pictures Button

        private Action m_handleShowCelebrityPictures;   // Reference to the function that should be called when we press on Celebrity Pictures Button
        private GetTextureFromURLService m_getTextureService;
        private Texture2D m_LoadedTexture;

        /// <summary>
        /// Initializes a new instance of the <see cref="DRAVAVAN.Frontpage.UI.Cells.Horoscope.CelebrityHoroscopeCell"/> class.
        /// </summary>
        public CelebrityHoroscopeCell()
        {
        }

        /// <summary>
        /// Callback for awake.
        /// </summary>
        public override void Awake()
        {
            base.Awake();

            m_btnPictures.OnClick += HandlePicturesBtnOnClick;
        }

        public void Init(string celebrityName, long celebrityBirthday, string imageURL, Action handleShowCelebrityPictures)
        {
            m_CelebrityFirstName.text = celebrityName;
            // The birthday is milliseconds since the Unix epoch in UTC; 0 gives January 1, 1970.
            DateTime tempTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(celebrityBirthday).ToUniversalTime();
            m_CelebrityBirthday.text = string.Format("{0:MMMM d, yyyy}", tempTime);

			m_handleShowCelebrityPictures = handleShowCelebrityPictures;

            m_Loader.SetActive(true);
            // The loader spins on each update tick until the download either succeeds or fails.
            UpdateUtil.OnUpdate += HandleLoaderUpdate;

            // Get Image
            m_getTextureService = new GetTextureFromURLService(imageURL, m_uiImage);
            m_getTextureService.OnImageProcessedSuccess += HandleGetTextureFromURLOnSuccess;
            m_getTextureService.OnImageProcessedFailed += HandleGetTextureFromURLOnFailure;
            m_getTextureService.StartDownload();
        }

        private void  HandleGetTextureFromURLOnSuccess(object sender, EventArgs e)
        {
            // Listeners are removed first so that a late second callback cannot run this code
            // twice.
            RemoveTextureServiceListeners();

            UpdateUtil.OnUpdate -= HandleLoaderUpdate;
            m_Loader.SetActive(false);
            m_uiImage.gameObject.SetActive(true);
            m_DefaultBG.SetActive(false);

            m_LoadedTexture = m_getTextureService.Texture2D;

			// Resize so image fills the m_CelebrityImageRect
			float originalWidth = m_CelebrityImageRect.rect.width / m_LoadedTexture.width;
			// Each value is the scale needed to fill that axis. Taking the larger one fills the
			// frame and crops the other axis. Example: a 200x100 frame and a 100x100 texture give
			// 2 and 1, so the scale is 2.
			float originalHeight = m_CelebrityImageRect.rect.height / m_LoadedTexture.height;

			// Determine appropriate scale directions
			originalHeight = Math.Max(originalWidth, originalHeight);

			// Resize Profile Image in Celebrity Frame
			m_uiImage.SetNativeSize ();
			// The scale is applied after SetNativeSize, so the image is first sized in texture
			// pixels and then scaled.
			m_uiImage.transform.localScale = new Vector3(originalHeight, originalHeight, 1);

            // Disposal comes last because the texture was read from the service above.
            CleanupTextureService();
        }

        private void HandleGetTextureFromURLOnFailure(object sender, EventArgs e)
        {
            RemoveTextureServiceListeners();

            UpdateUtil.OnUpdate -= HandleLoaderUpdate;
            m_Loader.SetActive(false);
            m_uiImage.gameObject.SetActive(false);
            m_DefaultBG.SetActive(true);

            CleanupTextureService();
        }

        private void RemoveTextureServiceListeners()
        {
            if (m_getTextureService != null)
            {
                m_getTextureService.OnImageProcessedSuccess -= HandleGetTextureFromURLOnSuccess;
                m_getTextureService.OnImageProcessedFailed -= HandleGetTextureFromURLOnFailure;
            }
        }

        private void CleanupTextureService()
        {
            if (m_getTextureService != null)
            {
                m_getTextureService.Dispose();
                m_getTextureService = null;
            }
        }

        /// <summary>
        /// Handles the on update when the loader should spin.
        /// </summary>
        /// <param name="_sender">Sender.</param>
        /// <param name="_args">Arguments.</param>
        private void HandleLoaderUpdate(object _sender, UpdateEventArgs _args)
        {
            // The update subscription can outlive the cell; after disposal the loader is not
            // touched.
            if (IsDisposed)
            {
                return;
            }

            if (m_Loader.activeSelf)
            {
                m_Loader.transform.Rotate(new Vector3(0.0f, 0.0f, -74.0f * Time.deltaTime));
            }
        }

        private void HandlePicturesBtnOnClick(object sender, UGUIInteractionEventArgs e)
        {
            m_handleShowCelebrityPictures();
        }

        protected override void DisposeSelf()
        {
            m_btnPictures.OnClick -= HandlePicturesBtnOnClick;

            // A download still in progress at disposal has its listeners removed and is disposed,
            // so no callback reaches a dead cell.
            RemoveTextureServiceListeners();
            CleanupTextureService();

            if (m_LoadedTexture != null)
            {
                UnityEngine.Object.Destroy(m_LoadedTexture);
                m_LoadedTexture = null;
            }

            base.DisposeSelf();
        }
    }
}
