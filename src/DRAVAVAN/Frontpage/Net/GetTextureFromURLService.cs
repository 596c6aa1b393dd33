/*
 * Downloads an image from a URL into a Texture2D, optionally shows it in a RawImage scaled to fit
 * that image's rect, and writes fresh downloads to the local cache. StartDownload swaps a cached
 * URL for its local loadable form, subscribes to the base success and failure events and sends the
 * request. The handlers unsubscribe, stop once disposed, decode the bytes and raise
 * OnImageProcessedSuccess or OnImageProcessedFailed.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using Altetia.NetworkREST;
using Altetia.Util;
using UnityEngine;
using UnityEngine.UI;
using Altetia.Cache;

namespace DRAVAVAN.Frontpage.Net
{
	public class GetTextureFromURLService : RESTService
	{
		private Texture2D	m_texture2D;
		private RawImage	m_uiCellRawImage;
		private float		m_fTargetWidth;
		private float		m_fTargetHeight;
		private float		m_fScale;

		public GetTextureFromURLService( string url, RawImage cellRawImage = null ) : base()
		{
			// A 0x0 placeholder; LoadImage later resizes it to the decoded image.
			m_texture2D = new Texture2D( 0, 0, TextureFormat.RGBA32, false );
			m_uiCellRawImage = cellRawImage;

			URL = url;
		}

		public event EventHandler<EventArgs> OnImageProcessedSuccess;
		public event EventHandler<EventArgs> OnImageProcessedFailed;

		public Texture2D Texture2D
		{
			get { return m_texture2D; }
		}

		public float Scale { get { return m_fScale; } }

		public void StartDownload()
		{
			if(string.IsNullOrEmpty(URL))
			{
				// A null or empty URL fails at once, synchronously, with no request and no
				// listeners attached.
				HandleServiceFailure(null, null);
				return;
			}

			LocalCacheManager cache = LocalCacheManager.Instance;

			// On a cache hit, URL is swapped for the local loadable form, so the cache check after
			// success sees the file URL and does not store the bytes again.
			if(cache.IsInCache(URL))
			{
				string loadableUrl = cache.RetrieveLoadableURLFromCache(URL);

				if(loadableUrl != null)
				{
					URL = loadableUrl;
				}
			}

			OnSuccess += HandleServiceSuccess;
			OnFailure += HandleServiceFailure;
			Call();
		}

		private void HandleServiceSuccess(object sender, EventArgs e)
		{
			// Listeners are removed first, so this subscription runs its handler only once.
			RemoveServiceStatusListeners();
			
			if(IsDisposed)
			{
				return;
			}

			if(!OnBytesComplete(m_ResponseBytePayload))
			{
				EventUtil.NotifyEvent<EventArgs>(OnImageProcessedFailed, this, new EventArgs());
				return;
			}

			LocalCacheManager cache = LocalCacheManager.Instance;

			if(!URL.StartsWith("file://") && !cache.IsInCache(URL))
			{
				cache.AddToCache(URL, m_ResponseBytePayload);
			}

			EventUtil.NotifyEvent<EventArgs>(OnImageProcessedSuccess, this, new EventArgs());
		}

		private void HandleServiceFailure(object sender, EventArgs e)
		{
			RemoveServiceStatusListeners();

			if(IsDisposed)
			{
				return;
			}

			EventUtil.NotifyEvent<EventArgs>(OnImageProcessedFailed, this, new EventArgs());
		}

		private bool OnBytesComplete(byte[] rawBytes)
		{
			if(rawBytes == null || IsDisposed)
			{
				return false;
			}

			m_texture2D.LoadImage(rawBytes);
			m_texture2D.Apply();

			if(m_uiCellRawImage != null)
			{
				m_uiCellRawImage.texture = m_texture2D;

				// Example: a 200x100 rect and a 400x400 texture give 0.5 and 0.25; the smaller,
				// 0.25, is kept so the whole image fits.
				float widthDif = m_uiCellRawImage.rectTransform.rect.width / m_texture2D.width;
				float heightDif = m_uiCellRawImage.rectTransform.rect.height / m_texture2D.height;

				m_fScale = Mathf.Min(widthDif, heightDif);

				// SetNativeSize sets the RawImage to the texture's pixel size, then the uniform
				// scale fits it; the 400x400 example shows as 100x100.
				m_uiCellRawImage.SetNativeSize();
				m_uiCellRawImage.transform.localScale = new Vector3(m_fScale, m_fScale, 1f);
				m_uiCellRawImage.gameObject.SetActive(true);
			}

			return true;
		}

		private void RemoveServiceStatusListeners()
		{
			OnSuccess -= HandleServiceSuccess;
			OnFailure -= HandleServiceFailure;
		}

		protected override void DisposeSelf()
		{
			RemoveServiceStatusListeners();

			// Clearing the events drops outside subscribers, so none are notified after disposal.
			OnImageProcessedFailed = null;
			OnImageProcessedSuccess = null;

			m_texture2D = null;
			m_uiCellRawImage = null;

			base.DisposeSelf();
		}
	}
}
