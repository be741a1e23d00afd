using System.Linq;
using EveryPang.Game;
using Xunit;

namespace EveryPang.Tests.InGame
{
    // A swap dragged on the board: one that lines up three owls removes them and costs a turn; one that lines up
    // nothing swaps back and costs nothing.
    public class G03_SwapTests
    {
        [Fact]
        public void G3_Swap_ValidMatchesAndCostsATurn_InvalidSwapsBack()
        {
            var b = Board.Enter(1);
            int turns = b.Turn;

            b.Swap(6, 7, 7, 7);
            Assert.Equal(BlockInfo.Type.WATSON, b.Type(6, 7));
            Assert.Equal(BlockInfo.Type.HOOD, b.Type(7, 7));
            Assert.Equal(turns, b.Turn);
            Assert.Equal(0, b.Score);

            b.Swap(4, 4, 4, 5);
            Assert.Equal(turns - 1, b.Turn);
            Assert.Equal(0, b.Count(c => c.linkBlock != null && c.linkBlock.blockInfo.type == BlockInfo.Type.BOBO));
            Assert.Equal(72, b.Count(c => c.linkBlock != null));
            Assert.Equal(60, b.Score);
            Assert.Equal(0, b.Stage.CheckMatch());
        }
    }
}
