using System;
using System.Linq;
using EveryPang.OutGame;
using MyData.Data;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using static EveryPang.Tests.Shop.ShopHost;

namespace EveryPang.Tests.Shop
{
    // The ruby shop (POP_RubyShop) buying through the store stand-in: cs_payload, the store, then the server's grant.
    public class RubyShopTests
    {
        [Fact]
        public void UnpaidPurchaseGrantsNothingAndReportsBuyError()
        {
            Start(u => { });
            int from = Server.Log.Count, confirmed = StandInStore.Confirmed.Count;
            var shop = Popup<suRubyShop>(eOutGamePopUpUIType.POP_RubyShop);

            shop.GetComponentsInChildren<RubyItem>()[0].OnClickItem();
            EngineHost.RunFrames(30);

            Assert.Equal(1, Sent("cs_payload", from));
            Assert.Equal(1, Sent("cs_buy_error", from));
            Assert.Equal(0, Sent("cs_buy_ruby", from));
            Assert.Contains("500103:0", User.BuyErrors);
            Assert.Equal(0, Have.GetGoodsCount(eGoodsType.Ruby));
            Assert.Equal(0, User.Ruby);
            Assert.Equal(confirmed, StandInStore.Confirmed.Count);
            Assert.Equal(eOutGamePopUpUIType.POP_OneBtn, UI.CurPopUpUI_.GetUIType());
        }

        [Fact]
        public void PaidPurchaseGrantsTheRubiesOnce()
        {
            Start(u => { });
            int from = Server.Log.Count, confirmed = StandInStore.Confirmed.Count;
            var shop = Popup<suRubyShop>(eOutGamePopUpUIType.POP_RubyShop);
            RubyItem item = shop.GetComponentsInChildren<RubyItem>().First(i => i.cachedPriceTable.product_id == 500104);

            StandInStore.PayNextPurchase(true);
            item.OnClickItem();
            EngineHost.RunFrames(30);

            // 165 rubies (150 and a bonus of 15), confirmed to the store after the server's grant
            Assert.Equal(1, Sent("cs_buy_ruby", from));
            Assert.Equal(165, Have.GetGoodsCount(eGoodsType.Ruby));
            Assert.Equal(165, User.Ruby);
            Assert.Equal(confirmed + 1, StandInStore.Confirmed.Count);

            // the confirmed purchase carries no receipt any more: reporting it again grants nothing
            Product bought = StandInStore.Confirmed.Last();
            from = Server.Log.Count;
            NetworkManager.Instance.BuyInappConfirm(bought, null);
            EngineHost.RunFrames(30);
            Assert.Equal(0, Sent("cs_buy_ruby", from));

            // the next purchase is unpaid again
            UI.ClosePopUpUI();
            shop = Popup<suRubyShop>(eOutGamePopUpUIType.POP_RubyShop);
            shop.GetComponentsInChildren<RubyItem>().First(i => i.cachedPriceTable.product_id == 500104).OnClickItem();
            EngineHost.RunFrames(30);
            Assert.Equal(1, Sent("cs_buy_error", from));
            Assert.Equal(165, Have.GetGoodsCount(eGoodsType.Ruby));
            Assert.Equal(165, User.Ruby);
        }

        [Fact]
        public void OneTimePackageCannotBeBoughtTwice()
        {
            Start(u => { });
            int from = Server.Log.Count;
            var shop = Popup<suRubyShop>(eOutGamePopUpUIType.POP_RubyShop);
            SpecialItem package = shop.GetComponentsInChildren<SpecialItem>().Single();
            Assert.Equal(600002, package.cachedTableData.package_id);

            StandInStore.PayNextPurchase(true);
            package.OnClickItem();
            EngineHost.RunFrames(30);

            // the character and rubies of mst_package_all go to the mailbox
            Assert.Equal(1, Sent("cs_package_character", from));
            Assert.Contains(600002, User.Bought);
            Assert.Contains(User.Mails, m => m.GoodsType == (int)eGoodsType.Character && m.GoodsPrice == 203101);
            Assert.True(UserInfoManager.Instance.OnceInappInfo.IsBuyOnceInapp(600002));
            Assert.False(package.gameObject.activeSelf);

            // bought once: the shop no longer offers it, after a restart too, and the server refuses a new payload
            Restart();
            Assert.True(UserInfoManager.Instance.OnceInappInfo.IsBuyOnceInapp(600002));
            shop = Popup<suRubyShop>(eOutGamePopUpUIType.POP_RubyShop);
            Assert.Empty(shop.GetComponentsInChildren<SpecialItem>());

            from = Server.Log.Count;
            StandInStore.PayNextPurchase(true);
            NetworkManager.Instance.BuyInappFromSpecial(() => { }, DataManager.Getmst_package_prices().First(p => p.package_id == 600002));
            EngineHost.RunFrames(30);
            Assert.Contains(Server.Log.Skip(from), x => x.Page == "cs_payload" && x.Answer.Contains("\"error\":5"));
            Assert.Equal(0, Sent("cs_package_character", from));
        }

