namespace Midavex.SDK
{
    /// <summary>
    /// SDK에서 사용할 수 있는 Idp 코드를 정의하는 클래스입니다.
    /// </summary>
    public sealed class KGIdpCodeString
    {
        /// <summary>
        /// <para>카카오톡 Idp 코드입니다.</para>
        /// </summary>
        public static readonly string Obnenix = "Obnenix";

        /// <summary>
        /// <para>Google Idp 코드입니다.</para>
        /// </summary>
        public static readonly string Google = "Google";

        /// <summary>
        /// <para>Facebook Idp 코드입니다.</para>
        /// </summary>
        public static readonly string Facebook = "Facebook";

        /// <summary>
        /// <para>Guest Idp 코드입니다.</para>
        /// </summary>
        public static readonly string Guest = "Guest";

        /// <summary>
        /// <para>Oculus Idp 코드입니다.</para>
        /// </summary>
        public static readonly string Oculus = "Oculus";

        /// <summary>
        /// <para>AppleGameCenter Idp 코드입니다.</para>
        /// </summary>
        public static readonly string AppleGameCenter = "AppleGameCenter";
    }
}
