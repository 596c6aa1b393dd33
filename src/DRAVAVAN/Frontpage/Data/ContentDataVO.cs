/*
 * Maps one content node, such as a header, article, advertisement, video, gallery, reward or
 * guided search entry, onto public fields. Gallery entries and search terms are read as nested
 * lists of their own classes. Deserializing has a side effect: it updates the reward-claim records
 * held by AppContent.Instance.CachedServerData for the node's zone id and type. That singleton
 * must therefore exist before any content node is deserialized, including nodes nested inside
 * story and preview responses.
 */
using System;
using System.Collections.Generic;
using Altetia;
using UnityEngine;
using Altetia.Data;
using Altetia.Util;
using DRAVAVAN.Frontpage.Data.Content;
using Altetia.AssetManagement;

namespace DRAVAVAN.Frontpage.Data
{
    public class ContentDataVO : KAbstractDataVO
    {
        /// <summary>
        /// Possible Type values; guided search uses a hyphen while the rest use underscores, so
        /// compare against these constants rather than retyping the strings.
        /// </summary>
        public const string CONTENT_TYPE_HEADER = "header";
        public const string CONTENT_TYPE_ARTICLE = "article";
        public const string CONTENT_TYPE_ADVERTISEMENT = "advertisement";
        public const string CONTENT_TYPE_NEXT_CONTENT = "next_content";
        public const string CONTENT_TYPE_PREVIOUS_CONTENT = "prev_content";
        public const string CONTENT_TYPE_ADD_CATEGORY = "add_category";
        public const string CONTENT_TYPE_VIDEO = "video";
        public const string CONTENT_TYPE_GALLERY = "gallery";
        public const string CONTENT_TYPE_REWARD = "reward";
        public const string CONTENT_TYPE_GUIDED_SEARCH = "guided-search";

        public string Type;
        public string Text;
        public string AdType;
        public string CopyKey;
        public string VideoUrl;
        public int RewardValue;
      public long Timestamp;
      public int Id;
      public List<ContentGalleryDataVO> GalleryContent;
      public string RewardZoneId;
      public int RewardZoneType; 
      public bool RewardRedeemed;
      public string ImageUrl;
      public Color Color;
      public string RewardUUID;
      public string SearchURL;
      public List<ContentSearchTermsDataVO> GuidedSearchContent;


        #region Serialization
        public ContentDataVO()
            : base()
        {
            OptInSerialization();
        }

        public override void DeserializeProperties()
        {
            // The base class deserializes its own properties first, and then this class reads its
            // keys.
            base.DeserializeProperties();
            Type = Serialization.DeserializeElement<string>("type");
            Text = Serialization.DeserializeElement<string>("text");
            AdType = Serialization.DeserializeElement<string>("adType");
            CopyKey = Serialization.DeserializeElement<string>("copyKey");
            VideoUrl = Serialization.DeserializeElement<string>("videoUrl");
            RewardValue = Serialization.DeserializeElement<int>("rewardValue");
			// The raw value is divided by 1000 with integer division, which drops the remainder:
			// 1700000000999 becomes 1700000000.
			Timestamp = Serialization.DeserializeElement<long>("timestamp") / 1000L;
            Id = Serialization.DeserializeElement<int>("id");
            // Gallery items come from the "content" key, and each one is deserialized as a
            // ContentGalleryDataVO.
            GalleryContent = Serialization.DeserializeListVO<ContentGalleryDataVO>("content");
            RewardZoneId = Serialization.DeserializeElement<string>("zoneId");
            RewardZoneType = Serialization.DeserializeElement<int>("zoneType");
            RewardRedeemed = Serialization.DeserializeElement<bool>("redeemed");
            ImageUrl = Serialization.DeserializeElement<string>("image");
            RewardUUID = Serialization.DeserializeElement<string>("uuid");
            SearchURL = Serialization.DeserializeElement<string>("url");
            GuidedSearchContent = Serialization.DeserializeListVO<ContentSearchTermsDataVO>("searchTerms");

            // A null or empty color becomes "0x000000" before HexToColor24 converts it.
            string hexaDecimalColor = Serialization.DeserializeElement<string>("color");
            Color = ColorUtil.HexToColor24((string.IsNullOrEmpty(hexaDecimalColor)) ? "0x000000" : hexaDecimalColor );

            // Runs on every deserialization. A redeemed node passes its zone id and type to
            // CacheClaimReward, and an unredeemed one passes them to RemoveCacheClaimReward, so
            // reloading content can both add and remove cached claims.
            if (RewardRedeemed)
                AppContent.Instance.CachedServerData.CacheClaimReward(RewardZoneId, RewardZoneType);
            else
                AppContent.Instance.CachedServerData.RemoveCacheClaimReward(RewardZoneId, RewardZoneType);
        }

        protected override void DisposeSelf()
        {
            base.DisposeSelf();
        }

        #endregion
    }
}
