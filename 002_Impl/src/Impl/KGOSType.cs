namespace Midavex.SDK
{
    /// <summary>
    /// The operating system types.
    /// </summary>
    public enum KGOSType
    {
        /// <summary>
        /// Zero value, so an unset KGOSType field reads as Unknown.
        /// </summary>
        Unknown = 0,
        Android = 1,
        iOS = 2
    }
}
