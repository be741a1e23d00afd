using EveryPang.OutGame;
using UnityEngine;
using Xunit;

namespace EveryPang.Tests.OutGame.Screens
{
    // Escape on the world map -> POP_TwoBtn "Quit the game?" -> quit; the application paused and resumed
    public class QuitPauseTests
    {
        [Fact]
        public void A5_EscapeOnTheMapAsksToQuitAndPauseResumeKeepTheSession()
        {
            ScreensHost.NewUserToWorldMap();
            ScreensHost.CloseMapPopups();

            EngineHost.ApplicationPause(true);                               // KGSession.Pause
            Assert.True(ScreensHost.Until(() => SessionPaused()), "the session paused");
            EngineHost.ApplicationPause(false);                              // KGSession.Resume: the token still good
            Assert.True(ScreensHost.Until(() => !SessionPaused()), "the session resumed");
            EngineHost.RunFrames(30);
            Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
            Assert.True(ScreensHost.UI.CurMainUI_ is muMainMenu);
            Assert.Null(ScreensHost.UI.CurPopUpUI_);

            EngineHost.KeyDown(KeyCode.Escape);
            popTwoBtn ask = ScreensHost.RunUntilPopUp<popTwoBtn>();
            Assert.Equal(StringLocalUtil.GetStrTable("ask_game_exit"), ask.msgLB.text);
            Assert.False(EngineHost.QuitRequested);
            ask.OnClickComfirm();
            Assert.True(ScreensHost.Until(() => EngineHost.QuitRequested), "quit");
        }

        // the sign-in stand-in's record of this phone's session
        static bool SessionPaused()
        {
            var flags = System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
            object device = typeof(Midavex.Impl.NZDevice).Assembly.GetType("Midavex.Impl.NZState").GetProperty("device", flags).GetValue(null);
            return (bool)device.GetType().GetField("paused").GetValue(device);
        }
    }
}
