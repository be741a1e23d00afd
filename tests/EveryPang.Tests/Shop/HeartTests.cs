using System;
using System.Linq;
using EveryPang.OutGame;
using MyData.Data;
using UnityEngine;
using Xunit;
using static EveryPang.Tests.Shop.ShopHost;

namespace EveryPang.Tests.Shop
{
    // Hearts: the heart charge popup (cs_heart_buy, prices from MST_CONFIG), recharge over time, cs_heart_info on a heart error.
    public class HeartTests
    {
        [Fact]
        public void HeartChargeBuysHeartsWithRubies()
        {
            Start(u => { u.Ruby = 100; u.Heart = 1; });
            int from = Server.Log.Count;
            var charge = Popup<suHeartCharge>(eOutGamePopUpUIType.POP_HeartCharge);

            charge.OnClickChargeFive();
            EngineHost.RunFrames(30);

            int price = DataManager.GetMST_CONFIG(1).heart_buy_price;
            Assert.Equal(1, Sent("cs_heart_buy", from));
            Assert.Equal(6, Have.GetGoodsCount(eGoodsType.Heart));
            Assert.Equal(6, User.Heart);
            Assert.Equal(100 - price, Have.GetGoodsCount(eGoodsType.Ruby));
            Assert.Equal(100 - price, User.Ruby);
        }

        [Fact]
        public void HeartChargeWithoutEnoughRubiesIsRefused()
        {
            Start(u => { u.Ruby = 2; u.Heart = 1; });
            int from = Server.Log.Count;
            var charge = Popup<suHeartCharge>(eOutGamePopUpUIType.POP_HeartCharge);

            charge.OnClickChargeOne();
            EngineHost.RunFrames(30);

            Assert.Equal(0, Sent("cs_heart_buy", from));
            Assert.Equal(1, Have.GetGoodsCount(eGoodsType.Heart));
            Assert.Equal(2, User.Ruby);
            Assert.Equal(eOutGamePopUpUIType.POP_TwoBtn, UI.CurPopUpUI_.GetUIType());
        }

        [Fact]
        public void HeartsRechargeOverTime()
        {
            Start(u => u.Heart = 3);
            int charge = DataManager.GetMST_CONFIG(1).heart_charge_time;
            Assert.Equal(3, Have.GetGoodsCount(eGoodsType.Heart));
            Assert.Equal(charge, Have.RecievedHeartRechargeRemainSecond_);
            var popup = Popup<suHeartCharge>(eOutGamePopUpUIType.POP_HeartCharge);
            UILabel timer = popup.GetComponentInChildren<uHeartRechargeTimer>().GetComponentInChildren<UILabel>();
            Assert.Matches("^[23][0-9]:[0-5][0-9]$", timer.text); // the next heart in about 30 minutes

            // one charge time later (stand-in time) one heart came back, and the next one is on its way
            float frameTime = EngineHost.FrameTime;
            EngineHost.FrameTime = 60;
            try
            {
                EngineHost.RunFrames(charge / 60 + 1);
            }
            finally
            {
                EngineHost.FrameTime = frameTime;
            }
            Assert.Equal(4, Have.GetGoodsCount(eGoodsType.Heart));
            Assert.True(Have.RecievedHeartRechargeRemainSecond_ > 0);
            Assert.Matches("^[0-9][0-9]:[0-5][0-9]$", timer.text);
        }

        [Fact]
        public void HeartErrorAsksTheServerForHearts()
        {
            Start(u => u.Ruby = 100);
            User.Heart = 14; // bought on another device meanwhile
            int from = Server.Log.Count;
            var charge = Popup<suHeartCharge>(eOutGamePopUpUIType.POP_HeartCharge);

            charge.OnClickChargeFive();
            EngineHost.RunFrames(30);

            // the server refuses (error 26: hearts over the maximum) and the client asks for the hearts
            Assert.Contains(Server.Log.Skip(from), x => x.Page == "cs_heart_buy" && x.Answer.Contains("\"error\":26"));
            Assert.Equal(1, Sent("cs_heart_info", from));
            Assert.Equal(14, Have.GetGoodsCount(eGoodsType.Heart));
            Assert.Equal(100, Have.GetGoodsCount(eGoodsType.Ruby));
            Assert.Equal(100, User.Ruby);
        }
    }
}
