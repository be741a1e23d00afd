using System.Collections.Generic;
using System.Linq;
using EveryPang.OutGame;
using UnityEngine;
using Xunit;

namespace EveryPang.Tests.WorldMap
{
    // W5: village buildings are restored by the materials and gold medals of their stages; a finished one gives its
    // reward once (cs_village_reward_req) through the restore popup, the chest and the item-get popup.
    public class VillageRestoreTests
    {
        static void NoTutorials(WorldMapSession s)
        {
            foreach (int id in new[] { 1, 2, 3 })
                s.User.Tutorials[id] = 1;
        }

        [Fact]
        public void W5_VillageRestore_FinishedBuildingGivesItsRewardOnce()
        {
            var s = WorldMapSession.Start(x =>
            {
                NoTutorials(x);
                x.Clear(3, 1, 2, 3, 4, 5, 6);       // building 1 of chapter 1: six stages, all with gold medals
            });

            WorldMapSession.MainMenu.OnClickBtn_Restore();
            s.Settle();
            var popup = WorldMapSession.Sub<suBuildingRestoreInfoPopup>();
            Assert.NotNull(popup);
            popup.OnClickLeftButton();                // from the building in progress back to the finished one
            s.Settle();
            Assert.True(Shown.Field<GameObject>(popup, "rewardGetBtn_").activeSelf);
            Assert.False(Shown.Field<GameObject>(popup, "rewardGetBtnBlocker_").activeSelf);

            // the reward's description
            popup.OnClickRewardIcon();
            Assert.NotNull(WorldMapSession.Pop<popBuildingRewardDesc>());
            WorldMapSession.Pop<popBuildingRewardDesc>().OnClickClose();
            s.Settle();

            var opened = new List<string>();
            popup.OnClickRewardGetButton();
            s.Run(() =>
            {
                var sub = OutGameUIManager.Instance.CurSubUI_;
                if (sub != null && !opened.Contains(sub.GetType().Name)) opened.Add(sub.GetType().Name);
                return WorldMapSession.Pop<popItemGet>() != null;
            }, 1500);

            Assert.Contains("suChestOpenEffect", opened);
            var got = WorldMapSession.Pop<popItemGet>();
            Assert.NotNull(got);
            Assert.Equal("+500", got.itemDescLBSmall.text);
            Assert.Equal(500, s.User.Gold);
            Assert.Equal(500, s.Goods(MyData.Data.eGoodsType.Gold));
            Assert.Contains(1, s.User.VillageRewarded);
            Assert.Equal((int)eVillageRewardState.UseComplete, WorldMapSession.Info.villageRestoreInfo_.GetTotalVillageRestoreInfo(1).reward_flag);
            got.OnClickConfirm();
            s.Settle();

            // asked again (a second tap): the server refuses, nothing more is given
            WorldMapSession.MainMenu.OnClickBtn_Restore();
            s.Settle();
            WorldMapSession.Sub<suBuildingRestoreInfoPopup>().OnClickLeftButton();
            s.Settle();
            WorldMapSession.Sub<suBuildingRestoreInfoPopup>().OnClickRewardGetButton();
            s.Settle();
            Assert.NotNull(WorldMapSession.Pop<popOneBtn>());          // the server's error
            Assert.Null(WorldMapSession.Pop<popItemGet>());
            Assert.Equal(500, s.User.Gold);
            Assert.Equal(500, s.Goods(MyData.Data.eGoodsType.Gold));
        }

        [Fact]
        public void W5_LastMaterialStageCleared_BuildingBuiltWithItsEffects()
        {
            var s = WorldMapSession.Start(x =>
            {
                NoTutorials(x);
                x.Clear(3, 1, 2, 3, 4, 5);
            });
            s.Stage(6).OnClickBtn();
            s.Settle();
            WorldMapSession.Sub<suStageReady>().OnClickStartBtn();
            Assert.True(s.Run(() => s.User.StartStage == 6, 300));

            var opened = new List<string>();
            NetworkManager.Instance.RequestGameSuccess(6000, 3, 6, 0, 3, data =>
            {
                UserInfoManager.Instance.OnStageSuccess(6, 3, data);
                LoadingManager.OutGameLoad(LoadingManager.LOAD_STATE.StageSuccess, true);
            });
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
