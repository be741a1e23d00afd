using System;
using System.Collections.Generic;
using System.Linq;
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
        /// <summary>Frames a millisecond apart (the SDK's sign-in answers come from its own thread) until done, at most
        /// this long in real time.</summary>
        public static bool Until(Func<bool> done, int milliseconds = 20000) => Sdk.SdkHost.Pump(done, milliseconds);

        public static GameServer.GameServer Server => Player.Program.Server;

        public static OutGameUIManager UI => OutGameUIManager.Instance;

        /// <summary>A new start of the app as the Player makes it (the SDK's and PlatformManager's statics as at launch);
        /// a new device has no account to sign back in to.</summary>
        public static void Launch(bool newDevice)
        {
            Sdk.SdkHost.LaunchGame("screens", newDevice);
        }

        /// <summary>A new device's launch up to the title's login buttons.</summary>
        public static muTitle BootToLoginButtons()
        {
            Launch(true);
            muTitle title = null;
            Assert.True(Until(() =>
            {
                title = UI != null ? UI.CurMainUI_ as muTitle : null;
                return title != null && (title._obnenixLogin.activeSelf || title._facebookLogin.activeSelf);
            }), "the title did not reach its login buttons");
            return title;
        }

        /// <summary>A new user through the title, the first opening and the character choice (the left one, 201101);
        /// then the app restarts (AppController.ResetApp) and the player, signed in already, comes back to the world map.
        /// progress, if given, changes the account on the server before the restart.</summary>
        public static muMainMenu NewUserToWorldMap(Action<UserState> progress = null)
        {
            BootToLoginButtons().OnClickGuestLogin();
            muCharacterSelect select = RunUntilMainUI<muCharacterSelect>();
            select.OnClickLeftCharacter();
            select.OnConfirm();
            Assert.True(Until(() => UserInfoManager.Instance.SelectCharIDX > 0), "cs_char_select");

            if (progress != null)
                progress(Server.Users.Single());
            AppController.Instance.ResetApp();
            muMainMenu map = RunUntilMainUI<muMainMenu>();
            EngineHost.RunFrames(60);
            return map;
        }

        /// <summary>Closes the popups the map shows on arrival (today's attendance, the goods it gave, ...) as a player
        /// would, until the map is at rest: no popup, no sub screen, nothing blocking the input.</summary>
        public static void CloseMapPopups()
        {
            int quiet = 0;
            uOutGamePopUpUIBase pressed = null;
            Assert.True(Until(() =>
            {
                if (UI.CurPopUpUI_ != null)
                {
                    if (UI.CurPopUpUI_ != pressed)
                        (pressed = UI.CurPopUpUI_).OnClickClose();
                    quiet = 0;
                }
                else if (UI.CurSubUI_ == null && !UI.IsInputBlockerEnabled())
                    quiet++;
                return quiet > 60;
            }), "the map at rest");
        }

        public static T RunUntilMainUI<T>() where T : uOutGameMainUIBase
        {
            T ui = null;
            Assert.True(Until(() => (ui = UI != null ? UI.CurMainUI_ as T : null) != null && UI.IsInputBlockerEnabled() == false),
                "main UI " + typeof(T).Name + " did not open (current: " + (UI?.CurMainUI_ != null ? UI.CurMainUI_.GetType().Name : "none") + ")");
            return ui;
        }

        public static T RunUntilPopUp<T>() where T : uOutGamePopUpUIBase
        {
            T ui = null;
            Assert.True(Until(() => (ui = UI.CurPopUpUI_ as T) != null), "popup " + typeof(T).Name + " did not open");
            return ui;
        }

        /// <summary>The pages the game server answered, in order.</summary>
        public static List<string> Pages => Server.Log.Select(e => e.Page).ToList();

        public static Exchange Last(string page) => Server.Log.Last(e => e.Page == page);
    }
}
