using System;
using System.Linq;
using System.Reflection;

namespace Midavex.Base.Unity.Android
{
    /// <summary>
    /// UnityEngine.AndroidJavaClass reached by reflection, so the SDK builds for players without the Android module.
    /// </summary>
    internal class DynamicAndroidJavaClass
    {
        private readonly object javaClass;

        public DynamicAndroidJavaClass(string className)
        {
            Type type = FindType("UnityEngine.AndroidJavaClass");
            if (type == null)
                throw new NotSupportedException("AndroidJavaClass is not available on this player");
            javaClass = Activator.CreateInstance(type, className);
        }

        public static Type GetAndroidJavaObjectType()
        {
            return FindType("UnityEngine.AndroidJavaObject");
        }

        public object GetStatic(string fieldName, Type type)
        {
            return FindMethod("GetStatic", true).MakeGenericMethod(type).Invoke(javaClass, new object[] { fieldName });
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return (T)FindMethod("CallStatic", true).MakeGenericMethod(typeof(T)).Invoke(javaClass, new object[] { methodName, args });
        }

        public void CallStatic(string methodName, params object[] args)
        {
            FindMethod("CallStatic", false).Invoke(javaClass, new object[] { methodName, args });
        }

        public static void AttachThread()
        {
            FindType("UnityEngine.AndroidJNI").GetMethod("AttachCurrentThread").Invoke(null, null);
        }

        public static void DetachThread()
        {
            FindType("UnityEngine.AndroidJNI").GetMethod("DetachCurrentThread").Invoke(null, null);
        }

        private MethodInfo FindMethod(string name, bool generic)
        {
            return javaClass.GetType().GetMethods().First(m => m.Name == name && m.IsGenericMethodDefinition == generic);
        }

        private static Type FindType(string name)
        {
            return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null);
        }
    }
}
