using EveryPang.Game;
using Xunit;

namespace EveryPang.Tests.InGame
{
    // One swap on stage 5 sets off seven matches in a row: blocks drop into the gaps and new ones come in from the
    // top, each match scores 60 times its place in the combo, and seven combos bring the combo message and its bonus.
    public class G04_CascadeTests
    {
        [Fact]
        public void G4_Cascade_DropRefillCombosScoreAndComboMessage()
        {
            var b = Board.Enter(5);
            int turns = b.Turn;

            int combos = 0;
            b.Drag(b.Cell(7, 7), b.Cell(7, 8));
            Assert.True(b.Run(() =>
            {
                combos = System.Math.Max(combos, (int)b.Game.comboCount);
                return b.UI.comboMessage.gameObject.activeSelf;
            }), "combo message" + b.Why());
            Assert.True(b.Run(() => b.TakesTouch && !b.UI.comboMessage.gameObject.activeSelf), b.Why());

            Assert.Equal(turns - 1, b.Turn);
            // the laid-out matches alone are seven combos, 60 x (1 + 2 + 3 + 4 + 4 + 5 + 6 + 7); the new blocks match
            // some more; seven combos or more bring the combo message's bonus
            Assert.True(combos >= 7, combos.ToString());
            Assert.True(b.UI.comboBonusMessage.activeSelf);
            Assert.True(b.Score >= 60 * 32 + (combos >= 10 ? 2000 : 1000), b.Score.ToString());
            // the laid-out blocks dropped where the board's rules put them; every cell is full again
            Assert.Equal(BlockInfo.Type.TOTO, b.Type(1, 5));
            Assert.Equal(BlockInfo.Type.YOYO, b.Type(4, 6));
            Assert.Equal(BlockInfo.Type.TOTO, b.Type(5, 8));
            Assert.Equal(BlockInfo.Type.HOOD, b.Type(7, 8));
            Assert.Equal(BlockInfo.Type.YOYO, b.Type(6, 9));
            Assert.Equal(72, b.Count(c => c.linkBlock != null));
            Assert.Equal(0, b.Stage.CheckMatch());
        }
    }
}
