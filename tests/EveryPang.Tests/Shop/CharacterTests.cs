using System;
using System.Linq;
using EveryPang.GameServer;
using EveryPang.OutGame;
using MyData.Data;
using UnityEngine;
using Xunit;
using static EveryPang.Tests.Shop.ShopHost;

namespace EveryPang.Tests.Shop
{
    // Characters: the gacha (cs_char_random, cs_char_ticket) and the character get screen, the character screen
    // (harvest skill cs_char_skill_get, puzzle), the character info's change (cs_char_change), a player's character list.
    public class CharacterTests
    {
        // The client's characters are the server's (index, kind, level).
        static void AssertSameCharacters()
        {
            var client = UserInfoManager.Instance.UserInfo.characterInfo.characterInfos.Select(c => c.char_idx + ":" + c.char_midx + ":" + c.lv).OrderBy(x => x);
            var server = User.Characters.Values.Select(c => c.CharIdx + ":" + c.CharMidx + ":" + c.Lv).OrderBy(x => x);
            Assert.Equal(server, client);
        }

        static void WaitCharacterGet()
        {
            Until(() => UI.CurSubUI_ is suCharacterGet, "the character get screen");
            EngineHost.RunFrames(10);
        }

        [Fact]
        public void GoldGachaGivesACharacter()
        {
            Start(u => u.Gold = 1500);
            int price = DataManager.Getmst_character_randombox(11001).goods_vol, from = Server.Log.Count;
            int levels = User.Characters.Values.Sum(c => c.Lv);
            var gacha = Main<muCharGacha>(eOutGameMainUIType.MU_CharGacha);

            gacha.OnClickGold01();
            WaitCharacterGet();

            Assert.Equal(1, Server.Log.Skip(from).Count(x => x.Page == "cs_char_random" && x.Fields["randombox_id"] == "11001"));
            Assert.Equal(1500 - price, User.Gold);
            Assert.Equal(1500 - price, Have.GetGoodsCount(eGoodsType.Gold));
            Assert.Equal(levels + 1, User.Characters.Values.Sum(c => c.Lv)); // a new character, or a level for one already had
            AssertSameCharacters();
        }

        [Fact]
        public void RubyGachaWithoutEnoughRubiesIsRefused()
        {
            Start(u => u.Ruby = 5);
            int from = Server.Log.Count;
            var gacha = Main<muCharGacha>(eOutGameMainUIType.MU_CharGacha);

            gacha.OnClickRuby01();
            EngineHost.RunFrames(30);

            Assert.Equal(0, Sent("cs_char_random", from));
            Assert.Equal(5, User.Ruby);
            Assert.Single(User.Characters);
            Assert.Equal(eOutGamePopUpUIType.POP_TwoBtn, UI.CurPopUpUI_.GetUIType());
        }

        [Fact]
        public void TicketGachaSpendsATicket()
        {
            Start(u => u.TicketNormal = 1);
            int from = Server.Log.Count;
            var gacha = Main<muCharGacha>(eOutGameMainUIType.MU_CharGacha);
            Assert.True(gacha.gachaGoldFree.activeSelf);

            gacha.OnClickGold10();
            WaitCharacterGet();

            Assert.Equal(1, Server.Log.Skip(from).Count(x => x.Page == "cs_char_ticket" && x.Fields["type"] == "7"));
            Assert.Equal(0, User.TicketNormal);
            Assert.Equal(0, Have.GetGoodsCount(eGoodsType.CouponNormal));
            AssertSameCharacters();
        }

