namespace Midavex.SDK
{
    /// <summary>
    /// The identity provider code.
    /// </summary>
    public enum KGIdpCode
    {
        Guest = 0,
        Obnenix = 1,
        Facebook = 2,
        /// <summary>
        /// Alias of Facebook with the same value 2, so the two compare equal.
        /// </summary>
        FACEBOOK = Facebook,
        Google = 3,
        AppleGameCenter = 4,
    }

    // Internal Only 
    internal enum KGIdpCode_
    {
        /// <summary>
        /// Numbered differently from KGIdpCode, so casting between the two enums mismatches
        /// members.
        /// </summary>
        Obnenix = 0,

        Facebook = 1,

        Google = 2,

        Device = 3,
    }
}
