namespace Facebook.Unity
{
    using System.Collections.Generic;

    /// <summary>
    /// Interface for a Facebook result.
    /// </summary>
    public interface IResult
    {
        /// <summary>
        /// Gets any error.
        /// </summary>
        string Error { get; }

        /// <summary>
        /// Gets the results as a dictionary.
        /// </summary>
        IDictionary<string, object> ResultDictionary { get; }
 
        /// <summary>
        /// Gets the result as a string.
        /// </summary> 
        string RawResult { get; }

        /// <summary>
        /// Gets a value indicating whether the result was canceled.
        /// </summary>
        bool Cancelled { get; }
    }
}
