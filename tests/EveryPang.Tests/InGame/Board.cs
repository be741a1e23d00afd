using System;
using System.Collections.Generic;
using System.Linq;
using EveryPang.Game;
using EveryPang.OutGame;
using EveryPang.Tests.WorldMap;
using UnityEngine;
using Xunit;

namespace EveryPang.Tests.InGame
{
    /// <summary>
    /// A stage played as a player plays it: the account's map (WorldMapSession: the Player's boot, login, the map), the
    /// stage's button, stage ready (ready items chosen there), start (cs_game_start), the board's scene "Game" and its
    /// opening, then touches on the board (a press on a cell and a drag to its neighbour, as GameManager reads them).
    /// The random numbers are seeded just before the start, so the board and its refills are the same every run.
    /// </summary>
    public sealed class Board
    {
        public WorldMapSession Session { get; private set; }
        /// <summary>Errors and exceptions the engine logged since the start (a failed wait reports them).</summary>
        public List<string> Errors { get; } = new List<string>();
        public GameServer.GameServer Server { get { return Session.Server; } }
        public GameManager Game { get { return GameManager.I; } }
        public GameStageManager Stage { get { return GameStageManager.I; } }
        public GameUIManager UI { get { return GameUIManager.I; } }

        /// <summary>The account's map (the stages before the given one cleared), the board's scene not entered yet.</summary>
        public static Board OnMap(int stage = 1, Action<WorldMapSession> account = null)
        {
            var b = new Board();
            b.Session = WorldMapSession.Start(x =>
            {
                for (int i = 1; i < stage; i++)
                    x.Clear(1, i);
                x.User.Heart = 5;
                if (account != null)
                    account(x);
            });
            b.m_LogStart = b.Server.Log.Count;
            Application.logMessageReceived += (text, stack, type) =>
            {
                if (type == LogType.Error || type == LogType.Exception)
                    b.Errors.Add(text + " " + (stack ?? "").Split('\n').FirstOrDefault(l => l.Contains("EveryPang.Game")));
            };
            return b;
        }

        /// <summary>The map with the stages before this one cleared, the stage's ready screen, its items chosen, start.</summary>
        public static Board Enter(int stage, int seed = 1, int[] readyItems = null, Action<WorldMapSession> account = null, bool open = true)
        {
            var b = OnMap(stage, account);
            b.Session.Stage(stage).OnClickBtn();
            b.Session.Settle();
            var ready = WorldMapSession.Sub<suStageReady>();
            Assert.NotNull(ready);
            foreach (int item in readyItems ?? new int[0])
                ready.ItemControls.First(c => c.cachedTableData.id == item).OnClickItem();
            UnityEngine.Random.InitState(seed);
            ready.OnClickStartBtn();
            Assert.True(b.Run(() => GameManager.I != null && GameManager.I.state != GameManager.State.WAIT, 600), "board scene" + b.Why());
            if (open)
                b.Open();
            return b;
        }

        /// <summary>The opening to its end (tutorials read and closed with OK), until the board takes a touch.</summary>
        public void Open()
        {
            Assert.True(Run(() =>
            {
                if (UI.tutorialDialog.isEnable && UI.tutorialDialog.isEnableSelectable)
                    UI.tutorialDialog.OnOkButtonDown();
                return TakesTouch;
            }, 3000), "no touch taken" + Why());
        }

        /// <summary>The board waits for a touch (GameManager in USER with its hint shown).</summary>
        public bool TakesTouch
        {
            get { return Game != null && Game.state == GameManager.State.USER && UI.hintObject.isEnable; }
        }

