// Stand-in for the game server's shop pages: ready items, hearts, the in-app purchase flow (payload, then a grant
// only when the client reports a purchase with that payload), monthly pass, one-time packages, lucky capsule, gacha.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;

namespace EveryPang.GameServer
{
    public partial class GameServer
    {
        const int MonthlyFrom = 510000;

        void RegisterShop()
        {
            On("item_buy", "final_goods_info[]", r =>
            {
                Row shop = Master.Find("MST_ITEM_SHOP", "shop_id", r.I("shop_idx"));
                Require(shop != null, Err.MstInfo);
                var g = new Gain();
                int type = shop.I("item_type"), price = shop.I("item_price"), vol = shop.I("item_vol");
                Row item = type == GoodsType.Item ? Master.Find("MST_ITEM", "id", price) : null;
                if (item != null && item.I("item_kind") == 2 && item.I("random_id") > 0)
                {
                    Row pick = PickWeighted(Master.Where("MST_ITEM_RANDOM", "random_id", item.I("random_id")), "item_rate");
                    Require(pick != null, Err.MstInfo);
                    type = pick.I("item_type");
                    price = pick.I("item_price");
                    vol = pick.I("item_vol") * Math.Max(1, vol);
                }
                Spend(r.User, r.Now, shop.I("goods_type"), shop.I("goods_vol"), g);
                Grant(r.User, r.Now, type, price, vol, g);
                var a = new JsonObject();
                Fill(r, a, g);
                return a;
            });

            On("heart_buy", "final_goods_info[] heart", r =>
            {
                UserState u = r.User;
                int n = r.I("heart");
                string column = n == 1 ? "heart_buy_one" : n == 5 ? "heart_buy_price" : n == 10 ? "heart_buy_ten" : null;
                Require(column != null, Err.Type);
                Require(!OverCap(u, GoodsType.Heart, n), 26);
                var g = new Gain();
                Spend(u, r.Now, GoodsType.Ruby, Master.Config.I(column), g);
                u.Heart += n;
                Refill(u, r.Now);
                // the client adds the bought hearts itself: final_goods_info carries the ruby only
                var a = new JsonObject { ["heart"] = u.Heart };
                Fill(r, a, g);
                return a;
            });
            On("heart_info", "heart heart_time", r =>
            {
                var a = new JsonObject();
                PutHearts(r, a);
                return a;
            });

            On("payload", "developerpayload$", r =>
            {
                int id = r.I("product_id");
                Require(ProductKind(id) != null, Err.MstInfo);
                Require(!IsOnce(id) || !r.User.Bought.Contains(id), Err.Already);
                string payload = "ep" + r.User.Uid.ToString("x") + "-" + NextRandom(int.MaxValue).ToString("x8");
                r.User.Payloads[payload] = id;
                return new JsonObject { ["developerpayload"] = payload };
            });
            On("buy_ruby", "mail_box_info[] first final_goods_info[] get_goods_info[]", r =>
            {
                int id = r.I("product_id");
                Require(ProductKind(id) == "mst_product_price", Err.MstInfo);
                var g = new Gain();
                int first = Purchase(r, id);
                // item_vol already counts bonus_vol (RubyItem shows item_vol as the total, the bonus as a part of it)
                foreach (Row row in Master.Where("mst_product_all", "product_id", id).ToList())
                    Grant(r.User, r.Now, row, g, "item_");
                var a = new JsonObject { ["first"] = first };
                Fill(r, a, g);
                return a;
            });
            On("buy_monthly", "mail_box_info[] first final_goods_info[] get_goods_info[]", r =>
            {
                UserState u = r.User;
                int id = r.I("product_id");
                Require(ProductKind(id) == "mst_product_set" && id > MonthlyFrom, Err.MstInfo);
                Require(MonthlyEnd(u, id) <= r.Now, Err.Already);
                var g = new Gain();
                int first = Purchase(r, id);
                u.MonthlyStart[id] = r.Now.Date;
                u.MonthlyDelivered[id] = 0;
                foreach (Row row in Master.Where("mst_product_all", "product_id", id))
                    MailGoods(u, r.Now, MailMsg.Monthly, row, g, "item_");
                foreach (Row row in Master.Where("mst_product_daily_all", "product_id", id).Where(x => x.I("im_item_vol") > 0))
                    MailGoods(u, r.Now, MailMsg.Monthly, row, g, "im_item_");
                var a = new JsonObject { ["first"] = first };
                Fill(r, a, g);
                return a;
            });
            On("package_starter_buy", "mail_box_info[]", r => PackageBuy(r, r.I("product_id"), "mst_product_set"));
            On("package_character", "mail_box_info[]", r => PackageBuy(r, r.I("p_id"), "mst_package_price"));
            On("package_buy", "mail_box_info[]", r => PackageBuy(r, r.I("p_id"), ProductKind(r.I("p_id"))));
            On("package_specials", "mail_box_info[] first", r =>
            {
                UserState u = r.User;
                int check = r.I("buy_check_id");
                Row package = Master.Table("mst_package_price").FirstOrDefault(p => p.I("buy_check") == check && check > 0);
                Require(package != null, Err.MstInfo);
                Require(!u.BoughtSpecial.Contains(check), Err.Already);
                string payload = r.S("developerpayload");
                int expected;
                Require(u.Payloads.TryGetValue(payload, out expected) && expected == package.I("package_id"), Err.Normal);
                Require(r.S("purchase_token").Length > 0 && r.S("order_id").Length > 0, Err.Normal);
                Require(!u.Orders.Contains(r.S("order_id")), Err.BillAlready);
                u.Payloads.Remove(payload);
                u.Orders.Add(r.S("order_id"));
                int first = u.Purchases++ == 0 ? 1 : 0;
                u.BoughtSpecial.Add(check);
                var g = new Gain();
                MailPackage(u, r.Now, package.I("package_id"), g);
                var a = new JsonObject { ["first"] = first };
                Fill(r, a, g);
                return a;
            });
            On("buy_error", "", r =>
            {
                UserState u = r.User;
                u.BuyErrors.Add(r.I("product_id") + ":" + r.I("error_num"));
                foreach (string payload in u.Payloads.Where(p => p.Value == r.I("product_id")).Select(p => p.Key).ToList())
                    u.Payloads.Remove(payload);
                return null;
            });

            On("monthly_info", "end_time mail_box_info[] guide_flag end_time_2 guide_flag_2", MonthlyInfo);
            On("package_character_info", "package_id_list[]", r => new JsonObject
            {
                ["package_id_list"] = Array(Master.Table("mst_package_price").Select(p => p.I("package_id"))
                    .Where(id => r.User.Bought.Contains(id)).Distinct().Select(id => (JsonNode)id)),
            });

            On("lucky_capsule", "final_goods_info[] get_goods_info[] char_info[] mail_box_info[] piece$ fix_char_midx", r =>
            {
                UserState u = r.User;
                Row capsule = Master.Find("mst_capsule", "id", r.I("lucky_capsule_id"));
                Require(capsule != null, Err.MstInfo);
                var g = new Gain();
                bool free = capsule.I("goods_vol") <= 0;
                Require(!free || r.Now >= u.FreeCapsuleAt, Err.NoTime);
                Row prize = PickWeighted(Master.Where("mst_capsule_rate", "capsule_id", capsule.I("capsule_id")), "normal_rate");
                Require(prize != null, Err.MstInfo);
                if (free)
                    u.FreeCapsuleAt = r.Now.AddHours(Master.Config.I("free_capsule_time"));
                else
                    Spend(u, r.Now, capsule.I("goods_type"), capsule.I("goods_vol"), g);
                Grant(u, r.Now, prize, g);
                var a = new JsonObject();
                if (g.PieceMidx.Count > 0)
                {
                    a["piece"] = u.Pieces[g.PieceMidx[0]];
                    a["fix_char_midx"] = g.PieceMidx[0];
                }
                Fill(r, a, g);
                return a;
            });

            On("char_random", "final_goods_info[] char_info[]", r => Gacha(r, Master.Find("mst_character_randombox", "id", r.I("randombox_id")), true));
            On("char_gacha", "final_goods_info[] char_info[]", r => Gacha(r, Master.Find("mst_character_randombox", "id", r.I("box_id")), true));
            On("char_ticket", "final_goods_info[] char_info[]", r =>
            {
                int ticket = r.I("type");
                Require(ticket == GoodsType.CouponNormal || ticket == GoodsType.CouponPremium, Err.GoodsType);
                int paidWith = ticket == GoodsType.CouponNormal ? GoodsType.Gold : GoodsType.Ruby;
                Row box = Master.Table("mst_character_randombox").Where(b => b.I("goods_type") == paidWith).OrderBy(b => b.I("id")).FirstOrDefault();
                Require(box != null, Err.MstInfo);
                var g = new Gain();
                Spend(r.User, r.Now, ticket, 1, g);
                return Gacha(r, box, false, g);
            });
        }

