// Headless Unity engine stand-in: AssetBundle as a directory or a zip of one (e.g. downloaded over HTTP)
// whose files are the assets, loaded as Resources loads them; AssetBundleManifest from a text asset
// "AssetBundleManifest" with one "<bundle name> <hash>" line per bundle; Hash128; Caching (nothing is cached).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        readonly Dictionary<string, byte[]> m_Files = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, Object> m_Loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        internal static AssetBundle FromDirectory(string dir)
        {
            var b = new AssetBundle { name = Path.GetFileName(dir.TrimEnd('/', '\\')) };
            foreach (string f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
                if (!f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase))
                    b.m_Files[Path.GetRelativePath(dir, f).Replace('\\', '/')] = File.ReadAllBytes(f);
            return b;
        }

        internal static AssetBundle LoadFromMemory(byte[] binary, string name)
        {
            try
            {
                var b = new AssetBundle { name = name };
                using (var zip = new ZipArchive(new MemoryStream(binary), ZipArchiveMode.Read))
                {
                    foreach (ZipArchiveEntry e in zip.Entries)
                    {
                        if (e.FullName.EndsWith("/", StringComparison.Ordinal) || e.FullName.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)) continue;
                        using (Stream s = e.Open())
                        {
                            var ms = new MemoryStream();
                            s.CopyTo(ms);
                            b.m_Files[e.FullName] = ms.ToArray();
                        }
                    }
                }
                return b;
            }
            catch (InvalidDataException)
            {
                Debug.LogError("Failed to read data for the AssetBundle '" + name + "'.");
                return null;
            }
        }

        public string[] GetAllAssetNames()
        {
            var names = new List<string>();
            foreach (string k in m_Files.Keys) names.Add(k.ToLowerInvariant());
            names.Sort(StringComparer.Ordinal);
            return names.ToArray();
        }

        public T LoadAsset<T>(string name) where T : Object => LoadAsset(name, typeof(T)) as T;

        public Object LoadAsset(string name, Type type)
        {
            string key = Find(name);
            return key == null ? null : Load(key, type);
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
                foreach (Object o in m_Loaded.Values) Engine.DestroyNow(o);
            m_Loaded.Clear();
            m_Destroyed = true;
        }

        // By path in the bundle (with or without extension) or by file name, as Unity matches asset names.
        string Find(string name)
        {
            if (name == null) return null;
            if (m_Files.ContainsKey(name)) return name;
            foreach (string k in m_Files.Keys)
            {
                string noExt = Path.ChangeExtension(k, null);
                if (string.Equals(noExt, name, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(Path.GetFileName(k), name, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(Path.GetFileName(noExt), name, StringComparison.OrdinalIgnoreCase)) return k;
            }
            return null;
        }

        Object Load(string key, Type type)
        {
            string cacheKey = type.FullName + ":" + key;
            if (m_Loaded.TryGetValue(cacheKey, out Object o) && IsAlive(o)) return o;
            byte[] bytes = m_Files[key];
            string assetName = Path.GetFileNameWithoutExtension(key);
            if (key.EndsWith(".prefab", StringComparison.OrdinalIgnoreCase))
            {
                GameObject go = Prefabs.LoadTemplate(assetName, new TextAsset(bytes).text);
                o = type.IsInstanceOfType(go) ? go : typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
            }
            else if (type == typeof(AssetBundleManifest)) o = AssetBundleManifest.Parse(new TextAsset(bytes).text);
            else if (type.IsAssignableFrom(typeof(TextAsset))) o = new TextAsset(bytes) { name = assetName };
            else if (Resources.IsArt(type)) o = Assets.Placeholder(type, assetName);
            else o = null;
            if (o != null) m_Loaded[cacheKey] = o;
            return o;
        }
    }

    public class AssetBundleManifest : Object
    {
        readonly Dictionary<string, Hash128> m_Hashes = new Dictionary<string, Hash128>();
        readonly List<string> m_Names = new List<string>();

        internal static AssetBundleManifest Parse(string text)
        {
            var m = new AssetBundleManifest { name = "AssetBundleManifest" };
            foreach (string raw in text.Split('\n'))
            {
                string[] parts = raw.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 0 || parts[0].StartsWith("#", StringComparison.Ordinal)) continue;
                if (!m.m_Hashes.ContainsKey(parts[0])) m.m_Names.Add(parts[0]);
                m.m_Hashes[parts[0]] = parts.Length > 1 ? Hash128.Parse(parts[1]) : default(Hash128);
            }
            return m;
        }

        public string[] GetAllAssetBundles() => m_Names.ToArray();
        public Hash128 GetAssetBundleHash(string assetBundleName) => m_Hashes.TryGetValue(assetBundleName, out Hash128 h) ? h : default(Hash128);
    }

    public struct Hash128 : IEquatable<Hash128>
    {
        readonly ulong m_Hi;
        readonly ulong m_Lo;

        Hash128(ulong hi, ulong lo) { m_Hi = hi; m_Lo = lo; }

        public static Hash128 Parse(string hashString)
        {
            string s = (hashString ?? "").Trim().PadRight(32, '0');
            ulong hi = 0, lo = 0;
            ulong.TryParse(s.Substring(0, 16), System.Globalization.NumberStyles.HexNumber, null, out hi);
            ulong.TryParse(s.Substring(16, 16), System.Globalization.NumberStyles.HexNumber, null, out lo);
            return new Hash128(hi, lo);
        }

        public override string ToString() => m_Hi.ToString("x16") + m_Lo.ToString("x16");
        public bool Equals(Hash128 o) => m_Hi == o.m_Hi && m_Lo == o.m_Lo;
        public override bool Equals(object o) => o is Hash128 h && Equals(h);
        public override int GetHashCode() => HashCode.Combine(m_Hi, m_Lo);
        public static bool operator ==(Hash128 a, Hash128 b) => a.Equals(b);
        public static bool operator !=(Hash128 a, Hash128 b) => !a.Equals(b);
    }

    public static class Caching
    {
        public static bool CleanCache() => true;
    }
}
