/*
 * Carries one celebrity's name, birth date and image gallery. The list starts empty and is then
 * replaced by whatever deserialization returns.
 */
using System.Collections.Generic;
using Altetia.Data;

namespace DRAVAVAN.Frontpage.Data
{
    public class CelebrityHoroscopeDataVO : KAbstractDataVO
    {
        public string Name;
        /// <summary>
        /// Holds the raw wire value. Unlike the expiry fields elsewhere, it is not divided by 1000.
        /// </summary>
        public long Birthday;
        public List<ContentGalleryDataVO> Images;

        public CelebrityHoroscopeDataVO() : base()
        {
            Images = new List<ContentGalleryDataVO>();

            OptInSerialization();
        }

        public override void DeserializeProperties()
        {
            Name = Serialization.DeserializeElement<string>("name");
            Birthday = Serialization.DeserializeElement<long>("dob");
            // Overwrites the list created in the constructor.
            Images = Serialization.DeserializeListVO<ContentGalleryDataVO>("images");
        }

        protected override void DisposeSelf()
        {
            base.DisposeSelf();
        }
    }
}
