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
        public GameServer.GameServer Server { get { return Session.Server; } }
        public GameManager Game { get { return GameManager.I; } }
        public GameStageManager Stage { get { return GameStageManager.I; } }
        public GameUIManager UI { get { return GameUIManager.I; } }

        /// <summary>The map with the stages before this one cleared, the stage's ready screen, its items chosen, start.</summary>
        public static Board Enter(int stage, int seed = 1, int[] readyItems = null, Action<WorldMapSession> account = null, bool open = true)
        {
            var b = new Board();
            b.Session = WorldMapSession.Start(x =>
            {
                for (int i = 1; i < stage; i++)
                    x.Clear(1, i);
                if (account != null)
                    account(x);
            });
            b.Session.Stage(stage).OnClickBtn();
            b.Session.Settle();
            var ready = WorldMapSession.Sub<suStageReady>();
            Assert.NotNull(ready);
            foreach (int item in readyItems ?? new int[0])
                ready.ItemControls.First(c => c.cachedTableData.id == item).OnClickItem();
            UnityEngine.Random.InitState(seed);
            ready.OnClickStartBtn();
            Assert.True(b.Run(() => GameManager.I != null && GameManager.I.state != GameManager.State.WAIT, 600), "board scene");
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
            }, 3000), "no touch taken; state " + Game.state);
        }

        /// <summary>The board waits for a touch (GameManager in USER with its hint shown).</summary>
        public bool TakesTouch
        {
            get { return Game != null && Game.state == GameManager.State.USER && UI.hintObject.isEnable; }
        }

        public bool Run(Func<bool> until, int frames = 3000)
        {
            return EngineHost.RunUntil(until, frames);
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
            Assert.True(Run(() => TakesTouch), "board busy");
            Drag(Cell(ax, ay), Cell(bx, by));
            Assert.True(Run(() => TakesTouch || Game.state == GameManager.State.SUCCESS || Game.state == GameManager.State.FAIL
                || UI.gameContinueDialog.isEnable), "board did not settle; state " + Game.state);
        }

        /// <summary>The cells matched with the given block type on the board now (none after a settled turn).</summary>
        public int Count(Func<Cell, bool> where)
        {
            return Stage.cellList.list.Count(c => c != null && where(c));
        }

        public int Score { get { return (int)Game.score; } }
        public int Turn { get { return (int)Game.turn; } }
        public int MissionLeft { get { return (int)Game.missionBoard.missionBoardInfo.remainCount; } }

        /// <summary>The requests of this page the server got, in order.</summary>
        public List<Dictionary<string, string>> Sent(string page)
        {
            return Server.Log.Where(x => x.Page == "cs_" + page).Select(x => x.Fields).ToList();
        }

        /// <summary>Frames until the map is back (the board's scene left).</summary>
        public void BackOnMap()
        {
            Assert.True(Run(() => WorldMapSession.MainMenu != null, 3000), "map");
            Session.Settle();
        }
    }
}
