/*
 * Lowercase string identifiers for eight reward levels, declared from bronze to black_diamond. The
 * two-word level joins its words with an underscore.
 */
namespace DRAVAVAN.Frontpage.Data.Constants
{
  public static class DRAVAVANLevelConstants
  {
    public const string LEVEL_BRONZE = "bronze";

    public const string LEVEL_SILVER = "silver";

    public const string LEVEL_GOLD = "gold";

    public const string LEVEL_PLATINUM = "platinum";

    public const string LEVEL_EMERALD = "emerald";

    public const string LEVEL_SAPPHIRE = "sapphire";

    public const string LEVEL_DIAMOND = "diamond";

    public const string LEVEL_BLACK_DIAMOND = "black_diamond";
  }
}
