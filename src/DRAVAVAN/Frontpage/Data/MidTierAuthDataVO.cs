/*
 * Token response for authentication. Its three fields start as empty strings and are filled only
 * when the base class sees a zero error code, so after a failed response they stay empty.
 */
using Altetia.Data;

namespace DRAVAVAN.Frontpage.Data
{
    public class MidTierAuthDataVO : BaseNetDataVO
    {
        public string AccessToken;
        public string TokenType;
        /// <summary>
        /// Kept as a string, not converted to a number.
        /// </summary>
        public string ExpiresIn;

        public MidTierAuthDataVO() : base()
        {
            AccessToken = string.Empty;
            TokenType = string.Empty;
            ExpiresIn = string.Empty;

            OptInSerialization();
        }

        public override void DeserializeData()
        {
            AccessToken = Serialization.DeserializeElement<string>("access_token");
            TokenType = Serialization.DeserializeElement<string>("token_type");
            ExpiresIn = Serialization.DeserializeElement<string>("expires_in");
        }

        protected override void DisposeSelf()
        {
            base.DisposeSelf();
        }
    }
}
