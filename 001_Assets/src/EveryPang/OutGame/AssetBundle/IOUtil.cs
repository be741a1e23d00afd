using UnityEngine;

namespace EveryPang.OutGame
{
    public static class IOUtil
    {
        /// <summary>
        /// StreamingAssets 안의 에셋번들 WWW 주소
        /// </summary>
        public static string pathForStreamingAssetBundleFile(string _bundleName)
        {
            string path = System.IO.Path.Combine(Application.streamingAssetsPath, _bundleName);
            return path.Contains("://") ? path : "file://" + path;
        }
    }
}
