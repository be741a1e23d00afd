// Headless Unity engine stand-in: the object registry and lifecycle (Awake, OnEnable, Start, Update,
// LateUpdate, OnDisable, OnDestroy), destruction and scene unloading, driven by EngineHost's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Engine
    {
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> s_StartQueue = new List<MonoBehaviour>();
        static readonly List<Object> s_DestroyQueue = new List<Object>();
        static List<GameObject> s_Building;   // non-null while a scene is built: its objects wake after the build
        static int s_BuildHandle;
        static bool s_Compact;                // objects were destroyed since the lists were last compacted

        // Registration

        internal static void RegisterNew(GameObject go)
        {
            go.m_SceneHandle = s_Building != null ? s_BuildHandle : SceneManagement.SceneManager.ActiveHandle;
            Register(go);
            if (s_Building != null) s_Building.Add(go);
            else go.m_Live = true;
        }

        static void Register(GameObject go)
        {
            go.m_Registered = true;
            s_Objects.Add(go);
            foreach (Component c in go.m_Components)
                if (c is MonoBehaviour m) s_Behaviours.Add(m);
        }

        // A finished hierarchy (clone or scene object) joins the world; it wakes now unless a scene is being built.
        internal static void AddTree(GameObject root)
        {
            root.m_SceneHandle = s_Building != null ? s_BuildHandle : SceneManagement.SceneManager.ActiveHandle;
            foreach (Transform t in root.m_Transform.SubtreeSnapshot()) Register(t.m_GameObject);
            if (s_Building != null) s_Building.Add(root);
            else Wake(root);
        }

        static void Wake(GameObject root)
        {
            foreach (Transform t in root.m_Transform.SubtreeSnapshot()) t.m_GameObject.m_Live = true;
            RefreshTree(root);
        }

        internal static void BuildScene(Action build, int handle)
        {
            var built = s_Building = new List<GameObject>();
            s_BuildHandle = handle;
            try
            {
                build();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                s_Building = null;
                s_BuildHandle = 0;
            }
            foreach (GameObject go in built) go.m_Live = true;
            foreach (GameObject go in built)
                if (Object.IsAlive(go)) Wake(go);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type " + type);
                return null;
            }
            if (type == typeof(Transform)) return go.m_Transform;
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type req in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (req != null && !req.IsAbstract && go.GetComponent(req) == null) AddComponent(go, req);
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = go;
            go.m_Components.Add(c);
            if (c is MonoBehaviour m && go.m_Registered) s_Behaviours.Add(m);
            RefreshComponent(c);
            return c;
        }

        // Lifecycle

        internal static void RefreshTree(GameObject go)
        {
            foreach (Transform t in go.m_Transform.SubtreeSnapshot())
                foreach (Component c in t.m_GameObject.m_Components.ToArray())
                    RefreshComponent(c);
        }

        static bool IsActive(Component c)
        {
            GameObject go = c.m_GameObject;
            return go.m_Live && !go.m_Destroyed && !go.m_Destroying && !c.m_Destroyed && !c.m_Dying && go.activeInHierarchy;
        }

        internal static void RefreshComponent(Component c)
        {
            bool active = IsActive(c);
            if (active && !c.m_Awoken)
            {
                c.m_Awoken = true;
                if (c is MonoBehaviour mb) Messages.Call(Messages.Of(mb).Awake, mb);
                else c.EngineAwake();
                active = IsActive(c);
            }
            if (c.m_WasActive && !active && c is MonoBehaviour stopped) Scheduler.StopAll(stopped, false);
            c.m_WasActive = active;
            if (!(c is Behaviour b)) return;
            bool want = active && b.m_Enabled && b.m_Awoken;
            if (want == b.m_EnabledLive) return;
            b.m_EnabledLive = want;
            if (b is MonoBehaviour m)
            {
                if (want)
                {
                    Messages.Call(Messages.Of(m).OnEnable, m);
                    if (!m.m_Started && !m.m_StartQueued)
                    {
                        m.m_StartQueued = true;
                        s_StartQueue.Add(m);
                    }
                }
                else Messages.Call(Messages.Of(m).OnDisable, m);
            }
            else b.EngineEnabledChanged(want);
        }

        internal static void RunStarts()
        {
            while (s_StartQueue.Count > 0)
            {
                MonoBehaviour[] batch = s_StartQueue.ToArray();
                s_StartQueue.Clear();
                foreach (MonoBehaviour m in batch)
                {
                    m.m_StartQueued = false;
                    if (!m.m_EnabledLive || m.m_Started) continue;
                    m.m_Started = true;
                    if (Messages.Call(Messages.Of(m).Start, m) is IEnumerator routine) Scheduler.Start(m, routine);
                }
            }
        }

        internal static void RunUpdates(Func<Messages.Set, System.Reflection.MethodInfo> which)
        {
            foreach (MonoBehaviour m in s_Behaviours.ToArray())
            {
                if (!m.m_EnabledLive || !m.m_Started) continue;
                var method = which(Messages.Of(m));
                if (method != null) Messages.Call(method, m);
            }
        }

        // Destruction

        internal static void QueueDestroy(Object obj) => s_DestroyQueue.Add(obj);

        // End of frame: what Destroy was called on (what OnDestroy destroys in turn goes at the next frame's end).
        internal static void ProcessDestroyQueue()
        {
            Object[] due = s_DestroyQueue.ToArray();
            s_DestroyQueue.Clear();
            foreach (Object obj in due) DestroyNow(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.IsAlive(obj)) return;
            switch (obj)
            {
                case GameObject go:
                    DestroyGameObject(go);
                    break;
                case Transform t:
                    Debug.LogError("Can't destroy Transform component of '" + t.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                    break;
                case Component c:
                    DestroyComponent(c);
                    break;
                default:
                    obj.m_Destroyed = true;
                    break;
            }
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.m_Destroying) return;
            List<Transform> tree = go.m_Transform.SubtreeSnapshot();
            foreach (Transform t in tree) t.m_GameObject.m_Destroying = true;
            foreach (Transform t in tree)
                foreach (Component c in t.m_GameObject.m_Components.ToArray())
                    RefreshComponent(c);
            foreach (Transform t in tree)
                foreach (Component c in t.m_GameObject.m_Components.ToArray())
                    EndComponent(c);
            go.m_Transform.m_Parent?.m_Children.Remove(go.m_Transform);
            foreach (Transform t in tree)
            {
                t.m_GameObject.m_Destroyed = true;
                foreach (Component c in t.m_GameObject.m_Components) c.m_Destroyed = true;
            }
            s_Compact = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.m_Dying) return;
            c.m_Dying = true;
            RefreshComponent(c);
            EndComponent(c);
            c.m_GameObject.m_Components.Remove(c);
            c.m_Destroyed = true;
            s_Compact = true;
        }

        static void EndComponent(Component c)
        {
            if (!(c is MonoBehaviour m)) return;
            if (m.m_Awoken) Messages.Call(Messages.Of(m).OnDestroy, m);
            Scheduler.StopAll(m, true);
        }

        // Single-mode scene load: every root object not kept by DontDestroyOnLoad goes.
        internal static void UnloadSceneObjects()
        {
            foreach (GameObject go in s_Objects.ToArray())
                if (Object.IsAlive(go) && go.m_Transform.m_Parent == null && go.m_SceneHandle != SceneManagement.SceneManager.DontDestroyHandle)
                    DestroyGameObject(go);
            Compact();
        }

        internal static void Compact()
        {
            if (!s_Compact) return;
            s_Compact = false;
            s_Objects.RemoveAll(go => go.m_Destroyed);
            s_Behaviours.RemoveAll(m => m.m_Destroyed);
        }

        internal static void Reset()
        {
            foreach (GameObject go in s_Objects.ToArray())
                if (Object.IsAlive(go) && go.m_Transform.m_Parent == null) DestroyGameObject(go);
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_StartQueue.Clear();
            s_DestroyQueue.Clear();
        }

        // Queries

        internal static IEnumerable<GameObject> LiveObjects()
        {
            foreach (GameObject go in s_Objects.ToArray())
                if (go.m_Live && !go.m_Destroyed) yield return go;
        }

        internal static IEnumerable<MonoBehaviour> Behaviours()
        {
            foreach (MonoBehaviour m in s_Behaviours.ToArray())
                if (!m.m_Destroyed) yield return m;
        }

        internal static IEnumerable<Object> FindLive(Type type)
        {
            foreach (GameObject go in LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go))
                {
                    yield return go;
                    continue;
                }
                foreach (Component c in go.m_Components.ToArray())
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }
    }
}
