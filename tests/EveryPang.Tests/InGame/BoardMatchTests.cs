using System.Collections.Generic;
using EveryPang.Game;
using EveryPang.Game.Define;
using UnityEngine;
using Xunit;

namespace EveryPang.Tests.InGame
{
    // Swap and match, and a row of four as its own match: a board built by GameStageManager from a stage's
    // StageInfo and StageDisposeInfo list, matches found by Cell.CheckMatch through GameStageManager.CheckMatch.
    public class BoardMatchTests
    {
        const int MatchNone = 0;
        const int MatchImmediately = 1;

        // Every cell a normal one; blocks in five animals laid so that no two neighbours are alike, then the given ones.
        static GameStageManager BuildBoard(Dictionary<Point, BlockInfo.Type> placed)
        {
            EngineHost.Reset();
            EngineHost.DataPath = Sdk.SdkHost.DataPath();
            GameStageManager stage = EngineHost.CreateSceneObject("GameStageManager", typeof(GameStageManager)).GetComponent<GameStageManager>();

            var stageInfo = new StageInfo();
            stageInfo.Init();
            var disposeInfos = new List<StageDisposeInfo>();
            for (int x = 0; x < StageInfo.xCellCount; x++)
            {
                for (int y = 0; y < StageInfo.yCellCount; y++)
                {
                    var info = new StageDisposeInfo();
                    info.Init();
                    info.cellInfo.type = CellInfo.Type.BASE;
                    info.blockInfo.type = placed.TryGetValue(new Point(x, y), out BlockInfo.Type type) ? type : BlockInfo.Type.WATSON + (x + 2 * y) % 5;
                    disposeInfos.Add(info);
                }
            }

            // as GameStageManager.Open / ParsingStageDisposeInfos: index = x * yCellCount + y
            stage.stageInfo = stageInfo;
            for (int i = 0; i < disposeInfos.Count; i++)
                stage.stageDisposeInfos[i / StageInfo.yCellCount, i % StageInfo.yCellCount] = disposeInfos[i];

            stage.Init();
            Assert.Same(stage, GameStageManager.I);
            EngineHost.CreateSceneObject("GameManager", typeof(GameManager));   // a swapped block's trail hangs under GameManager.root
            return stage;
        }

        static Cell CellAt(GameStageManager stage, int x, int y) => stage.cellArray[x, y];

        // The cells matched with the given benchmark, as coordinates.
        static HashSet<Point> Matched(Cell benchmark)
        {
            var set = new HashSet<Point>();
            foreach (Cell cell in benchmark.matchCellList) set.Add(cell.coord);
            return set;
        }

        static List<Cell> Benchmarks(GameStageManager stage)
        {
            var list = new List<Cell>();
            foreach (Cell cell in stage.cellList.list)
                if (cell.matchType != MatchType.NONE) list.Add(cell);
            return list;
        }

        [Fact]
        public void SwapIntoALineOfThreeIsAThreeMatch()
        {
            var stage = BuildBoard(new Dictionary<Point, BlockInfo.Type>
            {
                [new Point(1, 2)] = BlockInfo.Type.BOBO,
                [new Point(2, 2)] = BlockInfo.Type.BOBO,
                [new Point(3, 3)] = BlockInfo.Type.BOBO,
            });
            Assert.Equal(110, stage.cellList.list.Count);
            Assert.Equal(MatchNone, stage.CheckMatch());

            // the player's swap: the owl under the gap moves up, the block above it moves down
            CellAt(stage, 3, 3).ChangeLinkBlock(CellAt(stage, 3, 2));
            Assert.Equal(BlockInfo.Type.BOBO, CellAt(stage, 3, 2).linkBlock.blockInfo.type);

            Assert.Equal(MatchImmediately, stage.CheckMatch());
            List<Cell> benchmarks = Benchmarks(stage);
            Assert.Single(benchmarks);
            Assert.Equal(MatchType.THREE, benchmarks[0].matchType);
            Assert.Equal(new HashSet<Point> { new Point(1, 2), new Point(2, 2), new Point(3, 2) }, Matched(benchmarks[0]));
        }

        [Fact]
        public void RowOfFourIsARowMatchNotAThree()
        {
            var stage = BuildBoard(new Dictionary<Point, BlockInfo.Type>
            {
                [new Point(2, 6)] = BlockInfo.Type.KUKU,
                [new Point(3, 6)] = BlockInfo.Type.KUKU,
                [new Point(4, 6)] = BlockInfo.Type.KUKU,
                [new Point(5, 6)] = BlockInfo.Type.KUKU,
            });

            Assert.Equal(MatchImmediately, stage.CheckMatch());
            List<Cell> benchmarks = Benchmarks(stage);
            Assert.Single(benchmarks);
            Assert.Equal(MatchType.ROW, benchmarks[0].matchType);
            var row = new HashSet<Point> { new Point(2, 6), new Point(3, 6), new Point(4, 6), new Point(5, 6) };
            Assert.Equal(row, Matched(benchmarks[0]));
            foreach (Point p in row)
                Assert.Same(benchmarks[0], CellAt(stage, p.x, p.y).matchBenchmarkCell);
        }
    }
}
