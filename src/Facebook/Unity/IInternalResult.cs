namespace Facebook.Unity
{
    /// <summary>
    /// Used to represent any object that has a matching internal callback attached to the unity SDK that a callback is
    /// required for identification.
    /// </summary>
    internal interface IInternalResult : IResult
    {
        /// <summary>
        /// Identifies which pending callback this result must be routed to.
        /// </summary>
        string CallbackId { get; }
    }
}
