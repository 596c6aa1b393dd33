/*
 * Attribute keys and fallback values for the Leanplum user profile; most keys start with "U".
 */
namespace DRAVAVAN.Frontpage.Data.Constants
{
  public static class LeanplumConstants
  {
    // ATTRIBUTE KEYS
    public const string ATTRIBUTE_CITY = "UCity";

    public const string ATTRIBUTE_CURRENT_SEGMENTS = "UCurrentSegments";

    public const string ATTRIBUTE_FIRSTNAME = "UFirstName";

    public const string ATTRIBUTE_CURRENT_DRAVAVAN_LEVEL = "UCurrentDRAVAVANLevel";

    public const string ATTRIBUTE_STATE = "UState";

    public const string ATTRIBUTE_AGE = "UAge";

    public const string ATTRIBUTE_GENDER = "UGender";

    public const string ATTRIBUTE_BIRTHDAY = "UBirthday";

    /// <summary>
    /// The month key has a lowercase "month" ("UBirthmonth"), unlike the camelCase key above it.
    /// </summary>
    public const string ATTRIBUTE_BIRTHDAY_MONTH = "UBirthmonth";

    public const string ATTRIBUTE_CURRENT_TOKENS = "UCurrentTokens";

    public const string ATTRIBUTE_LAST_INITIAL = "ULastInitial";

    public const string ATTRIBUTE_DAYS_RETURNED_TOMORROW = "UDaysReturnedTomorrow";

    public const string ATTRIBUTE_FEATURE_CATEGORY = "UFeatureCategory";

    /// <summary>
    /// Unlike the other attribute keys, this one has no "U" prefix: it is "DaysReturned", while the
    /// key above is "UDaysReturnedTomorrow".
    /// </summary>
    public const string ATTRIBUTE_DAYS_RETURNED = "DaysReturned";

    /// <summary>
    /// The key uses "DRAVAVAN" although the constant name says DRAVAVAN.
    /// </summary>
    public const string ATTRIBUTE_DRAVAVAN_REG_LEVEL = "UPCHRegLevel";

    public const string ATTRIBUTE_OPTIN_HEADLINE_ALERTS = "UHeadLineAlertPref";

    public const string ATTRIBUTE_USUBSCRIPTIONS = "USubscriptions";

    // MISC
    public const string DEFAULT_UFIRST_NAME_ATTRIBUTE = "Friend";

    /// <summary>
    /// Fallback display text for the state attribute, paired with "Friend" for the first name just
    /// above; it is a literal phrase, not a state code.
    /// </summary>
    public const string DEFAULT_USTATE_ATTRIBUTE = "Your ST";
  }
}
