/*
 * String keys for the daily checklist and for the global HUD catch buttons; each value is spelled
 * the same as its constant name.
 */
namespace DRAVAVAN.Frontpage.Data.Constants
{
  public static class SubscriberContants
  {
    //Daily Checklist - used when the Data is set
    public const string DAILY_CHECKLIST_ROOT_CREATED = "DAILY_CHECKLIST_ROOT_CREATED";

    public const string DAILY_CHECKLIST_UPDATED = "DAILY_CHECKLIST_UPDATED";

    public const string SHOW_GLOBAL_HUD_CATCH_BUTTONS = "SHOW_GLOBAL_HUD_CATCH_BUTTONS";

    public const string HIDE_GLOBAL_HUD_CATCH_BUTTONS = "HIDE_GLOBAL_HUD_CATCH_BUTTONS";

    public const string GLOBAL_CATCH_BUTTON_CLICKED = "GLOBAL_CATCH_BUTTON_CLICKED";
  }
}
