namespace Facebook.Unity
{
    using System.Collections.Generic;

    /// <summary>
    /// Represents the result of an App Request.
    /// </summary>
    public interface IAppRequestResult : IResult
    {
        /// <summary>
        /// Gets the request id.
        /// </summary>
        string RequestID { get; }

        /// <summary>
        /// Gets the user IDs that the request was sent to.
        /// </summary>
        IEnumerable<string> To { get; }
    }
}
