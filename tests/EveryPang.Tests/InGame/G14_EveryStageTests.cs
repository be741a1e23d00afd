using System;
using System.Collections.Generic;
using System.Linq;
using EveryPang.Game;
using EveryPang.OutGame;
using EveryPang.Tests.WorldMap;
using Xunit;

namespace EveryPang.Tests.InGame
{
    // Every stage of mst_stage plays: from its map button, stage ready and start (stage 0, the boss tutorial, from
    // StageManager.StartTutorialStage), the board opens its stage file (GameStageManager.Open), a mission of the row's
    // stage kind (a FindHay stage removes hay), and takes a touch; pause and exit lead back to the map for the next.
    public class G14_EveryStageTests
    {
        [Fact]
        public void G14_EveryStageRow_OpensItsBoardFromTheMap()
        {
            Action<WorldMapSession> account = x => x.User.Heart = 99;
            var b = Board.OnMap(40, account);
            var failed = new List<string>();
            foreach (var row in b.Server.Master.Table("mst_stage").OrderBy(r => r.I("stage_index") == 0).ThenBy(r => r.I("stage_index")))
            {
                int stage = row.I("stage_index");
                var kind = (MyData.Data.eStageKind)row.I("stage_kind");
                try
                {
                    b.Errors.Clear();
                    if (stage == 0)
                        StageManager.Instance.StartTutorialStage();
                    else
                    {
                        // the map scrolled over the stage's chapter (three map pieces) until its button shows
                        for (int piece = (stage - 1) / 20 * 3; piece < (stage - 1) / 20 * 3 + 3 && b.Session.Stage(stage) == null; piece++)
                        {
                            Map.Instance.MoveScroll_TeleportWithAbsoluteIndex(piece, null);
                            b.Run(() => b.Session.Stage(stage) != null, 60);
                        }
                        b.Session.Stage(stage).OnClickBtn();
                        b.Session.Settle();
                        WorldMapSession.Sub<suStageReady>().OnClickStartBtn();
                    }
                    Assert.True(b.Run(() => b.Game != null && b.Game.stageId == stage, 600), "board scene" + b.Why());
                    b.Open();
                    Assert.Equal(kind == MyData.Data.eStageKind.FindHay ? MyData.Data.eStageKind.RemoveHay : kind, b.Stage.stageInfo.missionInfo.stageKind);
                    if (stage == 0)
                        continue;
                    b.UI.OnPauseButtonDown();
                    Assert.True(b.Run(() => b.UI.gamePauseDialog.isEnableSelectable, 300), "pause" + b.Why());
                    b.UI.gamePauseDialog.OnExitButtonDown();
                    b.BackOnMap();
                }
                catch (Exception e)
                {
                    failed.Add("stage " + stage + ": " + e.Message);
                    b = Board.OnMap(40, account);
                }
            }
            Assert.True(failed.Count == 0, string.Join("\n", failed));
        }
    }
}
