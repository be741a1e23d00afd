// Headless Unity engine stand-in: SceneManager. Scenes are not files: EngineHost.RegisterScene gives each
// scene name a build action that makes its root objects; a load happens at the start of the next frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        internal int m_Handle;
        internal string m_Name;
        internal int m_BuildIndex;

        public string name => m_Name;
        public int buildIndex => m_BuildIndex;
        public int handle => m_Handle;
        public bool isLoaded => m_Handle > 0 && SceneManager.IsLoaded(m_Handle);
        public bool IsValid() => m_Handle != 0;

        public GameObject[] GetRootGameObjects()
        {
            var list = new List<GameObject>();
            foreach (GameObject go in Engine.LiveObjects())
                if (go.m_Transform.m_Parent == null && go.m_SceneHandle == m_Handle) list.Add(go);
            return list.ToArray();
        }

        public static bool operator ==(Scene a, Scene b) => a.m_Handle == b.m_Handle;
        public static bool operator !=(Scene a, Scene b) => a.m_Handle != b.m_Handle;
        public override bool Equals(object o) => o is Scene s && s.m_Handle == m_Handle;
        public override int GetHashCode() => m_Handle;
    }

    public static class SceneManager
    {
        internal const int DontDestroyHandle = -1;
        static readonly List<KeyValuePair<string, Action>> s_Registered = new List<KeyValuePair<string, Action>>();
        static readonly List<Scene> s_Loaded = new List<Scene>();
        static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> s_Pending = new List<(string, LoadSceneMode, AsyncOperation)>();
        static Scene s_Active;
        static int s_NextHandle;
        internal static float s_LoadTime;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static int sceneCount => s_Loaded.Count;
        public static Scene GetActiveScene() => s_Active;

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Queue(sceneName, mode);
        public static void LoadScene(int sceneBuildIndex) => LoadScene(NameOf(sceneBuildIndex), LoadSceneMode.Single);

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => Queue(sceneName, mode);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(NameOf(sceneBuildIndex));

        static string NameOf(int index) => index >= 0 && index < s_Registered.Count ? s_Registered[index].Key : "#" + index;

        static AsyncOperation Queue(string name, LoadSceneMode mode)
        {
            if (s_Registered.FindIndex(p => p.Key == name) < 0)
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            var op = new AsyncOperation();
            s_Pending.Add((name, mode, op));
            return op;
        }

        internal static void Register(string name, Action build)
        {
            int i = s_Registered.FindIndex(p => p.Key == name);
            if (i >= 0) s_Registered[i] = new KeyValuePair<string, Action>(name, build);
            else s_Registered.Add(new KeyValuePair<string, Action>(name, build));
        }

        internal static int ActiveHandle => s_Active.m_Handle;
        internal static bool IsLoaded(int handle) => s_Loaded.Exists(s => s.m_Handle == handle);

        internal static Scene SceneOfHandle(int handle)
        {
            if (handle == DontDestroyHandle) return new Scene { m_Handle = DontDestroyHandle, m_Name = "DontDestroyOnLoad", m_BuildIndex = -1 };
            Scene s = s_Loaded.Find(x => x.m_Handle == handle);
            return s.m_Handle != 0 ? s : s_Active;
        }

        // Called at the start of a frame: performs the loads asked for since the last frame.
        internal static void ProcessPending()
        {
            while (s_Pending.Count > 0)
            {
                var p = s_Pending[0];
                if (!p.op.allowSceneActivation)
                {
                    p.op.m_Progress = 0.9f;
                    return;
                }
                s_Pending.RemoveAt(0);
                Load(p.name, p.mode);
                p.op.Complete();
            }
        }

        static void Load(string name, LoadSceneMode mode)
        {
            int index = s_Registered.FindIndex(x => x.Key == name);
            if (mode == LoadSceneMode.Single)
            {
                Engine.UnloadSceneObjects();
                s_Loaded.Clear();
            }
            var scene = new Scene { m_Handle = ++s_NextHandle, m_Name = name, m_BuildIndex = index };
            s_Loaded.Add(scene);
            if (mode == LoadSceneMode.Single) s_Active = scene;
            s_LoadTime = Time.time;
            Engine.BuildScene(s_Registered[index].Value, scene.m_Handle);
            Action<Scene, LoadSceneMode> loaded = sceneLoaded;
            if (loaded != null)
            {
                try { loaded(scene, mode); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        internal static void Reset()
        {
            s_Registered.Clear();
            s_Loaded.Clear();
            s_Pending.Clear();
            s_Active = default(Scene);
            s_LoadTime = 0f;
            sceneLoaded = null;
        }
    }
}
