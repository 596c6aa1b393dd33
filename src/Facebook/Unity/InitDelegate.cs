namespace Facebook.Unity
{
    /// <summary>
    /// Represents the callback used to let the caller know when the Facebook SDK has finished.
    /// </summary>
    public delegate void InitDelegate();
}
