// Stand-in for UniWebView 2.x's UniWebViewHelper and UniWebViewEdgeInsets (global namespace).
using UnityEngine;

public static class UniWebViewHelper
{
    /// <summary>
    /// The screen height in the web view's units (pixels, as on Android).
    /// </summary>
    public static int screenHeight
    {
        get { return Screen.height; }
    }
}

/// <summary>
/// Margins of the web view from the screen edges, in screenHeight units.
/// </summary>
public class UniWebViewEdgeInsets
{
    public int top;
    public int left;
    public int bottom;
    public int right;

    public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight)
    {
        top = aTop;
        left = aLeft;
        bottom = aBottom;
        right = aRight;
    }
}
