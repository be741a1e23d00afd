using System;
using System.Collections.Generic;
using System.Linq;
using EveryPang.Game;
using Xunit;

namespace EveryPang.Tests.InGame
{
    // A boss of each family and form (12 HP acting every turn; the skunk 18 every second turn): it comes in, matches
    // beside it take 3 HP a block (not through the skunk's stun: the stun goes first; a special block's blast does),
    // it acts after each turn (the wild pig charges elsewhere, the hedgehog throws thorns that freeze or petrify blocks,
    // the skunk stuns the blocks around it, the king spider's thorns blast blocks, the phoenix lays eggs), it gets angry
    // at 40 % of its HP and dies at 0: the mission is done. The skunk's stun is its own form's skin; the phoenix's first
    // death makes it an egg (HP of its own) whose rebirth counts down from 5, a turn less each turn.
    public class G09_BossTests
    {
        [Theory]
        [InlineData(9, "WildPigBounce")]
        [InlineData(10, "HedgehogFront")]
        [InlineData(19, "HedgehogDummy")]
        [InlineData(20, "SkunkStun1")]
        [InlineData(29, "SkunkStun2")]
        [InlineData(30, "KingSpider1")]
        [InlineData(39, "KingSpider2")]
        [InlineData(40, "Phoenix1")]
        [InlineData(38, "Phoenix2")]
        public void G9_Boss_ActsGetsAngryAndDies(int stage, string id)
        {
            var b = Board.Enter(stage, account: x => x.User.Tutorials[4] = 1);
            BossBase boss = b.Stage.boss;
            Assert.Equal(id, boss.bossInfo.id);
            Assert.Equal(BossBase.State.WAIT, boss.state);
            int hp = boss.maxhp;
            Assert.Equal(id.StartsWith("Skunk") ? 18 : 12, hp);
            Assert.Equal(4, boss.linkCellList.Count);

            Cell at = boss.linkCell;
            int obstacles = Obstacles(b);
            bool acted = false, angry = false;
            var phoenix = boss as BossPhoenixBase;
            var countdown = new List<string>();
            int eggHp = 0;
            var skins = new HashSet<SkinInfo.Type>();
            b.Watch = () =>
            {
                acted |= boss.state == BossBase.State.ACITON || boss.state == BossBase.State.MOVE;
                if (phoenix != null && phoenix.resurrectionCursor.activeSelf && countdown.LastOrDefault() != phoenix.resurrectionCursorText.text)
                {
                    eggHp = countdown.Count == 0 ? (int)boss.hp : eggHp;
                    countdown.Add(phoenix.resurrectionCursorText.text);
                }
            };
            for (int turn = 0; turn < 16 && boss.state != BossBase.State.DEATH; turn++)
            {
                // a match beside the boss if there is one (3 HP a block beside it), else one firing a special block
                // (10 HP a boss cell in its blast), else the hint's; the phoenix's egg comes with HP of its own
                int max = boss.maxhp;
                if (b.SwapBeside(boss.linkCellList))
                    Assert.True((int)boss.hp <= hp - 3 || boss.state == BossBase.State.DEATH || boss.maxhp != max, "no damage");
                else if (!b.SwapLining((c, moved) => !moved && c.linkBlock.blockInfo.special != BlockInfo.Special.NONE))
                    b.SwapHint();
                hp = boss.hp;                angry |= boss.angryFlag;
                acted |= boss.linkCell != at || Obstacles(b) > obstacles;
                skins.UnionWith(b.Stage.cellList.list.Where(c => c != null && c.linkSkin != null).Select(c => c.linkSkin.skinInfo.type));
            }
            Assert.Equal(BossBase.State.DEATH, boss.state);
            Assert.Equal(0, (int)boss.hp);
            Assert.True(angry, "angry");
            Assert.True(acted, "acted");
            if (id.StartsWith("Skunk"))
                Assert.Equal(new[] { id == "SkunkStun1" ? SkinInfo.Type.SKUNK_STUN1 : SkinInfo.Type.SKUNK_STUN2 }, skins);
            if (phoenix != null)
            {
                Assert.Equal(new[] { "5", "4", "3", "2", "1" }.Take(Math.Max(1, countdown.Count)), countdown);
                Assert.True(eggHp > 0, "the egg's HP");
            }
            Assert.True(b.Run(() => b.Game.state == GameManager.State.SUCCESS), b.Why());
            Assert.Equal(0, b.MissionLeft);
        }

        // what a boss leaves on the board: ice, rocks, stunned blocks, webs, eggs
        static int Obstacles(Board b)
        {
            return b.Count(c => c.linkFront != null || c.linkSkin != null || c.linkDummy != null);
        }
    
        // Stage 0, the boss tutorial (StageManager.StartTutorialStage, after a stage played and left: the board reads the
        // last game start's answer; no cs_game_start of its own): the wild pig comes in and charges about; when the turns
        // are out it dies anyway, and the tutorial's message closes back to the map (cs_check_d).
        [Fact]
        public void G9_BossTutorial_WildPigDiesWhenTheTurnsAreOut()
        {
            var b = Board.Enter(1);
            b.UI.OnPauseButtonDown();
            Assert.True(b.Run(() => b.UI.gamePauseDialog.isEnableSelectable, 300));
            b.UI.gamePauseDialog.OnExitButtonDown();
            b.BackOnMap();
            UnityEngine.Random.InitState(1);
            EveryPang.OutGame.StageManager.Instance.StartTutorialStage();
            Assert.True(b.Run(() => b.Game != null && b.Game.stageId == 0), "tutorial stage" + b.Why());
            b.Open();
            Assert.True(b.Game.isBossTutorial);
            Assert.False(b.UI.pauseButton.activeSelf);
            Assert.Equal("WildPigLine", b.Stage.boss.bossInfo.id);
            Assert.Single(b.Sent("game_start"));

            Cell at = b.Stage.boss.linkCell;
            bool moved = false;
            BossBase boss = b.Stage.boss;
            b.Watch = () => moved |= boss.linkCell != at;
            while (b.Turn > 0 && b.Game.state != GameManager.State.SUCCESS)
                b.SwapHint();
            Assert.True(b.Run(() => b.UI.tutorialMessageDialog.isEnableSelectable, 600), "tutorial message" + b.Why());
            b.Watch = null;
            Assert.True(moved, "the wild pig charged");
            Assert.Equal(BossBase.State.DEATH, boss.state);
            Assert.Equal(0, b.MissionLeft);

            b.UI.tutorialMessageDialog.OnCloseButtonDown();   // the whole message
            b.UI.tutorialMessageDialog.OnCloseButtonDown();   // back to the map
            b.BackOnMap();
            Assert.Equal("Stage0_end", b.Sent("check_d").Last()["code"]);
            Assert.Single(b.Sent("game_end"));
        }
    }
}
