using System.Linq;
using EveryPang.GameServer;
using EveryPang.OutGame;
using UnityEngine;
using Xunit;
using static EveryPang.Tests.WorldMap.Shown;

namespace EveryPang.Tests.OutGame.Screens
{
    // The world map: chapters as map pieces, stage buttons with medals, the chapter lock, the player's character,
    // the next chapter made on scroll, the quest list, and a stage button opening the stage-ready screen
    public class WorldMapTests
    {
        [Fact]
        public void W2_WorldMapShowsMedalsLockCharacterQuestsAndOpensTheStageReady()
        {
            muMainMenu map = ScreensHost.NewUserToWorldMap(user =>
            {
                user.Stages[1] = new StageRecord { Score = 9000, Grade = 3, Clears = 1 };
                user.Stages[2] = new StageRecord { Score = 3000, Grade = 1, Clears = 1 };
                user.StageMax = 3;
            });

            Assert.Equal("stage_rank_gold", Button(1).normalSprite);
            Assert.Equal("stage_rank_bronze", Button(2).normalSprite);
            Assert.Equal("stage_on", Button(3).normalSprite);               // open, not cleared yet
            Assert.Equal("stage_off", Button(4).normalSprite);              // locked
            Assert.Same(Map.Instance.GetMapStageObject(3).transform, map.MapCharacter_.transCharPos_.parent);
            Assert.True(Map.Instance.GetCreatedMapPieceObject(2).mapChapterLock.gameObject.activeSelf);   // chapter 2 closed
            map.InitQuestIconList();                                        // as the quest screen refreshes it
            MapQuestList quests = Field<MapQuestList>(map, "mapQuestList_");
            Assert.True(quests.gameObject.activeSelf);
            Assert.Equal(UserInfoManager.Instance.UserInfo.questInfo_.DicUserQuestInfo_.Count, quests.GetComponentsInChildren<MapQuestIcon>().Length);
            Assert.NotEmpty(UserInfoManager.Instance.UserInfo.questInfo_.DicUserQuestInfo_);   // stage 3 gives quest 1001

            Map.Instance.GetMapStageObject(4).OnClickBtn();                   // locked: nothing
            Assert.Null(ScreensHost.UI.CurSubUI_);
            Map.Instance.GetMapStageObject(3).OnClickBtn();
            Assert.True(ScreensHost.Until(() => ScreensHost.UI.CurSubUI_ is suStageReady), "SU_StageReady");
            Assert.Equal(3, StageManager.Instance.CurSelectedStageID_);

            // scrolling up to chapter 2: its map pieces, made by the client (the chapter is not reached yet)
            Map.Instance.InfiniteScrollView_.MoveScroll_TeleportWithAbsoluteIndex(4);
            Assert.True(ScreensHost.Until(() => Map.Instance.CheckMapPieceObjectCreated(3)), "chapter 2's first map piece");
            Assert.Contains(2, UserInfoManager.Instance.UserInfo.stageInfo_.chapterIdList_MadeByClient);
        }

        static UIButton Button(int stageId)
        {
            return Field<UIButton>(Map.Instance.GetMapStageObject(stageId), "stageBtn_");
        }
    }
}
