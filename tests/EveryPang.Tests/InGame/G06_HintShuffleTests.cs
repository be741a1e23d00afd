using System.Linq;
using EveryPang.Game;
using EveryPang.Game.Define;
using Xunit;

namespace EveryPang.Tests.InGame
{
    // On stage 7, one row of cells that make no new blocks: the hint shows the one move after a while; after it no
    // move is left but three chicks, so the board shuffles until they have one; after that move nothing can match
    // even shuffled, and the stage fails (no-move message, cs_game_end, fail dialog).
    public class G06_HintShuffleTests
    {
        [Fact]
        public void G6_HintAfterIdle_ShuffleWhenNoMove_FailWhenNoneIsPossible()
        {
            var b = Board.Enter(7);

            // W W H W Y H T H: the bear at 4 moves left
            Assert.Same(b.Cell(4, 5), b.Game.hintInfo.benchmarkCell);
            Assert.Equal(HintInfo.State.LEFT, b.Game.hintInfo.state);
            Assert.NotEqual(BlockBase.State.HINT, b.Cell(4, 5).linkBlock.state);
            Assert.True(b.Run(() => b.Cell(4, 5).linkBlock.state == BlockBase.State.HINT, 200), "hint after idle");
            Assert.Equal(BlockBase.State.HINT, b.Cell(1, 5).linkBlock.state);

            b.Swap(4, 5, 3, 5);
            // H Y H T H left, no move: shuffled into one
            Assert.Equal(3, b.Game.questBlockDic[MyData.Data.eBlockKind.Bear_Watson]);
            Assert.Equal(3, b.Count(c => c.linkBlock != null && c.linkBlock.blockInfo.type == BlockInfo.Type.HOOD));
            Assert.NotEqual("HYHTH", new string(Enumerable.Range(4, 5).Select(x => "??WHTY"[(int)b.Type(x, 5)]).ToArray()));
            Assert.True(b.Stage.CheckEnableMatch());
            Cell a = b.Game.hintInfo.benchmarkCell;
            Cell to = b.Game.hintInfo.state == HintInfo.State.LEFT ? a.leftCell : b.Game.hintInfo.state == HintInfo.State.RIGHT ? a.rightCell
                : b.Game.hintInfo.state == HintInfo.State.UP ? a.topCell : a.bottomCell;

            b.Drag(a, to);
            Assert.True(b.Run(() => b.UI.noMatchBlockMessageMessage.isEnable, 600), "no move message");
            Assert.True(b.Run(() => b.UI.stageFailDialog.isEnable, 600), "fail dialog");
            Assert.Equal(0, b.Count(c => c.linkBlock != null && c.linkBlock.blockInfo.type == BlockInfo.Type.HOOD));
            Assert.Equal("0", b.Sent("game_end").Single()["clear_flag"]);
        }
    }
}
