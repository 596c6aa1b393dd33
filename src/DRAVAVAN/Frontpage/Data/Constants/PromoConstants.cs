/*
 * Promo error codes, parameter names and server addresses. The two endpoint URLs are written out
 * in full rather than built from SERVER_ENVIRONMENT and SERVER_API_VERSION, so changing those two
 * leaves them as they are.
 */
namespace DRAVAVAN.Frontpage.Data.Constants
{
  public static class PromoConstants
  {
    public const int ERROR_CODE_NONE = 0;

    public const int ERROR_CODE_INVALID_PROMO = 201;

    public const int ERROR_CODE_INVALID_APP = 202;

    /// <summary>
    /// USER_NOT_KNOWN is 200, one below the error codes 201 and 202.
    /// </summary>
    public const int USER_NOT_KNOWN = 200;

    public const string PARAM_PROMO_KEY = "promo-key";

    public const string PARAM_GMT_1 = "gmt";

    public const string PARAM_GMT_2 = "e";

    public const string PARAM_EMAIL_1 = "email";

    public const string PARAM_EMAIL_2 = "em";

    public const string SERVER_API_VERSION = "1.0";

    public const string SERVER_ENVIRONMENT = "http://promo.example/";

    public const string URL_CHECK_PROMO = "http://promo.example/api/1.0/app/check-promo";

    public const string URL_CLAIM_TRANSACTION = "http://promo.example/api/1.0/app/claim-transaction";
  }
}
