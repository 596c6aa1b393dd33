/*
 * Configures a GET request for asset bundle downloads, using the asset bundle retry and timeout
 * settings from RESTContent, with no cache busting and with download progress tracked. On
 * validation it exposes the raw response bytes as AssetBundleBytes.
 */
namespace Altetia.NetworkREST
{
	public class LoadAssetBundleRESTService : RESTService 
	{
		public byte[] AssetBundleBytes;
		
		public LoadAssetBundleRESTService()
		{
			this.RequestMethod					        = RESTRequestMethod.GET;
			this.ShouldUseCacheBusting			        = false;
			this.MaxAttempts					        = RESTContent.GLOBAL_MAX_ASSET_BUNDLE_RETRIES;
			this.TimeoutSeconds					        = RESTContent.GLOBAL_ASSET_BUNDLE_TIMEOUT_SECONDS;
			this.RetryTimeoutSeconds			        = RESTContent.GLOBAL_ASSET_BUNDLE_RETRY_TIMEOUT_SECONDS;
			this.TrackDownloadProgress			        = true;
		}
		
		protected override bool ValidateResponseData()
		{
			// Only a null payload fails validation; an empty byte array still passes.
			if (this.m_ResponseBytePayload != null)
			{
				this.AssetBundleBytes = this.m_ResponseBytePayload;
				return true;
			}
			
			return false;
		}

		protected override void DisposeSelf()
		{
			this.AssetBundleBytes = null;
			
			base.DisposeSelf();
		}
	}
}
