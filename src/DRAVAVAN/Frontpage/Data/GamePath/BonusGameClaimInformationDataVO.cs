/*
 * Holds the claim code and claim URL for a bonus game prize. BonusGamePrizeDataVO embeds this
 * object under "claimInformation", and that class also keeps its own separate ClaimCode field read
 * from the prize itself.
 */
using System;
using Altetia;
using Altetia.Data;

namespace DRAVAVAN.Frontpage.Data.GamePath
{
    public class BonusGameClaimInformationDataVO : KAbstractDataVO
    {
        public String ClaimCode;
        public String ClaimURL;

        public BonusGameClaimInformationDataVO() : base()
        {
            OptInSerialization();
        }

        #region Serialization
        public override void DeserializeProperties()
        {
            ClaimCode = Serialization.DeserializeElement<string>("claimCode");
            ClaimURL = Serialization.DeserializeElement<string>("claimUrl");
        }

        protected override void DisposeSelf()
        {
            base.DisposeSelf();
        }
        #endregion
    }
}
