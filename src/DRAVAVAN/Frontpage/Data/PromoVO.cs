/*
 * Identifies a promo by a key and a URL, both fixed when the object is built.
 */
using Altetia.Data;

namespace DRAVAVAN.Frontpage.Data
{
	public class PromoVO : BaseNetDataVO
	{
		public string PromoKey { get; private set; }
		public string Url { get; private set; }

		public PromoVO(string key, string url)
		{
			this.PromoKey = key;
			this.Url = url;
		}


        /// <summary>
        /// Equal only to another PromoVO whose key and URL both match by string comparison; null or
        /// any other type is unequal.
        /// </summary>
        public override bool Equals(object other)
        {
            if (other == null)
            {
                return false;
            }
            else
            {
				PromoVO promoVO = other as PromoVO;
                return promoVO != null && this.PromoKey == promoVO.PromoKey && this.Url == promoVO.Url;
            }
        }


        /// <summary>
        /// XOR of the two string hashes, so objects that are equal under Equals share a hash code.
        /// </summary>
        public override int GetHashCode()
        {
            return this.PromoKey.GetHashCode() ^ this.Url.GetHashCode();
        }


		protected override void DisposeSelf()
		{		
			base.DisposeSelf ();
		}
	}
}
