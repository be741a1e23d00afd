// Headless Unity engine stand-in: builds objects from script class names (prefab text files, scene objects)
// and fills their serialized fields as a saved prefab would have them: a field of a concrete Component or
// GameObject type gets a blank child object carrying that component (one hidden from the inspector stays null:
// nobody set it), strings "", arrays and lists empty,
// [Serializable] classes an instance, art assets a blank placeholder. Depth-limited, no type twice on a path.
// A prefab text file may add what a saved view holds beyond that (element counts, prefab references, scripts, children).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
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
            foreach (Type t in components) Engine.AddComponent(go, t);
            foreach (Component c in go.m_Components.ToArray())
                if (!(c is Transform)) Fill(c, go, 0, new HashSet<Type> { c.GetType() });
            return go;
        }

        // A prefab text file: the script class names on its root, one per line ('#' starts a comment line);
        // then, where a view holds more than blank fields, lines "<target> = <value>" (see Set).
        internal static GameObject LoadTemplate(string name, string text)
        {
            var types = new List<Type>();
            var sets = new List<string>();
            foreach (string raw in text.Split('\n'))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal)) continue;
                if (line.Contains('=')) { sets.Add(line); continue; }
                Type t = FindType(line);
                if (t == null) Debug.LogWarning("The referenced script (" + line + ") on prefab " + name + " is missing!");
                else types.Add(t);
            }
            GameObject go = Build(name, types);
            foreach (string line in sets) Set(go, name, line);
            foreach (Transform t in go.m_Transform.SubtreeSnapshot()) t.m_GameObject.m_IsAsset = true;
            return go;
        }

        // "<field path> = <text>": a string, number, bool or enum field gets that value ("quotes" optional for text);
        // a Vector2/Vector3 field "<x> <y> [<z>]"; an art field (Sprite, Texture...) the named asset (a blank placeholder).
        // "<object path>.layer = <layer name>": that object's layer (the root's: "layer = <name>").
        // "<field path> = <N>": an array or list field gets N elements, each filled as a field of that type.
        // "<field path> = @<Resources path>": a GameObject/Component field refers to that prefab (e.g. a list-item prefab).
        // "<field path> = &<object path>": a GameObject/Component field refers to that object of this prefab.
        // "<field path> = <Class> ...": the field's object (a blank child when none) carries these scripts too; a '!'
        // before them makes it start inactive ("= !" alone: just inactive).
        // "<field path> = <Class> ..., <Class> ...": an array or list field of these elements (each as above).
        // "<object path>/<name> = [@<Resources path> | <Class> ...]": a child <name> of that object: blank, a copy of
        // that prefab, or carrying these scripts; "= &<object path>": that object of this prefab, moved there.
        // "<object path>/<name>.<target> = <value>": a line as above for that child (its field paths and references from it).
        // A field path is field names from the root's scripts joined by '.', "name[i]" for an element; an object path
        // is a field path (empty: the root) and then child names, each after a '/'.
        static void Set(GameObject root, string prefab, string line)
        {
            int eq = line.IndexOf('=');
            string target = line.Substring(0, eq).Trim(), value = line.Substring(eq + 1).Trim();
            int slash = target.LastIndexOf('/');
            int dot = slash < 0 ? -1 : target.IndexOf('.', slash);
            if (dot >= 0)
            {
                GameObject go = FindObject(root, target.Substring(0, dot));
                if (go == null) Debug.LogWarning("Prefab " + prefab + ": no object " + target.Substring(0, dot));
                else Set(go, prefab, target.Substring(dot + 1) + " = " + value);
                return;
            }
            if (slash >= 0)
            {
                GameObject parent = FindObject(root, target.Substring(0, slash));
                if (parent == null) { Debug.LogWarning("Prefab " + prefab + ": no object " + target.Substring(0, slash)); return; }
                GameObject child;
                if (value.StartsWith("&", StringComparison.Ordinal))
                {
                    child = FindObject(root, value.Substring(1));
                    if (child == null) { Debug.LogWarning("Prefab " + prefab + ": no object " + value); return; }
                    child.name = target.Substring(slash + 1);
                }
                else if (value.StartsWith("@", StringComparison.Ordinal))
                {
                    var src = Resources.Load(value.Substring(1), typeof(GameObject)) as GameObject;
                    if (src == null) { Debug.LogWarning("Prefab " + prefab + ": no prefab " + value); return; }
                    child = Cloner.Copy(src);
                    child.name = target.Substring(slash + 1);
                }
                else
                {
                    child = new GameObject(target.Substring(slash + 1), true);
                    AddScripts(child, value);
                }
                child.m_Transform.SetParent(parent.m_Transform, false);
                return;
            }
            if (target == "layer" || target.EndsWith(".layer", StringComparison.Ordinal))
            {
                GameObject go = target == "layer" ? root : FindObject(root, target.Substring(0, target.Length - 6));
                if (go == null) Debug.LogWarning("Prefab " + prefab + ": no object " + target);
                else go.layer = LayerMask.NameToLayer(value);
                return;
            }
            Slot slot = Find(root, target);
            if (slot == null) { Debug.LogWarning("Prefab " + prefab + ": no field " + target); return; }
            Type type = slot.Type;
            if (type == typeof(string))
                slot.Set(value.Trim('"'));
            else if (type.IsEnum)
                slot.Set(Enum.Parse(type, value));
            else if (type.IsPrimitive)
                slot.Set(Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture));
            else if (typeof(Object).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
                slot.Set(Assets.Placeholder(type, value.Trim('"')));
            else if (type == typeof(Vector2) || type == typeof(Vector3))
            {
                float[] v = Array.ConvertAll(value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries),
                    x => float.Parse(x, System.Globalization.CultureInfo.InvariantCulture));
                slot.Set(type == typeof(Vector2) ? (object)new Vector2(v[0], v[1]) : new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0f));
            }
            else if (type.IsArray || SerializedFields.IsList(type))
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                string[] specs = int.TryParse(value, out int count) ? new string[count] : value.Split(',');
                IList list = type.IsArray ? Array.CreateInstance(element, specs.Length) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < specs.Length; i++)
                {
                    string name = slot.Name + "[" + i + "]";
                    object v = specs[i] == null ? MakeValue(element, name, slot.Owner, 1, new HashSet<Type>())
                        : MakeObject(null, element, name, slot.Owner, specs[i].Trim());
                    if (type.IsArray) list[i] = v; else list.Add(v);
                }
                slot.Set(list);
            }
            else if (value.StartsWith("@", StringComparison.Ordinal) || value.StartsWith("&", StringComparison.Ordinal))
            {
                GameObject go = value[0] == '@' ? Resources.Load(value.Substring(1), typeof(GameObject)) as GameObject : FindObject(root, value.Substring(1));
                if (go == null) Debug.LogWarning("Prefab " + prefab + ": no object " + value);
                else slot.Set(type == typeof(GameObject) ? (object)go : type == typeof(Transform) ? go.m_Transform : go.GetComponent(type));
            }
            else
                slot.Set(MakeObject(ObjectOf(slot.Get()), type, slot.Name, slot.Owner, value));
        }

        // The object of a GameObject/Component field (a blank child of owner when go is null) with these scripts added,
        // inactive when they start with '!'; the field's value is the first added script of its type.
        static object MakeObject(GameObject go, Type type, string name, GameObject owner, string scripts)
        {
            bool inactive = scripts.StartsWith("!", StringComparison.Ordinal);
            if (inactive) scripts = scripts.Substring(1).Trim();
            if (go == null)
            {
                go = new GameObject(name, true);
                go.m_Transform.SetParent(owner.m_Transform, false);
            }
            if (inactive) go.m_ActiveSelf = false;
            Component added = AddScripts(go, scripts).Find(c => type.IsInstanceOfType(c));
            return type == typeof(GameObject) ? (object)go : type == typeof(Transform) ? go.m_Transform : added ?? go.GetComponent(type);
        }

        static GameObject FindObject(GameObject root, string path)
        {
            string[] parts = path.Split('/');
            GameObject go = root;
            if (parts[0].Trim().Length > 0)
            {
                Slot slot = Find(root, parts[0].Trim());
                go = slot == null ? null : ObjectOf(slot.Get());
            }
            for (int i = 1; i < parts.Length && go != null; i++)
            {
                Transform child = go.m_Transform.m_Children.Find(t => t.m_GameObject.name == parts[i].Trim());
                go = child == null ? null : child.m_GameObject;
            }
            return go;
        }

        static GameObject ObjectOf(object v) => v as GameObject ?? (v as Component)?.m_GameObject;

        static List<Component> AddScripts(GameObject go, string classes)
        {
            var added = new List<Component>();
            foreach (string name in classes.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
            {
                Type t = FindType(name);
                if (t == null) { Debug.LogWarning("The referenced script (" + name + ") is missing!"); continue; }
                if (go.GetComponent(t) != null) continue;
                Component c = Engine.AddComponent(go, t);
                if (c == null) continue;
                Fill(c, go, 1, new HashSet<Type> { t });
                added.Add(c);
            }
            return added;
        }

        // A field (or an element of an array/list field) reached by a field path.
        sealed class Slot
        {
            internal object Holder;
            internal FieldInfo Field;
            internal int Index = -1;
            internal GameObject Owner;
            internal string Name;
            internal Type Type => Index < 0 ? Field.FieldType : Field.FieldType.IsArray ? Field.FieldType.GetElementType() : Field.FieldType.GetGenericArguments()[0];
            internal object Get() => Index < 0 ? Field.GetValue(Holder) : ((IList)Field.GetValue(Holder))[Index];
            internal void Set(object v)
            {
                if (Index < 0) Field.SetValue(Holder, v);
                else ((IList)Field.GetValue(Holder))[Index] = v;
            }
        }

        static Slot Find(GameObject root, string path)
        {
            Slot slot = null;
            object current = root;
            GameObject owner = root;
            foreach (string segment in path.Split('.'))
            {
                string name = segment.Trim();
                int index = -1, bracket = name.IndexOf('[');
                if (bracket >= 0)
                {
                    index = int.Parse(name.Substring(bracket + 1, name.Length - bracket - 2));
                    name = name.Substring(0, bracket);
                }
                // on an object, its scripts; on a script, its own fields first, then the other scripts on its object
                IEnumerable<object> holders = current is GameObject g ? g.m_Components.ConvertAll(c => (object)c)
                    : current is Component cc ? new List<object> { current }.Concat(cc.m_GameObject.m_Components) : new List<object> { current };
                slot = null;
                foreach (object h in holders)
                {
                    if (h == null || h is Transform) continue;
                    FieldInfo f = Array.Find(SerializedFields.Of(h.GetType()), x => x.Name == name);
                    if (f != null) { slot = new Slot { Holder = h, Field = f, Owner = owner, Name = name }; break; }
                }
                if (slot == null) return null;
                if (index >= 0)
                {
                    if (!(slot.Field.GetValue(slot.Holder) is IList list) || index >= list.Count) return null;
                    slot.Index = index;
                }
                current = slot.Get();
                if (current == null) return slot;
                owner = ObjectOf(current) ?? owner;
            }
            return slot;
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
                if (typeof(Object).IsAssignableFrom(f.FieldType) && f.IsDefined(typeof(HideInInspector), false)) continue;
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
