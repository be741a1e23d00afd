using System.Linq;
using EveryPang.GameServer;
using EveryPang.OutGame;
using UnityEngine;
using Xunit;

namespace EveryPang.Tests.WorldMap
{
    // A played stage's result goes to the server (cs_game_end) the way the board reports it, and the map it
    // returns to shows it: the medal, the next stage opened and the character moved there, gifts pushed meanwhile;
    // a result that could not be sent is kept and sent again when the map opens.
    public class ResultTests
    {
        static int StoredFlag()
        {
            int flag;
            SaveLocalUtil.GetValue("InGame_Result_SuccessFlag", out flag, 0);
            return flag;
        }

        [Fact]
        public void W4_ClearedStage_MedalNextStageAndPushedGift()
        {
            var s = WorldMapSession.Start(x => x.NoTutorials());
            s.StartStage(1);
            // a friend's heart arrives while the stage is played
            s.User.Mails.Add(new Mail { Seq = s.User.NextMailSeq++, Tab = 1, MsgIdx = 801, GoodsType = 4, GoodsVol = 1, Nick = "friend" });

            s.ReportClear(1, 5000, 3);

            Assert.Equal(3, s.User.Stages[1].Grade);
            Assert.Equal(2, s.User.StageMax);
            Assert.Equal("stage_rank_gold", s.StageSprite(1));
            Assert.Equal("stage_on", s.StageSprite(2));
            Assert.Equal(2, WorldMapSession.Info.stageInfo_.CharStandingStageID_);
            Assert.Equal("STAGE 2", Shown.Field<suStageReady.StageInfo>(WorldMapSession.Sub<suStageReady>(), "stageInfo_").stageNum_.text);
            var mail = UserInfoManager.Instance.MailInfo;
            Assert.Contains(mail.friendMailList, m => m.recievedInfo_.nick == "friend" && m.recievedInfo_.msg_idx == 801);
            Assert.Equal((mail.friendMailList.Count + mail.giftMailList.Count).ToString(), WorldMapSession.MainMenu.messageCountLabel.text);
            Assert.Equal(0, StoredFlag());
        }

        [Fact]
        public void W4_FailedStage_BackOnTheMapWithTheFailCounted()
        {
            var s = WorldMapSession.Start(x => x.NoTutorials());
            int hearts = s.User.Heart;
            s.StartStage(1);

            bool sent = false;
            NetworkManager.Instance.RequestGameFail(1, 0, data =>
            {
                UserInfoManager.Instance.OnStageFail(data);
                sent = true;
                LoadingManager.OutGameLoad(LoadingManager.LOAD_STATE.StageFail, false);
            });
            Assert.True(s.Run(() => sent, 300), "cs_game_end");
            Assert.True(s.Run(() => WorldMapSession.MainMenu != null && WorldMapSession.MainMenu.gameObject.activeInHierarchy, 3000), "back on the map");
            s.Settle();

            Assert.Equal(1, s.User.Stages[1].Fails);
            Assert.Equal(1, s.User.StageMax);
            Assert.Equal(hearts - 1, s.Goods(MyData.Data.eGoodsType.Heart));
            Assert.Equal("stage_on", s.StageSprite(1));
            Assert.Equal("stage_off", s.StageSprite(2));
            Assert.Equal(1, WorldMapSession.Info.stageInfo_.CharStandingStageID_);
        }

        [Fact]
        public void W4_LastStageCleared_NoStagePastItOpens_NextLoginReachesTheMap()
        {
            var s = WorldMapSession.Start(x =>
            {
                x.NoTutorials();
                x.Clear(3, Enumerable.Range(1, 39).ToArray());
            });
            s.StartStage(40);
            s.ReportClear(40, 9000, 3, false);
            Assert.Equal(40, s.User.StageMax);

            s.Restart();
            Assert.Equal(40, WorldMapSession.Info.stageInfo_.lastOpenedStageID_);
        }

        [Fact]
        public void W4_UnsentClearResentWhenTheMapOpens_NextChapterFetched()
        {
            var s = WorldMapSession.Start(x =>
            {
                x.NoTutorials();
                x.Clear(3, Enumerable.Range(1, 19).ToArray());
            });
            s.StartStage(20);
            s.KeepResult(20, 7000, 2);      // the board kept the clear, but the app stopped before sending it

            muMainMenu before = WorldMapSession.MainMenu;
            muMainMenu.IsAllMapInitEffectEnd_ = false;   // a new launch: the map's static effect state as at launch
            AppController.Instance.ResetApp();
            Assert.True(s.Run(() => WorldMapSession.MainMenu != before && WorldMapSession.Pop<popOneBtn>() != null, 3000), "saved result popup");

            Assert.Equal(StringLocalUtil.GetStrTable("Save_stage"), WorldMapSession.Pop<popOneBtn>().msgLB.text);
            Assert.Equal(2, s.User.Stages[20].Grade);
            Assert.Equal(21, s.User.StageMax);
            Assert.Contains(2, WorldMapSession.Info.stageInfo_.chapterIdList_RecievedByServer);
            Assert.Equal(21, WorldMapSession.Info.stageInfo_.lastOpenedStageID_);
            Assert.Equal(0, StoredFlag());

            // then the map goes on: chapter 2 opens with its dialogue (chapter_opening) and the first-chapter reward
            WorldMapSession.Pop<popOneBtn>().OnClickClose();
            Assert.True(s.Run(() => WorldMapSession.Sub<suChapterOpenDialogue>() != null, 3000), "chapter dialogue");
            var dialogue = WorldMapSession.Sub<suChapterOpenDialogue>();
            EngineHost.RunFrames(200);
            Assert.Equal(StringLocalUtil.GetStrTable("chapter_open_2_1"), Shown.Field<UILabel>(dialogue, "dialogueText_").text);
            dialogue.OnClickNextButton();
            EngineHost.RunFrames(200);
            Assert.Equal(StringLocalUtil.GetStrTable("chapter_open_2_2"), Shown.Field<UILabel>(dialogue, "dialogueText_").text);
            dialogue.OnClickNextButton();
            Assert.True(s.Run(() => WorldMapSession.Pop<popFirstChapterReward>() != null, 1500), "first chapter reward");
            WorldMapSession.Pop<popFirstChapterReward>().OnClickClose();
            Assert.True(s.Run(() => WorldMapSession.Info.stageInfo_.CharStandingStageID_ == 21, 1500), "character in chapter 2");
            s.Settle();
            Assert.Equal("stage_rank_silver", s.StageSprite(20));
            Assert.Equal("stage_on", s.StageSprite(21));
        }

        [Fact]
        public void W4_StoredResultWithoutStartKey_NotSent()
        {
            var s = WorldMapSession.Start(x => x.NoTutorials());
            SaveLocalUtil.SaveValue("InGame_Result_SuccessFlag", 1);
            SaveLocalUtil.SaveValue("InGame_Result_StageId", 1);
            SaveLocalUtil.SaveValue("InGame_Result_StageStartKey", "");

            s.Restart();

            Assert.False(s.User.Stages.ContainsKey(1) && s.User.Stages[1].Clears > 0);
            Assert.Equal(0, StoredFlag());
        }
    }
}
