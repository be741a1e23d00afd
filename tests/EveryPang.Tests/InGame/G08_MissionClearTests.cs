using System.Linq;
using EveryPang.Game;
using EveryPang.OutGame;
using EveryPang.Tests.WorldMap;
using Xunit;

namespace EveryPang.Tests.InGame
{
    // G8 on stage 4 (drop the material): the material drops out at the bottom and the mission counts down to 0; the
    // stage is clear: the clear message, last fever (each turn left becomes a special block, all fired), the bonus,
    // cs_game_end with the score and medal, the clear dialog; Next goes back to the map (to show the next stage).
    public class G08_MissionClearTests
    {
        [Fact]
        public void G8_MissionCountsDown_ClearLastFeverBonus_GameEnd_ClearDialog()
        {
            var b = Board.Enter(4);
            Assert.Equal(MissionInfo.MissionType.DROP, b.Stage.stageInfo.missionInfo.missioinType);
            Assert.Equal(1, b.MissionLeft);
            Assert.Equal(BlockInfo.Type.MATERIAL, b.Type(4, 8));
            int turns = b.Turn;

            b.Drag(b.Cell(5, 8), b.Cell(5, 9));
            Assert.True(b.Run(() => b.Game.state == GameManager.State.SUCCESS), b.Why());
            Assert.Equal(0, b.MissionLeft);
            Assert.Equal(turns - 1, b.Turn);
            int before = b.Score;
            Assert.True(b.Run(() => b.UI.stageClearMessage.isEnable, 300));

            // last fever: the turns left go, each into a special block
            Assert.True(b.Run(() => b.Game.checkLastFeverTime && b.Turn == 0, 1200), "last fever" + b.Why());
            Assert.True(b.Run(() => b.UI.stageClearDialog.isEnable && b.UI.stageClearDialog.isEnableSelectable, 3000), "clear dialog" + b.Why());
            Assert.True(b.Score > before + 3000 * (turns - 1));
            Assert.True(b.Game.bonusScore > 0);

            var end = b.Sent("game_end").Single();
            Assert.Equal("1", end["clear_flag"]);
            Assert.Equal("4", end["stage_idx"]);
            Assert.Equal(b.Score.ToString(), end["score"]);
            Assert.Equal("3", end["grade"]);
            Assert.Equal(3, b.Session.User.Stages[4].Grade);
            Assert.Equal(5, b.Session.User.StageMax);
            Assert.Equal("STAGE 4", b.UI.stageClearDialog.titleLabel.text);
            Assert.Equal(0, b.Game.questBlockDic.Count(x => x.Key == MyData.Data.eBlockKind.BlockMaterial && x.Value == 0));

            b.UI.stageClearDialog.OnNextButtonDown();
            b.BackOnMap();
            Assert.Equal(StageResult.Success_Next, StageManager.Instance.LastPlayedStageResult_);
            Assert.Equal(3, WorldMapSession.Info.stageInfo_.GetStageClearGrade(4));
        }
    }
}
