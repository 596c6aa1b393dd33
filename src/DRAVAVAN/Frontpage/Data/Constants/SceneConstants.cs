/*
 * Names of the three scenes: main, preloader and reset.
 */
namespace DRAVAVAN.Frontpage.Data.Constants
{
  public static class SceneConstants
  {
    public const string SCENE_MAIN = "SceneMain";

    public const string SCENE_PRELOADER = "ScenePreloader";

    public const string SCENE_RESET = "SceneReset";
  }
}