        /// <summary>Where the board is and what went wrong (for a failed wait).</summary>
        public string Why()
        {
            string where = GameManager.I == null ? "no board" : "state " + Game.state + " step " + typeof(GameManager)
                .GetField("_step", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Game)
                + " effects block " + BlockEffectBase.totalCount + " special " + BlockSpecialEffectBase.totalCount + " item " + ItemEffectBase.totalCount
                + " skill " + CharacterSkillEffectBase.totalCount + " mission " + MissionEffectBase.totalCount + " enemy " + EnemyEffectBase.totalCount
                + " turn bonus " + UITurnBonusEffect.totalCount;
            return "; " + where + "; errors: " + string.Join(" | ", Errors.Distinct().Take(5));
        }

        /// <summary>The board's blocks, a row a line (W H T Y L K B: the animals, R rainbow, lower case special, . none).</summary>
        public string Dump()
        {
            var sb = new System.Text.StringBuilder();
            for (int y = 0; y < StageInfo.yCellCount; y++)
            {
                for (int x = 0; x < StageInfo.xCellCount; x++)
                {
                    BlockBase block = Cell(x, y).linkBlock;
                    char ch = block == null ? '.' : "?.WHTYLKBRMPC"[Math.Min((int)block.blockInfo.type, 12)];
                    sb.Append(block != null && block.blockInfo.special != BlockInfo.Special.NONE ? char.ToLower(ch) : ch);
                }
                sb.Append('\n');
            }
            return sb.ToString();
        }

        /// <summary>Called every frame the test waits (to watch what happens meanwhile).</summary>
        public Action Watch { get; set; }

        public bool Run(Func<bool> until, int frames = 3000)
        {
            return EngineHost.RunUntil(() =>
            {
                if (Watch != null)
                    Watch();
                return until();
            }, frames);
        }

        public Cell Cell(int x, int y)
        {
            return Stage.cellArray[x, y];
        }

        public BlockInfo.Type Type(int x, int y)
        {
            Cell c = Cell(x, y);
            return c.linkBlock == null ? BlockInfo.Type.NONE : c.linkBlock.blockInfo.type;
        }

        /// <summary>A finger pressed on cell a and dragged to cell b (GameManager.ProcessMouseDown / ProcessMouse).</summary>
        public void Drag(Cell a, Cell b)
        {
            Vector3 pa = Camera.main.WorldToScreenPoint(a.transform.position);
            Vector3 pb = Camera.main.WorldToScreenPoint(b.transform.position);
            EngineHost.MouseDown(pa);
            EngineHost.MouseMove(pa);
            EngineHost.MouseMove(pb);
            EngineHost.MouseUp(pb);
            EngineHost.RunFrames(4);
        }

        /// <summary>A finger tapping a cell (press and release on it).</summary>
        public void Tap(Cell a)
        {
            Vector3 pa = Camera.main.WorldToScreenPoint(a.transform.position);
            EngineHost.MouseDown(pa);
            EngineHost.MouseMove(pa);
            EngineHost.MouseUp(pa);
            EngineHost.RunFrames(4);
        }

        /// <summary>A swap dragged, then frames until the board takes the next touch.</summary>
        public void Swap(int ax, int ay, int bx, int by)
        {
            Assert.True(Run(() => TakesTouch), "board busy" + Why());
            Drag(Cell(ax, ay), Cell(bx, by));
            Assert.True(Run(() => TakesTouch || Game.state == GameManager.State.SUCCESS || Game.state == GameManager.State.FAIL
                || UI.gameContinueDialog.isEnable), "board did not settle" + Why());
        }

        /// <summary>The move the hint shows, swapped.</summary>
        public void SwapHint()
        {
            Assert.True(Run(() => TakesTouch), "board busy" + Why());
            Cell a = Game.hintInfo.benchmarkCell;
            Cell to;
            switch (Game.hintInfo.state)
            {
                case EveryPang.Game.Define.HintInfo.State.UP: to = a.topCell; break;
                case EveryPang.Game.Define.HintInfo.State.DOWN: to = a.bottomCell; break;
                case EveryPang.Game.Define.HintInfo.State.LEFT: to = a.leftCell; break;
                default: to = a.rightCell; break;
            }
            Swap(a.coord.x, a.coord.y, to.coord.x, to.coord.y);
        }

