using System.Linq;
using EveryPang.Game;
using MyData.Data;
using Xunit;

namespace EveryPang.Tests.InGame
{
    // On stage 3 five swaps make the five special blocks where the moved block was (five in a line: rainbow,
    // square: butterfly, L: big, four down: horizontal, four across: vertical); then the vertical and the horizontal
    // swapped fire together (cross), and the rainbow swapped with a dog takes every dog off the board.
    public class G05_SpecialBlockTests
    {
        static void Special(Board b, int x, int y, BlockInfo.Type type, BlockInfo.Special special)
        {
            Assert.Equal(type, b.Type(x, y));
            Assert.Equal(special, b.Cell(x, y).linkBlock.blockInfo.special);
        }

        [Fact]
        public void G5_SpecialBlocks_MadeByTheirMatches_FiredAndCombined()
        {
            var b = Board.Enter(3);

            b.Swap(3, 1, 3, 2);
            Assert.Equal(BlockInfo.Type.RAINBOW, b.Type(3, 1));
            b.Swap(3, 5, 3, 6);
            Special(b, 3, 7, BlockInfo.Type.YOYO, BlockInfo.Special.BUTTERFLY);
            b.Swap(6, 3, 6, 4);
            Special(b, 6, 3, BlockInfo.Type.WATSON, BlockInfo.Special.BIG);
            b.Swap(4, 8, 5, 8);
            Special(b, 5, 9, BlockInfo.Type.TOTO, BlockInfo.Special.HORIZONTAL);
            b.Swap(5, 7, 5, 8);
            Special(b, 5, 8, BlockInfo.Type.WATSON, BlockInfo.Special.VERTICAL);
            Special(b, 6, 5, BlockInfo.Type.WATSON, BlockInfo.Special.BIG);
            Assert.Equal(BlockInfo.Type.RAINBOW, b.Type(3, 2));
            int score = b.Score;

            // vertical + horizontal: a cross through row and column
            b.Swap(5, 8, 5, 9);
            Assert.Equal(1, b.Game.questBlockDic[eBlockKind.Cross]);
            Assert.True(b.Score > score + 500);

            // a rainbow with a dog: every dog goes (new blocks are rabbits, sheep and owls)
            System.Func<Cell, bool> plainDog = c => c != null && c.linkBlock != null && c.linkBlock.blockInfo.type == BlockInfo.Type.TOTO
                && c.linkBlock.blockInfo.special == BlockInfo.Special.NONE;
            Cell rainbow = b.Stage.cellList.list.First(c => c.linkBlock != null && c.linkBlock.blockInfo.type == BlockInfo.Type.RAINBOW
                && new[] { c.bottomCell, c.topCell, c.leftCell, c.rightCell }.Any(plainDog));
            Cell dog = new[] { rainbow.bottomCell, rainbow.topCell, rainbow.leftCell, rainbow.rightCell }.First(plainDog);
            int dogs = b.Count(c => c.linkBlock != null && c.linkBlock.blockInfo.type == BlockInfo.Type.TOTO);
            int rainbows = b.Count(c => c.linkBlock != null && c.linkBlock.blockInfo.type == BlockInfo.Type.RAINBOW);
            Assert.True(dogs > 3);
            b.Swap(rainbow.coord.x, rainbow.coord.y, dog.coord.x, dog.coord.y);
            Assert.Equal(0, b.Count(c => c.linkBlock != null && c.linkBlock.blockInfo.type == BlockInfo.Type.TOTO));
            Assert.Equal(rainbows - 1, b.Count(c => c.linkBlock != null && c.linkBlock.blockInfo.type == BlockInfo.Type.RAINBOW));
        }
    }
}
