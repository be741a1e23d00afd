// Stand-in for Unity's AudioSource.PlayOneShot(AudioClip, float volumeScale), pending in stubs/UnityEngine
// (GameSoundManager calls it; the game's build needs it before the out-game screens compile).
// An extension method so that stubs/UnityEngine/Audio.cs stays untouched; fold it into AudioSource there.
namespace UnityEngine
{
    public static class PendingAudioSourceExtensions
    {
        public static void PlayOneShot(this AudioSource source, AudioClip clip, float volumeScale)
        {
            source.PlayOneShot(clip);
        }
    }
}

// Stand-in, pending for stubs/UnityEngine/Prefabs.cs: what a saved prefab holds beyond blank children, written as
// field lines in a prefab text file after its script lines: "<field> = <spec>" sets a serialized field of a root
// script (a dotted path reaches into the objects made for other fields). <spec> is a number N (an array or list of
// N elements made as for an empty field), or elements separated by ',', each the script class names carried by the
// child made for it; the element is its first script (the child itself for a GameObject field). A '!' before an
// element makes its child start inactive ("field = !" alone: the child made as for an empty field, inactive).
namespace UnityEngine
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Reflection;

    internal static class PendingPrefabFields
    {
        internal static bool IsFieldLine(string line) => line.IndexOf('=') > 0;

        internal static void Apply(GameObject root, List<string> lines)
        {
            foreach (string line in lines)
            {
                int eq = line.IndexOf('=');
                string[] path = line.Substring(0, eq).Trim().Split('.');
                string spec = line.Substring(eq + 1).Trim();
                object target = null;
                FieldInfo field = null;
                GameObject owner = root;
                foreach (Component c in root.m_Components)
                    if ((field = Find(c.GetType(), path[0])) != null) { target = c; break; }
                for (int i = 1; i < path.Length && field != null; i++)
                {
                    target = field.GetValue(target);
                    if (target is Component comp) owner = comp.m_GameObject;
                    field = target == null ? null : Find(target.GetType(), path[i]);
                }
                if (field == null)
                {
                    Debug.LogWarning("Prefab " + root.name + " has no serialized field " + line.Substring(0, eq).Trim());
                    continue;
                }
                field.SetValue(target, Make(field.FieldType, path[path.Length - 1], spec, owner));
            }
        }

        static FieldInfo Find(Type type, string name)
            => Array.Find(SerializedFields.Of(type), f => f.Name == name);

        static object Make(Type type, string name, string spec, GameObject owner)
        {
            Type element = type.IsArray ? type.GetElementType() : SerializedFields.IsList(type) ? type.GetGenericArguments()[0] : null;
            if (element == null) return MakeElement(type, name, spec, owner);
            string[] specs = int.TryParse(spec, out int n) ? new string[n] : spec.Split(',');
            IList values = type.IsArray ? Array.CreateInstance(element, specs.Length) : (IList)Activator.CreateInstance(type);
            for (int i = 0; i < specs.Length; i++)
            {
                object v = MakeElement(element, name + i, (specs[i] ?? "").Trim(), owner);
                if (type.IsArray) values[i] = v;
                else values.Add(v);
            }
            return values;
        }

        static object MakeElement(Type type, string name, string scripts, GameObject owner)
        {
            bool inactive = scripts.StartsWith("!", StringComparison.Ordinal);
            if (inactive) scripts = scripts.Substring(1).Trim();
            if (scripts.Length == 0)
            {
                object v = Prefabs.MakeValue(type, name, owner, 1, new HashSet<Type>());
                GameObject made = v as GameObject ?? (v as Component)?.m_GameObject;
                if (inactive && made != null) made.m_ActiveSelf = false;
                return v;
            }
            var child = new GameObject(name, true);
            if (inactive) child.m_ActiveSelf = false;
            child.m_Transform.SetParent(owner.m_Transform, false);
            Component first = null;
            foreach (string script in scripts.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                Type t = Prefabs.FindType(script);
                Component c = t == null ? null : Engine.AddComponent(child, t);
                if (c == null)
                {
                    Debug.LogWarning("The referenced script (" + script + ") on prefab field " + name + " is missing!");
                    continue;
                }
                Prefabs.Fill(c, child, 1, new HashSet<Type> { t });
                if (first == null) first = c;
            }
            return type == typeof(GameObject) ? child : (object)first;
        }
    }
}
