using System.Linq;
using EveryPang.Game;
using EveryPang.GameServer;
using Xunit;

namespace EveryPang.Tests.InGame
{
    // On stage 10 (the hedgehog boss), failed ten times before, with the three ready items chosen: the opening shows
    // the mission, the boss comes in, the stage's tutorial is read, smart balance gives a free +3 turns, the ready items
    // add 3 turns, a rainbow block and a special block, and the character's start skill 2 turns.
    public class G02_OpeningTests
    {
        [Fact]
        public void G2_Opening_MissionBossTutorialSmartBalanceReadyItemsStartSkill()
        {
            var b = Board.Enter(10, readyItems: new[] { 110010, 110020, 110030 }, open: false, account: x =>
            {
                x.User.Stages[10] = new StageRecord { Fails = 10 };
                foreach (int item in new[] { 110010, 110020, 110030 })
                    x.User.Items[item] = 1;
            });
            Assert.Contains("110030", b.Sent("game_start").Single()["item_info"]);
            Assert.Equal(0, b.Session.User.ItemCount(110020));
            Assert.Equal(1, EveryPang.OutGame.UserInfoManager.Instance.cachingLastStageStartData.sb_drop_flag);

            bool mission = false, advent = false, tutorial = false, smartBalance = false;
            Assert.True(b.Run(() =>
            {
                mission |= b.UI.missionDialog.isEnable;
                advent |= b.Stage.boss.state == BossBase.State.ADVENT;
                smartBalance |= b.UI.smartBalanceDialog.isEnable;
                if (b.UI.tutorialDialog.isEnable && b.UI.tutorialDialog.isEnableSelectable)
                {
                    tutorial = b.UI.tutorialDialog.tutorial.tutorialId == 4;
                    b.UI.tutorialDialog.OnOkButtonDown();
                }
                return b.TakesTouch;
            }), "opening" + b.Why());
            Assert.True(mission && advent && tutorial && smartBalance, $"{mission} {advent} {tutorial} {smartBalance}");
            Assert.Equal(BossBase.State.WAIT, b.Stage.boss.state);
            Assert.Equal(12, (int)b.Stage.boss.hp);

            // 20 turns, +3 (smart balance), +3 (ready item), +2 (start skill)
            Assert.Equal(28, b.Turn);
            Assert.True(b.Count(c => c.linkBlock != null && c.linkBlock.blockInfo.type == BlockInfo.Type.RAINBOW) >= 1);
            Assert.True(b.Count(c => c.linkBlock != null && c.linkBlock.blockInfo.special != BlockInfo.Special.NONE) >= 1);
        }
    }
}
