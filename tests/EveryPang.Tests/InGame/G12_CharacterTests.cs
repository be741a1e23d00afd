using System.Linq;
using EveryPang.Game;
using EveryPang.GameServer;
using EveryPang.Tests.WorldMap;
using Xunit;

namespace EveryPang.Tests.InGame
{
    // The selected character's skills on the board (mst_character / mst_character_skill) and the character piece
    // of a stage with a special drop (cs_game_start special_char_drop) found on the board and sent with the clear.
    public class G12_CharacterTests
    {
        /// <summary>The account owns the character and plays with it (cs_char_change).</summary>
        static void Play(WorldMapSession x, int midx)
        {
            x.User.Heart = 5;
            int idx = x.User.NextCharIdx++;
            x.User.Characters[idx] = new Character { CharIdx = idx, CharMidx = midx };
            x.Page("char_change", "char_idx", idx.ToString());
        }

        [Fact]
        public void G12_Character_StartActiveRepeatEndSkills_AndThePieceFound()
        {
            // Stage 21 (score 1500, 2 turns) with Dori (205101, no score bonus): repeat +500 every turn, start +1000, end +2000
            var b = Board.Enter(21, account: x => Play(x, 205101));
            var skills = b.Game.character.skillData.Select(s => s.type).ToArray();
            Assert.Equal(new[] { GameCharacterBase.SkillData.Type.REPEAT, GameCharacterBase.SkillData.Type.ACTIVE_START,
                GameCharacterBase.SkillData.Type.ACTIVE_END }, skills);
            Assert.Equal(1000, b.Score);                                // the start skill
            Assert.Equal(2, b.Turn);

            b.Drag(b.Cell(8, 3), b.Cell(8, 2));                         // three sheep on row 2: 60
            Assert.True(b.Run(() => b.Game.state == GameManager.State.READY));
            Assert.Equal(1060, b.Score);
            Assert.True(b.Run(() => b.TakesTouch));
            Assert.Equal(1560, b.Score);                                // the repeat skill, between the turns

            b.Drag(b.Cell(3, 8), b.Cell(3, 9));                         // three sheep on row 9: cleared with no turn left
            Assert.True(b.Run(() => b.Game.state == GameManager.State.SUCCESS));
            Assert.Equal(1620, b.Score);
            Assert.True(b.Run(() => b.Sent("game_end").Count > 0, 3000), "cs_game_end");
            var end = b.Sent("game_end").Last();
            Assert.Equal("1", end["clear_flag"]);
            Assert.Equal("3620", end["score"]);                         // the end skill's 2000 at the clear
            Assert.Equal("3", end["grade"]);

            // Stage 33 (remove one poison, 1 turn) drops Toto's (203101) piece, hidden under the poison; played with
            // Luna (204101): 10 more per bear block matched (active skill), 3 % character bonus at the clear
            b = Board.Enter(33, account: x => Play(x, 204101));
            Assert.Equal(1, b.Game.characterPieceCreateFlag);
            Assert.IsType<HidingCharacterPiece>(b.Cell(2, 9).linkHiding);
            Assert.False(b.UI.characterPieceInfo.characterPieceIcon.gameObject.activeSelf);
            Assert.Equal(GameCharacterBase.SkillData.Type.ACTIVE, b.Game.character.skillData[1].type);

            b.Drag(b.Cell(3, 8), b.Cell(3, 9));                         // three bears on row 9, over the poison
            Assert.True(b.Run(() => b.Game.state == GameManager.State.SUCCESS));
            Assert.Equal(0, b.MissionLeft);
            Assert.Equal(60 + 3 * 10, b.Score);
            Assert.Null(b.Cell(2, 9).linkBack);
            Assert.True(b.Run(() => b.Game.characterPieceFindFlag == 1, 300), "piece found");
            Assert.True(b.Run(() => b.UI.characterPieceInfo.characterPieceIcon.gameObject.activeSelf, 30));
            Assert.True(b.Run(() => b.Sent("game_end").Count > 0, 3000), "cs_game_end");
            end = b.Sent("game_end").Last();
            Assert.Equal("1", end["special_char_drop"]);
            Assert.Equal("92", end["score"]);
            Assert.Equal(1, b.Session.User.Pieces[203101].Count(c => c == '1'));
            Assert.True(b.Run(() => b.UI.stageClearDialog.isEnable && b.UI.stageClearDialog.characterPieceIconObject.activeSelf, 600), "clear dialog");
        }
    }
}
