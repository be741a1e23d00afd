using System;
using System.Collections.Generic;
using System.Linq;
using EveryPang.ObnenixPlatform;
using EveryPang.OutGame;
using EveryPang.Tests.Sdk;
using MyData.Data;
using UnityEngine;
using Xunit;

namespace EveryPang.Tests.OutGame
{
    /// <summary>The tests that boot the game share the engine and the game's statics: one collection, one at a time.</summary>
    [CollectionDefinition(OutGameHost.Collection, DisableParallelization = true)]
    public class OutGameCollection
    {
    }

    /// <summary>Boots as the Player does and drives the login sequence the way the title (muTitle) does.</summary>
    internal static class OutGameHost
    {
        public const string Collection = "OutGame";

        /// <summary>
        /// A new launch booted by the Player, up to the title (MU_Intro). The title would run a login of its own:
        /// these tests drive NetworkManager.StartServerLogin themselves, so the title is put away (its loading stops with it).
        /// </summary>
        public static void Boot()
        {
            SdkHost.LaunchGame("outgame-device", newWorld: true);
            // the title's loading has begun once it reports its first step (check_e LocalVersionLoad_Start)
            Assert.True(Pump(() => EveryPang.Player.Program.Server.Log.Any(x => x.Page == "cs_check_e"
                && x.Fields["code"] == WWWRequest.FTEType.LocalVersionLoad_Start.ToString())), "no title");
            OutGameUIManager.Instance.CurMainUI_.gameObject.SetActive(false);
        }

        /// <summary>Frames, a millisecond apart so the SDK's worker threads get their turn, until done.</summary>
        public static bool Pump(Func<bool> done, int milliseconds = 20000) => SdkHost.Pump(done, milliseconds);

        /// <summary>The platform sign-in the title asks for (PlatformManager.StartPlatform, then the guest button).</summary>
        public static void LoginGuest()
        {
            bool started = false;
            PlatformManager.Instance.StartPlatform(result => started = true);
            Assert.True(Pump(() => started));
            if (!PlatformManager.Instance.IsIDPLogin)
            {
                bool loggedIn = false;
                PlatformManager.Instance.Login(PlatformManager.eLoginType.Guest, result => loggedIn = true);
                Assert.True(Pump(() => loggedIn));
            }
            Assert.True(PlatformManager.Instance.IsIDPLogin);
        }

        /// <summary>
        /// NetworkManager.StartServerLogin with the title's state-end work (after the data load: the DB from the
        /// "db" bundle and the string table); returns the sequences in the order they ended.
        /// </summary>
        public static List<SequenceType> ServerLogin()
        {
            var ended = new List<SequenceType>();
            bool end = false;
            NetworkManager.StartServerLogin(() => end = true, null, cur =>
            {
                ended.Add(cur.type);
                if (cur.type == SequenceType.DATAPATCH || cur.type == SequenceType.DATALOAD)
                {
                    DataManager.ClearDB();
                    DataManager.OpenDB(AssetBundleManager.LoadTextAsset(AssetBundleType.DB, "SqliteData").bytes);
                    StringLocalUtil.InitStringTable();
                }
            }, null);
            Assert.True(Pump(() => end), "login stopped at " + NetworkManager.CurrentSequence.type);
            return ended;
        }
    }
}
