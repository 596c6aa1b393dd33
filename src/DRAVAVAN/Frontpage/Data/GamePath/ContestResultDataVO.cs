/*
 * Holds a contest result: a title, an image path stored as ImageUrl, and its own advertisement
 * result. That advertisement object is separate from the one BonusGamePathDataVO reads under the
 * same key at its own level.
 */
using System;
using Altetia;
using Altetia.Data;

namespace DRAVAVAN.Frontpage.Data.GamePath
{
    public class ContestResultDataVO : KAbstractDataVO
    {
        public string Title;
        public string ImageUrl;
        public AdvertisementResultDataVO AdvertisementResultDataVO;

        public ContestResultDataVO() : base()
        {
            OptInSerialization();
        }

        public override void DeserializeProperties()
        {
            Title = Serialization.DeserializeElement<String>("title");
            ImageUrl = Serialization.DeserializeElement<String>("imagePath");
            AdvertisementResultDataVO = Serialization.DeserializeElementVO<AdvertisementResultDataVO>("advertisementResult");
        }

        protected override void DisposeSelf()
        {
            base.DisposeSelf();
        }
    }
}
