namespace Facebook.Unity
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Result of a Graph API call.
    /// </summary>
    public interface IGraphResult : IResult
    {
        /// <summary>
        /// Gets the result list.
        /// </summary>
        IList<object> ResultList { get; }

        /// <summary>
        /// Gets a texture to the extent that this view has been populated by a Graph API picture call
        /// </summary>
        Texture2D Texture { get; }
    }
}
