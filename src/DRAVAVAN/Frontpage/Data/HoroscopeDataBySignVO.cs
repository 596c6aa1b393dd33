/*
 * Horoscope response for one sign. On success it reads yesterday, today and tomorrow readings, a
 * reward, and celebrity entries. Each HoroscopeDataVO converts its date from milliseconds to
 * seconds and lazily loads an icon sprite, using the shared sign-to-sprite lookup and an atlas
 * from AppContent.
 */
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using DRAVAVAN.Frontpage.Data.Content;

namespace DRAVAVAN.Frontpage.Data
{
    public class HoroscopeDataBySignVO : BaseNetDataVO
    {
        /// <summary>
        /// Maps each of the twelve sign names to a sprite key with the same text. A sign not in
        /// this table gets an empty key in HoroscopeIconSprite.
        /// </summary>
        public static readonly Dictionary<string, string> HOROSCOPE_ICON_SPRITE_LOOKUP = new Dictionary<string, string>() {
            {"Aries", "Aries"},
            {"Taurus", "Taurus"},
            {"Gemini", "Gemini"},
            {"Cancer", "Cancer"},
            {"Leo", "Leo"},
            {"Virgo", "Virgo"},
            {"Libra", "Libra"},
            {"Scorpio", "Scorpio"},
            {"Sagittarius", "Sagittarius"},
            {"Capricorn", "Capricorn"},
            {"Aquarius", "Aquarius"},
            {"Pisces", "Pisces"}
        };

        public HoroscopeDataVO YesterdayHoroscopeDataVO;
        public HoroscopeDataVO TodayHoroscopeDataVO;
        public HoroscopeDataVO TomorrowHoroscopeDataVO;
        public RewardDataVO RewardDataVO;
        public List<CelebrityHoroscopeDataVO> CelebrityHoroscopeDataVO;

        public HoroscopeDataBySignVO() : base()
        {
            CelebrityHoroscopeDataVO = new List<CelebrityHoroscopeDataVO>();
            OptInSerialization();
        }

        /// <summary>
        /// Writes the nested VOs under the same element names DeserializeData reads, then lets the
        /// base class write the envelope.
        /// </summary>
        public override void SerializeProperties()
        {
            Serialization.SerializeElementVO("yesterday", YesterdayHoroscopeDataVO);
            Serialization.SerializeElementVO("today", TodayHoroscopeDataVO);
            Serialization.SerializeElementVO("tomorrow", TomorrowHoroscopeDataVO);
            Serialization.SerializeElementVO("reward", RewardDataVO);
            Serialization.SerializeListVO<CelebrityHoroscopeDataVO>("celebrityHoroscopes", CelebrityHoroscopeDataVO);

            base.SerializeProperties();
        }

        /// <summary>
        /// Reached only through the base class when the error code is zero.
        /// </summary>
        public override void DeserializeData()
        {
            YesterdayHoroscopeDataVO = Serialization.DeserializeElementVO<HoroscopeDataVO>("yesterday");
            TodayHoroscopeDataVO = Serialization.DeserializeElementVO<HoroscopeDataVO>("today");
            TomorrowHoroscopeDataVO = Serialization.DeserializeElementVO<HoroscopeDataVO>("tomorrow");
            this.RewardDataVO = Serialization.DeserializeElementVO<RewardDataVO>("reward");
            this.CelebrityHoroscopeDataVO = (List<CelebrityHoroscopeDataVO>)Serialization.DeserializeListVO<CelebrityHoroscopeDataVO>("celebrityHoroscopes");

            // Calls the empty base hook.
            base.DeserializeData();
        }

        protected override void DisposeSelf()
        {
            base.DisposeSelf();
        }
    }

    public class HoroscopeDataVO : Altetia.Data.KAbstractDataVO
    {
        public string Sign;
        public string Content;
        public string Start;
        public string End;
        public long Timestamp;
        /// <summary>
        /// Filled on first access to HoroscopeIconSprite.
        /// </summary>
        private Sprite m_horoscopeIconSprite;

        public HoroscopeDataVO()
        {
            OptInSerialization();
        }

        public Sprite HoroscopeIconSprite
        {
            get
            {
                // If the atlas returns null, the field stays null and the next access tries to
                // load again.
                if (m_horoscopeIconSprite == null)
                {
                    string iconSpriteKey = string.Empty;
                    if (HoroscopeDataBySignVO.HOROSCOPE_ICON_SPRITE_LOOKUP.ContainsKey(Sign))
                    {
                        iconSpriteKey = HoroscopeDataBySignVO.HOROSCOPE_ICON_SPRITE_LOOKUP[Sign];
                    }

                    m_horoscopeIconSprite =
                            AppContent.Instance.LoadSpriteFromAtlas(
                                "HoroscopeUIAssets_KUSpriteLookup.prefab",
                                iconSpriteKey
                            );
                }

                return m_horoscopeIconSprite;
            }
        }

        public override void SerializeProperties()
        {
            UnityEngine.Debug.LogError("Serializing horoscope2");

            Serialization.SerializeElement("sign", Sign);
            Serialization.SerializeElement("content", Content);
            Serialization.SerializeElement("start", Start);
            Serialization.SerializeElement("end", End);
            // Converts seconds back to milliseconds, mirroring the division on read.
            Serialization.SerializeElement("date", Timestamp * 1000);

            base.SerializeProperties();
        }

        public override void DeserializeProperties()
        {
            Sign = Serialization.DeserializeElement<string>("sign");
            Content = Serialization.DeserializeElement<string>("content");
            Start = Serialization.DeserializeElement<string>("start");
            End = Serialization.DeserializeElement<string>("end");
            Timestamp = Serialization.DeserializeElement<long>("date");
            // For example, 86400000 becomes 86400.
            Timestamp = Timestamp / 1000;
        }

        protected override void DisposeSelf()
        {
            base.DisposeSelf();
        }
    }
}
