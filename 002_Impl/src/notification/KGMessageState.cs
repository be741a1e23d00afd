namespace Midavex.SDK
{
    /// <summary>
    /// KGMessageState Enum header file.
    /// </summary>
    [System.Flags]
    public enum KGMessageState
    {
        /// <summary>
        /// Message - Unread state.
        /// </summary>
        Unread = 1 << 0,

        /// <summary>
        /// Message - Read state.
        /// </summary>
        Read = 1 << 1,

        /// <summary>
        /// Message - Expired state.
        /// </summary>
        Expired = 1 << 2,

        /// <summary>
        /// Message - Deleted state
        /// </summary>
        Deleted = 1 << 3,
    }
}