        [Fact]
        public void CharacterInfoChangesTheCharacter()
        {
            Character other = null;
            Start(u =>
            {
                other = AddCharacter(u, 202101);
                foreach (Character c in u.Characters.Values)
                    c.SkillReadyAt = DateTime.UtcNow.AddDays(1); // harvests not ready: a click shows the info
            });
            int from = Server.Log.Count;
            var screen = Main<muCharacter>(eOutGameMainUIType.MU_Character);
            CharacterItem item = screen.GetComponentsInChildren<CharacterItem>().First(i => i.CharData != null && i.CharData.char_idx == other.CharIdx);

            item.OnClickItem();
            EngineHost.RunFrames(10);
            var info = (popCharInfo)UI.CurSubUI_;
            info.OnClickConfirm();
            EngineHost.RunFrames(30);

            Assert.Equal(1, Sent("cs_char_change", from));
            Assert.Equal(other.CharIdx, User.CharIdx);
            Assert.Equal(other.CharIdx, UserInfoManager.Instance.SelectCharIDX);
            Assert.Equal(202101, UserInfoManager.Instance.SelectCharMIDX);
        }

        [Fact]
        public void ReadyHarvestSkillGivesItsGoods()
        {
            Start(u => u.Characters.Values.Single().SkillReadyAt = DateTime.MinValue); // 201101 harvests 100 gold, ready
            int from = Server.Log.Count;
            var screen = Main<muCharacter>(eOutGameMainUIType.MU_Character);
            CharacterItem item = screen.GetComponentsInChildren<CharacterItem>().First(i => i.CharData != null && i.CharData.char_midx == 201101);
            Assert.True(item.SkillComplete);

            item.OnClickItem();
            EngineHost.RunFrames(30);

            Assert.Equal(1, Sent("cs_char_skill_get", from));
            Assert.Equal(100, User.Gold);
            Assert.Equal(100, Have.GetGoodsCount(eGoodsType.Gold));
            Assert.False(item.SkillComplete);
            Assert.True(User.Characters.Values.Single().SkillReadyAt > DateTime.UtcNow);
        }

        [Fact]
        public void PuzzleTabShowsTheCollectedPieces()
        {
            Start(u => u.Pieces[203101] = "110000000000000");
            var screen = Main<muCharacter>(eOutGameMainUIType.MU_Character);
            screen.OnClickPuzzleList(true);
            EngineHost.RunFrames(10);
            CharacterItem card = screen.GetComponentsInChildren<CharacterItem>().First(i => i.CharacterMIDX == 203101);

            card.OnClickItem();
            EngineHost.RunFrames(10);

            var puzzle = (suCharacterPuzzle)UI.CurSubUI_;
            Assert.Equal(eOutGameSubUIType.SU_CharacterPuzzle, puzzle.GetUIType());
            Assert.Equal(2, puzzle.GetComponentsInChildren<uPuzzleItem>().Count(p => p.puzzleIcon.gameObject.activeSelf));
        }

        [Fact]
        public void SpecialPieceShowsItsDescription()
        {
            Start(u => u.Pieces[204101] = "10000000000000000000"); // 204101's pieces are special (piece_kind 2)
            var screen = Main<muCharacter>(eOutGameMainUIType.MU_Character);
            screen.OnClickPuzzleList(true);
            EngineHost.RunFrames(10);
            screen.GetComponentsInChildren<CharacterItem>().First(i => i.CharacterMIDX == 204101).OnClickItem();
            EngineHost.RunFrames(10);

            ((suCharacterPuzzle)UI.CurSubUI_).GetComponentsInChildren<uPuzzleItem>().First(p => p.puzzleIcon.gameObject.activeSelf).OnClick();
            EngineHost.RunFrames(10);

            Assert.Equal(eOutGamePopUpUIType.POP_SpecialPuzzleDesc, UI.CurPopUpUI_.GetUIType());
        }

        [Fact]
        public void UserCharListShowsMyCharacters()
        {
            Start(u => AddCharacter(u, 203101));
            var list = Sub<suUserCharList>(eOutGameSubUIType.SU_UserCharList, new UserCharListUIOpenOption { uid_ = UserInfoManager.Instance.uid });

            var shown = list.GetComponentsInChildren<CharacterItem>().Where(i => i.CharData != null).Select(i => i.CharData.char_midx).OrderBy(x => x);
            Assert.Equal(new[] { 201101, 203101 }, shown);
        }
    }
}
