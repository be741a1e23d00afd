using System;
using System.Collections.Generic;
using System.Linq;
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
            EveryPang.Tests.Sdk.SdkHost.LaunchGame("worldmap", newWorld);
            if (beforeLogin != null)
                beforeLogin(s.Server);
            Assert.True(Pump(() => Title != null && Title.gameObject.activeInHierarchy), "title");
            EngineHost.RunFrames(150);
            if (!PlatformManager.Instance.IsIDPLogin && login == PlatformManager.eLoginType.Obnenix)
                Title.OnClickObnenixLogin();
            else if (!PlatformManager.Instance.IsIDPLogin)
                Title.OnClickGuestLogin();
            Assert.True(Pump(() => UserInfoManager.Instance.uid > 0 && LoggedIn), "first login");
            EngineHost.RunFrames(100);

            s.User = s.Server.Users.Single(u => u.Uid == UserInfoManager.Instance.uid);
            s.Page("char_select", "char_midx", "201101");
            if (seed != null)
                seed(s);

            s.Restart();
            return s;
        }

        /// <summary>The game's own restart (AppController.ResetApp): the same platform login, the map again.</summary>
        public void Restart()
        {
            muMainMenu before = MainMenu;
            AppController.Instance.ResetApp();
            Assert.True(Pump(() => MainMenu != null && MainMenu != before), "world map");
            Settle();
            CloseStartPopups();
        }

        /// <summary>The popups the map shows when it opens (notices, the attendance event and its reward), closed as a player does.</summary>
        public void CloseStartPopups()
        {
            for (int i = 0; i < 10 && OutGameUIManager.Instance.CurPopUpUI_ != null; i++)
            {
                OutGameUIManager.Instance.CurPopUpUI_.OnClickClose();
                Settle();
            }
        }

        /// <summary>The server-login sequence ran to its end.</summary>
        public static bool LoggedIn
        {
            get { return NetworkManager.SequenceWrapper != null && NetworkManager.SequenceWrapper.IsEnd && NetworkManager.CurrentSequence != null; }
        }

        /// <summary>Frames a millisecond apart (the sign-in SDK answers from its worker threads) until done, at most 30 s.</summary>
        public static bool Pump(Func<bool> done) => EveryPang.Tests.Sdk.SdkHost.Pump(done, 30000);

        static muTitle Title { get { return OutGameUIManager.Instance == null ? null : OutGameUIManager.Instance.CurMainUI_ as muTitle; } }

        public static muMainMenu MainMenu
        {
            get { return OutGameUIManager.Instance == null ? null : OutGameUIManager.Instance.CurMainUI_ as muMainMenu; }
        }

        public static UserInfo Info { get { return UserInfoManager.Instance.UserInfo; } }

        public static T Sub<T>() where T : uOutGameSubUIBase
        {
            return OutGameUIManager.Instance == null ? null : OutGameUIManager.Instance.CurSubUI_ as T;
        }

        public static T Pop<T>() where T : uOutGamePopUpUIBase
        {
            return OutGameUIManager.Instance == null ? null : OutGameUIManager.Instance.CurPopUpUI_ as T;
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
            return Page(User, name, fields);
        }

        /// <summary>A page of the game server answered for the account (its uid and ukey, then the fields: name, value...).</summary>
        public static string Page(UserState user, string name, params string[] fields)
        {
            var form = new Dictionary<string, string> { ["uid"] = user.Uid.ToString(), ["ukey"] = user.Ukey.ToString() };
            for (int i = 0; i + 1 < fields.Length; i += 2)
                form[fields[i]] = fields[i + 1];
            string answer = EveryPang.Player.Program.Server.Answer("cs_" + name, form);
            Assert.Contains("\"error\":0", answer);
            return answer;
        }

        /// <summary>Plays stages on the server (game start and a cleared game end) as the account did before.</summary>
        public void Clear(int grade, params int[] stages)
        {
            int hearts = User.Heart;
            foreach (int stage in stages)
            {
                User.Heart = Math.Max(User.Heart, 1);
                Page("game_start", "stage_idx", stage.ToString(), "item_info", "null");
                Page("game_end", "stage_idx", stage.ToString(), "start_key", User.StartKey, "clear_flag", "1", "score", (1000 * grade).ToString(),
                    "grade", grade.ToString(), "quest_block_info", "null", "special_char_drop", "0", "remain_turn", "0", "fail_remain_mission", "null");
            }
            User.Heart = hearts;
        }

        /// <summary>The out-game tutorials already done (they would stop the map's effects for their steps).</summary>
        public void NoTutorials()
        {
            foreach (var row in Server.Master.Table("mst_tutorial"))
                User.Tutorials[row.I("tuto_id")] = 1;
        }

        /// <summary>Starts the stage from its stage-ready screen, as the player does; the board's scene loads.</summary>
        public void StartStage(int stage)
        {
            Stage(stage).OnClickBtn();
            Settle();
            Sub<suStageReady>().OnClickStartBtn();
            Assert.True(Run(() => User.StartStage == stage && UserInfoManager.Instance.StageStartKey == User.StartKey
                && UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Game", 600), "game start");
        }

        /// <summary>What the board does on a clear: keep the result, send it (cs_game_end), then its clear dialog takes the player back.</summary>
        public void ReportClear(int stage, int score, int grade, bool waitForNextStage = true)
        {
            KeepResult(stage, score, grade);
            bool sent = false;
            NetworkManager.Instance.RequestGameSuccess(score, grade, stage, 0, 3, data =>
            {
                SaveLocalUtil.SaveValue("InGame_Result_SuccessFlag", 0);
                UserInfoManager.Instance.OnStageSuccess(stage, grade, data);
                sent = true;
                LoadingManager.OutGameLoad(LoadingManager.LOAD_STATE.StageSuccess, true);
            });
            Assert.True(Run(() => sent, 300), "cs_game_end");
            if (!waitForNextStage)
                return;
            Assert.True(Run(() => Sub<suStageReady>() != null && StageManager.Instance.GetCurSelectedStageID() == stage + 1, 3000), "back on the map");
            Settle();
        }

        /// <summary>The board keeps a clear before sending it (PlayerPrefs InGame_Result_*).</summary>
        public void KeepResult(int stage, int score, int grade)
        {
            SaveLocalUtil.SaveValue("InGame_Result_SuccessFlag", 1);
            SaveLocalUtil.SaveValue("InGame_Result_StageStartKey", UserInfoManager.Instance.StageStartKey);
            SaveLocalUtil.SaveValue("InGame_Result_Score", score);
            SaveLocalUtil.SaveValue("InGame_Result_MedalGrade", grade);
            SaveLocalUtil.SaveValue("InGame_Result_StageId", stage);
            SaveLocalUtil.SaveValue("InGame_Result_CharacterPieceFindFlag", 0);
            SaveLocalUtil.SaveValue("InGame_Result_RemainTurn", 3);
        }

        public MapStageInfo Stage(int stageId)
        {
            return EveryPang.OutGame.Map.Instance.GetMapStageObject(stageId);
        }

        /// <summary>The stage button's sprite on the map (stage_on, stage_rank_gold, stage_off...).</summary>
        public string StageSprite(int stageId)
        {
            return Shown.Field<UIButton>(Stage(stageId), "stageBtn_").normalSprite;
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
