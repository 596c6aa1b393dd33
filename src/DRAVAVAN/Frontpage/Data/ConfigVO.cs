/*
 * Holds the app's remote configuration (URLs, thresholds, ad tap settings, font sizes, reward
 * tables and tutorial values), all filled in one pass by DeserializeProperties from keyed elements
 * of the inherited Serialization helper. Plain values are copied across as they are.
 * Comma-separated strings are split into lists: string lists become empty when their source is
 * null or empty, and integer lists fall back to built-in default tables. Several fields read keys
 * whose names differ from the field, such as platform-suffixed, versioned or dotted keys, so the
 * key string, not the field name, is what must match the payload.
 */
using System.Collections.Generic;
using UnityEngine;
using DRAVAVAN.Frontpage.Data;
using Altetia.EventDispatch;

namespace DRAVAVAN.Frontpage.Data
{
    /// <summary>
    /// Only reads configuration: this class has no SerializeProperties override, so nothing here
    /// writes the values back out.
    /// </summary>
    public class ConfigVO : Altetia.Data.KAbstractDataVO
    {
        public float RestartTimeoutThreshold;
        public string StoreURL;
        public string AppleAppID;
        public string AndroidPackageName;
        public string PrivacyPolicyURL;
        public string SupportURL;
        public string TermsOfUseURL;
        public string TokenInformationURL;
        public string TokenHistoryURL;
        public string RedeemTokenURL;
        public string RedeemContestTokenURL;
        public string OfficialRulesURL;
        public string SweepstakesFactsURL;
        public string AboutFrontpageURL;
        public string AboutPCHURL;
        public string MoreAboutDRAVAVANRewardsURL;
        public string DRAVAVANStatusURL;
        public string DefaultZipcode;
        public string RedeemTokensImgURL;
        public int ArticlePreviewLimit;
        public string ProductName;
        public double LocalCachingKeepAliveDays;
        public long LocalCachingMaxBytes;
        public float MaxArticleFontSize;
        public float MinArticleFontSize;
        public float HoroscopeAstrologyFontSize;
        public float TutorialButtonBlinkSpeed;
        public float AdPerArticleTap;
        public float AdPerHoroscopeTap;
        public float AdPerLotteryTap;
        public float AdPerWeatherTap;
        /// <summary>
        /// Each AdTypes list holds the raw comma-separated entries in source order, untrimmed, so
        /// "a, b" yields "a" and " b".
        /// </summary>
        public List<string> AdTypesArticleTap;
        public List<string> AdTypesHoroscopeTap;
        public List<string> AdTypesLotteryTap;
        public List<string> AdTypesWeatherTap;
        public List<string> AdTypesVideoPreroll;
        public List<int> FakeScratchCardPrizes;
        public List<int> FakePrizeWheelPrizes;
        public List<int> FakePressYourLuckPrizes;
        public List<string> RelaunchTutorialArgs;
        public List<int> TutorialRewardedAmounts;
        public string BrightcoveAccountID;
        public string BrightcoveAdRulesURL;
        public string BrightcovePolicyKey;
        public string TestBCVideoId;
        public int BigWinCollectContentThreshold;
        public int BigWinCollectBonusGameThreshold;
        public long SearchTimeExpiry;
        /// <summary>
        /// Never left null after a successful deserialization, because an empty config value falls
        /// back to seven built-in amounts.
        /// </summary>
        public List<int> DailyBonusRewards;
        public bool ShowCelebrityHoroscopeSection;
        public bool IsTrusteEnabled;
        public bool ShouldShowAdPreferences;
        public bool InAppUserUpgrade;
        public float VideoWatchThreshold;
        public string MidTierClientId;
        public string MidTierClientSecret;
        public string MidTierArticleId;

        // Outbrain
        public string OutbrainHeroWidgetID { get; private set; }
        /// <summary>
        /// These properties have private setters, so only DeserializeProperties fills them. The two
        /// lists come from ExtractListFromString and are never null afterwards.
        /// </summary>
        public List<string> OutbrainArticlePreviewWidgetId { get; private set; }
        public List<string> ArticleSelectSponsoredPlacementOrder { get; private set; }
        public int CarouselSelectSponsoredPlacementOrder { get; private set; }
        public string OutbrainPrivacyPolicyURL { get; private set; }

        /// <summary>
        /// Serialization is opted into at construction, before DeserializeProperties reads any
        /// element through it.
        /// </summary>
        public ConfigVO() 
        {
            OptInSerialization();
        }

