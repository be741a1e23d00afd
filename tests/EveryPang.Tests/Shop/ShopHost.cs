using System;
using System.Linq;
using EveryPang.GameServer;
using EveryPang.OutGame;
using EveryPang.Tests.OutGame.Screens;
using UnityEngine;
using UnityEngine.Purchasing;

namespace EveryPang.Tests.Shop
{
    /// <summary>
    /// The shop tests' start: a new user through the title and the first character (201101) to the world map, the
    /// account changed on the server and the app restarted as ScreensHost does it; then the map's arrival popups closed.
    /// The screens are opened as their buttons open them (OutGameUIManager.Open...UI).
    /// </summary>
    static class ShopHost
    {
        public static GameServer.GameServer Server { get { return EveryPang.Player.Program.Server; } }

        /// <summary>The logged-in account on the server.</summary>
        public static UserState User { get { return Server.User(UserInfoManager.Instance.uid); } }

        /// <summary>The client's goods (UserInfoManager).</summary>
        public static Goods Have { get { return UserInfoManager.Instance.UserInfo.goodsInfo; } }

        public static OutGameUIManager UI { get { return OutGameUIManager.Instance; } }

        public static void Start(Action<UserState> change)
        {
            StandInStore.PayNextPurchase(false);
            ScreensHost.NewUserToWorldMap(change);
            ScreensHost.CloseMapPopups();
        }

        /// <summary>The app starts again (AppController.ResetApp): the returning user's login reads the server's state;
        /// the map's arrival popups are closed unless the test looks at them.</summary>
        public static void Restart(bool closePopups = true)
        {
            OutGameUIManager before = UI;
            AppController.Instance.ResetApp();
            Until(() => UI != null && UI != before, "the restart");
            ScreensHost.RunUntilMainUI<muMainMenu>();
            EngineHost.RunFrames(60);
            if (closePopups)
                ScreensHost.CloseMapPopups();
        }

        public static Character AddCharacter(UserState u, int midx)
        {
            var c = new Character { CharIdx = u.NextCharIdx++, CharMidx = midx };
            u.Characters[c.CharIdx] = c;
            return c;
        }

        public static void Until(Func<bool> done, string what)
        {
            if (!ScreensHost.Until(done))
                throw new InvalidOperationException("waited in vain for " + what + "; sent: " + string.Join(" ", Server.Log.Select(x => x.Page)));
        }

        /// <summary>How many requests of a page were sent since the log position from.</summary>
        public static int Sent(string page, int from)
        {
            return Server.Log.Skip(from).Count(x => x.Page == page);
        }

        public static T Popup<T>(eOutGamePopUpUIType type) where T : uOutGamePopUpUIBase
        {
            var ui = (T)UI.OpenPopUpUI(type);
            EngineHost.RunFrames(10);
            return ui;
        }

        public static T Sub<T>(eOutGameSubUIType type, OutGameUIOptionBase option = null) where T : uOutGameSubUIBase
        {
            var ui = (T)UI.OpenSubUI(type, option);
            EngineHost.RunFrames(10);
            return ui;
        }

        public static T Main<T>(eOutGameMainUIType type) where T : uOutGameMainUIBase
        {
            UI.OpenMainUI(type);
            T ui = ScreensHost.RunUntilMainUI<T>();
            EngineHost.RunFrames(10);
            return ui;
        }
    }
}