        /// <summary>Which table sells a product id (null when none).</summary>
        string ProductKind(int id)
        {
            if (Master.Where("mst_product_price", "product_id", id).Any())
                return "mst_product_price";
            if (Master.Where("mst_product_set", "product_id", id).Any())
                return "mst_product_set";
            if (Master.Where("mst_package_price", "package_id", id).Any())
                return "mst_package_price";
            return null;
        }

        /// <summary>Starter packs (set ids up to 510000) and packages sell once per account.</summary>
        bool IsOnce(int id)
        {
            string kind = ProductKind(id);
            return kind == "mst_package_price" || (kind == "mst_product_set" && id <= MonthlyFrom);
        }

        /// <summary>Checks a reported purchase: a payload this server issued for the product, a receipt and a new order id.</summary>
        int Purchase(Req r, int productId)
        {
            UserState u = r.User;
            string payload = r.S("developerpayload");
            int expected;
            Require(u.Payloads.TryGetValue(payload, out expected) && expected == productId, Err.Normal);
            Require(r.S("receipt") == "1" && r.S("purchase_token").Length > 0 && r.S("order_id").Length > 0, Err.Normal);
            Require(!u.Orders.Contains(r.S("order_id")), Err.BillAlready);
            bool once = IsOnce(productId);
            Require(!once || !u.Bought.Contains(productId), Err.Already);
            u.Payloads.Remove(payload);
            u.Orders.Add(r.S("order_id"));
            if (once)
                u.Bought.Add(productId);
            return u.Purchases++ == 0 ? 1 : 0;
        }

