// Headless Unity engine stand-in: builds objects from script class names (prefab text files, scene objects)
// and fills their serialized fields as a saved prefab would have them: a field of a concrete Component or
// GameObject type gets a blank child object carrying that component, strings "", arrays and lists empty
// (a prefab line "field = N" or "field.field = N" gives that array or list N filled elements, as a saved
// prefab holds them), [Serializable] classes an instance, art assets a blank placeholder. Depth-limited,
// no type twice on a path.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Prefabs
    {
        internal const int MaxDepth = 3;
        static readonly Assembly s_Stubs = typeof(Prefabs).Assembly;
        static Dictionary<string, Type> s_Types;
        static int s_AssemblyCount;

        // An unregistered root object with the components added and filled.
        internal static GameObject Build(string name, IEnumerable<Type> components)
        {
            var go = new GameObject(name, true);
            var added = new List<Component>();
            foreach (Type t in components)
            {
                Component c = Engine.AddComponent(go, t);
                if (c != null) added.Add(c);
            }
            foreach (Component c in go.m_Components.ToArray())
                if (!(c is Transform)) Fill(c, go, 0, new HashSet<Type> { c.GetType() });
            return go;
        }

        // A prefab text file: the script class names on its root, one per line ('#' starts a comment line),
        // and "path = N" lines sizing an array or list field reached from the root's scripts.
        internal static GameObject LoadTemplate(string name, string text)
        {
            var types = new List<Type>();
            var sizes = new List<string>();
            foreach (string raw in text.Split('\n'))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal)) continue;
                if (line.Contains("=")) { sizes.Add(line); continue; }
                Type t = FindType(line);
                if (t == null) Debug.LogWarning("The referenced script (" + line + ") on prefab " + name + " is missing!");
                else types.Add(t);
            }
            GameObject go = Build(name, types);
            foreach (string line in sizes) Size(go, name, line);
            foreach (Transform t in go.m_Transform.SubtreeSnapshot()) t.m_GameObject.m_IsAsset = true;
            return go;
        }

        internal static Type FindType(string name)
        {
            if (s_Types == null || s_AssemblyCount != AppDomain.CurrentDomain.GetAssemblies().Length) IndexTypes();
            return s_Types.TryGetValue(name, out Type t) ? t : null;
        }

        static void IndexTypes()
        {
            Assembly[] all = AppDomain.CurrentDomain.GetAssemblies();
            s_AssemblyCount = all.Length;
            s_Types = new Dictionary<string, Type>();
            foreach (Assembly a in all)
            {
                Type[] types;
                try { types = a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = Array.FindAll(e.Types, x => x != null); }
                foreach (Type t in types)
                {
                    if (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract || t.ContainsGenericParameters) continue;
                    s_Types[t.FullName.Replace('+', '.')] = t;
                    if (!s_Types.ContainsKey(t.Name) || t.Assembly != s_Stubs) s_Types[t.Name] = t;
                }
            }
        }

        // "a.b.c = N": field a of a root script, then b of that value, ...; the last one gets N elements.
        static void Size(GameObject root, string prefab, string line)
        {
            string[] parts = line.Split('=');
            string[] path = parts[0].Trim().Split('.');
            int count = int.Parse(parts[1].Trim());
            object target = null;
            FieldInfo field = null;
            foreach (Component c in root.m_Components)
            {
                field = Array.Find(SerializedFields.Of(c.GetType()), f => f.Name == path[0]);
                if (field != null) { target = c; break; }
            }
            for (int i = 1; i < path.Length && field != null; i++)
            {
                target = field.GetValue(target);
                field = target == null ? null : Array.Find(SerializedFields.Of(target.GetType()), f => f.Name == path[i]);
            }
            if (field == null) { Debug.LogWarning("No field " + parts[0].Trim() + " on prefab " + prefab); return; }
            GameObject owner = target is Component comp ? comp.gameObject : root;
            Type element = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType.GetGenericArguments()[0];
            var list = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
            for (int i = 0; i < count; i++) list.Add(MakeValue(element, path[path.Length - 1] + i, owner, 1, new HashSet<Type>()));
            if (field.FieldType.IsArray)
            {
                Array array = Array.CreateInstance(element, count);
                list.CopyTo(array, 0);
                field.SetValue(target, array);
            }
            else field.SetValue(target, list);
        }

        static void Fill(object target, GameObject owner, int depth, HashSet<Type> path)
        {
            foreach (FieldInfo f in SerializedFields.Of(target.GetType()))
            {
                if (f.DeclaringType.Assembly == s_Stubs || f.FieldType.IsValueType || f.GetValue(target) != null) continue;
                object v = MakeValue(f.FieldType, f.Name, owner, depth, path);
                if (v != null) f.SetValue(target, v);
            }
        }

        static object MakeValue(Type t, string name, GameObject owner, int depth, HashSet<Type> path)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (SerializedFields.IsList(t)) return Activator.CreateInstance(t);
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                if (depth >= MaxDepth || t.IsAbstract || path.Contains(t) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)) return null;
                var child = new GameObject(name, true);
                child.m_Transform.SetParent(owner.m_Transform, false);
                if (t == typeof(GameObject)) return child;
                if (t == typeof(Transform)) return child.m_Transform;
                Component c = Engine.AddComponent(child, t);
                if (c == null) return null;
                path.Add(t);
                Fill(c, child, depth + 1, path);
                path.Remove(t);
                return c;
            }
            if (typeof(Object).IsAssignableFrom(t)) return Assets.Placeholder(t, name);
            if (SerializedFields.IsSerializableClass(t) && !path.Contains(t) && depth < MaxDepth + 4)
            {
                object o = SerializedFields.NewInstance(t);
                path.Add(t);
                Fill(o, owner, depth + 1, path);
                path.Remove(t);
                return o;
            }
            return null;
        }
    }
}
