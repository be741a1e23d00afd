namespace Midavex.SDK
{
    /// <summary>
    /// The types of promotion.
    /// </summary>
    public enum KGPromotionType
    {
        /// <summary>
        /// When promotion is starting.
        /// </summary>
        Starting = 0,

        /// <summary>
        /// When promotion is ending.
        /// </summary>
        Ending = 1,

        /// <summary>
        /// When promotion is too starting or ending, so hidden promotion.
        /// </summary>
        Hidden = 2
    }
}
