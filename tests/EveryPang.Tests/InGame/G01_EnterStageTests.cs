using System.Linq;
using EveryPang.Game;
using EveryPang.OutGame;
using EveryPang.Tests.WorldMap;
using UnityEngine.SceneManagement;
using Xunit;

namespace EveryPang.Tests.InGame
{
    // From stage ready into the board: cs_game_start, the stage file's cells and blocks (no match on the board, a
    // move possible), the mission board and the turns; leaving through the pause dialog sends cs_game_end and the map
    // comes back.
    public class G01_EnterStageTests
    {
        [Fact]
        public void G1_EnterStage_BoardFromTheStageFile_ThenBackToTheMap()
        {
            var b = Board.Enter(1);

            var start = b.Sent("game_start").Single();
            Assert.Equal("1", start["stage_idx"]);
            string key = UserInfoManager.Instance.StageStartKey;
            Assert.Equal(b.Session.User.StartKey, key);
            Assert.Equal("Game", SceneManager.GetActiveScene().name);
            Assert.Equal(1, b.Game.stageId);

            // 8 x 9 cells, the top row making blocks; every cell holds the block the file placed there
            Assert.Equal(72, b.Count(c => c.cellInfo.type != CellInfo.Type.EMPTY));
            Assert.Equal(8, b.Count(c => c.cellInfo.type == CellInfo.Type.CREATE));
            Assert.Equal(BlockInfo.Type.BOBO, b.Type(2, 5));
            Assert.Equal(BlockInfo.Type.BOBO, b.Type(4, 4));
            Assert.Equal(BlockInfo.Type.YOYO, b.Type(1, 1));
            Assert.Null(b.Cell(0, 0).linkBlock);
            Assert.Equal(0, b.Stage.CheckMatch());
            Assert.True(b.Stage.CheckEnableMatch());

            // a score mission of 1000, 20 turns and the character's start skill (+2)
            Assert.Equal(MissionInfo.MissionType.SCORE, b.Stage.stageInfo.missionInfo.missioinType);
            Assert.Equal(1000, b.MissionLeft);
            Assert.Equal(22, b.Turn);
            Assert.Equal("22", b.UI.turnInfo.turnLabel.text);
            Assert.Equal(0, b.Score);

            // pause, exit: the stage ends unplayed (cs_game_end, not cleared) and the map opens
            b.UI.OnPauseButtonDown();
            Assert.True(b.Run(() => b.UI.gamePauseDialog.isEnableSelectable, 300));
            b.UI.gamePauseDialog.OnExitButtonDown();
            b.BackOnMap();
            var end = b.Sent("game_end").Single();
            Assert.Equal("2", end["clear_flag"]);     // given up (GameManager.StageFail(2))
            Assert.Equal(start["stage_idx"], end["stage_idx"]);
            Assert.Equal(key, end["start_key"]);
            Assert.Equal("", b.Session.User.StartKey);
            Assert.Equal(1, b.Session.User.Stages[1].Fails);
            Assert.Equal("OutgameUI", SceneManager.GetActiveScene().name);
        }
    }
}
