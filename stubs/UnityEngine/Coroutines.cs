// Headless Unity engine stand-in: coroutines, yield instructions and Invoke, run by the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting => !m_Predicate();
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_Done;
        public bool isDone => m_Done;

        internal void Complete() => m_Done = true;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal bool m_Done;
        internal Coroutine m_Parent;        // a nested IEnumerator runs as a child of the coroutine that yielded it
        internal object m_Wait;             // what the coroutine waits for
        internal int m_Frame;               // frame it yielded in
        internal float m_Until;             // WaitForSeconds end (scaled time)
        internal readonly List<Coroutine> m_Waiters = new List<Coroutine>();
    }

    internal static class Scheduler
    {
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();

        sealed class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Time;
            public float Rate;
        }

        internal static void Reset()
        {
            s_Coroutines.Clear();
            s_Invokes.Clear();
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!Object.IsAlive(owner) || !owner.m_GameObject.m_Live || !owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner?.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_Owner = owner, m_Routine = routine };
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        // Runs the coroutine to its next yield and records what it waits for.
        static void Advance(Coroutine co)
        {
            while (!co.m_Done)
            {
                bool more;
                try
                {
                    more = co.m_Routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    more = false;
                }
                if (co.m_Done) return;   // stopped from inside
                if (!more)
                {
                    Finish(co);
                    return;
                }
                object y = co.m_Routine.Current;
                co.m_Wait = y;
                co.m_Frame = Time.frameCount;
                switch (y)
                {
                    case WaitForSeconds w:
                        co.m_Until = Time.time + w.m_Seconds;
                        return;
                    case Coroutine c:
                        if (c.m_Done) continue;
                        c.m_Waiters.Add(co);
                        return;
                    case CustomYieldInstruction cy:
                        if (Ready(co)) continue;
                        return;
                    case AsyncOperation op:
                        if (op.isDone) continue;
                        return;
                    case IEnumerator nested:
                        var child = new Coroutine { m_Owner = co.m_Owner, m_Routine = nested, m_Parent = co };
                        co.m_Wait = child;
                        s_Coroutines.Add(child);
                        Advance(child);
                        if (child.m_Done) continue;   // finished at once: this loop resumes the parent (once)
                        child.m_Waiters.Add(co);
                        return;
                    default:
                        return;   // null, WaitForEndOfFrame, anything else: a later frame
                }
            }
        }

        static void Finish(Coroutine co)
        {
            co.m_Done = true;
            foreach (Coroutine w in co.m_Waiters.ToArray())
                if (!w.m_Done && ReferenceEquals(w.m_Wait, co)) Advance(w);
            co.m_Waiters.Clear();
        }

        static bool Ready(Coroutine co)
        {
            switch (co.m_Wait)
            {
                case WaitForSeconds _:
                    return Time.time >= co.m_Until && Time.frameCount > co.m_Frame;
                case Coroutine c:
                    return c.m_Done;
                case CustomYieldInstruction cy:
                    try
                    {
                        return !cy.keepWaiting;
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                        Kill(co);
                        return false;
                    }
                case AsyncOperation op:
                    return op.isDone;
                case WaitForEndOfFrame _:
                    return false;
                default:
                    return Time.frameCount > co.m_Frame;
            }
        }

        // The frame's coroutine step (after Update) or its end-of-frame step.
        internal static void Step(bool endOfFrame)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                if (endOfFrame ? co.m_Wait is WaitForEndOfFrame : Ready(co)) Advance(co);
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        static void Kill(Coroutine co)
        {
            co.m_Done = true;
            if (co.m_Wait is Coroutine child && child.m_Parent == co) Kill(child);
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
                if (!co.m_Done && co.m_Owner == (object)owner && co.m_Parent == null && match(co)) Kill(co);
        }

        // Deactivation or destruction stops the scripts' coroutines and (on destroy) their invokes.
        internal static void StopAll(MonoBehaviour owner, bool invokesToo)
        {
            foreach (Coroutine co in s_Coroutines)
                if (co.m_Owner == (object)owner) co.m_Done = true;
            if (invokesToo) s_Invokes.RemoveAll(i => i.Owner == (object)owner);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            s_Invokes.Add(new InvokeEntry { Owner = owner, Method = method, Time = UnityEngine.Time.time + time, Rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
            => s_Invokes.RemoveAll(i => i.Owner == (object)owner && (method == null || i.Method == method));

        internal static bool IsInvoking(MonoBehaviour owner) => s_Invokes.Exists(i => i.Owner == (object)owner);

        internal static void RunInvokes()
        {
            float now = Time.time;
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                if (e.Time > now || !s_Invokes.Contains(e)) continue;
                if (e.Rate > 0f) e.Time += e.Rate;
                else s_Invokes.Remove(e);
                if (!Object.IsAlive(e.Owner)) continue;
                MethodInfo m = Messages.Find(e.Owner.GetType(), e.Method, 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.Method + " couldn't be called.");
                else Messages.Call(m, e.Owner);
            }
        }
    }
}
