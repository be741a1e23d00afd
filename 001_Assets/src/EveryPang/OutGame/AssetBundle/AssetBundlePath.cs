using System.Collections.Generic;
using System.IO;

namespace EveryPang.OutGame
{
    /// <summary>
    /// 번들에 든 에셋 이름(확장자 없는 소문자) -> 번들 안의 경로
    /// </summary>
    public static class AssetBundlePath
    {
        private static readonly Dictionary<string, string> pathTable_ = new Dictionary<string, string>();

        public static void AddCharacterPathTable(string[] _assetNames)
        {
            AddPathTable(_assetNames);
        }

        public static void AddTablePath(string[] _assetNames)
        {
            AddPathTable(_assetNames);
        }

        public static void AddPathTable(string[] _assetNames)
        {
            for (int i = 0; i < _assetNames.Length; i++)
            {
                pathTable_[Path.GetFileNameWithoutExtension(_assetNames[i]).ToLower()] = _assetNames[i];
            }
        }

        public static string GetPath(string _assetName)
        {
            string path;
            return pathTable_.TryGetValue(_assetName.ToLower(), out path) ? path : _assetName;
        }
    }
}
