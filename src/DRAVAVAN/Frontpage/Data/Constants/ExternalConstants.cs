/*
 * String keys and values for a promo launch path, for push and deep-link parameters, and for short
 * landing query-parameter names.
 */
namespace DRAVAVAN.Frontpage.Data.Constants
{
  public static class ExternalConstants
  {
    // APP LANDING URLS
    public const string LAUNCH_URL_PROMO = "/promo?";

    // DEEPLINK CONSTANTS
    public const string PUSH_NOTIFICATION_KEY_PROMO = "promo";

    public const string PUSH_NOTIFICATION_KEY_BROADCAST = "broadcast";

    /// <summary>
    /// The DEEPLINK_LOCATION_ constants below hold lowercase values such as "home" and "weather";
    /// the two search values use underscores.
    /// </summary>
    public const string DEEPLINK_LOCATION = "location";

    /// <summary>
    /// The article category comes as an id key "catId" and a name key "catName", both camelCase.
    /// </summary>
    public const string DEEPLINK_ARTICLE_CAT_ID = "catId";

    public const string DEEPLINK_ARTICLE_CAT_NAME = "catName";

    public const string DEEPLINK_LOCATION_SEARCH_AUTO = "search_auto";

    public const string DEEPLINK_LOCATION_SEARCH_VIA_HOME = "search_via_home";

    public const string DEEPLINK_LOCATION_HOROSCOPE = "horoscope";

    public const string DEEPLINK_LOCATION_LOTTERY = "lottery";

    public const string DEEPLINK_LOCATION_HOME = "home";

    public const string DEEPLINK_LOCATION_ARTICLES = "articles";

    public const string DEEPLINK_LOCATION_WEATHER = "weather";

    public const string DEEPLINK_LOCATION_VIDEOS = "videos";

    public const string DEEPLINK_LOCATION_SETTINGS = "settings";

    // APP LANDING PROPERTIES
    public const string SEARCH_QUERY = "q";

    /// <summary>
    /// Most landing keys are short, such as "q", "cat" and "uid".
    /// </summary>
    public const string SEARCH_CATEGORY = "cat";

    public const string SEARCH_INFOSPACE_ACCESS_ID = "nfsp";

    public const string SEARCH_UID = "uid";

    public const string SEARCH_TSOURCE = "tsrc";

    public const string SEARCH_TSOURCE2 = "tsrc2";

    public const string SEARCH_OPENX_SEG_ID = "segid";

    public const string SEARCH_EDIALOG_ID = "edid";

    public const string SEARCH_EXPERIAN_TRACKING_PARAM = "tp";

    /// <summary>
    /// The GMT and email keys hold the same values as PromoConstants' PARAM_GMT and PARAM_EMAIL
    /// keys, but they are separate constants, so editing one class leaves the other unchanged.
    /// </summary>
    public const string SEARCH_GMT_1 = "gmt";

    public const string SEARCH_GMT_2 = "e";

    public const string SEARCH_EMAIL_1 = "email";

    public const string SEARCH_EMAIL_2 = "em";

    public const string APP_INFO = "appinfo";
  }
}
