using System.Collections.Generic;
using UnityEngine;

namespace EveryPang.OutGame
{
    /// <summary>
    /// 에셋번들 종류 (번들 이름은 소문자: db, prefabs)
    /// </summary>
    public enum AssetBundleType
    {
        DB,
        Prefabs,
    }

    /// <summary>
    /// 매니페스트의 번들을 불러온다. 로컬(StreamingAssets) 매니페스트와 해시가 같으면 로컬에서, 다르면 CDN 에서 받는다(패치).
    /// </summary>
    public class AssetBundleManager
    {
        private class Request
        {
            public string name_;
            public WWW www_;
            public bool isPatch_;
        }

        private const string tableBundleName = "table";
        private const string stringBundleName = "string";

        private static readonly Dictionary<string, LoadedAssetBundle> loadedAssetBundles_ = new Dictionary<string, LoadedAssetBundle>();
        private static readonly List<Request> requests_ = new List<Request>();
        private static int requestCount_ = 0;
        private static int doneCount_ = 0;

        private AssetBundleManifest localManifest_;
        private AssetBundleManifest cdnManifest_;

        public static AssetBundleManager Instance { get; private set; }

        public static bool IsPatching { get { UpdateRequest(); return requests_.Exists(r => r.isPatch_); } }
        public static bool IsLoading { get { UpdateRequest(); return requests_.Exists(r => !r.isPatch_); } }
        public static float Progress { get { UpdateRequest(); return requestCount_ == 0 ? 1f : (float)doneCount_ / requestCount_; } }

        public static void Init()
        {
            foreach (string name in new List<string>(loadedAssetBundles_.Keys))
            {
                UnloadAssetBundle(name, false);
            }
            requests_.Clear();
            Instance = new AssetBundleManager();
        }

        public void InitManifest(AssetBundleManifest _localManifest, AssetBundleManifest _cdnManifest)
        {
            localManifest_ = _localManifest;
            cdnManifest_ = _cdnManifest;
        }

        public static void RequestAllAssetBundle()
        {
            requestCount_ = 0;
            doneCount_ = 0;

            foreach (string name in Instance.cdnManifest_.GetAllAssetBundles())
            {
                if (!loadedAssetBundles_.ContainsKey(name))
                {
                    Instance.RequestAssetBundle(name);
                }
            }
        }

        public static void ReloadAssetBundle(AssetBundleType _type)
        {
            string name = BundleName(_type);
            if (Instance == null || Instance.cdnManifest_ == null || System.Array.IndexOf(Instance.cdnManifest_.GetAllAssetBundles(), name) < 0)
            {
                return;
            }

            UnloadAssetBundle(name, true);
            Instance.RequestAssetBundle(name);
        }

        public static void AssetBundleUnloadTrue()
        {
            foreach (string name in new List<string>(loadedAssetBundles_.Keys))
            {
                UnloadAssetBundle(name, true);
            }
        }

        public static TextAsset LoadTextAsset(AssetBundleType _type, string _name)
        {
            return LoadTextAsset(BundleName(_type), _name);
        }

        public static TextAsset LoadStageTextAsset(string _name)
        {
            return LoadTextAsset(tableBundleName, _name);
        }

        public static TextAsset LoadStringTableData(string _name)
        {
            return LoadTextAsset(stringBundleName, _name);
        }

        private static TextAsset LoadTextAsset(string _bundleName, string _name)
        {
            UpdateRequest();

            LoadedAssetBundle bundle;
            if (!loadedAssetBundles_.TryGetValue(_bundleName, out bundle))
            {
                Debug.LogError("AssetBundle not loaded : " + _bundleName);
                return null;
            }
            return bundle.assetBundle.LoadAsset<TextAsset>(AssetBundlePath.GetPath(_name));
        }

        private static string BundleName(AssetBundleType _type)
        {
            return _type.ToString().ToLower();
        }

        private void RequestAssetBundle(string _name)
        {
            bool isPatch = localManifest_ == null || localManifest_.GetAssetBundleHash(_name) != cdnManifest_.GetAssetBundleHash(_name);
            string url = isPatch ? WWWUtil.GetAssetBundleURL + _name : IOUtil.pathForStreamingAssetBundleFile(_name);

            requests_.Add(new Request() { name_ = _name, www_ = new WWW(WWWUtil.chageURLWithNoSSL(url)), isPatch_ = isPatch });
            requestCount_++;
        }

        private static void UnloadAssetBundle(string _name, bool _unloadAllLoadedObjects)
        {
            LoadedAssetBundle bundle;
            if (loadedAssetBundles_.TryGetValue(_name, out bundle))
            {
                bundle.assetBundle.Unload(_unloadAllLoadedObjects);
                loadedAssetBundles_.Remove(_name);
            }
        }

        // 받기가 끝난 번들을 등록
        private static void UpdateRequest()
        {
            for (int i = requests_.Count - 1; i >= 0; i--)
            {
                Request request = requests_[i];
                if (!request.www_.isDone)
                {
                    continue;
                }

                requests_.RemoveAt(i);
                doneCount_++;

                AssetBundle bundle = string.IsNullOrEmpty(request.www_.error) ? request.www_.assetBundle : null;
                if (bundle == null)
                {
                    Debug.LogError("AssetBundle load fail : " + request.name_ + " " + request.www_.error);
                    continue;
                }

                UnloadAssetBundle(request.name_, false);
                loadedAssetBundles_.Add(request.name_, new LoadedAssetBundle(request.name_, bundle));
            }
        }
    }
}
