namespace Facebook.Unity
{
    /// <summary>
    /// Represents all of the allowable http methods that can be used.
    /// </summary>
    public enum HttpMethod
    {
        /// <summary>
        /// GET HTTP method.
        /// </summary>
        GET,

        /// <summary>
        /// POST HTTP method.
        /// </summary>
        POST,

        /// <summary>
        /// DELETE HTTP method.
        /// </summary>
        DELETE
    }
}
