// The start (DESIGN §4): what Unity's player does for the game and no more. Starts the game-server stand-in,
// points WWWUtil at it, tells the engine stand-in where the data is, builds the master data as the editor did,
// registers the scenes the code loads by name, loads "AppStart" and runs frames until the application quits.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace EveryPang.Player
{
    public static class Program
    {
        /// <summary>
        /// The scenes the code loads by name: root objects and the scripts on them (class names in Assembly-CSharp).
        /// Other parts add their scenes here.
        /// </summary>
        public static readonly Dictionary<string, KeyValuePair<string, string[]>[]> Scenes = new Dictionary<string, KeyValuePair<string, string[]>[]>
        {
            ["AppStart"] = new[]
            {
                // the persistent managers, under one DontDestroyOnLoad root (AppController.ResetApp destroys it)
                Root("AppRoot", "DontDestroyOnLoadObject", "EveryPang.OutGame.AppController", "EveryPang.OutGame.NetworkManager",
                    "EveryPang.OutGame.WWWManager", "EveryPang.OutGame.WWWResponse", "EveryPang.OutGame.UserInfoManager",
                    "MyData.Data.DataManager", "EveryPang.OutGame.Purchaser", "EveryPang.OutGame.ResourceManager",
                    "EveryPang.OutGame.SoundManager", "EveryPang.OutGame.StageManager", "EveryPang.OutGame.MapStageTable",
                    "EveryPang.OutGame.OutGameTutorialManager", "EveryPang.OutGame.NativeWrapper"),
            },
            ["OutgameUI"] = new[]
            {
                // the out-game screens' manager: its UI roots, blind and loading textures, indicator and input
                // blockers are its serialized fields; the screens come from Resources/PJS/Prefabs/OutgameUI/
                Root("OutGameUI", "UIRoot", "EveryPang.OutGame.OutGameUIManager"),
            },
            ["Game"] = new[]
            {
                // the board (LoadingManager.InGameLoad; OutGameLoad goes back to "OutgameUI"): its camera, the game's
                // managers with their roots, dialogs and UI as the scene holds them (Resources/GamePlay/Scene/), and the
                // out-game popups the board opens (item buy, continue, clear rewards)
                Root("Main Camera", "@GamePlay/Scene/MainCamera"),
                Root("GameManager", "@GamePlay/Scene/GameManager"),
                Root("UI Root", "@GamePlay/Scene/UIRoot"),
                Root("OutGameUI", "EveryPang.OutGame.OutGameUIManager"),
            },
        };

        static readonly object s_MasterDataLock = new object();
        static bool s_MasterDataBuilt;

        /// <summary>The game-server stand-in of the last boot.</summary>
        public static EveryPang.GameServer.GameServer Server { get; private set; }

        public static int Main(string[] args)
        {
            Boot();
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; Application.Quit(); };
            while (!EngineHost.QuitRequested)
            {
                EngineHost.Frame();
                Thread.Sleep((int)(EngineHost.FrameTime * 1000));
            }
            EngineHost.Frame(); // OnApplicationQuit
            Server.Dispose();
            return 0;
        }

        /// <summary>
        /// Everything before the first frame: server, data folders, master data, scenes; then loads "AppStart".
        /// Tests call this after EngineHost.Reset() and drive the frames themselves.
        /// </summary>
        public static void Boot()
        {
            string dataPath = FindDataPath();
            EngineHost.DataPath = dataPath;

            BuildMasterData(dataPath);

            if (Server != null)
                Server.Dispose();
            Server = new EveryPang.GameServer.GameServer(dataPath);
            Server.Start();
            EveryPang.OutGame.WWWUtil.ServerDNS = Server.BaseUrl;
            EveryPang.OutGame.WWWUtil.ChangeServerIP(Server.GameUrl);
            EveryPang.OutGame.WWWUtil.ChangeAssetBundleIP(Server.AssetBundleUrl);

            foreach (var scene in Scenes)
            {
                var roots = scene.Value;
                EngineHost.RegisterScene(scene.Key, () =>
                {
                    foreach (var root in roots)
                    {
                        GameObject go;
                        if (root.Value.Length == 1 && root.Value[0].StartsWith("@", StringComparison.Ordinal))
                        {
                            // a root saved as a prefab in the scene: a copy of it
                            var prefab = Resources.Load<GameObject>(root.Value[0].Substring(1));
                            if (prefab == null)
                            {
                                Debug.LogError("The scene " + scene.Key + " has no prefab " + root.Value[0]);
                                continue;
                            }
                            go = UnityEngine.Object.Instantiate(prefab);
                            go.name = root.Key;
                        }
                        else
                            go = EngineHost.CreateSceneObject(root.Key, Array.FindAll(Array.ConvertAll(root.Value, ScriptType), t => t != null));
                        if (go.GetComponent<Camera>() != null)
                            go.tag = "MainCamera";  // the scene's camera, tagged as Unity tags a scene's main camera
                    }
                });
            }

            SceneManager.LoadScene("AppStart");
        }

        static KeyValuePair<string, string[]> Root(string name, params string[] scripts)
        {
            return new KeyValuePair<string, string[]>(name, scripts);
        }

        // As Unity does for a script it cannot find: logged, and the object comes up without it.
        static Type ScriptType(string name)
        {
            Type t = typeof(EveryPang.OutGame.WWWUtil).Assembly.GetType(name) ?? typeof(GameObject).Assembly.GetType(name);
            if (t == null)
                Debug.LogError("The referenced script (" + name + ") on this Behaviour is missing!");
            return t;
        }

        /// <summary>The repository's 001_Assets/src/Assets, found upwards from the program.</summary>
        public static string FindDataPath()
        {
            for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                string path = Path.Combine(dir.FullName, "001_Assets", "src", "Assets");
                if (Directory.Exists(path))
                    return path;
            }
            throw new DirectoryNotFoundException("001_Assets/src/Assets not found above " + AppContext.BaseDirectory);
        }

        /// <summary>
        /// The editor's part: DataManager's own create path (drop, create, insert from the SQL text) builds the
        /// SQLite file, which goes into the "db" asset bundle as the TextAsset "SqliteData" the title opens.
        /// Once per process.
        /// </summary>
        static void BuildMasterData(string dataPath)
        {
            lock (s_MasterDataLock)
            {
                if (s_MasterDataBuilt)
                    return;
                MyData.Data.DataManager.ClearDB();
                MyData.Data.DataManager.Init();
                MyData.Data.DataManager.ClearDB();
                string bundle = Path.Combine(dataPath, "StreamingAssets", "db");
                Directory.CreateDirectory(bundle);
                File.Copy(MyData.Common.DbFilePath, Path.Combine(bundle, "SqliteData.bytes"), true);
                s_MasterDataBuilt = true;
            }
        }
    }
}
