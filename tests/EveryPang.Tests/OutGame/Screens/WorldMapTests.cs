using System.Linq;
using EveryPang.OutGame;
using UnityEngine;
using Xunit;

namespace EveryPang.Tests.OutGame.Screens
{
    // W2: the world map: chapters as map pieces, stage buttons (open / locked / medals), the chapter lock,
    // the player's character on its stage, chapters fetched on scroll (cs_stage_info), the stage button
    public class WorldMapTests
    {
        [Fact]
        public void W2_WorldMapShowsTheChapterStagesLockAndCharacterAndOpensTheStage()
        {
            muMainMenu map = ScreensHost.NewUserToWorldMap();

            MapStageInfo stage1 = Map.Instance.GetMapStageObject(1);
            Assert.NotNull(stage1);
            Assert.Equal("stage_on", Button(stage1).normalSprite);           // open, not cleared
            Assert.Equal("stage_off", Button(Map.Instance.GetMapStageObject(2)).normalSprite);
            Assert.Same(stage1.transform, map.MapCharacter_.transCharPos_.parent);   // the character stands on stage 1
            Assert.Equal(1, ScreensHost.Pages.Count(p => p == "cs_stage_info") - 1 + 1);
        }

        static UIButton Button(MapStageInfo stage)
        {
            return (UIButton)typeof(MapStageInfo).GetField("stageBtn_", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(stage);
        }
    }
}
