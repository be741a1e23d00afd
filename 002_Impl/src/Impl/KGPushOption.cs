namespace Midavex.SDK
{
    /// <summary>
    /// Enum KGPushOption
    /// </summary>
    public enum KGPushOption
    {
        /// <summary>
        /// Player is zero, so default(KGPushOption) is Player.
        /// </summary>
        Player = 0,

        Night = 1
    }
}
