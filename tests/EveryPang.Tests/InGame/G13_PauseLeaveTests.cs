using System.Linq;
using System.Reflection;
using EveryPang.Game;
using EveryPang.OutGame;
using EveryPang.Tests.WorldMap;
using SecureTypeForUnity;
using UnityEngine;
using Xunit;

namespace EveryPang.Tests.InGame
{
    // On stage 1: the pause dialog stops the hint and resumes; restart from it ends this play (cs_game_end) and
    // its fail dialog starts the stage again (cs_game_start, a new board); the score's memory altered (a cheat) is
    // caught: cs_check_h, the notice, and the app quits when it is closed. (Exit to the map: G01_EnterStageTests.)
    public class G13_PauseLeaveTests
    {
        [Fact]
        public void G13_PauseResumeRestart_AndATamperedScoreQuits()
        {
            var b = Board.Enter(1);

            b.UI.OnPauseButtonDown();
            Assert.True(b.Run(() => b.UI.gamePauseDialog.isEnableSelectable, 300));
            Assert.True(b.UI.hintObject.isPause);
            b.UI.gamePauseDialog.OnResumeButtonDown();
            Assert.True(b.Run(() => !b.UI.gamePauseDialog.gameObject.activeSelf, 300));
            Assert.False(b.UI.hintObject.isPause);
            b.Swap(4, 4, 4, 5);
            Assert.Equal(60, b.Score);

            // restart: this play ends, the fail dialog's restart starts a new one
            string firstKey = UserInfoManager.Instance.StageStartKey;
            GameManager first = b.Game;
            b.UI.OnPauseButtonDown();
            Assert.True(b.Run(() => b.UI.gamePauseDialog.isEnableSelectable, 300));
            b.UI.gamePauseDialog.OnRestartButtonDown();
            Assert.True(b.Run(() => b.UI.stageFailDialog.isEnableSelectable, 600), "fail dialog" + b.Why());
            Assert.Equal(firstKey, b.Sent("game_end").Single()["start_key"]);
            b.UI.stageFailDialog.OnRestartButtonDown();
            Assert.True(b.Run(() => b.Game != null && b.Game != first), "board again" + b.Why());
            b.Open();
            Assert.Equal(2, b.Sent("game_start").Count);
            Assert.NotEqual(firstKey, UserInfoManager.Instance.StageStartKey);
            Assert.Equal(0, b.Score);
            Assert.Equal(BlockInfo.Type.BOBO, b.Type(4, 4));

            // a memory editor changes the score: the hack is reported and the game quits
            FieldInfo masked = typeof(ISecureTypeWrapper).GetField("mMasked", BindingFlags.NonPublic | BindingFlags.Instance);
            masked.SetValue(b.Game.score, (int)masked.GetValue(b.Game.score) ^ 0x5000);
            Assert.True(b.Run(() => b.Sent("check_h").Count > 0, 300), "cs_check_h");
            Assert.Equal("SecureType hack!!", b.Sent("check_h")[0]["code"]);
            Assert.True(b.Game.isHack);
            Assert.True(b.Run(() => WorldMapSession.Pop<popOneBtn>() != null, 300), "notice");
            Assert.False(EngineHost.QuitRequested);
            WorldMapSession.Pop<popOneBtn>().OnClickComfirm();
            Assert.True(b.Run(() => EngineHost.QuitRequested, 300), "quit");
        }
    }
}
