/// <summary>
/// Orientation of a UniWebView
/// </summary>
public enum UniWebViewOrientation
{
    /// <summary>
    /// The values are implicit: Portrait is 0 and LandScape is 1, so reordering changes them.
    /// </summary>
    Portrait,
    LandScape
}
