using EveryPang.OutGame;
using MyData.Data;
using UnityEngine;
using Xunit;

namespace EveryPang.Tests.WorldMap
{
    // A stage button on the map opens the stage-ready screen; ready items are bought and chosen there; start
    // spends a heart and the chosen items (cs_game_start) and loads the board.
    public class StageReadyTests
    {
        [Fact]
        public void W3_StageReady_BuysAndChoosesReadyItemsAndStartsTheStage()
        {
            var s = WorldMapSession.Start(x =>
            {
                x.Clear(3, 1);
                x.User.Ruby = 20;
                x.Page("item_buy", "shop_idx", "1001");     // one 110010 bought earlier
            });

            s.Stage(1).OnClickBtn();
            s.Settle();
            var ready = WorldMapSession.Sub<suStageReady>();
            Assert.NotNull(ready);
            Assert.Equal("STAGE 1", Shown.Field<suStageReady.StageInfo>(ready, "stageInfo_").stageNum_.text);
            Assert.Equal("icon_90_gold", Shown.Field<suStageReady.StageInfo>(ready, "stageInfo_").clearGradeImg_.spriteName);
            Assert.Equal("icon_plus15", ready.bonusSP.spriteName);
            // a guest's ranking: only the player's own best score
            var ranking = Shown.Field<uRankingList>(ready, "rankingList_");
            Assert.Equal(3000.ToString("N0"), Shown.Field<UILabel>(Shown.Field<uRankingElement>(ranking, "noLoginMyRanking_"), "score_").text);
            Assert.Equal(3, ready.ItemControls.Length);
            Assert.Equal(110010, ready.ItemControls[0].cachedTableData.id);
            Assert.Equal("1", ready.ItemControls[0].itemCountLB.text);
            Assert.True(ready.ItemControls[1].itemPlusSP.gameObject.activeSelf);   // none of 110020 yet

            // an item the player has none of: the buy popup, then cs_item_buy
            ready.ItemControls[1].OnClickItem();
            var buy = WorldMapSession.Pop<popReadyItemBuy>();
            Assert.NotNull(buy);
            Assert.Equal("x1", buy.leftItemCountLB.text);
            Assert.Equal("5", buy.leftItemPriceLB.text);
            buy.OnClickLeftBuy();
            s.Settle();
            Assert.NotNull(WorldMapSession.Pop<popItemGet>());
            Assert.Equal(10, s.User.Ruby);
            Assert.Equal(1, s.User.ItemCount(110020));
            Assert.Equal(10, s.Goods(eGoodsType.Ruby));
            Assert.Equal("1", ready.ItemControls[1].itemCountLB.text);
            WorldMapSession.Pop<popItemGet>().OnClickConfirm();
            s.Settle();

            // choose both, then start
            ready.ItemControls[0].OnClickItem();
            ready.ItemControls[1].OnClickItem();
            Assert.True(ready.ItemControls[1].ItemSelectSP.activeSelf);
            int hearts = s.User.Heart;
            ready.OnClickStartBtn();
            s.Run(() => !string.IsNullOrEmpty(UserInfoManager.Instance.StageStartKey), 300);

            Assert.Equal(s.User.StartKey, UserInfoManager.Instance.StageStartKey);
            Assert.Equal(1, s.User.StartStage);
            Assert.Equal(1, UserInfoManager.Instance.LastPlayStageId);
            Assert.Equal(hearts - 1, s.User.Heart);
            Assert.Equal(0, s.User.ItemCount(110010));
            Assert.Equal(0, s.User.ItemCount(110020));
            Assert.True(s.Run(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Game", 300), "board scene");
        }

        [Fact]
        public void W3_StageReady_StartWhileARequestRunsKeepsTheServersStartKey()
        {
            var s = WorldMapSession.Start(x => x.User.Ruby = 20);

            s.Stage(1).OnClickBtn();
            s.Settle();
            var ready = WorldMapSession.Sub<suStageReady>();
            ready.ItemControls[0].OnClickItem();
            WorldMapSession.Pop<popReadyItemBuy>().OnClickLeftBuy();
            EngineHost.Frame();                                            // cs_item_buy sent, its answer not yet taken
            Assert.True(WWWManager.Instance.IsRequest);
            ready.OnClickStartBtn();
            s.Run(() => !string.IsNullOrEmpty(UserInfoManager.Instance.StageStartKey), 300);

            Assert.Equal(1, s.User.StartStage);
            Assert.Equal(s.User.StartKey, UserInfoManager.Instance.StageStartKey);
        }

        [Fact]
        public void W3_StageReady_FriendRankingOfTheStage()
        {
            // a friend on the same platform (another phone) who has played stage 1
            string friendId = EveryPang.Tests.Sdk.SdkHost.LogIn("worldmap-friend", Midavex.SDK.KGIdpCode.Obnenix, newWorld: true).playerId;
            var s = WorldMapSession.Start(x => x.Clear(2, 1), EveryPang.ObnenixPlatform.PlatformManager.eLoginType.Obnenix, server =>
            {
                var friend = server.CreateUser(friendId, "obnenix");
                friend.Nick = "friend";
                friend.Ukey = 1;
                server.Answer("cs_char_select", new System.Collections.Generic.Dictionary<string, string>
                {
                    ["uid"] = friend.Uid.ToString(), ["ukey"] = "1", ["char_midx"] = "202101",
                });
                friend.Stages[1] = new EveryPang.GameServer.StageRecord { Score = 9000, Grade = 3, Clears = 1 };
            }, newWorld: false);

            s.Stage(1).OnClickBtn();
            s.Settle();
            var ranking = Shown.Field<uRankingList>(WorldMapSession.Sub<suStageReady>(), "rankingList_");

            Assert.True(Shown.Field<GameObject>(ranking, "rankingRoot_").activeSelf);
            var rows = Shown.Field<uRankingElement[]>(ranking, "rankingElementList_");
            Assert.Equal(9000.ToString("N0"), Shown.Field<UILabel>(rows[0], "score_").text);     // the friend first
            Assert.Equal(2000.ToString("N0"), Shown.Field<UILabel>(rows[1], "score_").text);     // then the player
            Assert.False(rows[2].gameObject.activeSelf);
            Assert.Single(WorldMapSession.Info.stageFriendScoreInfo_.GetFriendScoreInfoList(1).friend_ranking_info);
        }

        [Fact]
        public void W3_StageReady_NoHeartNoStart()
        {
            var s = WorldMapSession.Start(x => x.User.Heart = 0);

            s.Stage(1).OnClickBtn();
            s.Settle();
            WorldMapSession.Sub<suStageReady>().OnClickStartBtn();
            s.Settle();

            Assert.NotNull(WorldMapSession.Pop<popTwoBtn>());             // the heart-charge recommendation
            Assert.True(string.IsNullOrEmpty(UserInfoManager.Instance.StageStartKey));
            Assert.Equal("", s.User.StartKey);
            Assert.Equal(0, s.User.Heart);

            // with unlimited hearts (bought meanwhile) the same start needs none
            s.User.UnlimitedHeartUntil = s.Server.Clock().AddHours(1);
            s.Restart();
            s.Stage(1).OnClickBtn();
            s.Settle();
            WorldMapSession.Sub<suStageReady>().OnClickStartBtn();
            Assert.True(s.Run(() => !string.IsNullOrEmpty(UserInfoManager.Instance.StageStartKey), 300), "started");
            Assert.Equal(s.User.StartKey, UserInfoManager.Instance.StageStartKey);
            Assert.Equal(0, s.User.Heart);
        }

        [Fact]
        public void W3_ReadyItem_NotEnoughRubiesBuysNothing()
        {
            var s = WorldMapSession.Start();

            s.Stage(1).OnClickBtn();
            s.Settle();
            WorldMapSession.Sub<suStageReady>().ItemControls[0].OnClickItem();
            WorldMapSession.Pop<popReadyItemBuy>().OnClickRightBuy();
            s.Settle();

            Assert.NotNull(WorldMapSession.Pop<popTwoBtn>());             // the ruby-shop recommendation
            Assert.Equal(0, s.User.ItemCount(110010));
            Assert.Equal(0, s.User.Ruby);
        }
    }
}
