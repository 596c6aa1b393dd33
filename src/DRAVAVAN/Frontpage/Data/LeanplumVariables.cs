/*
 * Registers A/B-test variables with the Leanplum SDK, each with a default value, and keeps them in
 * static properties so any code can read their current value. Init sets the properties and must
 * run before any of them is read; Print logs two of them.
 */
using LeanplumSDK;

namespace DRAVAVAN.Frontpage.Data
{
    public class LeanplumVariables
    {
        /// <summary>
        /// Values of GuidedSearchModule: the rewards panel, the guided search panel, or both.
        /// </summary>
        public static class GUIDED_SEARCH_MODULE
        {
            public const int OK = 1;
            public const int GS = 2;
            public const int OK_AND_GS = 3;
        }

        public static Var<int> GuidedSearchTemplate { get; set; }
        public static Var<int> GuidedSearchModule { get; set; }

        public static Var<float> AdPerArticleClaim { get; set; }
        public static Var<float> AdPerHoroscopeClaim { get; set; }
        public static Var<float> AdPerLotteryClaim { get; set; }
        public static Var<float> AdPerWeatherClaim { get; set; }

        public static Var<bool> EnableArticleInLineAds { get; set; }
        public static Var<bool> EnableHeroBannerAds { get; set; }
        public static Var<int> ArticlePreviewAds { get; set; }

        #region Public methods

        public void Init()
        {
            try
            {
                GuidedSearchTemplate = Var.Define("GuidedSearchTemplate", 1);
                // The default 3 equals OK_AND_GS, so both the rewards panel and the guided search
                // panel are shown.
                GuidedSearchModule = Var.Define("GuidedSearchModule", 3);

                AdPerArticleClaim = Var.Define("AdPerArticleClaim", 1f);
                AdPerHoroscopeClaim = Var.Define("AdPerHoroscopeClaim", 1f);
                AdPerLotteryClaim = Var.Define("AdPerLotteryClaim", 1f);
                AdPerWeatherClaim = Var.Define("AdPerWeatherClaim", 1f);
                EnableArticleInLineAds = Var.Define("EnableArticleInLineAds", false);
                EnableHeroBannerAds = Var.Define("EnableHeroBannerAds", false);
                ArticlePreviewAds = Var.Define("ArticlePreviewAds", 0);
            }
            catch (System.ArgumentException ex)
            {
                // The exception is logged and not rethrown, so properties assigned before the
                // failing Define keep their variables and the ones after it stay null.
                FPLogger.Log("LeanplumVariables::Init ex: " + ex.Message, "#0080ff");
            }
        }

        public void Print()
        {
            // Reads Value directly, so Init must already have set both properties.
            FPLogger.Log("GuidedSearchTemplate: " + GuidedSearchTemplate.Value, "#0080ff");
            FPLogger.Log("GuidedSearchModule: " + GuidedSearchModule.Value, "#0080ff");
        }

        #endregion Public methods
    }
}
