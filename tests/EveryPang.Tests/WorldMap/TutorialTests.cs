using System.Linq;
using EveryPang.OutGame;
using UnityEngine;
using Xunit;

namespace EveryPang.Tests.WorldMap
{
    // The out-game tutorial (mst_tutorial, tutorial_step): the first village material opens tutorial 1 on the
    // map; its steps are shown (uTutorialStep) and followed; the last one clears it on the server (cs_tutorial_clear_req).
    public class TutorialTests
    {
        static uTutorialStep Step()
        {
            return OutGameUIManager.Instance.OutGameTutorialUiRoot_.GetComponentsInChildren<uTutorialStep>().FirstOrDefault();
        }

        [Fact]
        public void W7_Tutorial_FirstRestoreStepsShownAndCleared()
        {
            var s = WorldMapSession.Start();
            s.StartStage(1);
            s.ReportClear(1, 3000, 3, false);

            // back on the map, after the material flew into the first building: tutorial 1, step 1
            Assert.True(s.Run(() => OutGameUIManager.Instance != null && Step() != null, 3000), "tutorial step 1");
            var step = Step();
            Assert.Equal("TutorialStep_1-1", step.name);
            Assert.Equal(0f, Time.timeScale);                          // the step pauses the map
            EngineHost.RunFrames(200);                                 // the dialogue types in
            var text = Shown.Field<UILabel[]>(step, "dialogueText_")[0];
            Assert.Equal(StringLocalUtil.GetStrTable("tuto_1_1"), text.text);
            step.OnClickSkipButton();

            // step 2 points at the first building (a copy of it on the tutorial's layer); pressing it ends the tutorial
            Assert.True(s.Run(() => Step() != null && Step().name == "TutorialStep_1-2", 300), "tutorial step 2");
            EngineHost.RunFrames(200);
            var building = Step().GetComponentInChildren<uRestorableMapBuilding>();
            Assert.Equal(1, building.TableId_);
            building.gameObject.SendMessage("OnClick");
            Assert.True(s.Run(() => s.User.Tutorials.ContainsKey(1), 300), "cs_tutorial_clear_req");
            s.Settle();

            Assert.True(WorldMapSession.Info.tutorialInfo_.IsTutorialAlreadyComplete(1));
            Assert.Null(OutGameTutorialManager.Instance.curStepInfoList_);
            Assert.Null(Step());
            Assert.Equal(1f, Time.timeScale);
        }
    }
}
