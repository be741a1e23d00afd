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
    // The lucky capsule (SU_LuckyCapsule): free / gold / ruby / ticket capsules (cs_lucky_capsule), the free-capsule timer.
    public class LuckyCapsuleTests
    {
        // The capsule effect, then the prize's popup, closed as its button does; the prize is applied on closing.
        static void OpenTheCapsule()
        {
            Until(() => UI.CurPopUpUI_ is popItemGet || UI.CurSubUI_ is suCharacterGet, "the prize's popup");
            if (UI.CurPopUpUI_ is popItemGet get)
                get.OnClickConfirm();
            else
                ((suCharacterGet)UI.CurSubUI_).OnClickConfirm();
            Until(() => UI.CurPopUpUI_ == null && UI.CurSubUI_ is suLuckyCapsule, "the prize's popup closed");
            EngineHost.RunFrames(10);
        }

        // What the server gave is what the client has.
        static void AssertSameAsServer()
        {
            UserState u = User;
            foreach (eGoodsType t in new[] { eGoodsType.Gold, eGoodsType.Ruby, eGoodsType.Heart, eGoodsType.CapsuleTicket })
                Assert.Equal(u.GetGoods((int)t), Have.GetGoodsCount(t));
            foreach (var item in u.Items)
                Assert.Equal(item.Value, UserInfoManager.Instance.GetItemInfo(item.Key).vol);
            foreach (var piece in u.Pieces)
                Assert.Equal(piece.Value, UserInfoManager.Instance.UserInfo.characterPuzzleInfo.SearchCharInfoFromIdx(piece.Key).piece);
        }

        static int Prizes(UserState u)
        {
            return u.Gold + u.Ruby + u.Heart + u.Items.Values.Sum() + u.Pieces.Values.Sum(p => p.Count(c => c == '1')) + u.Characters.Count;
        }

        [Fact]
        public void FreeCapsuleGivesAPrizeAndStartsTheTimer()
        {
            Start(u => { });
            int before = Prizes(User), from = Server.Log.Count;
            var capsule = Sub<suLuckyCapsule>(eOutGameSubUIType.SU_LuckyCapsule);
            Assert.True(Have.IsPossibleToUseFreeLuckyCapsule());

            capsule.OnClickBuyButton_Free();
            OpenTheCapsule();

            Assert.Equal(1, Server.Log.Skip(from).Count(x => x.Page == "cs_lucky_capsule" && x.Fields["lucky_capsule_id"] == "30001"));
            Assert.True(Prizes(User) > before);
            AssertSameAsServer();

            // the next free capsule waits MST_CONFIG.free_capsule_time hours, on the server and on the timer
            int hours = DataManager.GetMST_CONFIG(1).free_capsule_time;
            Assert.True(User.FreeCapsuleAt > DateTime.UtcNow.AddHours(hours - 1));
            Assert.False(Have.IsPossibleToUseFreeLuckyCapsule());
            Assert.InRange(Have.GetRemainSecond(), hours * 3600 - 60, hours * 3600);
            EngineHost.RunFrames(10);
            string left = (hours - 1).ToString("00") + ":59:";
            Assert.Contains(capsule.GetComponentsInChildren<UILabel>(), l => l.text.StartsWith(left) && l.text.Length == 8);
            from = Server.Log.Count;
            capsule.OnClickBuyButton_Free();
            EngineHost.RunFrames(30);
            Assert.Equal(0, Sent("cs_lucky_capsule", from));
        }

        [Fact]
        public void RubyCapsuleSpendsRubies()
        {
            Start(u => u.Ruby = 25);
            int price = DataManager.Getmst_capsule(33001).goods_vol, from = Server.Log.Count;
            var capsule = Sub<suLuckyCapsule>(eOutGameSubUIType.SU_LuckyCapsule);

            capsule.OnClickBuyButton_Ruby();
            OpenTheCapsule();

            Assert.Equal(1, Sent("cs_lucky_capsule", from));
            Assert.True(User.Ruby <= 25 - price + 5); // the prize may be rubies too
            AssertSameAsServer();
        }

        [Fact]
        public void TicketCapsuleSpendsATicket()
        {
            Start(u => u.TicketCapsule = 1);
            int from = Server.Log.Count;
            var capsule = Sub<suLuckyCapsule>(eOutGameSubUIType.SU_LuckyCapsule);

            capsule.OnClickBuyButton_Ticket();
            OpenTheCapsule();

            Assert.Equal(1, Server.Log.Skip(from).Count(x => x.Page == "cs_lucky_capsule" && x.Fields["lucky_capsule_id"] == "31001"));
            Assert.Equal(0, User.TicketCapsule);
            AssertSameAsServer();
        }

        [Fact]
        public void GoldCapsuleWithoutEnoughGoldIsRefused()
        {
            Start(u => u.Gold = 10);
            int from = Server.Log.Count;
            var capsule = Sub<suLuckyCapsule>(eOutGameSubUIType.SU_LuckyCapsule);

            capsule.OnClickBuyButton_Gold();
            EngineHost.RunFrames(30);

            Assert.Equal(0, Sent("cs_lucky_capsule", from));
            Assert.Equal(10, User.Gold);
            Assert.Equal(10, Have.GetGoodsCount(eGoodsType.Gold));
            Assert.Equal(eOutGamePopUpUIType.POP_TwoBtn, UI.CurPopUpUI_.GetUIType());
        }
    }
}
