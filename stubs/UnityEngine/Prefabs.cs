// Headless Unity engine stand-in: builds objects from script class names (prefab text files, scene objects)
// and fills their serialized fields as a saved prefab would have them: a field of a concrete Component or
// GameObject type gets a blank child object carrying that component, strings "", arrays and lists empty,
// [Serializable] classes an instance, art assets a blank placeholder. Depth-limited, no type twice on a path.
// Beyond the class names a prefab text file may lay out what a saved prefab holds (see Layout): list sizes, plain
// values, which object sits under which, and rows made from another prefab file (e.g. a scroll view's list rows).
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

        // A prefab text file: the script class names on its root, one per line ('#' starts a comment line), and layout lines.
        internal static GameObject LoadTemplate(string name, string text)
        {
            var types = new List<Type>();
            var layout = new List<string>();
            foreach (string raw in text.Split('\n'))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal)) continue;
                if (line.IndexOfAny(new[] { '[', '=', '>', '+' }) > 0) { layout.Add(line); continue; }
                Type t = FindType(line);
                if (t == null) Debug.LogWarning("The referenced script (" + line + ") on prefab " + name + " is missing!");
                else types.Add(t);
            }
            GameObject go = Build(name, types);
            foreach (string line in layout) Layout(go, name, line);
            foreach (Transform t in go.m_Transform.SubtreeSnapshot()) t.m_GameObject.m_IsAsset = true;
            return go;
        }

        // One layout line: "a.b[N]" N elements for the list field a.b; "a.b = v" a plain value (number, bool, enum name,
        // text); "a.b > c.d" the object a.b holds moves under the one c.d holds; "a.b + Path/To/Prefab * N" N rows made
        // from that prefab file under the object a.b holds (without "* N" one child keeping the file's name);
        // "a.b + ClassName" that component added to the object a.b holds (an empty a.b: a child carrying it).
        static void Layout(GameObject root, string name, string line)
        {
            int at = line.IndexOfAny(new[] { '[', '=', '>', '+' });
            char op = line[at];
            string rest = line.Substring(at + 1).Trim();
            if (!Resolve(root, line.Substring(0, at).Trim(), out object owner, out FieldInfo field))
            {
                Debug.LogWarning("prefab " + name + ": no field for '" + line + "'");
                return;
            }
            object value = field.GetValue(owner);
            if (op == '=')
            {
                Type ft = field.FieldType;
                object v;
                if (rest.StartsWith("(", StringComparison.Ordinal))
                {
                    // a vector: (x, y[, z[, w]])
                    string[] parts = rest.Trim('(', ')').Split(',');
                    v = Activator.CreateInstance(ft, Array.ConvertAll(parts, s => (object)float.Parse(s.Trim(), System.Globalization.CultureInfo.InvariantCulture)));
                }
                else
                    v = ft.IsEnum ? Enum.Parse(ft, rest) : ft == typeof(string) ? rest : Convert.ChangeType(rest, ft, System.Globalization.CultureInfo.InvariantCulture);
                field.SetValue(owner, v);
            }
            else if (op == '[')
            {
                int n = int.Parse(rest.TrimEnd(']').Trim());
                Type et = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType.GetGenericArguments()[0];
                GameObject holder = owner is Component oc ? oc.m_GameObject : root;
                var list = field.FieldType.IsArray ? null : (System.Collections.IList)value;
                Array a = field.FieldType.IsArray ? Array.CreateInstance(et, n) : null;
                for (int i = 0; i < n; i++)
                {
                    object item = MakeValue(et, field.Name + "_" + i, holder, 1, new HashSet<Type> { owner.GetType() });
                    if (a != null) a.SetValue(item, i);
                    else list.Add(item);
                }
                if (a != null) field.SetValue(owner, a);
            }
            else if (op == '>')
            {
                if (Resolve(root, rest, out object o2, out FieldInfo f2) && Holder(f2.GetValue(o2)) is Transform to && Holder(value) is Transform from)
                    from.SetParent(to, false);
            }
            else if (rest.IndexOf('/') < 0 && FindType(rest) is Type added)
            {
                if (value == null && field.FieldType.IsAssignableFrom(added))
                {
                    // an empty field of a base class (e.g. UITweener): a blank child carrying the named subclass
                    GameObject holder = (owner as Component)?.m_GameObject ?? root;
                    var child = new GameObject(field.Name, true);
                    child.m_Transform.SetParent(holder.m_Transform, false);
                    field.SetValue(owner, value = Engine.AddComponent(child, added));
                    Fill(value, child, 2, new HashSet<Type> { added });
                }
                else if (Holder(value) is Transform on)
                {
                    Component c = Engine.AddComponent(on.m_GameObject, added);
                    if (c != null) Fill(c, on.m_GameObject, 2, new HashSet<Type> { added });
                }
            }
            else
            {
                string[] rows = rest.Split('*');
                int count = rows.Length > 1 ? int.Parse(rows[1].Trim()) : 1;
                string file = Resources.FindFile(System.IO.Path.Combine(EngineHost.DataPath ?? "", "Resources"), rows[0].Trim(), typeof(GameObject));
                if (file == null || !(Holder(value) is Transform parent))
                {
                    Debug.LogWarning("prefab " + name + ": no rows for '" + line + "'");
                    return;
                }
                string rowName = System.IO.Path.GetFileNameWithoutExtension(file);
                for (int i = 0; i < count; i++)
                {
                    GameObject row = LoadTemplate(rows.Length > 1 ? rowName + "_" + i.ToString("00") : rowName, System.IO.File.ReadAllText(file));
                    row.m_Transform.SetParent(parent, false);
                }
            }
        }

        // Stands for a list element or a component reached by a path (only its value is read).
        sealed class ElementRef
        {
            internal static readonly FieldInfo Field = typeof(ElementRef).GetField(nameof(Value), BindingFlags.Instance | BindingFlags.NonPublic);
            object Value;
            internal ElementRef(object value) { Value = value; }
        }

        static Transform Holder(object v) => v is GameObject g ? g.m_Transform : (v as Component)?.m_GameObject.m_Transform;

        // A dotted field path from the root's components (a number picks a list element, a class name a component on
        // the object reached so far): the last field and its holder.
        static bool Resolve(GameObject root, string path, out object owner, out FieldInfo field)
        {
            owner = null;
            field = null;
            object cur = null;
            foreach (string part in path.Split('.'))
            {
                if (int.TryParse(part, out int index) && cur is System.Collections.IList items && index < items.Count)
                {
                    // a.list.2.b: the element's own fields go on; "a.list.2" alone names the element's object
                    cur = items[index];
                    owner = new ElementRef(cur);
                    field = ElementRef.Field;
                    continue;
                }
                field = null;
                foreach (object o in cur == null ? (IEnumerable<object>)root.m_Components : new[] { cur })
                {
                    field = Array.Find(SerializedFields.Of(o.GetType()), f => f.Name == part);
                    if (field != null) { owner = o; break; }
                }
                if (field == null && Holder(cur) is Transform on && FindType(part) is Type ct && on.m_GameObject.GetComponent(ct) is Component c)
                {
                    cur = c;
                    owner = new ElementRef(c);
                    field = ElementRef.Field;
                    continue;
                }
                if (field == null) return false;
                cur = field.GetValue(owner);
                if (cur == null && part != path.Substring(path.LastIndexOf('.') + 1)) return false;
            }
            return true;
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
