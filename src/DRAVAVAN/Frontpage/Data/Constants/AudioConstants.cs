/*
 * Negative integer codes for endless looping and for three audio groups; GROUP_SFX and
 * INFINITE_LOOPS share the value -1.
 */
namespace DRAVAVAN.Frontpage.Data.Constants
{
  public static class AudioConstants
  {
    public const int INFINITE_LOOPS = -1;

    public const int GROUP_VOICE = -3;

    public const int GROUP_MUSIC = -2;

    public const int GROUP_SFX = -1;
  }
}
