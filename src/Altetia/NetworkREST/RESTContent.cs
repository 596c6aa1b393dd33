/*
 * Mutable process-wide defaults for REST services: general retry counts, retry delays and
 * timeouts, plus a separate asset bundle set with a longer 60 second timeout.
 * LoadAssetBundleRESTService copies its values in its constructor, so a change reaches only
 * services constructed after it.
 */
namespace Altetia.NetworkREST
{
    using Altetia.Events;
    using Altetia.Core;
    using Altetia.Data;
    using Altetia.Util;

	public static class RESTContent
	{
        public static RESTResponseOverrideBehaviour GLOBAL_OVERRIDE_BEHAVIOUR   = RESTResponseOverrideBehaviour.NORMAL;
		public static int GLOBAL_MAX_RETRIES					                = 3;
		public static float GLOBAL_RETRY_TIMEOUT_SECONDS		                = 0.5f;
        public static float GLOBAL_TIMEOUT_SECONDS                              = 20.0f;

        public static int GLOBAL_MAX_ASSET_BUNDLE_RETRIES                       = 3;
        public static float GLOBAL_ASSET_BUNDLE_RETRY_TIMEOUT_SECONDS           = 0.05f;
        public static float GLOBAL_ASSET_BUNDLE_TIMEOUT_SECONDS                 = 60.0f;
	}
}
