/*
 * Holds a plain list of advertisement strings, read with DeserializeList rather than
 * DeserializeListVO because the elements are strings, not data objects. BonusGamePathDataVO and
 * ContestResultDataVO each embed one of these.
 */
using System;
using Altetia;
using System.Collections.Generic;
using Altetia.Data;

namespace DRAVAVAN.Frontpage.Data.GamePath
{
    public class AdvertisementResultDataVO : KAbstractDataVO
    {
        public List<String> Advertisements;
        public AdvertisementResultDataVO() : base()
        {
            OptInSerialization();
        }

        public override void DeserializeProperties()
        {
            Advertisements = Serialization.DeserializeList<string>("advertisements");
        }

        protected override void DisposeSelf()
        {
            base.DisposeSelf();
        }
    }
}
