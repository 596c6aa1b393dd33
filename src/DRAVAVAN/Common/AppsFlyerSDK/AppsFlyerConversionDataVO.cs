/*
 * Value object for attribution conversion data. Each public field maps to a JSON key in both
 * directions through the base class's Serialization helper, and the constructor opts in to
 * serialization before any use. AppsFlyerManager builds one of these from the conversion JSON and
 * reads the status, the encrypted SSO and the promo key from it. Both methods use the same key for
 * each field.
 */
using Altetia.Data;

namespace DRAVAVAN.Common.AppsFlyerSDK
{
    public class AppsFlyerConversionDataVO : KAbstractDataVO
    {
        /// <summary>
        /// The status is compared exactly, so only this exact af_status value counts as organic.
        /// </summary>
        public const string STATUS_ORGANIC = "Organic";

        public string AFStatus;
        public string AFMessage;
        public string AFTranID;
        public string ClickID;
        public string MediaSource;
        public string SSO;
        public string MiniReg;
        public string AFSiteID;
        public string Offer;
        public string Campaign;
        public string EncSSO;
        public string PromoKey;

        public AppsFlyerConversionDataVO()
        {
            OptInSerialization();
        }

        public override void SerializeProperties()
        {
            Serialization.SerializeElement("af_status", AFStatus);
            Serialization.SerializeElement("af_message", AFMessage);
            Serialization.SerializeElement("af_tranid", AFTranID);
            Serialization.SerializeElement("clickid", ClickID);
            Serialization.SerializeElement("media_source", MediaSource);
            Serialization.SerializeElement("sso", SSO);
            // MiniReg is written to and read from the install_time key, so it holds whatever that
            // key carries.
            Serialization.SerializeElement("install_time", MiniReg);
            Serialization.SerializeElement("af_siteid", AFSiteID);
            Serialization.SerializeElement("offer", Offer);
            Serialization.SerializeElement("campaign", Campaign);
            Serialization.SerializeElement("encsso", EncSSO);
            // This key uses a hyphen, unlike the underscore keys above.
            Serialization.SerializeElement("promo-key", PromoKey);
        }

        public override void DeserializeProperties()
        {
            AFStatus = Serialization.DeserializeElement<string>("af_status");
            AFMessage = Serialization.DeserializeElement<string>("af_message");
            AFTranID = Serialization.DeserializeElement<string>("af_tranid");
            ClickID = Serialization.DeserializeElement<string>("clickid");
            MediaSource = Serialization.DeserializeElement<string>("media_source");
            SSO = Serialization.DeserializeElement<string>("sso");
            MiniReg = Serialization.DeserializeElement<string>("install_time");
            AFSiteID = Serialization.DeserializeElement<string>("af_siteid");
            Offer = Serialization.DeserializeElement<string>("offer");
            Campaign = Serialization.DeserializeElement<string>("campaign");
            EncSSO = Serialization.DeserializeElement<string>("encsso");
            PromoKey = Serialization.DeserializeElement<string>("promo-key");
        }
    }
}
