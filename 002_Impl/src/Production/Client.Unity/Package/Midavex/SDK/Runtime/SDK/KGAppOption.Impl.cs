namespace Midavex.Impl
{
    /// <summary>
    /// The editor path of Midavex.SDK.KGAppOption: reads the platform implementation's app options in-process.
    /// </summary>
    public static class KGAppOption
    {
        public static bool isInReview { get { return NZAppOption.isInReview; } }
        public static string gameServerAddress { get { return NZAppOption.GameServerAddress; } }
        public static string cdnAddress { get { return NZAppOption.CDNAddress; } }

        public static string GetValue(string key)
        {
            return NZAppOption.Find(key);
        }
    }
}
