using System.Linq;
using EveryPang.Game;
using EveryPang.OutGame;
using EveryPang.Tests.WorldMap;
using Xunit;

namespace EveryPang.Tests.InGame
{
    // On stage 4 (drop the material): the material drops out at the bottom and the mission counts down to 0; the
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
            Assert.DoesNotContain(b.Errors, e => e.Contains("Exception"));
            Assert.Equal(0, b.Game.questBlockDic.Count(x => x.Key == MyData.Data.eBlockKind.BlockMaterial && x.Value == 0));

            b.UI.stageClearDialog.OnNextButtonDown();
            b.BackOnMap();
            Assert.Equal(StageResult.Success_Next, StageManager.Instance.LastPlayedStageResult_);
            Assert.Equal(3, WorldMapSession.Info.stageInfo_.GetStageClearGrade(4));
        }
    
        // Stage 8 (find): the blueprint hidden under the one poison is found when a match takes the poison; stage 15
        // (spread the antidotes over three cells, one there already): the match over it spreads them to the other two.
        [Fact]
        public void G8_FindAndSpreadAntidotes_CountDown()
        {
            var b = Board.Enter(8);
            Assert.IsType<HidingMaterial>(b.Cell(3, 8).linkHiding);
            Assert.Equal(1, b.MissionLeft);
            b.Drag(b.Cell(5, 7), b.Cell(5, 8));
            Assert.True(b.Run(() => b.Game.state == GameManager.State.SUCCESS), b.Why());
            Assert.Equal(0, b.MissionLeft);
            Assert.Null(b.Cell(3, 8).linkBack);

            b = Board.Enter(15);
            Assert.Equal(MissionInfo.MissionType.SPREAD_ANTIDOTES, b.Stage.stageInfo.missionInfo.missioinType);
            Assert.Equal(2, b.MissionLeft);
            b.Drag(b.Cell(5, 7), b.Cell(5, 8));
            Assert.True(b.Run(() => b.Game.state == GameManager.State.SUCCESS), b.Why());
            Assert.Equal(0, b.MissionLeft);
            Assert.IsType<BackAntidotes>(b.Cell(4, 8).linkBack);
            Assert.IsType<BackAntidotes>(b.Cell(5, 8).linkBack);
        }

        // A clear the app could not report (it was shut during the clear, after the board kept the result): the map
        // of the next launch sends it (cs_game_end with the kept score, medal and start key).
        [Fact]
        public void G8_ClearNotReported_SentFromTheMapOfTheNextLaunch()
        {
            var b = Board.Enter(4);
            string key = UserInfoManager.Instance.StageStartKey;
            b.Drag(b.Cell(5, 8), b.Cell(5, 9));
            int kept = 0;
            Assert.True(b.Run(() =>
            {
                SaveLocalUtil.GetValue("InGame_Result_SuccessFlag", out kept, 0);
                return kept == 1;
            }), "result kept" + b.Why());
            int score;
            SaveLocalUtil.GetValue("InGame_Result_Score", out score, 0);
            Assert.Empty(b.Sent("game_end"));

            b.Session.Restart();
            var end = b.Sent("game_end").Single();
            Assert.Equal("1", end["clear_flag"]);
            Assert.Equal("4", end["stage_idx"]);
            Assert.Equal(key, end["start_key"]);
            Assert.Equal(score.ToString(), end["score"]);
            Assert.Equal(1, b.Session.User.Stages[4].Clears);
            SaveLocalUtil.GetValue("InGame_Result_SuccessFlag", out kept, 0);
            Assert.Equal(0, kept);
        }
    }
}
