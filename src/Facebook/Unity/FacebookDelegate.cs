namespace Facebook.Unity
{
    /// <summary>
    /// Represents the callback that gets invoked after a Facebook action.
    /// </summary>
    /// <param name="result">Result.</param>
    /// <typeparam name="T">The type of the result.</typeparam>
    public delegate void FacebookDelegate<T>(T result) where T : IResult;
}