        [Fact]
        public void StarterPackIsSoldOnce()
        {
            Start(u => { });
            int from = Server.Log.Count;
            var shop = Popup<suRubyShop>(eOutGamePopUpUIType.POP_RubyShop);
            PackageItem starter = shop.GetComponentsInChildren<PackageItem>().First(i => i.cachedPriceTable.product_id == 500201);

            StandInStore.PayNextPurchase(true);
            starter.OnClickItem();
            EngineHost.RunFrames(30);

            Assert.Equal(1, Sent("cs_package_starter_buy", from));
            Assert.Contains(500201, User.Bought);
            Assert.Contains(User.Mails, m => m.GoodsType == (int)eGoodsType.Gold && m.GoodsVol == 5000);
            UI.ClosePopUpUI();
            EngineHost.RunFrames(10);
            Assert.True(shop.gameObject.activeInHierarchy);
            Assert.DoesNotContain(shop.GetComponentsInChildren<PackageItem>(), i => i.cachedPriceTable.product_id == 500201);

            // the server refuses a second payload for it
            from = Server.Log.Count;
            NetworkManager.Instance.BuyInappFromStarterPack(() => { }, DataManager.Getmst_product_sets().First(p => p.product_id == 500201));
            EngineHost.RunFrames(30);
            Assert.Contains(Server.Log.Skip(from), x => x.Page == "cs_payload" && x.Answer.Contains("\"error\":5"));
        }

        [Fact]
        public void MonthlyPassEndsAfterItsDays()
        {
            Start(u => { });
            int from = Server.Log.Count;
            var shop = Popup<suRubyShop>(eOutGamePopUpUIType.POP_RubyShop);
            MonthlyPackageItem pass = shop.GetComponentsInChildren<MonthlyPackageItem>().First(i => i.cachedPriceTable.product_id == 510101);

            StandInStore.PayNextPurchase(true);
            pass.OnClickItem();
            EngineHost.RunFrames(30);

            // 150 rubies at once by mail; 29 more days after today
            Assert.Equal(1, Sent("cs_buy_monthly", from));
            Assert.Contains(User.Mails, m => m.GoodsType == (int)eGoodsType.Ruby && m.GoodsVol == 150);
            Assert.True(UserInfoManager.Instance.MonthlyInfo.IsAlreadyBuy());
            Assert.Equal(29, UserInfoManager.Instance.MonthlyInfo.cachedMonthlyData.end_time);

            // thirty days later the pass has ended: its daily rubies came, and it is for sale again
            DateTime later = DateTime.UtcNow.AddDays(30);
            Server.Clock = () => later;
            Restart();
            Assert.False(UserInfoManager.Instance.MonthlyInfo.IsAlreadyBuy());
            Assert.Equal(30, User.Mails.Count(m => m.GoodsType == (int)eGoodsType.Ruby && m.GoodsVol == 10));
            shop = Popup<suRubyShop>(eOutGamePopUpUIType.POP_RubyShop);
            Assert.Contains(shop.GetComponentsInChildren<MonthlyPackageItem>(), i => i.cachedPriceTable.product_id == 510101);

            // a running pass is not on sale: the second pass bought, the shop (back from the notice) offers it no more
            StandInStore.PayNextPurchase(true);
            shop.GetComponentsInChildren<MonthlyPackageItem>().First(i => i.cachedPriceTable.product_id == 510102).OnClickItem();
            EngineHost.RunFrames(30);
            UI.ClosePopUpUI();
            EngineHost.RunFrames(10);
            Assert.True(shop.gameObject.activeInHierarchy);
            Assert.DoesNotContain(shop.GetComponentsInChildren<MonthlyPackageItem>(), i => i.cachedPriceTable.product_id == 510102);
        }

        [Fact]
        public void MonthlyPassDailyRubiesShowOnTheMapTheNextDay()
        {
            Start(u => { });
            var shop = Popup<suRubyShop>(eOutGamePopUpUIType.POP_RubyShop);
            StandInStore.PayNextPurchase(true);
            shop.GetComponentsInChildren<MonthlyPackageItem>().First(i => i.cachedPriceTable.product_id == 510101).OnClickItem();
            EngineHost.RunFrames(30);

            // the next day the app starts again: the map's opening popups, closed as a player does, up to the pass's daily reward
            DateTime tomorrow = DateTime.UtcNow.AddDays(1);
            Server.Clock = () => tomorrow;
            Restart(false);
            uOutGamePopUpUIBase pressed = null;
            Until(() =>
            {
                if (UI.CurPopUpUI_ is popMonthlyGet)
                    return true;
                if (UI.CurPopUpUI_ != null && UI.CurPopUpUI_ != pressed)
                    (pressed = UI.CurPopUpUI_).OnClickClose();
                return false;
            }, "POP_MonthlyGet");

            // day 2 of the pass: its 10 rubies in the mailbox
            var got = (popMonthlyGet)UI.CurPopUpUI_;
            Assert.StartsWith(string.Format(StringLocalUtil.GetStrTable("store_daily_ruby_03"), 2), got.descriptionLabel.text);
            Assert.Contains(UserInfoManager.Instance.MailInfo.giftMailList, m => m.recievedInfo_.goods_type == (int)eGoodsType.Ruby && m.recievedInfo_.goods_vol == 10);
        }
    }
}
