using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using EveryPang.ObnenixPlatform;
using EveryPang.GameServer;
using EveryPang.OutGame;
using UnityEngine;
using Xunit;

namespace EveryPang.Tests.WorldMap
{
    /// <summary>
    /// A played account on the world map, reached as a player reaches it: the Player's boot, the title's guest login
    /// (a new account), the account's progress made on the game server through its own pages (character, stages,
    /// items), then the app restarts (AppController.ResetApp) and the account logs in again as a returning player.
    /// </summary>
    public sealed class WorldMapSession
    {
        public GameServer.GameServer Server { get { return EveryPang.Player.Program.Server; } }
        public UserState User { get; private set; }

        public static WorldMapSession Start(Action<WorldMapSession> seed = null,
            PlatformManager.eLoginType login = PlatformManager.eLoginType.Guest, Action<GameServer.GameServer> beforeLogin = null, bool newWorld = true)
        {
            var s = new WorldMapSession();
            // a new launch on this device: the SDK's and PlatformManager's process statics as at launch
            EveryPang.Tests.Sdk.SdkHost.StartApp("worldmap", newWorld);
            var fresh = (PlatformManager)Activator.CreateInstance(typeof(PlatformManager), true);
            typeof(PlatformManager).GetMethod("Init", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(fresh, null);
            typeof(Singleton<PlatformManager>).GetProperty("Instance", BindingFlags.Static | BindingFlags.Public).SetValue(null, fresh);
            EveryPang.Player.Program.Boot();
            if (beforeLogin != null)
                beforeLogin(s.Server);
            Assert.True(EngineHost.RunUntil(() => Title != null && Title.gameObject.activeInHierarchy, 600), "title");
            EngineHost.RunFrames(150);
            if (!PlatformManager.Instance.IsIDPLogin && login == PlatformManager.eLoginType.Obnenix)
                Title.OnClickObnenixLogin();
            else if (!PlatformManager.Instance.IsIDPLogin)
                Title.OnClickGuestLogin();
            Assert.True(EngineHost.RunUntil(() => UserInfoManager.Instance.uid > 0 && LoggedIn, 3000), "first login");
            EngineHost.RunFrames(100);

            s.User = s.Server.Users.Single(u => u.Uid == UserInfoManager.Instance.uid);
            s.Page("char_select", "char_midx", "201101");
            if (seed != null)
                seed(s);

            AppController.Instance.ResetApp();
            Assert.True(EngineHost.RunUntil(() => MainMenu != null, 3000), "world map");
            s.Settle();
            return s;
        }

        /// <summary>The server-login sequence ran to its end.</summary>
        public static bool LoggedIn
        {
            get { return NetworkManager.SequenceWrapper != null && NetworkManager.SequenceWrapper.IsEnd && NetworkManager.CurrentSequence != null; }
        }

        static muTitle Title { get { return OutGameUIManager.Instance == null ? null : OutGameUIManager.Instance.CurMainUI_ as muTitle; } }

        public static muMainMenu MainMenu
        {
            get { return OutGameUIManager.Instance == null ? null : OutGameUIManager.Instance.CurMainUI_ as muMainMenu; }
        }

        public static UserInfo Info { get { return UserInfoManager.Instance.UserInfo; } }

        public static T Sub<T>() where T : uOutGameSubUIBase
        {
            return OutGameUIManager.Instance.CurSubUI_ as T;
        }

        public static T Pop<T>() where T : uOutGamePopUpUIBase
        {
            return OutGameUIManager.Instance.CurPopUpUI_ as T;
        }

        /// <summary>Frames until the screens' effects and requests are done (no request queued, no input blocked).</summary>
        public void Settle(int frames = 900)
        {
            EngineHost.RunUntil(() => !OutGameUIManager.Instance.IsInputBlockerEnabled() && !WWWManager.Instance.IsRequest, frames);
            EngineHost.RunFrames(30);
        }

        public bool Run(Func<bool> until, int frames = 900)
        {
            return EngineHost.RunUntil(until, frames);
        }

        /// <summary>A page of the game server answered for this account (how the account got its progress).</summary>
        public string Page(string name, params string[] fields)
        {
            var form = new Dictionary<string, string> { ["uid"] = User.Uid.ToString(), ["ukey"] = User.Ukey.ToString() };
            for (int i = 0; i + 1 < fields.Length; i += 2)
                form[fields[i]] = fields[i + 1];
            string answer = Server.Answer("cs_" + name, form);
            Assert.Contains("\"error\":0", answer);
            return answer;
        }

        /// <summary>Plays stages on the server (game start and a cleared game end) as the account did before.</summary>
        public void Clear(int grade, params int[] stages)
        {
            foreach (int stage in stages)
            {
                User.Heart = Math.Max(User.Heart, 1);
                Page("game_start", "stage_idx", stage.ToString(), "item_info", "null");
                Page("game_end", "stage_idx", stage.ToString(), "start_key", User.StartKey, "clear_flag", "1", "score", (1000 * grade).ToString(),
                    "grade", grade.ToString(), "quest_block_info", "null", "special_char_drop", "0", "remain_turn", "0", "fail_remain_mission", "null");
            }
        }

        public MapStageInfo Stage(int stageId)
        {
            return EveryPang.OutGame.Map.Instance.GetMapStageObject(stageId);
        }

        /// <summary>The stage button's sprite on the map (stage_on, stage_rank_gold, stage_off...).</summary>
        public string StageSprite(int stageId)
        {
            return Stage(stageId).GetComponentInChildren<UIButton>(true).normalSprite;
        }

        public int Goods(MyData.Data.eGoodsType type)
        {
            return Info.goodsInfo.GetGoodsCount(type);
        }
    }
}

namespace EveryPang.Tests.WorldMap
{
    /// <summary>What a screen shows through its serialized (inspector) fields.</summary>
    static class Shown
    {
        public static T Field<T>(object screen, string name)
        {
            for (var t = screen.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
                if (f != null)
                    return (T)f.GetValue(screen);
            }
            throw new System.MissingFieldException(screen.GetType().Name, name);
        }
    }
}