        /// <summary>
        /// Reads every setting by key in a single pass. All scalar and URL fields are assigned
        /// before any integer list is parsed, so a parse failure in those lists still leaves them
        /// set.
        /// </summary>
        public override void DeserializeProperties()
        {
            RestartTimeoutThreshold = Serialization.DeserializeElement<float>("RestartTimeoutThreshold");

            // StoreURL is filled from the Android-suffixed key. The hero widget and article
            // preview widget IDs below are read the same way.
            StoreURL = Serialization.DeserializeElement<string>("StoreURLAndroid");
            AppleAppID = Serialization.DeserializeElement<string>("AppleAppID");
            AndroidPackageName = Serialization.DeserializeElement<string>("AndroidPackageName");
            ProductName = Serialization.DeserializeElement<string>("ProductName");

            LocalCachingKeepAliveDays = Serialization.DeserializeElement<double>("LocalCachingKeepAliveDays");
            LocalCachingMaxBytes = Serialization.DeserializeElement<long>("LocalCachingMaxBytes");
            MaxArticleFontSize = Serialization.DeserializeElement<float>("MaxArticleFontSize");
            MinArticleFontSize = Serialization.DeserializeElement<float>("MinArticleFontSize");
            HoroscopeAstrologyFontSize = Serialization.DeserializeElement<float>("HoroscopeAstrologyFontSize");
            TutorialButtonBlinkSpeed = Serialization.DeserializeElement<float>("TutorialButtonBlinkSpeed");

            // The four tap settings are read from keys with a _v2 suffix that the field names
            // drop.
            AdPerArticleTap = Serialization.DeserializeElement<float>("AdPerArticleTap_v2");
            AdPerHoroscopeTap = Serialization.DeserializeElement<float>("AdPerHoroscopeTap_v2");
            AdPerLotteryTap = Serialization.DeserializeElement<float>("AdPerLotteryTap_v2");
            AdPerWeatherTap = Serialization.DeserializeElement<float>("AdPerWeatherTap_v2");
            // Read as a long, like LocalCachingMaxBytes, so values beyond the int range are kept.
            SearchTimeExpiry = Serialization.DeserializeElement<long>("SearchTimeExpiry");

            // Legal
            PrivacyPolicyURL = Serialization.DeserializeElement<string>("url.privacy.policy");
            SupportURL = Serialization.DeserializeElement<string>("url.support");
            TermsOfUseURL = Serialization.DeserializeElement<string>("url.terms.of.use");
            TokenInformationURL = Serialization.DeserializeElement<string>("url.token.information");
            RedeemTokenURL = Serialization.DeserializeElement<string>("url.redeem.token");
            TokenHistoryURL = Serialization.DeserializeElement<string>("url.token.history");
            RedeemContestTokenURL = Serialization.DeserializeElement<string>("url.redeem.contest.token");
            OfficialRulesURL = Serialization.DeserializeElement<string>("url.official.rules");
            SweepstakesFactsURL = Serialization.DeserializeElement<string>("url.sweepstakes.facts");
            AboutFrontpageURL = Serialization.DeserializeElement<string>("url.about.frontpage");
            // AboutPCHURL takes its value from the url.about.dravavan key.
            AboutPCHURL = Serialization.DeserializeElement<string>("url.about.dravavan");
            MoreAboutDRAVAVANRewardsURL = Serialization.DeserializeElement<string>("url.more.about.dravavan.rewards");
            DRAVAVANStatusURL = Serialization.DeserializeElement<string>("url.dravavan.status");

            InAppUserUpgrade = Serialization.DeserializeElement<bool>("InAppUserUpgrade");

            BigWinCollectContentThreshold = Serialization.DeserializeElement<int>("BigWinCollectContentThreshold");
            BigWinCollectBonusGameThreshold = Serialization.DeserializeElement<int>("BigWinCollectBonusGameThreshold");

            // brightcove
            BrightcovePolicyKey = Serialization.DeserializeElement<string>("BrightcovePolicyKey");
            // A null or empty value is normalized to string.Empty, so later code can use the
            // policy key without a null check. The ad rules URL on the next two lines gets the
            // same treatment.
            BrightcovePolicyKey = !string.IsNullOrEmpty(BrightcovePolicyKey) ? BrightcovePolicyKey : string.Empty;
            BrightcoveAdRulesURL = Serialization.DeserializeElement<string>("BrightcoveAdRulesURL");
            BrightcoveAdRulesURL = !string.IsNullOrEmpty(BrightcoveAdRulesURL) ? BrightcoveAdRulesURL : string.Empty;


            string relaunchTutorialArgs = Serialization.DeserializeElement<string>("RelaunchTutorialArgs");

            // Split on commas with no trimming, and null or empty gives an empty list. For
            // example, "a,b" gives two entries and "a,,b" gives three, the middle one empty.
            this.RelaunchTutorialArgs = (!string.IsNullOrEmpty(relaunchTutorialArgs)) ? new List<string>(relaunchTutorialArgs.Split(',')) : new List<string>();
            this.DefaultZipcode = Serialization.DeserializeElement<string>("DefaultZipcode");
            this.ArticlePreviewLimit = Serialization.DeserializeElement<int>("ArticlePreviewLimit");
            // RedeemTokensImgURL comes from the redeem.tokens.img.path key.
            this.RedeemTokensImgURL = Serialization.DeserializeElement<string>("redeem.tokens.img.path");

            this.ShouldShowAdPreferences = Serialization.DeserializeElement<bool>("ShouldShowAdPreferences");

            this.ShowCelebrityHoroscopeSection = Serialization.DeserializeElement<bool>("ShowCelebrityHoroscopeSection");

            this.TestBCVideoId = Serialization.DeserializeElement<string>("TestBCVideoId");

            this.BrightcoveAccountID = Serialization.DeserializeElement<string>("brightcove.account.id");

            VideoWatchThreshold = Serialization.DeserializeElement<float>("VideoWatchThreshold");
            
            // The client ID key is spelled MidTierClientID, with different casing from the field,
            // so the casing must match the payload.
            MidTierClientId = Serialization.DeserializeElement<string>("MidTierClientID");
            MidTierClientSecret = Serialization.DeserializeElement<string>("MidTierClientSecret");
            MidTierArticleId = Serialization.DeserializeElement<string>("MidTierArticleId");
            

            #region Outbrain
            OutbrainPrivacyPolicyURL = Serialization.DeserializeElement<string>("Outbrain_Privacy_Policy_URL");
            OutbrainHeroWidgetID = Serialization.DeserializeElement<string>("OutbrainHeroWidgetId_Android");
            // Both the widget list and the placement list go through ExtractListFromString, which
            // yields an empty list rather than null for a missing value.
            OutbrainArticlePreviewWidgetId = ExtractListFromString(Serialization.DeserializeElement<string>("OutbrainArticlePreviewWidgetId_Android")); ;
            ArticleSelectSponsoredPlacementOrder = ExtractListFromString(Serialization.DeserializeElement<string>("ArticleSelectSponsoredPlacementOrder"));
            CarouselSelectSponsoredPlacementOrder = Serialization.DeserializeElement<int>("CarouselSelectSponsoredPlacementOrder");
            #endregion

            #region System Wide Ads

            // All five ad-type strings are read first, then each is split the same way: null or
            // empty gives an empty list, otherwise one untrimmed entry per comma-separated piece.
            string configAdArticleTap = Serialization.DeserializeElement<string>("AdTypesArticleTap");
            string configAdHoroscopeTap = Serialization.DeserializeElement<string>("AdTypesHoroscopeTap");
            string configAdLotteryTap = Serialization.DeserializeElement<string>("AdTypesLotteryTap");
            string configAdWeatherTap = Serialization.DeserializeElement<string>("AdTypesWeatherTap");
            string configAdVideoPreroll = Serialization.DeserializeElement<string>("AdTypesVideoPreroll");

            if (string.IsNullOrEmpty(configAdArticleTap))
            {
                AdTypesArticleTap = new List<string>();
            }
            else
            {
                AdTypesArticleTap = new List<string>(configAdArticleTap.Split(','));
            }

            if (string.IsNullOrEmpty(configAdHoroscopeTap))
            {
                AdTypesHoroscopeTap = new List<string>();
            }
            else
            {
                AdTypesHoroscopeTap = new List<string>(configAdHoroscopeTap.Split(','));
            }

            if (string.IsNullOrEmpty(configAdLotteryTap))
            {
                AdTypesLotteryTap = new List<string>();
            }
            else
            {
                AdTypesLotteryTap = new List<string>(configAdLotteryTap.Split(','));
            }

            if (string.IsNullOrEmpty(configAdWeatherTap))
            {
                AdTypesWeatherTap = new List<string>();
            }
            else
            {
                AdTypesWeatherTap = new List<string>(configAdWeatherTap.Split(','));
            }

            if (string.IsNullOrEmpty(configAdVideoPreroll))
            {
                AdTypesVideoPreroll = new List<string>();
            }
            else
            {
                AdTypesVideoPreroll = new List<string>(configAdVideoPreroll.Split(','));
            }

        #endregion
        
            #region Daily Bonus Rewards
            // When DailyBonusRewards is empty, seven default amounts are used. Otherwise each
            // piece goes through int.Parse, so "100,250" gives [100, 250].
            string configDailyBonusRewards = Serialization.DeserializeElement<string>("DailyBonusRewards");

            if (string.IsNullOrEmpty(configDailyBonusRewards))
            {
                DailyBonusRewards = new List<int>(new int[] { 500, 1000, 1500, 2000, 2500, 3000, 5000 });
            }
            else
            {
                string[] strResult = configDailyBonusRewards.Split(',');

                DailyBonusRewards = new List<int>();
                for (int i = 0; i < strResult.Length; ++i)
                {
                    // int.Parse accepts surrounding spaces such as " 250". An empty piece, from
                    // "100,,250" or a trailing comma, throws FormatException and ends
                    // DeserializeProperties here, leaving every later list unassigned.
                    DailyBonusRewards.Add(int.Parse(strResult[i]));
                }
            }


            // The three fake prize lists follow the same pattern, with their own default tables of
            // seven, eight and eight amounts.
            string configScratchCardRewards = Serialization.DeserializeElement<string>("FakeScratchCardPrizes");

            if (string.IsNullOrEmpty(configScratchCardRewards))
            {
                FakeScratchCardPrizes = new List<int>(new int[] { 500, 1000, 1500, 2000, 2500, 3000, 4000 });
            }
            else
            {
                string[] strResult = configScratchCardRewards.Split(',');

                FakeScratchCardPrizes = new List<int>();
                for (int i = 0; i < strResult.Length; ++i)
                {
                    FakeScratchCardPrizes.Add(int.Parse(strResult[i]));
                }
            }


            string configPrizeWheelRewards = Serialization.DeserializeElement<string>("FakePrizeWheelPrizes");

            if (string.IsNullOrEmpty(configPrizeWheelRewards))
            {
                FakePrizeWheelPrizes = new List<int>(new int[] { 500, 1000, 1500, 2000, 2500, 3000, 4500, 5000 });
            }
            else
            {
                string[] strResult = configPrizeWheelRewards.Split(',');

                FakePrizeWheelPrizes = new List<int>();
                for (int i = 0; i < strResult.Length; ++i)
                {
                    FakePrizeWheelPrizes.Add(int.Parse(strResult[i]));
                }
            }

            string configPressYourLuckRewards = Serialization.DeserializeElement<string>("FakePressYourLuckPrizes");

            if (string.IsNullOrEmpty(configPressYourLuckRewards))
            {
                FakePressYourLuckPrizes = new List<int>(new int[] { 100, 200, 300, 400, 500, 600, 700, 800 });
            }
            else
            {
                string[] strResult = configPressYourLuckRewards.Split(',');

                FakePressYourLuckPrizes = new List<int>();
                for (int i = 0; i < strResult.Length; ++i)
                {
                    FakePressYourLuckPrizes.Add(int.Parse(strResult[i]));
                }
            }
            #endregion

            #region Tutorial Rewarded Amounts
            // Defaults to a single 500 entry when the key is empty. Split on a non-empty string
            // always yields at least one piece, so after a successful parse this list is never
            // empty either.
            string configTutorialRewardedAmounts = Serialization.DeserializeElement<string>("tutorial.rewarded.amounts");

            if (string.IsNullOrEmpty(configTutorialRewardedAmounts))
            {
                TutorialRewardedAmounts = new List<int>(new int[] { 500 });
            }
            else
            {
                string[] strResult = configTutorialRewardedAmounts.Split(',');

                TutorialRewardedAmounts = new List<int>();
                for (int i = 0; i < strResult.Length; ++i)
                {
                    TutorialRewardedAmounts.Add(int.Parse(strResult[i]));
                }
            }
            #endregion
        }

        /// <summary>
        /// Shared splitter for the sponsored-content settings. It returns a new empty list for null
        /// or empty input, otherwise the untrimmed comma-separated pieces in order, and each call
        /// returns a fresh list.
        /// </summary>
        private List<string> ExtractListFromString(string strList)
        {
            List<string> xList = new List<string>();
            if (!string.IsNullOrEmpty(strList))
            {
                xList = new List<string>(strList.Split(','));
            }
            return xList;
        }

        /// <summary>
        /// Adds nothing to the base disposal, and the fields are not cleared here.
        /// </summary>
        protected override void DisposeSelf()
        {
            base.DisposeSelf();
        }
    }
}
