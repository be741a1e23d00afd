using System.Collections.Generic;
using System.Linq;
using EveryPang.Game;
using EveryPang.OutGame;
using EveryPang.Tests.WorldMap;
using Xunit;

namespace EveryPang.Tests.InGame
{
    // The in-game items, chosen on the item window and used with a touch on the board: hammer (one block),
    // free swap (no match needed), shuffle, cross (a row and a column); each spent through cs_game_use_item, none costs
    // a turn; an item the player has none of is bought on the spot (POP_BuyItem, cs_item_buy).
    public class G11_ItemTests
    {
        static BlockInfo.Type[] Column(Board b, int x)
        {
            return Enumerable.Range(1, 9).Select(y => b.Type(x, y)).ToArray();
        }

        static List<BlockInfo.Type> All(Board b)
        {
            return b.Stage.cellList.list.Where(c => c != null && c.linkBlock != null).Select(c => c.linkBlock.blockInfo.type).OrderBy(t => t).ToList();
        }

        [Fact]
        public void G11_Items_HammerFreeSwapShuffleCross_SpentOnTheServer()
        {
            // stage 27: score 100000 in 20 turns (+2, the character's start skill); one of each item but the cross
            var b = Board.Enter(27, account: x =>
            {
                x.User.Heart = 5;
                x.User.Ruby = 20;
                x.User.Items[120010] = x.User.Items[120020] = x.User.Items[120030] = 1;
            });
            Assert.Equal(22, b.Turn);
            var window = b.UI.itemWindow;

            // hammer on (7,8): that block goes (20 points), the column above falls by one
            var column = Column(b, 7);
            window.GetItemButton(120020).OnButtonDown();
            Assert.Equal(120020, b.Game.selectItemId);
            Assert.True(window.GetItemButton(120020).select);
            b.Tap(b.Cell(7, 8));
            Assert.True(b.Run(() => b.TakesTouch));
            Assert.Equal(column.Take(7), Column(b, 7).Skip(1).Take(7));
            Assert.Equal(column[8], b.Type(7, 9));
            Assert.Equal(20, b.Score);
            Assert.Equal(0, b.Session.User.ItemCount(120020));
            Assert.True(window.GetItemButton(120020).plusIcon.gameObject.activeSelf);

            // free swap of (6,6) and (7,6): swapped though nothing lines up
            BlockInfo.Type left = b.Type(6, 6), right = b.Type(7, 6);
            window.GetItemButton(120030).OnButtonDown();
            b.Drag(b.Cell(6, 6), b.Cell(7, 6));
            Assert.True(b.Run(() => b.TakesTouch));
            Assert.Equal(right, b.Type(6, 6));
            Assert.Equal(left, b.Type(7, 6));
            Assert.Equal(20, b.Score);

            // shuffle: a touch on the board; the same blocks elsewhere, no line, a move left
            var blocks = All(b);
            var before = b.Stage.cellList.list.Where(c => c != null && c.linkBlock != null).ToDictionary(c => c, c => c.linkBlock.blockInfo.type);
            window.GetItemButton(120010).OnButtonDown();
            b.Tap(b.Cell(5, 5));
            Assert.True(b.Run(() => b.TakesTouch));
            Assert.Equal(blocks, All(b));
            Assert.True(before.Count(kv => kv.Key.linkBlock.blockInfo.type != kv.Value) > 20);
            Assert.Equal(0, b.Stage.CheckMatch());
            Assert.True(b.Stage.CheckEnableMatch());

            // no cross: its button opens the item shop; 5 rubies buy one
            window.GetItemButton(120040).OnButtonDown();
            Assert.Equal(0, b.Game.selectItemId);
            var buy = WorldMapSession.Pop<popReadyItemBuy>();
            Assert.NotNull(buy);
            buy.OnClickLeftBuy();
            Assert.True(b.Run(() => WorldMapSession.Pop<popItemGet>() != null, 300), "item got");
            WorldMapSession.Pop<popItemGet>().OnClickConfirm();
            Assert.True(b.Run(() => WorldMapSession.Pop<popReadyItemBuy>() != null, 300));    // back on the shop: closed
            WorldMapSession.Pop<popReadyItemBuy>().OnClickClose();
            Assert.True(b.Run(() => OutGameUIManager.Instance.CurPopUpUI_ == null, 300));
            Assert.Equal(15, b.Session.User.Ruby);
            Assert.Equal("1", window.GetItemButton(120040).countLabel.text);

            // cross on (4,5): row 5 and column 4 go (1500 and 20 a block, then what falls in)
            window.GetItemButton(120040).OnButtonDown();
            b.Tap(b.Cell(4, 5));
            Assert.True(b.Run(() => b.TakesTouch));
            Assert.True(b.Score >= 20 + 1500 + 15 * 20, "score " + b.Score);
            Assert.Equal(72, b.Count(c => c.linkBlock != null));
            Assert.Equal(0, b.Session.User.ItemCount(120040));

            Assert.Equal(new[] { 120020, 120030, 120010, 120040 },
                b.Sent("game_use_item").Select(f => int.Parse(f["item_info"].Split("\"item_midx\":")[1].Split(',')[0])));
            Assert.Equal(22, b.Turn);
            Assert.Equal(0, WorldMapSession.Info.itemInfo.GetItemInfo(120010)?.vol ?? 0);
        }
    }
}
