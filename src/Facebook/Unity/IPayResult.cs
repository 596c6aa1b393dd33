namespace Facebook.Unity
{
    /// <summary>
    /// Represents the result of a payment request.
    /// </summary>
    public interface IPayResult : IResult
    {
        /// <summary>
        /// Gets the error code.
        /// </summary>
        long ErrorCode { get; }
    }
}
