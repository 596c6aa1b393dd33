/*
 * Holds the app's per-integration settings, read from the server configuration. Most integrations
 * have an enable flag plus their identifiers. The token fields are kept as two parallel sets, one
 * for staging and one for production, and nothing in this class picks between them. The
 * constructor opts in to serialization, and DeserializeProperties fills every field except
 * AppsFlyer-free ones noted below by element name.
 */
using Altetia.Data;
namespace DRAVAVAN.Frontpage.Data
{
    public class ApiVO : KAbstractDataVO
    {
        /// <summary>
        /// Enable flags are plain bools. Each flag is read independently of its keys, so a disabled
        /// integration can still carry non-empty IDs.
        /// </summary>
        public bool IsLeanplumEnabled;
        public string LeanplumAppID;
        /// <summary>
        /// This field is filled from an element whose name has a Prod suffix, so the field name and
        /// the wire name differ. Renaming either side breaks the mapping.
        /// </summary>
        public string LeanplumKey;
        public string LeanplumGcmSenderId;
        public bool IsAppsFlyerEnabled;
        /// <summary>
        /// Both platform keys are read on every device. Choosing which key to use is left to the
        /// caller.
        /// </summary>
        public string AppsFlyeriOSDevKey;
        public string AppsFlyerAndroidDevKey;
        public bool IsGoogleAnalyticsEnabled;
        public string GATrackingCode;
        public bool IsTRUSTeEnabled;
        /// <summary>
        /// The staging fields and the production fields mirror each other one for one. A change to
        /// one set usually needs the same change in the other.
        /// </summary>
        public string TRUSTeStagingAccessToken;
        public string TRUSTeStagingRefreshToken;
        public string TRUSTeStagingAppId;
        public string TRUSTeStagingSignedClientId;
        public bool TRUSTeStagingHasClientPrefUrl;
        public string TRUSTeProdAccessToken;
        public string TRUSTeProdRefreshToken;
        public string TRUSTeProdAppId;
        public string TRUSTeProdSignedClientId;
        public bool TRUSTeProdHasClientPrefUrl;

        public bool IsGoogleConversionEnabled;
        public string GoogleConversionID;
        /// <summary>
        /// Filled from an element with an Android suffix rather than from one matching the field
        /// name.
        /// </summary>
        public string GoogleConversionStartUpID;

        public bool IsFyberEnabled;
        /// <summary>
        /// FyberAppID and FyberSecurityToken come from Android-suffixed elements. IsFyberEnabled
        /// comes from an unsuffixed one.
        /// </summary>
        public string FyberAppID;
        public string FyberSecurityToken;

        public bool IsOutbrainEnabled;
        public string OutbrainPartnerKey;
        public string OutbrainWidgetId;

        /// <summary>
        /// An integer, unlike the string IDs around it.
        /// </summary>
        public int PromoBusinessUnitID;

        public ApiVO() : base() { OptInSerialization(); }

        /// <summary>
        /// Each read is an independent lookup by element name, so the order of the statements does
        /// not change the result.
        /// </summary>
        public override void DeserializeProperties()
        {
            LeanplumAppID = Serialization.DeserializeElement<string>("LeanplumAppID");
            LeanplumKey = Serialization.DeserializeElement<string>("LeanplumProdKey");
            LeanplumGcmSenderId = Serialization.DeserializeElement<string>("LeanplumGCMSenderID");

            IsLeanplumEnabled = Serialization.DeserializeElement<bool>("IsLeanplumEnabled");
            IsAppsFlyerEnabled = Serialization.DeserializeElement<bool>("IsAppsFlyerEnabled");
            AppsFlyeriOSDevKey = Serialization.DeserializeElement<string>("AppsFlyeriOSDevKey");
            AppsFlyerAndroidDevKey = Serialization.DeserializeElement<string>("AppsFlyerAndroidDevKey");

            IsGoogleAnalyticsEnabled = Serialization.DeserializeElement<bool>("IsGoogleAnalyticsEnabled");
            GATrackingCode = Serialization.DeserializeElement<string>("GATrackingCode");

            IsTRUSTeEnabled = Serialization.DeserializeElement<bool>("IsTRUSTeEnabled");
            TRUSTeStagingAccessToken = Serialization.DeserializeElement<string>("TRUSTeStagingAccessToken");
            TRUSTeStagingRefreshToken = Serialization.DeserializeElement<string>("TRUSTeStagingRefreshToken");
            TRUSTeStagingAppId = Serialization.DeserializeElement<string>("TRUSTeStagingAppId");
            TRUSTeStagingSignedClientId = Serialization.DeserializeElement<string>("TRUSTeStagingSignedClientId");
            TRUSTeStagingHasClientPrefUrl = Serialization.DeserializeElement<bool>("TRUSTeStagingHasClientPrefUrl");
            TRUSTeProdAccessToken = Serialization.DeserializeElement<string>("TRUSTeProdAccessToken");
            TRUSTeProdRefreshToken = Serialization.DeserializeElement<string>("TRUSTeProdRefreshToken");
            TRUSTeProdAppId = Serialization.DeserializeElement<string>("TRUSTeProdAppId");
            TRUSTeProdSignedClientId = Serialization.DeserializeElement<string>("TRUSTeProdSignedClientId");
            TRUSTeProdHasClientPrefUrl = Serialization.DeserializeElement<bool>("TRUSTeProdHasClientPrefUrl");

            IsGoogleConversionEnabled = Serialization.DeserializeElement<bool>("IsGoogleConversionEnabled");
            GoogleConversionID = Serialization.DeserializeElement<string>("GoogleConversionID");

            IsFyberEnabled = Serialization.DeserializeElement<bool>("IsFyberEnabled");

            IsOutbrainEnabled = Serialization.DeserializeElement<bool>("IsOutbrainEnabled");
            // There is no platform check here, so these two fields hold the Android-named values
            // on every platform.
            OutbrainPartnerKey = Serialization.DeserializeElement<string>("OutbrainPartnerKey_Android");
            OutbrainWidgetId = Serialization.DeserializeElement<string>("OutbrainArticleWidgetId_Android");

            PromoBusinessUnitID = Serialization.DeserializeElement<int>("PromoBusinessUnitID");

            GoogleConversionStartUpID = Serialization.DeserializeElement<string>("GoogleConversionStartUpIDAndroid");

            FyberSecurityToken = Serialization.DeserializeElement<string>("FyberSecurityTokenAndroid");
            FyberAppID = Serialization.DeserializeElement<string>("FyberAppIDAndroid");
        }

        protected override void DisposeSelf()
        {
            base.DisposeSelf();
        }
    }
}
