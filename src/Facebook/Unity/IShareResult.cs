namespace Facebook.Unity
{
    /// <summary>
    /// Result of a Share operation.
    /// </summary>
    public interface IShareResult : IResult
    {
        /// <summary>
        /// Gets the post ID.
        /// </summary>
        string PostId { get; }
    }
}
