namespace Facebook.Unity
{
    /// <summary>
    /// Represents the result of a log in.
    /// </summary>
    public interface ILoginResult : IResult
    {
        /// <summary>
        /// Gets the access token.
        /// </summary>
        AccessToken AccessToken { get; }
    }
}
