using System;
using System.Collections.Generic;
using System.Threading;
using EveryPang.GameServer;
using EveryPang.ObnenixPlatform;
using EveryPang.OutGame;
using EveryPang.Tests.Sdk;
using Midavex.SDK;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

namespace EveryPang.Tests.Social
{
    /// <summary>The tests that boot the game share the engine and the game's statics: one collection, one at a time.</summary>
    [CollectionDefinition(SocialHost.Collection, DisableParallelization = true)]
    public class SocialCollection
    {
    }

    /// <summary>Starts the app as the Player does and signs in through the title, up to the world map.</summary>
    internal static class SocialHost
    {
        public const string Collection = "Social";

        public static GameServer.GameServer Server { get { return EveryPang.Player.Program.Server; } }

        public static OutGameUIManager UI { get { return OutGameUIManager.Instance; } }

        /// <summary>Frames, a millisecond apart so the SDK's worker threads get their turn, until done.</summary>
        public static bool Pump(Func<bool> done, int milliseconds = 30000) => SdkHost.Pump(done, milliseconds);

        public static void Frames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                EngineHost.Frame();
                Thread.Sleep(1);
            }
        }

        /// <summary>
        /// After AppController.ResetApp (the game's restart): the new managers, the title's sign-in with the platform
        /// login kept, up to the first main screen.
        /// </summary>
        public static uOutGameMainUIBase Restarted(UserInfoManager before)
        {
            Assert.True(Pump(() => UserInfoManager.Instance != null && !ReferenceEquals(UserInfoManager.Instance, before)), "no restart");
            return FirstScreen();
        }

        /// <summary>The login sequence's end and the first main screen the title opens.</summary>
        public static uOutGameMainUIBase FirstScreen()
        {
            Assert.True(Pump(() => UI != null && LoggedIn && (UI.CurMainUI_ is muFirstOpening || UI.CurMainUI_ is muMainMenu)), "login stopped at " + NetworkManager.CurrentSequence?.type);
            Assert.True(Pump(() => UI.CurMainUI_ is muMainMenu || UserInfoManager.Instance.SelectCharIDX == 0));
            return UI.CurMainUI_;
        }

        /// <summary>An Obnenix account signed in on another phone of the same sign-in world (before this phone's app starts).</summary>
        public static KGLocalPlayer OtherPhone(string device, bool playing, bool newWorld = false)
        {
            KGLocalPlayer p = SdkHost.LogIn(device, KGIdpCode.Obnenix, newWorld);
            if (!playing)
                Assert.True(SdkHost.Call(cb => KGSessionForCustomUI.Unregister(cb)).isSuccess);
            return p;
        }

        /// <summary>That phone's game account: its first login and first character, as its own app makes them.</summary>
        public static UserState PlaysOnServer(KGLocalPlayer p, int charMidx = 202101)
        {
            return PlaysOnServer(p.playerId, p.idpProfile.idpUserId, p.idpProfile.idpCode.ToLower(), ((KGObnenixProfile)p.idpProfile).nickname, charMidx);
        }

        public static UserState PlaysOnServer(string playerId, string idpId, string idpCode, string name, int charMidx = 202101)
        {
            var login = JsonNode.Parse(Server.Answer("cs_obnenix_login", new Dictionary<string, string>
            {
                ["uid"] = "-1", ["create"] = "1", ["playerid"] = playerId, ["idpid"] = idpId, ["idpcode"] = idpCode, ["fb_name"] = name,
            }));
            Assert.Equal(0, (int)login["error"]);
            Assert.Contains("\"error\":0", Server.Answer("cs_char_select", new Dictionary<string, string>
            {
                ["uid"] = login["uid"].ToString(), ["ukey"] = login["ukey"].ToString(), ["char_midx"] = charMidx.ToString(),
            }));
            return Server.User((int)login["uid"]);
        }

        /// <summary>The requests the game sent to the server so far, by page name (cs_...).</summary>
        public static int Sent(string page)
        {
            int n = 0;
            foreach (var e in Server.Log)
                if (e.Page == page)
                    n++;
            return n;
        }

        /// <summary>The server login sequence has run to its end.</summary>
        public static bool LoggedIn
        {
            get { return NetworkManager.CurrentSequence != null && NetworkManager.CurrentSequence.type == SequenceType.END && NetworkManager.CurrentSequence.IsEnd; }
        }

        /// <summary>
        /// The title's sign-in: the platform start a returning player gets, else the title's login button
        /// (Obnenix or guest); then the server login sequence up to the first main screen.
        /// </summary>
        public static uOutGameMainUIBase SignIn(PlatformManager.eLoginType type)
        {
            // AppController.Start starts the platform (a returning player's auto-login), the title then shows its buttons
            Assert.True(Pump(() => UI != null && UI.CurMainUI_ is muTitle && PlatformManager.Instance.IsStart), "no title");
            if (!PlatformManager.Instance.IsIDPLogin)
            {
                var title = (muTitle)UI.CurMainUI_;
                if (type == PlatformManager.eLoginType.Obnenix)
                    title.OnClickObnenixLogin();
                else if (type == PlatformManager.eLoginType.Facebook)
                    title.OnClickFacebookLogin();
                else
                    title.OnClickGuestLogin();
            }
            Assert.True(Pump(() => LoggedIn && (UI.CurMainUI_ is muMainMenu || UI.CurMainUI_ is muFirstOpening)), "login stopped at " + NetworkManager.CurrentSequence?.type);
            return UI.CurMainUI_;
        }

        /// <summary>
        /// A player on the world map: a new account on a fresh device signs in, picks its first character and has
        /// played the tutorials (done on the server as the first opening's stage would), then the app starts again.
        /// </summary>
        public static UserState OnMap(string device, PlatformManager.eLoginType type, bool newWorld = true, Action arrange = null, bool settle = true)
        {
            SdkHost.LaunchGame(device, newWorld);
            if (arrange != null)
                arrange();
            if (SignIn(type) is muFirstOpening)
            {
                UserState u = Server.User(UserInfoManager.Instance.uid);
                WorldMap.WorldMapSession.Page(u, "char_select", "char_midx", "201101");
                foreach (var row in Server.Master.Table("mst_tutorial"))
                    u.Tutorials[row.I("tuto_id")] = 1;
                // the game's own restart (AppController.ResetApp): the title signs in again with the same platform login
                var before = UserInfoManager.Instance;
                AppController.Instance.ResetApp();
                Assert.IsType<muMainMenu>(Restarted(before));
            }
            if (settle)
                Settle();
            return Server.User(UserInfoManager.Instance.uid);
        }

        /// <summary>
        /// The map's opening chain (notices, today's attendance reward and its item popup...) runs to its end, the
        /// player closing each popup it shows.
        /// </summary>
        public static void Settle()
        {
            for (int i = 0; i < 20; i++)
            {
                Pump(() => !WWWManager.Instance.IsRequest && !UI.IsInputBlockerEnabled(), 10000);
                Frames(30);
                uOutGamePopUpUIBase pop = UI.CurPopUpUI_;
                if (pop == null)
                    return;
                pop.OnClickClose();
                Pump(() => UI.CurPopUpUI_ != pop, 10000);
            }
        }
    }
}
