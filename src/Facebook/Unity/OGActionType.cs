namespace Facebook.Unity
{
    /// <summary>
    /// Represents the OG action type.
    /// </summary>
    public enum OGActionType
    {
        /// <summary>
        /// Send.
        /// </summary>
        SEND,

        /// <summary>
        /// Ask For.
        /// </summary>
        ASKFOR,

        /// <summary>
        /// Turn.
        /// </summary>
        TURN,
    }
}
