using System.Collections.Generic;
using System.Linq;
using EveryPang.OutGame;
using UnityEngine;
using Xunit;

namespace EveryPang.Tests.WorldMap
{
    // Village buildings are restored by the materials and gold medals of their stages; a finished one gives its
    // reward once (cs_village_reward_req) through the restore popup, the chest and the item-get popup.
    public class VillageRestoreTests
    {
        [Fact]
        public void W5_VillageRestore_FinishedBuildingsGiveTheirRewardsOnce()
        {
            var s = WorldMapSession.Start(x =>
            {
                x.NoTutorials();
                x.Clear(3, Enumerable.Range(1, 13).ToArray());   // buildings 1 and 2 of chapter 1: all their stages with gold medals
            });

            // building 2 (the latest finished one): a character piece, shown by the puzzle screen
            var popup = OpenRestorePopup(s, 1);
            Assert.True(Shown.Field<GameObject>(popup, "rewardGetBtn_").activeSelf);
            Assert.False(Shown.Field<GameObject>(popup, "rewardGetBtnBlocker_").activeSelf);
            var opened = Reward(s, popup);
            Assert.Contains("suCharacterPuzzle", opened);
            Assert.Equal(1, s.User.Pieces[203101].Count(c => c == '1'));
            Assert.Equal(s.User.Pieces[203101], WorldMapSession.Info.characterPuzzleInfo.SearchCharInfoFromIdx(203101).piece);
            WorldMapSession.Pop<popItemGet>().OnClickConfirm();
            s.Settle();

            // building 1: its reward's description, then gold from the chest
            popup = OpenRestorePopup(s, 2);
            popup.OnClickRewardIcon();
            Assert.NotNull(WorldMapSession.Pop<popBuildingRewardDesc>());
            WorldMapSession.Pop<popBuildingRewardDesc>().OnClickClose();
            s.Settle();
            opened = Reward(s, popup);
            Assert.Contains("suChestOpenEffect", opened);
            var got = WorldMapSession.Pop<popItemGet>();
            Assert.Equal("+500", got.itemDescLBSmall.text);
            Assert.Equal(500, s.User.Gold);
            Assert.Equal(500, s.Goods(MyData.Data.eGoodsType.Gold));
            Assert.Equal(new[] { 1, 2 }, s.User.VillageRewarded.OrderBy(i => i));
            Assert.Equal((int)eVillageRewardState.UseComplete, WorldMapSession.Info.villageRestoreInfo_.GetTotalVillageRestoreInfo(1).reward_flag);
            got.OnClickConfirm();
            s.Settle();

            // asked again (a second tap): the server refuses, nothing more is given
            OpenRestorePopup(s, 2).OnClickRewardGetButton();
            s.Settle();
            Assert.NotNull(WorldMapSession.Pop<popOneBtn>());          // the server's error
            Assert.Null(WorldMapSession.Pop<popItemGet>());
            Assert.Equal(500, s.User.Gold);
            Assert.Equal(500, s.Goods(MyData.Data.eGoodsType.Gold));
        }

        /// <summary>The map's restore button (it shows the building in progress), then back through the finished ones.</summary>
        static suBuildingRestoreInfoPopup OpenRestorePopup(WorldMapSession s, int backs)
        {
            WorldMapSession.MainMenu.OnClickBtn_Restore();
            s.Settle();
            var popup = WorldMapSession.Sub<suBuildingRestoreInfoPopup>();
            for (int i = 0; i < backs; i++)
            {
                popup.OnClickLeftButton();
                s.Settle();
            }
            return popup;
        }

        /// <summary>The reward button (cs_village_reward_req), then the screens shown up to the item-get popup.</summary>
        static List<string> Reward(WorldMapSession s, suBuildingRestoreInfoPopup popup)
        {
            var opened = new List<string>();
            popup.OnClickRewardGetButton();
            Assert.True(s.Run(() =>
            {
                var sub = OutGameUIManager.Instance.CurSubUI_;
                if (sub != null && !opened.Contains(sub.GetType().Name)) opened.Add(sub.GetType().Name);
                return WorldMapSession.Pop<popItemGet>() != null;
            }, 1500), "item-get popup");
            return opened;
        }

        [Fact]
        public void W5_LastMaterialStageCleared_BuildingBuiltWithItsEffects()
        {
            var s = WorldMapSession.Start(x =>
            {
                x.NoTutorials();
                x.Clear(3, 1, 2, 3, 4, 5);
            });
            s.StartStage(6);

            var opened = new List<string>();
            s.ReportClear(6, 6000, 3, false);
            s.Run(() =>
            {
                var sub = OutGameUIManager.Instance == null ? null : OutGameUIManager.Instance.CurSubUI_;
                if (sub != null && !opened.Contains(sub.GetType().Name)) opened.Add(sub.GetType().Name);
                return sub is suBuildingRestoreInfoPopup && !OutGameUIManager.Instance.IsInputBlockerEnabled();
            }, 3000);

            Assert.Contains("suBuildingRestoreEffect", opened);
            var popup = WorldMapSession.Sub<suBuildingRestoreInfoPopup>();
            Assert.NotNull(popup);                    // opened for the finished building, its reward ready
            Assert.True(Shown.Field<GameObject>(popup, "rewardGetBtn_").activeSelf);
            var building = EveryPang.OutGame.Map.Instance.GetRestorableBuildingObjectListInScroll().Single(b => b.TableId_ == 1);
            Assert.True(building.isBuildingComplete);
            Assert.Equal((int)eVillageRewardState.GetReward, WorldMapSession.Info.villageRestoreInfo_.GetTotalVillageRestoreInfo(1).reward_flag);

            popup.OnClickClose();
            Assert.True(s.Run(() => WorldMapSession.Sub<suStageReady>() != null, 1500), "then the next stage");
            Assert.Equal(7, StageManager.Instance.GetCurSelectedStageID());
        }
    }
}
