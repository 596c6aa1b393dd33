/*
 * Tag and layer name strings: four tags first, then layer names starting with Unity's built-in
 * Default, TransparentFX, Ignore Raycast, Water and UI.
 */
namespace DRAVAVAN.Frontpage.Data.Constants
{
  public static class LayerTagConstants
  {
    public const string TAG_UI2D = "UI2D";

    public const string TAG_UIMANAGER = "UIManager";

    public const string TAG_PARTICLES2D = "Particles2D";

    /// <summary>
    /// Unlike the other tags, this value is all capitals, and Unity compares tag text case by case.
    /// </summary>
    public const string TAG_EVENTSYSTEM = "EVENTSYSTEM";

    public const string LAYER_DEFAULT = "Default";

    public const string LAYER_TRANSPARENTFX = "TransparentFX";

    /// <summary>
    /// The value contains a space, as Unity's built-in layer name does.
    /// </summary>
    public const string LAYER_IGNORE_RAYCAST = "Ignore Raycast";

    public const string LAYER_WATER = "Water";

    public const string LAYER_UI = "UI";

    public const string LAYER_UIDISPLAY = "UIDisplay";

    public const string LAYER_UIINPUT = "UIInput";

    public const string LAYER_TOKENPARTICLES = "TokenParticles";

    public const string LAYER_STARPARTICLES = "StarParticles";

    public const string LAYER_CONFETTIPARTICLES = "ConfettiParticles";

    public const string LAYER_FIREWORKPARTICLES = "FireworkParticles";

    public const string LAYER_BALLOONPARTICLES = "BalloonParticles";

    public const string LAYER_BUBBLEPARTICLES = "BubbleParticles";
  }
}
