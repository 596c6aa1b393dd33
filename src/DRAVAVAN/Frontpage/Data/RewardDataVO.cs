/*
 * Describes one reward: its ID, value, zone ID and type, redeemed flag, copy key and UUID. It is
 * filled by DeserializeProperties, with each field read from a camel-case element of the same
 * name.
 */
using Altetia.Data;

namespace DRAVAVAN.Frontpage.Data
{
    public class RewardDataVO : KAbstractDataVO
    {
        public int Id;
        public int RewardValue;
        public string ZoneId;
        public int ZoneType;
        public bool Redeemed;
        public string CopyKey;
        public string UUID;

        public RewardDataVO() : base()
        {
            OptInSerialization();
        }

        public override void DeserializeProperties()
        {
            Id = Serialization.DeserializeElement<int>("id");
            RewardValue = Serialization.DeserializeElement<int>("rewardValue");
            ZoneId = Serialization.DeserializeElement<string>("zoneId");
            ZoneType = Serialization.DeserializeElement<int>("zoneType");
            Redeemed = Serialization.DeserializeElement<bool>("redeemed");
            CopyKey = Serialization.DeserializeElement<string>("copyKey");
            UUID = Serialization.DeserializeElement<string>("uuid");
        }

        protected override void DisposeSelf()
        {
            base.DisposeSelf();
        }
    }
}
