using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using EveryPang.GameServer;
using EveryPang.OutGame;
using EveryPang.ObnenixPlatform;
using UnityEngine;
using Xunit;

namespace EveryPang.Tests.OutGame.Screens
{
    // Boots as the Player does (Program.Boot) and runs frames; what a test then presses are the screens' own handlers.
    static class ScreensHost
    {
        public const int MaxFrames = 30 * 60;

        public static GameServer.GameServer Server => Player.Program.Server;

        public static OutGameUIManager UI => OutGameUIManager.Instance;

        /// <summary>A new start of the app as the Player makes it (the SDK's and PlatformManager's statics as at launch);
        /// a new device has no account to sign back in to.</summary>
        public static void Launch(bool newDevice)
        {
            Sdk.SdkHost.StartApp("screens", newDevice);
            var fresh = (PlatformManager)Activator.CreateInstance(typeof(PlatformManager), true);
            typeof(PlatformManager).GetMethod("Init", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(fresh, null);
            typeof(Singleton<PlatformManager>).GetProperty("Instance").SetValue(null, fresh);
            Player.Program.Boot();
        }

        /// <summary>A new device's launch up to the title's login buttons.</summary>
        public static muTitle BootToLoginButtons()
        {
            Launch(true);
            muTitle title = null;
            Assert.True(EngineHost.RunUntil(() =>
            {
                title = UI != null ? UI.CurMainUI_ as muTitle : null;
                return title != null && (title._obnenixLogin.activeSelf || title._facebookLogin.activeSelf);
            }, MaxFrames), "the title did not reach its login buttons");
            return title;
        }

        public static T RunUntilMainUI<T>(int maxFrames = MaxFrames) where T : uOutGameMainUIBase
        {
            T ui = null;
            Assert.True(EngineHost.RunUntil(() => (ui = UI != null ? UI.CurMainUI_ as T : null) != null && UI.IsInputBlockerEnabled() == false, maxFrames),
                "main UI " + typeof(T).Name + " did not open (current: " + (UI?.CurMainUI_ != null ? UI.CurMainUI_.GetType().Name : "none") + ")");
            return ui;
        }

        public static T RunUntilPopUp<T>(int maxFrames = MaxFrames) where T : uOutGamePopUpUIBase
        {
            T ui = null;
            Assert.True(EngineHost.RunUntil(() => (ui = UI.CurPopUpUI_ as T) != null, maxFrames), "popup " + typeof(T).Name + " did not open");
            return ui;
        }

        /// <summary>The pages the game server answered, in order.</summary>
        public static List<string> Pages => Server.Log.Select(e => e.Page).ToList();

        public static Exchange Last(string page) => Server.Log.Last(e => e.Page == page);
    }
}
