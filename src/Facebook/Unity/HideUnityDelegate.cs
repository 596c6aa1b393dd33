namespace Facebook.Unity
{
    /// <summary>
    /// Callback to handle visibility of Unity window.
    /// </summary>
    /// <param name="isUnityShown"><c>true</c>, if Unity is visible, <c>false</c> otherwise.</param>
    public delegate void HideUnityDelegate(bool isUnityShown);
}