        JsonObject PackageBuy(Req r, int id, string kind)
        {
            Require(kind != null && ProductKind(id) == kind && IsOnce(id), Err.MstInfo);
            Purchase(r, id);
            var g = new Gain();
            if (kind == "mst_package_price")
                MailPackage(r.User, r.Now, id, g);
            else
                foreach (Row row in Master.Where("mst_product_all", "product_id", id))
                    MailGoods(r.User, r.Now, MailMsg.Purchase, row, g, "item_");
            var a = new JsonObject();
            Fill(r, a, g);
            return a;
        }

        void MailPackage(UserState u, DateTime now, int packageId, Gain g)
        {
            foreach (Row row in Master.Where("mst_package_all", "package_id", packageId))
                MailGoods(u, now, MailMsg.Purchase, row, g, "item_");
        }

        int MonthlyDays(int productId)
        {
            int days = Master.Where("mst_product_daily_all", "product_id", productId).Select(x => x.I("day")).DefaultIfEmpty(0).Max();
            return days > 0 ? days : 30;
        }

        DateTime MonthlyEnd(UserState u, int productId)
        {
            DateTime start;
            return u.MonthlyStart.TryGetValue(productId, out start) ? start.AddDays(MonthlyDays(productId)) : DateTime.MinValue;
        }

