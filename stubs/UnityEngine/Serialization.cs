// Headless Unity engine stand-in: which fields Unity would serialize (public or [SerializeField], not
// static/readonly/[NonSerialized]), shared by prefab filling (Prefabs) and cloning (Cloner).
using System;
#pragma warning disable SYSLIB0050 // Unity's own rules read the [Serializable] / [NonSerialized] markers
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class SerializedFields
    {
        static readonly Dictionary<Type, FieldInfo[]> s_Cache = new Dictionary<Type, FieldInfo[]>();

        internal static FieldInfo[] Of(Type type)
        {
            if (s_Cache.TryGetValue(type, out FieldInfo[] fields)) return fields;
            var list = new List<FieldInfo>();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(flags))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    if (IsSerializable(f.FieldType, 0)) list.Add(f);
                }
            }
            return s_Cache[type] = list.ToArray();
        }

        static bool IsEngineBase(Type t)
            => t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject);

        internal static bool IsSerializable(Type t, int nesting)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsPointer) return false;
            if (t.IsArray) return nesting == 0 && t.GetArrayRank() == 1 && IsSerializable(t.GetElementType(), 1);
            if (IsList(t)) return nesting == 0 && IsSerializable(t.GetGenericArguments()[0], 1);
            if (t.IsValueType) return !t.IsGenericType;
            return IsSerializableClass(t);
        }

        internal static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        // A plain [Serializable] class of the game or of a stand-in (not a framework collection).
        internal static bool IsSerializableClass(Type t)
        {
            if (!t.IsClass || t.IsAbstract || t.IsGenericType || (t.Attributes & TypeAttributes.Serializable) == 0) return false;
            string asm = t.Assembly.GetName().Name;
            return !(asm.StartsWith("System", StringComparison.Ordinal) || asm == "mscorlib" || asm == "netstandard" || asm.StartsWith("Microsoft", StringComparison.Ordinal));
        }

        internal static object NewInstance(Type t)
        {
            try
            {
                return Activator.CreateInstance(t, true);
            }
            catch (MissingMethodException)
            {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            }
        }
    }
}
