// Headless Unity engine stand-in: SceneManager. Scenes are not files: EngineHost.RegisterScene gives each
// scene name a build action that makes its root objects; a load happens at the start of the next frame and
// replaces the scene (objects kept by DontDestroyOnLoad stay).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal int m_Handle;
        internal string m_Name;

        public string name => m_Name;
    }

    public static class SceneManager
    {
        internal const int DontDestroyHandle = -1;
        static readonly Dictionary<string, Action> s_Registered = new Dictionary<string, Action>();
        static readonly List<(string name, AsyncOperation op)> s_Pending = new List<(string, AsyncOperation)>();
        static Scene s_Active;
        static int s_NextHandle;

        public static Scene GetActiveScene() => s_Active;

        public static void LoadScene(string sceneName) => Queue(sceneName);
        public static AsyncOperation LoadSceneAsync(string sceneName) => Queue(sceneName);

        static AsyncOperation Queue(string name)
        {
            if (!s_Registered.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            var op = new AsyncOperation();
            s_Pending.Add((name, op));
            return op;
        }

        internal static void Register(string name, Action build) => s_Registered[name] = build;
        internal static int ActiveHandle => s_Active.m_Handle;

        // Called at the start of a frame: performs the loads asked for since the last frame.
        internal static void ProcessPending()
        {
            while (s_Pending.Count > 0)
            {
                var p = s_Pending[0];
                s_Pending.RemoveAt(0);
                Engine.UnloadSceneObjects();
                s_Active = new Scene { m_Handle = ++s_NextHandle, m_Name = p.name };
                Engine.BuildScene(s_Registered[p.name], s_Active.m_Handle);
                p.op.Complete();
            }
        }

        internal static void Reset()
        {
            s_Registered.Clear();
            s_Pending.Clear();
            s_Active = default(Scene);
        }
    }
}