        /// <summary>Delivers each passed day's daily reward of the (up to two) monthly passes to the mailbox.</summary>
        JsonObject MonthlyInfo(Req r)
        {
            UserState u = r.User;
            var g = new Gain();
            var a = new JsonObject();
            var passes = Master.Table("mst_product_set").Select(p => p.I("product_id")).Where(id => id > MonthlyFrom).Distinct().OrderBy(id => id).Take(2).ToList();
            for (int i = 0; i < passes.Count; i++)
            {
                int id = passes[i];
                string suffix = i == 0 ? string.Empty : "_2";
                DateTime start;
                if (!u.MonthlyStart.TryGetValue(id, out start))
                {
                    a["end_time" + suffix] = -1;
                    continue;
                }
                // one mst_product_daily_all row per pass: day = its length in days, da_item = each day's reward
                int days = MonthlyDays(id);
                int today = Math.Min((r.Now.Date - start).Days + 1, days);
                while (u.MonthlyDelivered[id] < today)
                {
                    ++u.MonthlyDelivered[id];
                    foreach (Row row in Master.Where("mst_product_daily_all", "product_id", id).Where(x => x.I("da_item_vol") > 0))
                        MailGoods(u, r.Now, MailMsg.MonthlyDaily, row, g, "da_item_");
                }
                DateTime end = MonthlyEnd(u, id);
                // end_time: the days left after today (the client shows end_time + 1 days, day 30 - end_time of the pass)
                a["end_time" + suffix] = end > r.Now ? days - today : -1;
                a["guide_flag" + suffix] = end > r.Now ? 0 : 1;
            }
            if (passes.Count < 2)
                a["end_time_2"] = -1;
            if (passes.Count < 1)
                a["end_time"] = -1;
            Fill(r, a, g);
            return a;
        }

        /// <summary>Packages on sale now and not bought yet, with the seconds left (an open end counts as ten years).</summary>
        JsonArray PackageRemainTimes(UserState u, DateTime now)
        {
            var list = new List<JsonNode>();
            foreach (Row p in Master.Table("mst_package_price"))
            {
                int id = p.I("package_id");
                if (u.Bought.Contains(id) || list.Any(x => (int)x["package_id"] == id))
                    continue;
                DateTime start, end;
                if (Date(p.S("start_date"), out start) && start > now)
                    continue;
                if (!Date(p.S("end_date"), out end))
                    end = now.AddYears(10);
                if (end <= now)
                    continue;
                list.Add(new JsonObject { ["package_id"] = id, ["remain_time"] = Secs(now, end) });
            }
            return Array(list);
        }

        static bool Date(string text, out DateTime value)
        {
            return DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out value);
        }

        /// <summary>A character draw: box grade by random_rate, then a prize of that grade by item_rate (mst_randombox_*);
        /// without those tables, one of the open characters.</summary>
        JsonObject Gacha(Req r, Row box, bool pay, Gain g = null)
        {
            Require(box != null, Err.MstInfo);
            UserState u = r.User;
            g = g ?? new Gain();
            if (pay)
                RequireGoods(u, box.I("goods_type"), box.I("goods_vol"));
            Row grade = PickWeighted(Master.Where("mst_randombox_grade", "randombox_id", box.I("randombox_id")), "random_rate");
            bool ruby = box.I("goods_type") == GoodsType.Ruby;
            Row prize = grade == null ? null : PickWeighted(Master.Where("mst_randombox_kind", "char_grade", grade.I("random_grade"))
                .Where(k => ruby || k.I("only_ruby") == 0), "item_rate");
            var open = Master.Table("mst_character").Where(c => c.I("open") == 1).OrderBy(c => c.I("id")).ToList();
            Require(prize != null || open.Count > 0, Err.MstInfo);
            if (pay)
                Spend(u, r.Now, box.I("goods_type"), box.I("goods_vol"), g);
            if (prize != null)
                Grant(u, r.Now, prize, g, "item_");
            else
                AddCharacter(u, r.Now, open[NextRandom(open.Count)].I("id"), g);
            var a = new JsonObject();
            Fill(r, a, g);
            return a;
        }
    }
}
