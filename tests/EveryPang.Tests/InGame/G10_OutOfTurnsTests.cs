using System.Linq;
using EveryPang.Game;
using Xunit;

namespace EveryPang.Tests.InGame
{
    // On stage 18 (a drop mission, one turn and the character's two): out of turns the continue dialog opens;
    // buying it (9 rubies, cs_game_consecutively) gives 5 turns; out of them again, closing the dialog fails the stage:
    // cs_game_end not cleared with the mission's remaining count, the fail dialog, closed back to the map.
    public class G10_OutOfTurnsTests
    {
        [Fact]
        public void G10_OutOfTurns_ContinueForRubies_ThenFailWithTheMissionLeft()
        {
            var b = Board.Enter(18, account: x => x.User.Ruby = 20);
            Assert.Equal(3, b.Turn);

            for (int i = 0; i < 3; i++)
                b.SwapHint();
            Assert.Equal(0, b.Turn);
            Assert.True(b.Run(() => b.UI.gameContinueDialog.isEnableSelectable, 300), "continue dialog" + b.Why());
            Assert.Equal("9", b.UI.gameContinueDialog.priceLabel.text);

            b.UI.gameContinueDialog.OnBuyButtonDown();
            var ask = WorldMap.WorldMapSession.Pop<EveryPang.OutGame.popTwoBtn>();
            Assert.NotNull(ask);
            ask.OnClickComfirm();
            Assert.True(b.Run(() => b.TakesTouch), "play on" + b.Why());
            Assert.Equal(5, b.Turn);
            var more = b.Sent("game_consecutively").Single();
            Assert.Equal("18", more["stage_idx"]);
            Assert.Equal(b.Session.User.StartKey, more["start_key"]);
            Assert.Equal(11, b.Session.User.Ruby);
            Assert.Equal(1, (int)b.Game.gameContinueCount);

            for (int i = 0; i < 5; i++)
                b.SwapHint();
            Assert.True(b.Run(() => b.UI.gameContinueDialog.isEnableSelectable, 300), "continue dialog again" + b.Why());
            Assert.Equal("12", b.UI.gameContinueDialog.priceLabel.text);
            b.UI.gameContinueDialog.OnCloseButtonDown();
            Assert.True(b.Run(() => b.UI.stageFailDialog.isEnable, 600), "fail dialog" + b.Why());
            var end = b.Sent("game_end").Single();
            Assert.Equal("0", end["clear_flag"]);
            Assert.Contains("\"remain_cnt\":5", end["fail_remain_mission"]);
            Assert.Equal(1, b.Session.User.Stages[18].Fails);
            Assert.Equal("STAGE 18", b.UI.stageFailDialog.titleLabel.text);

            Assert.True(b.Run(() => b.UI.stageFailDialog.isEnableSelectable, 300));
            Assert.DoesNotContain(b.Errors, e => e.Contains("Exception"));
            b.UI.stageFailDialog.OnCloseButtonDown();
            b.BackOnMap();
        }
    }
}
