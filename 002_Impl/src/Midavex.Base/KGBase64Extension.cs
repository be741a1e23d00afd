namespace Midavex.Base
{
    internal static class KGBase64Extension
    {
        public static string FromBase64(this string base64String)
        {
            return KGBase64.FromBase64(base64String);
        }
    }
}
