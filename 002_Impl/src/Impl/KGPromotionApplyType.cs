namespace Midavex.SDK
{
    /// <summary>
    /// The apply types of promotion.
    /// </summary>
    public enum KGPromotionApplyType
    {
        /// <summary>
        /// Zero value, so an uninitialized field means neither click nor show.
        /// </summary>
        None = 0,

        /// <summary>
        /// When user clicks promotion.
        /// </summary>
        Click = 1,

        /// <summary>
        /// When user shown promotion.
        /// </summary>
        Show = 2
    }
}
