/*
 * Holds user settings kept remotely as a JSON string: tutorial progress, preferred reading size,
 * whether a headline was configured, and the chosen headline category. SerializeProperties and
 * DeserializeProperties use the same keys, including the versioned TutorialDataVO_v2, and both end
 * with the base call. Deserializing also tracks the headline category as the UFeatureCategory user
 * attribute, reading it from the instance registered on AppContent rather than from this object.
 */
using System;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Net;
using UnityEngine;

namespace DRAVAVAN.Frontpage.Data
{
    public class RemoteUserDataVO : Altetia.Data.KAbstractDataVO
    {
        public UserTutorialDataVO TutorialDataVO;
        public float PreferredReadingSize;
        public bool HasConfiguredHeadline = false;
        public string PreferredHeadlineCategory;

        public RemoteUserDataVO() : base()
        {
            OptInSerialization();
            // These defaults give a fresh instance non-null tutorial data and an empty category
            // before anything is loaded.
            this.TutorialDataVO = new UserTutorialDataVO();
            this.PreferredHeadlineCategory = string.Empty;
        }

        //************** Serialization/Deserialization **************

        public override void SerializeProperties()
        {
            Serialization.SerializeElementVO("TutorialDataVO_v2", TutorialDataVO);
            Serialization.SerializeElement("PreferredReadingSize", PreferredReadingSize);
            Serialization.SerializeElement("HasConfiguredHeadline", HasConfiguredHeadline);
            Serialization.SerializeElement("PreferredHeadlineCategory", PreferredHeadlineCategory);

            //      CONFIRM That the base.SerializeProperties is in the last line of the SerializeProperties or DeserializeProperties.
            base.SerializeProperties();
        }

        public override void DeserializeProperties()
        {
            TutorialDataVO = Serialization.DeserializeElementVO<UserTutorialDataVO>("TutorialDataVO_v2");
            PreferredReadingSize = Serialization.DeserializeElement<float>("PreferredReadingSize");
            HasConfiguredHeadline = Serialization.DeserializeElement<bool>("HasConfiguredHeadline");

            PreferredHeadlineCategory = Serialization.DeserializeElement<string>("PreferredHeadlineCategory");

            // This reads AppContent.Instance.RemoteUserDataVO, not this object, so that instance
            // must already be set; UserDataVO.DeserializeData registers it before deserializing.
            // Example: "SPORTS" and "sports" are both tracked as "Sports", and an empty category
            // is not tracked.
            string headlineCategory = AppContent.Instance.RemoteUserDataVO.PreferredHeadlineCategory;
            if (!string.IsNullOrEmpty(headlineCategory))
            {
                char[] charArray = headlineCategory.ToLower().ToCharArray();
                charArray[0] = char.ToUpper(charArray[0]);

                AppContent.Instance.LeanplumManager.TrackUserAttribute("UFeatureCategory", new string(charArray));
            }

            base.DeserializeProperties();
        }

        protected override void DisposeSelf()
        {
            base.DisposeSelf();
        }

    }
}
