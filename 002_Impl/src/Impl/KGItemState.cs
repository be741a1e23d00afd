namespace Midavex.SDK
{
    /// <summary>
    /// Unconfirmed is zero, so a default-initialized state reads as Unconfirmed.
    /// </summary>
    public enum KGItemState
    {
        /// <summary>
        /// Unconfirmed.
        /// </summary>
        Unconfirmed = 0,

        /// <summary>
        /// Confirmed.
        /// </summary>
        Confirmed = 1,

        /// <summary>
        /// Expired.
        /// </summary>
        Expired = 2
    }
}