        /// <summary>
        /// A swap that lines up three like blocks, one of them beside one of the given cells (e.g. a boss's), dragged;
        /// false when the board has none.
        /// </summary>
        public bool SwapBeside(IEnumerable<Cell> targets)
        {
            var beside = new HashSet<Cell>(targets.SelectMany(c => new[] { c.topCell, c.bottomCell, c.leftCell, c.rightCell }).Where(c => c != null));
            return SwapLining((c, moved) => beside.Contains(c) && (moved || c.linkFront == null && c.linkSkin == null));
        }

        /// <summary>A swap that lines up three like blocks, one of them as wanted (the cell, whether it is a moved one).</summary>
        public bool SwapLining(Func<Cell, bool, bool> wanted)
        {
            Assert.True(Run(() => TakesTouch), "board busy" + Why());
            // a block that moves (nothing over it), one that matches (a cover a match takes off)
            Func<Cell, bool> plain = c => c != null && !c.IsLock() && c.linkFront == null && c.linkSkin == null && c.linkBlock != null
                && c.linkBlock.blockInfo.IsMatchBlock() && c.linkBlock.blockInfo.special == BlockInfo.Special.NONE;
            Func<Cell, bool> matches = c => c != null && c.linkBlock != null && c.linkBlock.blockInfo.IsMatchBlock()
                && (c.linkFront == null || c.linkFront.GetNormalDestroyKind() == ObjectBase.DestroyKind.DIRECT)
                && (c.linkSkin == null || c.linkSkin.GetNormalDestroyKind() == ObjectBase.DestroyKind.DIRECT);
            foreach (Cell a in Stage.cellList.list.OrderBy(c => c.coord.y).ThenBy(c => c.coord.x).ToList())
            {
                foreach (Cell to in new[] { a.rightCell, a.bottomCell })
                {
                    if (!plain(a) || !plain(to) || a.linkBlock.blockInfo.type == to.linkBlock.blockInfo.type)
                        continue;
                    Func<Cell, BlockInfo.Type> type = c => c == a ? to.linkBlock.blockInfo.type : c == to ? a.linkBlock.blockInfo.type
                        : matches(c) ? c.linkBlock.blockInfo.type : BlockInfo.Type.NONE;
                    foreach (Cell moved in new[] { a, to })
                    {
                        foreach (bool across in new[] { true, false })
                        {
                            var line = new List<Cell> { moved };
                            for (Cell c = across ? moved.leftCell : moved.topCell; c != null && type(c) == type(moved); c = across ? c.leftCell : c.topCell)
                                line.Add(c);
                            for (Cell c = across ? moved.rightCell : moved.bottomCell; c != null && type(c) == type(moved); c = across ? c.rightCell : c.bottomCell)
                                line.Add(c);
                            if (line.Count >= 3 && line.Any(c => wanted(c, c == a || c == to)))
                            {
                                Swap(a.coord.x, a.coord.y, to.coord.x, to.coord.y);
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>The cells matched with the given block type on the board now (none after a settled turn).</summary>
        public int Count(Func<Cell, bool> where)
        {
            return Stage.cellList.list.Count(c => c != null && where(c));
        }

        public int Score { get { return (int)Game.score; } }
        public int Turn { get { return (int)Game.turn; } }
        public int MissionLeft { get { return (int)Game.missionBoard.missionBoardInfo.remainCount; } }

        int m_LogStart;

        /// <summary>The requests of this page the server got from the game since the map opened, in order.</summary>
        public List<Dictionary<string, string>> Sent(string page)
        {
            return Server.Log.Skip(m_LogStart).Where(x => x.Page == "cs_" + page).Select(x => x.Fields).ToList();
        }

        /// <summary>Frames until the map is back (the board's scene left).</summary>
        public void BackOnMap()
        {
            Assert.True(Run(() => WorldMapSession.MainMenu != null, 3000), "map");
            Session.Settle();
        }
    }
}
