namespace Facebook.Unity
{
    using System.Collections.Generic;

    /// <summary>
    /// Represents the result of an attempt to retrieve a deferred App Link.
    /// </summary>
    public interface IAppLinkResult : IResult
    {
        /// <summary>
        /// Gets the url.
        /// </summary>
        string Url { get; }

        /// <summary>
        /// Gets the target url.
        /// </summary>
        string TargetUrl { get; }

        /// <summary>
        /// Gets the ref.
        /// </summary>
        string Ref { get; }

        /// <summary>
        /// Gets the key/value pairs that are extras.
        /// </summary>
        IDictionary<string, object> Extras { get; }
    }
}
