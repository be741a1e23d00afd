// Headless Unity engine stand-in: GameObject (components, activation, tags, messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_Live;          // takes part in the lifecycle (Awake/OnEnable/Update...)
        internal bool m_IsAsset;       // a prefab template or asset-bundle object: never live
        internal bool m_Destroying;
        internal bool m_Registered;
        internal int m_SceneHandle;
        string m_Tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { Engine.RegisterNew(this); }
        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components) AddComponent(t);
        }

        // Unregistered object: a template, a clone under construction or a scene object being built.
        internal GameObject(string name, bool unregistered)
        {
            this.name = name;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
        }

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        public int layer { get; set; }
        public string tag { get { return m_Tag; } set { m_Tag = value ?? "Untagged"; } }
        public bool CompareTag(string t) => m_Tag == t;

        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value || m_Destroyed) return;
            m_ActiveSelf = value;
            Engine.RefreshTree(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type) => Engine.AddComponent(this, type);

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponentInChildren<T>()
        {
            List<T> l = Collect<T>(true, false, true);
            return l.Count > 0 ? l[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>() => Collect<T>(true, false).ToArray();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => Collect<T>(true, includeInactive).ToArray();

        public T GetComponentInParent<T>()
        {
            List<T> l = Collect<T>(false, false, true);
            return l.Count > 0 ? l[0] : default(T);
        }

        // The components of type T on this object and below it (children) or above it (parents).
        internal List<T> Collect<T>(bool children, bool includeInactive, bool firstOnly = false)
        {
            var result = new List<T>();
            if (children) CollectDown(m_Transform, typeof(T), includeInactive, firstOnly, result);
            else
            {
                for (Transform t = m_Transform; t != null && !(firstOnly && result.Count > 0); t = t.m_Parent)
                    if (includeInactive || t.m_GameObject.activeInHierarchy) AddOwn(t.m_GameObject, typeof(T), firstOnly, result);
            }
            return result;
        }

        static void CollectDown<T>(Transform t, Type type, bool includeInactive, bool firstOnly, List<T> result)
        {
            if (!includeInactive && !t.m_GameObject.activeInHierarchy) return;
            AddOwn(t.m_GameObject, type, firstOnly, result);
            for (int i = 0; i < t.m_Children.Count && !(firstOnly && result.Count > 0); i++)
                CollectDown(t.m_Children[i], type, includeInactive, firstOnly, result);
        }

        static void AddOwn<T>(GameObject go, Type type, bool firstOnly, List<T> result)
        {
            foreach (Component c in go.m_Components)
            {
                if (c.m_Destroyed || !type.IsInstanceOfType(c)) continue;
                result.Add((T)(object)c);
                if (firstOnly) return;
            }
        }

        public void SendMessage(string methodName) => SendMessage(methodName, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options)
        {
            if (!Messages.Send(this, methodName, null) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }
}
