namespace Facebook.Unity
{
    /// <summary>
    /// Represents the result of an access token refresh.
    /// </summary>
    public interface IAccessTokenRefreshResult : IResult
    {
        /// <summary>
        ///  Gets the access token.
        /// </summary>
        AccessToken AccessToken { get; } 
    }
}
