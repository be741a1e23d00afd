// Headless Unity engine stand-in: MonoBehaviour (coroutines, Invoke, messages by reflection).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Started;
        internal bool m_StartQueued;
        internal Messages.Set m_Messages;

        public Coroutine StartCoroutine(IEnumerator routine) => Scheduler.Start(this, routine);

        public void StopCoroutine(Coroutine routine) => Scheduler.Stop(this, c => c == routine);
        public void StopCoroutine(IEnumerator routine) => Scheduler.Stop(this, c => c.m_Routine == routine);
        public void StopAllCoroutines() => Scheduler.Stop(this, c => true);

        public void Invoke(string methodName, float time) => Scheduler.AddInvoke(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Scheduler.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Scheduler.CancelInvoke(this, null);
        public void CancelInvoke(string methodName) => Scheduler.CancelInvoke(this, methodName);
        public bool IsInvoking() => Scheduler.IsInvoking(this);
    }

    // Finds and calls Unity messages (Awake, Update, OnApplicationPause...) by name, as Unity does.
    internal static class Messages
    {
        internal sealed class Set
        {
            public MethodInfo Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy;
        }

        static readonly Dictionary<Type, Set> s_Sets = new Dictionary<Type, Set>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Found = new Dictionary<(Type, string, int), MethodInfo>();

        internal static Set Of(MonoBehaviour b)
        {
            if (b.m_Messages != null) return b.m_Messages;
            Type t = b.GetType();
            if (!s_Sets.TryGetValue(t, out Set s))
            {
                s = new Set
                {
                    Awake = Find(t, "Awake", 0), OnEnable = Find(t, "OnEnable", 0), Start = Find(t, "Start", 0),
                    FixedUpdate = Find(t, "FixedUpdate", 0), Update = Find(t, "Update", 0), LateUpdate = Find(t, "LateUpdate", 0),
                    OnDisable = Find(t, "OnDisable", 0), OnDestroy = Find(t, "OnDestroy", 0)
                };
                s_Sets[t] = s;
            }
            return b.m_Messages = s;
        }

        // An instance method of that name and parameter count, public or not, on the type or a base type.
        internal static MethodInfo Find(Type type, string name, int paramCount)
        {
            var key = (type, name, paramCount);
            if (s_Found.TryGetValue(key, out MethodInfo found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == paramCount)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null) break;
            }
            s_Found[key] = found;
            return found;
        }

        // Calls m on target; a script exception is logged and the engine goes on, as in Unity.
        internal static object Call(MethodInfo m, object target, params object[] args)
        {
            if (m == null) return null;
            try
            {
                return m.Invoke(target, args.Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        internal static bool Send(GameObject go, string methodName, object value)
        {
            if (!Object.IsAlive(go) || !go.activeInHierarchy) return false;
            bool any = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.m_Destroyed) continue;
                MethodInfo m = Find(c.GetType(), methodName, 1);
                if (m != null && (value == null ? !m.GetParameters()[0].ParameterType.IsValueType : m.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
                    Call(m, c, value);
                else if ((m = Find(c.GetType(), methodName, 0)) != null)
                    Call(m, c);
                else continue;
                any = true;
            }
            return any;
        }

        // OnApplicationPause/Focus/Quit to every enabled script.
        internal static void Broadcast(string methodName, params object[] args)
        {
            foreach (MonoBehaviour b in Engine.Behaviours())
            {
                if (!b.m_EnabledLive) continue;
                MethodInfo m = Find(b.GetType(), methodName, args.Length);
                if (m != null) Call(m, b, args);
            }
        }
    }
}
