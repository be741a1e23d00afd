using System.Linq;
using EveryPang.Game;
using MyData.Data;
using Xunit;

namespace EveryPang.Tests.InGame
{
    // The obstacles of the board, as the stage files lay them out.
    public class G07_ObstacleTests
    {
        static int Kind(Board b, eBlockKind kind)
        {
            int n;
            return b.Game.questBlockDic.TryGetValue(kind, out n) ? n : 0;
        }

        // Stage 11 (remove two ices): a locked block cannot be moved but matches (the lock goes), a match through ice
        // takes the ice (the block stays), an egg beside cracks, antidotes under a matched block spread to the removed
        // ones' cells; lower down poison under a matched block goes, hay, a poison mushroom and a colour box of the
        // matched kind beside it break, rocks lose a level, and the second ice clears the stage.
        [Fact]
        public void G7_Obstacles_IceLockPoisonAntidotesHayRocksMushroomColourBoxEgg()
        {
            var b = Board.Enter(11);
            Assert.Equal(2, b.MissionLeft);
            Assert.IsType<FrontIce>(b.Cell(4, 8).linkFront);
            Assert.IsType<BackPoison>(b.Cell(3, 8).linkBack);
            Assert.IsType<DummyHay>(b.Cell(6, 8).linkDummy);
            Assert.Equal(2, b.Cell(3, 9).linkDummy.level);
            Assert.Equal(BlockInfo.Type.POISON_MUSHROOM, b.Type(2, 8));
            Assert.IsType<DummyColorBox>(b.Cell(5, 9).linkDummy);
            Assert.True(b.Cell(4, 3).IsLock());
            int turns = b.Turn;

            // the locked owl does not move
            b.Drag(b.Cell(4, 3), b.Cell(4, 4));
            Assert.True(b.Run(() => b.TakesTouch));
            Assert.Equal(turns, b.Turn);
            Assert.Equal(BlockInfo.Type.BOBO, b.Type(4, 3));

            b.Swap(5, 2, 5, 3);
            Assert.Equal(1, b.MissionLeft);
            Assert.Null(b.Cell(4, 3).linkFront);
            Assert.Equal(BlockInfo.Type.BOBO, b.Type(4, 3));
            Assert.Null(b.Cell(3, 3).linkFront);
            Assert.Equal(1, Kind(b, eBlockKind.EggWorker));
            Assert.Equal(1, Kind(b, eBlockKind.Locked));
            Assert.IsType<BackAntidotes>(b.Cell(5, 3).linkBack);

            b.Drag(b.Cell(5, 7), b.Cell(5, 8));
            Assert.True(b.Run(() => b.Game.state == GameManager.State.SUCCESS), b.Why());
            Assert.Equal(0, b.MissionLeft);
            Assert.Null(b.Cell(4, 8).linkFront);
            Assert.Null(b.Cell(3, 8).linkBack);
            Assert.Null(b.Cell(6, 8).linkDummy);
            Assert.Null(b.Cell(5, 9).linkDummy);
            Assert.Equal(1, b.Cell(3, 9).linkDummy.level);
            Assert.Equal(1, Kind(b, eBlockKind.PoisonMushroom));
            Assert.Equal(2, Kind(b, eBlockKind.Ice));
            Assert.Equal(1, Kind(b, eBlockKind.BackPioson));
            Assert.Equal(1, Kind(b, eBlockKind.Hay));
        }
    
        // Stage 12 (collect three dogs): three cats matched open the animal lock; in column 8, broken at row 5, the
        // blocks above drop through the portal into the rows below; the three dogs matched there go into the animal
        // box and the collection is done.
        [Fact]
        public void G7_Obstacles_AnimalLockPortalAnimalBox()
        {
            var b = Board.Enter(12);
            var box = Assert.IsType<DeviceAnimalBox>(b.Cell(1, 9).linkDevice);
            var lockDevice = Assert.IsType<DeviceAnimalLock>(b.Cell(2, 9).linkDevice);
            Assert.Equal(3, (int)box.remainCount);
            Assert.Equal(3, (int)lockDevice.remainCount);
            Assert.Equal(1, b.MissionLeft);

            b.Swap(5, 2, 5, 3);
            Assert.Equal(0, (int)lockDevice.remainCount);
            Assert.Null(b.Cell(2, 9).linkDevice);
            Assert.Equal(3, (int)box.remainCount);

            BlockBase above = b.Cell(8, 4).linkBlock;
            b.Drag(b.Cell(7, 9), b.Cell(8, 9));
            Assert.True(b.Run(() => b.Game.state == GameManager.State.SUCCESS), b.Why());
            Assert.Equal(0, b.MissionLeft);
            Assert.Null(b.Cell(1, 9).linkDevice);
            Assert.True(b.Run(() => b.Stage.IsAllObjectStop(), 300));
            Assert.Contains(above, Enumerable.Range(6, 4).Select(y => b.Cell(8, y).linkBlock));
        }
    
        // Stage 14 (remove hypnosis): before the first touch two spiders weave webs over their area; after a turn the
        // turret shoots rocks at its target, the dog with a rock count turns to stone, the hypnotised block beside the
        // hypnotics device hypnotises a block beside it (one more to remove); matching a hypnotised block takes the
        // hypnosis off, and with none left the stage is cleared.
        [Fact]
        public void G7_Obstacles_BetweenTurns_SpiderWebTurretRockBlockHypnosis()
        {
            var b = Board.Enter(14);
            Assert.IsType<FrontSpiderWeb>(b.Cell(1, 2).linkFront);
            Assert.IsType<FrontSpiderWeb>(b.Cell(2, 2).linkFront);
            Assert.True(b.Cell(1, 2).IsLock());
            Assert.IsType<DummyTurret>(b.Cell(8, 5).linkDummy);
            Assert.True(b.Cell(4, 6).linkBlock.blockInfo.rocksFlag);
            Assert.Equal(1, b.MissionLeft);
            Assert.IsType<SkinHypnosis>(Assert.Single(SkinHypnosis.hypnosisList));

            b.Swap(7, 8, 7, 9);
            Assert.IsType<DummyRocks>(b.Cell(4, 2).linkDummy);
            Assert.Equal(BlockInfo.Type.ROCKS, b.Type(4, 6));
            Assert.IsType<SkinHypnosis>(b.Cell(1, 7).linkSkin);
            Assert.Equal(2, b.MissionLeft);
            Assert.Equal(2, b.Count(c => c.linkFront is FrontSpiderWeb));

            // the hypnotised chick matched with two more: the hypnosis goes (the chick stays); freeing the
            // rest clears the stage
            b.Swap(3, 7, 3, 8);
            Assert.Equal(1, Kind(b, eBlockKind.Hypnosis));
            Assert.Equal(BlockInfo.Type.HOOD, b.Type(1, 8));
            Assert.Null(b.Cell(1, 8).linkSkin);
            Assert.Equal(1, b.MissionLeft);
            while (b.Turn > 0 && b.Game.state != GameManager.State.SUCCESS)
                if (!b.SwapLining((c, moved) => c.linkSkin is SkinHypnosis))
                    b.SwapHint();
            Assert.Equal(GameManager.State.SUCCESS, b.Game.state);
            Assert.Equal(0, b.MissionLeft);
        }
    }
}
