using System.Linq;
using EveryPang.OutGame;
using Xunit;

namespace EveryPang.Tests.WorldMap
{
    // The map's quest icons open the quest screen (progress from quest_info and MST_QUEST); a finished quest's
    // reward is received once (cs_quest_reward) and the next quest follows; a quest in progress goes to its stage.
    public class QuestTests
    {
        static MapQuestIcon Icon(int questId)
        {
            // the map builds its quest list only when the quest screen refreshes it (no call on open): refreshed here
            WorldMapSession.MainMenu.InitQuestIconList();
            UnityEngine.EngineHost.Frame();
            return WorldMapSession.MainMenu.GetComponentsInChildren<MapQuestIcon>(true).Single(i => Shown.Field<int>(i, "DISPLAY_QUESTID") == questId);
        }

        static suQuest.QuestProgressUISetting Progress(suQuest quest)
        {
            return Shown.Field<suQuest.QuestUISetting>(quest, "questUISetting_").progressUISettig_;
        }

        [Fact]
        public void W6_Quest_GoToItsStageThenReceiveItsRewardOnce()
        {
            var s = WorldMapSession.Start(x =>
            {
                x.NoTutorials();
                x.Clear(3, 1, 2);                     // stage 3 opens: quest 1001 (collect 30 of block 2) is given
            });

            // in progress: its stage
            Icon(1001).OnClick();
            s.Settle();
            var quest = WorldMapSession.Sub<suQuest>();
            Assert.Equal(StringLocalUtil.GetStrTable("quest_title_1001"), Progress(quest).questTitle.text);
            Assert.Equal("0/30", Progress(quest).goalValue_.text);
            Assert.True(Progress(quest).goStageButton_.activeSelf);
            quest.OnClick_QuestProgress_GoStage();
            s.Settle();
            Assert.Equal(3, StageManager.Instance.GetCurSelectedStageID());
            Assert.NotNull(WorldMapSession.Sub<suStageReady>());
            WorldMapSession.Sub<suStageReady>().OnClickClose();
            s.Settle();

            // the blocks collected in a played stage finish it (the server counts them from cs_game_end)
            s.Page("game_start", "stage_idx", "1", "item_info", "null");
            s.Page("game_end", "stage_idx", "1", "start_key", s.User.StartKey, "clear_flag", "1", "score", "100", "grade", "1",
                "quest_block_info", "[{\"block_midx\":2,\"vol\":30}]", "special_char_drop", "0", "remain_turn", "0", "fail_remain_mission", "null");
            s.Restart();

            Icon(1001).OnClick();
            s.Settle();
            quest = WorldMapSession.Sub<suQuest>();
            Assert.Equal("30/30", Progress(quest).goalValue_.text);
            Assert.True(Progress(quest).recieveRewardButton_.activeSelf);
            int gold = s.User.Gold;
            quest.OnClick_QuestProgress_RecieveReward();
            s.Settle();

            Assert.Equal(gold + 300, s.User.Gold);
            Assert.Equal(gold + 300, s.Goods(MyData.Data.eGoodsType.Gold));
            Assert.Contains(1001, s.User.QuestsDone);
            Assert.False(WorldMapSession.Info.questInfo_.DicUserQuestInfo_.ContainsKey(1001));
            Assert.True(WorldMapSession.Info.questInfo_.DicUserQuestInfo_.ContainsKey(1002));   // the next one
            Assert.NotNull(Icon(1002));

            // the same reward asked again: refused by the server, nothing given
            WorldMapSession.Sub<suQuest>().OnClick_QuestProgress_RecieveReward();
            s.Settle();
            Assert.NotNull(WorldMapSession.Pop<popOneBtn>());
            Assert.Equal(gold + 300, s.User.Gold);
        }
    }
}
