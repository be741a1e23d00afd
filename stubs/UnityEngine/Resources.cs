// Headless Unity engine stand-in: Resources, loading from <EngineHost.DataPath>/Resources/<path>.<ext>:
// a .prefab text file (script class names) becomes a GameObject template, any other file a TextAsset;
// art types come back as blank placeholders even with no file.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type type)
        {
            string file = FindFile(path, type);
            if (file == null)
                return IsArt(type) ? Cached("art:" + type.FullName + ":" + path, () => Assets.Placeholder(type, Path.GetFileName(path))) : null;
            return FromFile(file, type);
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            s_Cache.Clear();
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }

        internal static void Reset() => s_Cache.Clear();

        static string Root => Path.Combine(EngineHost.DataPath ?? "", "Resources");

        internal static bool IsArt(Type t)
            => typeof(Object).IsAssignableFrom(t) && t != typeof(Object) && t != typeof(GameObject) && t != typeof(TextAsset)
               && !typeof(Component).IsAssignableFrom(t);

        // The asset file for a path without extension: a prefab for GameObject/Component types, else any other file.
        static string FindFile(string path, Type type)
        {
            string dir = FileLookup.Resolve(Root, Path.GetDirectoryName(path) ?? "");
            if (dir == null || !Directory.Exists(dir)) return null;
            string name = Path.GetFileName(path);
            bool wantPrefab = type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            string best = null;
            foreach (string f in Directory.GetFiles(dir))
            {
                string ext = Path.GetExtension(f);
                if (!string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase)
                    && !string.Equals(Path.GetFileName(f), name, StringComparison.OrdinalIgnoreCase)) continue;
                if (ext.Equals(".meta", StringComparison.OrdinalIgnoreCase)) continue;
                bool prefab = ext.Equals(".prefab", StringComparison.OrdinalIgnoreCase);
                if (wantPrefab && !prefab) continue;
                if (type == typeof(TextAsset) && prefab) continue;
                if (best == null || string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.Ordinal)) best = f;
            }
            return best;
        }

        // Loads (once, until UnloadUnusedAssets) the asset a file holds, as the asked type.
        static Object FromFile(string file, Type type)
        {
            bool prefab = file.EndsWith(".prefab", StringComparison.OrdinalIgnoreCase);
            if (prefab)
            {
                var go = (GameObject)Cached("res:" + file, () => Prefabs.LoadTemplate(Path.GetFileNameWithoutExtension(file), File.ReadAllText(file)));
                if (type.IsInstanceOfType(go)) return go;
                return typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
            }
            if (type.IsAssignableFrom(typeof(TextAsset)))
                return Cached("res:" + file, () => new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) });
            if (IsArt(type))
                return Cached("art:" + type.FullName + ":" + file, () => Assets.Placeholder(type, Path.GetFileNameWithoutExtension(file)));
            return null;
        }

        static Object Cached(string key, Func<Object> make)
        {
            if (s_Cache.TryGetValue(key, out Object o) && Object.IsAlive(o)) return o;
            o = make();
            if (o != null) s_Cache[key] = o;
            return o;
        }
    }

    // Case-insensitive path lookup (Unity asset paths are case-insensitive; this file system is not).
    internal static class FileLookup
    {
        internal static string Resolve(string root, string relative)
        {
            string cur = root;
            if (!Directory.Exists(cur)) return null;
            foreach (string part in relative.Replace('\\', '/').Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string next = Path.Combine(cur, part);
                if (!Directory.Exists(next))
                {
                    next = null;
                    foreach (string d in Directory.GetDirectories(cur))
                        if (string.Equals(Path.GetFileName(d), part, StringComparison.OrdinalIgnoreCase)) { next = d; break; }
                    if (next == null) return null;
                }
                cur = next;
            }
            return cur;
        }
    }
}
