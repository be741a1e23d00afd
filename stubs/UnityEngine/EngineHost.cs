// Headless Unity engine stand-in: EngineHost, the host API the Player and the tests drive the engine with
// (Unity has no such class; README.md, Stand-ins, describes it).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineHost
    {
        static bool s_QuitSent;

        // Folder holding Resources/ and StreamingAssets/ (the repository's 001_Assets/src/Assets).
        public static string DataPath { get; set; } = "";

        // Stand-in seconds per frame; Time.* advance by it each frame.
        public static float FrameTime { get; set; } = 1f / 30f;

        public static bool QuitRequested { get; internal set; }
        public static List<string> OpenedUrls { get; } = new List<string>();

        // SceneManager.LoadScene(name) runs build() to make the scene's root objects.
        public static void RegisterScene(string name, Action build) => SceneManagement.SceneManager.Register(name, build);

        // A root object in the scene being built (or in the active scene, awake at once, outside a build),
        // components added and their serialized fields filled as for a prefab.
        public static GameObject CreateSceneObject(string name, params Type[] components)
        {
            GameObject go = Prefabs.Build(name, components);
            Engine.AddTree(go);
            return go;
        }

        // One frame: pending scene load, Start, Update, Invoke, coroutines, LateUpdate, end of frame, destroys.
        public static void Frame()
        {
            Time.BeginFrame();
            Input.BeginFrame();
            SceneManagement.SceneManager.ProcessPending();
            Engine.RunStarts();
            Engine.RunUpdates(s => s.FixedUpdate);
            Engine.RunUpdates(s => s.Update);
            Scheduler.RunInvokes();
            Scheduler.Step(false);
            Animator.StepEvents();
            Engine.RunUpdates(s => s.LateUpdate);
            Scheduler.Step(true);
            Engine.ProcessDestroyQueue();
            if (QuitRequested && !s_QuitSent)
            {
                s_QuitSent = true;
                Messages.Broadcast("OnApplicationQuit");
            }
            Engine.Compact();
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++) Frame();
        }

        // Frames until done() (true) or maxFrames frames have run (false).
        public static bool RunUntil(Func<bool> done, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (done()) return true;
                Frame();
            }
            return done();
        }

        // Input.GetKeyDown/GetKey(key) true during the next frame, GetKeyUp in the one after.
        public static void KeyDown(KeyCode key) => Input.Press(key);

        // The mouse's left button (a touch) at a screen position: pressed, moved while held, released. Each takes
        // one frame, in the order given: GetMouseButtonDown / GetMouseButton / GetMouseButtonUp and mousePosition.
        public static void MouseDown(Vector3 screenPosition) => Input.Mouse(true, screenPosition);
        public static void MouseMove(Vector3 screenPosition) => Input.Mouse(null, screenPosition);
        public static void MouseUp(Vector3 screenPosition) => Input.Mouse(false, screenPosition);

        // The app goes to the background (true) or comes back (false): OnApplicationPause to the scripts.
        public static void ApplicationPause(bool paused) => Messages.Broadcast("OnApplicationPause", paused);

        // Fresh engine for the next test: destroys all objects, scenes, PlayerPrefs, time, quit flag.
        public static void Reset()
        {
            Engine.Reset();
            Scheduler.Reset();
            SceneManagement.SceneManager.Reset();
            Resources.Reset();
            PlayerPrefs.DeleteAll();
            Time.Reset();
            Input.Reset();
            Application.Reset();
            Debug.s_Logger = new Logger();
            QuitRequested = false;
            s_QuitSent = false;
            OpenedUrls.Clear();
        }
    }
}
