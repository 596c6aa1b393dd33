/*
 * Promo response whose only payload is a URL, read only when the base class sees no error.
 */
using Altetia.Data;

namespace DRAVAVAN.Frontpage.Data
{
    public class InterceptPromoDataVO : BaseNetDataVO
    {
        public string URL;

        public InterceptPromoDataVO(): base()
        {
        }

        public override void DeserializeData()
        {
            URL = Serialization.DeserializeElement<string>("url");
        }

        protected override void DisposeSelf()
        {
            base.DisposeSelf();
        }
    }
}
