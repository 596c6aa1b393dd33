namespace Facebook.Unity
{
    /// <summary>
    /// Interface for the group create result.
    /// </summary>
    public interface IGroupCreateResult : IResult
    {
        /// <summary>
        /// Gets the group id.
        /// </summary>
        string GroupId { get; }
    }
}
