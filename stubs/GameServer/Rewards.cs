// Stand-in for the game server's economy: goods, hearts, items, characters, pieces and mail, shared by every area.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace EveryPang.GameServer
{
    /// <summary>msg_idx of the mails the server writes (rows of Description_Mail).</summary>
    public static class MailMsg
    {
        public const int FriendHeart = 801, HeartDemand = 805, ClearReward = 810, ChapterReward = 811, Purchase = 830,
            Monthly = 840, MonthlyDaily = 841, Attendance = 850, DailyLogin = 851, Invite = 860, Everytown = 862,
            Event = 870, Overflow = 880;
    }

    /// <summary>What one request changed: reported as final_goods_info, get_goods_info, char_info, char_piece, mail_box_info.</summary>
    class Gain
    {
        public readonly SortedSet<int> Types = new SortedSet<int>();
        public readonly SortedSet<int> Items = new SortedSet<int>();
        public readonly List<JsonObject> Got = new List<JsonObject>();
        public readonly List<Character> Chars = new List<Character>();
        public readonly List<int> PieceMidx = new List<int>();
        public readonly List<Mail> Mails = new List<Mail>();
        public int PieceIdx;
        public bool UnlimitedHeart;

        public void AddChar(Character c)
        {
            if (!Chars.Contains(c))
                Chars.Add(c);
        }
    }

    public partial class GameServer
    {
        static readonly Dictionary<int, int> Caps = new Dictionary<int, int>
        {
            { GoodsType.Ruby, 999999 }, { GoodsType.Gold, 999999 }, { GoodsType.Heart, 15 },
            { GoodsType.CapsuleTicket, 999 }, { GoodsType.CouponNormal, 99 }, { GoodsType.CouponPremium, 99 },
        };

        const int HeartRechargeMax = 5;

        /// <summary>Hearts come back one per MST_CONFIG.heart_charge_time seconds up to 5.</summary>
        void Refill(UserState u, DateTime now)
        {
            int charge = Master.Config.I("heart_charge_time");
            if (u.Heart >= HeartRechargeMax || charge <= 0)
            {
                u.HeartRefillAt = DateTime.MaxValue;
                return;
            }
            if (u.HeartRefillAt == DateTime.MaxValue)
                u.HeartRefillAt = now.AddSeconds(charge);
            while (u.Heart < HeartRechargeMax && now >= u.HeartRefillAt)
            {
                u.Heart++;
                u.HeartRefillAt = u.HeartRefillAt.AddSeconds(charge);
            }
            if (u.Heart >= HeartRechargeMax)
                u.HeartRefillAt = DateTime.MaxValue;
        }

        /// <summary>Refuses with the matching error when the user has less than vol of a goods type.</summary>
        static void RequireGoods(UserState u, int type, int vol)
        {
            if (u.GetGoods(type) >= vol)
                return;
            switch (type)
            {
                case GoodsType.Ruby: throw new ServerError(Err.Ruby);
                case GoodsType.Gold: throw new ServerError(9);
                case GoodsType.Heart: throw new ServerError(26);
                default: throw new ServerError(Err.Lack);
            }
        }

        /// <summary>Whether vol more of a goods type would pass the client's maximum.</summary>
        static bool OverCap(UserState u, int type, int vol)
        {
            int cap;
            return Caps.TryGetValue(type, out cap) && u.GetGoods(type) + vol > cap;
        }

        /// <summary>Takes vol of a goods type; refuses with the matching error when short.</summary>
        void Spend(UserState u, DateTime now, int type, int vol, Gain g)
        {
            if (vol <= 0)
                return;
            RequireGoods(u, type, vol);
            u.SetGoods(type, u.GetGoods(type) - vol);
            g.Types.Add(type);
            if (type == GoodsType.Heart)
                Refill(u, now);
        }

        /// <summary>Gives vol of (type, price); goods over the client's maximum go to the mailbox.</summary>
        void Grant(UserState u, DateTime now, int type, int price, int vol, Gain g)
        {
            if (vol <= 0 || type <= 0)
                return;
            switch (type)
            {
                case GoodsType.Item:
                    u.Items[price] = u.ItemCount(price) + vol;
                    g.Items.Add(price);
                    break;
                case GoodsType.Character:
                    AddCharacter(u, now, price, g);
                    break;
                case GoodsType.CharacterPiece:
                case GoodsType.CharSpecialPiece:
                    AddPieces(u, now, price, vol, g);
                    break;
                case GoodsType.Exp:
                    Character ch;
                    if (u.Characters.TryGetValue(u.CharIdx, out ch))
                        AddExp(ch, vol, g);
                    break;
                case GoodsType.InfiniteHeart:
                    u.UnlimitedHeartUntil = (u.UnlimitedHeartUntil > now ? u.UnlimitedHeartUntil : now).AddMinutes(vol);
                    g.UnlimitedHeart = true;
                    break;
                case GoodsType.PackageItem:
                case GoodsType.SpecialPackage:
                    for (int i = 0; i < vol; i++)
                        foreach (var row in Master.Where("mst_package_all", "package_id", price).ToList())
                            Grant(u, now, row, g, "item_");
                    return;
                default:
                    if (OverCap(u, type, vol))
                    {
                        g.Mails.Add(AddMail(u, now, 0, MailMsg.Overflow, type, price, vol));
                        return;
                    }
                    u.SetGoods(type, u.GetGoods(type) + vol);
                    g.Types.Add(type);
                    if (type == GoodsType.Heart)
                        Refill(u, now);
                    break;
            }
            g.Got.Add(Goods(type, price, vol));
        }

        /// <summary>Grant of the goods in a master row's columns (prefix)type, (prefix)price, (prefix)vol.</summary>
        void Grant(UserState u, DateTime now, Row row, Gain g, string prefix = "goods_")
        {
            Grant(u, now, row.I(prefix + "type"), row.I(prefix + "price"), row.I(prefix + "vol"), g);
        }

        /// <summary>Mails (reward tab) the goods in a master row's columns, as Grant(row) reads them.</summary>
        void MailGoods(UserState u, DateTime now, int msg, Row row, Gain g, string prefix = "goods_")
        {
            g.Mails.Add(AddMail(u, now, 0, msg, row.I(prefix + "type"), row.I(prefix + "price"), row.I(prefix + "vol")));
        }

        Character AddCharacter(UserState u, DateTime now, int midx, Gain g)
        {
            Row mst = Master.Find("mst_character", "id", midx);
            Character ch = u.FindMidx(midx);
            if (ch != null)
            {
                int max = mst == null ? 0 : mst.I("lv_max");
                if (max <= 0 || ch.Lv < max)
                    ch.Lv++;
            }
            else
            {
                ch = new Character { CharIdx = u.NextCharIdx++, CharMidx = midx };
                Row skill = HarvestSkill(midx);
                if (skill != null)
                    ch.SkillReadyAt = now.AddSeconds(HarvestSeconds(skill, mst, ch));
                u.Characters[ch.CharIdx] = ch;
            }
            g.AddChar(ch);
            return ch;
        }

        /// <summary>skill1 of a character when it is a harvest skill (skill_type below 2000).</summary>
        Row HarvestSkill(int midx)
        {
            Row mst = Master.Find("mst_character", "id", midx);
            if (mst == null || mst.I("skill1_id") <= 0)
                return null;
            Row skill = Master.Find("mst_character_skill", "id", mst.I("skill1_id"));
            return skill != null && skill.I("skill_type") < 2000 ? skill : null;
        }

        static int HarvestSeconds(Row skill, Row mst, Character ch)
        {
            int minutes = skill.I("item_time") - (ch.Lv - 1) * (mst == null ? 0 : mst.I("lv_up_add_skilltime"));
            return Math.Max(0, minutes) * 60;
        }

        /// <summary>Exp per level is mst_character_exp(grade).exp; levels stop at lv_max.</summary>
        void AddExp(Character ch, int exp, Gain g)
        {
            Row mst = Master.Find("mst_character", "id", ch.CharMidx);
            Row need = mst == null ? null : Master.Find("mst_character_exp", "id", mst.I("grade"));
            int max = mst == null ? 0 : mst.I("lv_max");
            ch.Exp += exp;
            int per = need == null ? 0 : need.I("exp");
            while (per > 0 && ch.Exp >= per && (max <= 0 || ch.Lv < max))
            {
                ch.Exp -= per;
                ch.Lv++;
            }
            g.AddChar(ch);
        }

        /// <summary>Sets count missing pieces of a character's puzzle; a full puzzle makes the character.</summary>
        void AddPieces(UserState u, DateTime now, int midx, int count, Gain g)
        {
            if (midx <= 0 || u.FindMidx(midx) != null)
                return;
            Row mst = Master.Find("mst_character", "id", midx);
            int size = mst != null && mst.I("piece_vol") > 0 ? mst.I("piece_vol") : 9;
            string piece;
            if (!u.Pieces.TryGetValue(midx, out piece) || piece.Length != size)
                piece = new string('0', size);
            char[] flags = piece.ToCharArray();
            for (int i = 0; i < count; i++)
            {
                var missing = Enumerable.Range(0, flags.Length).Where(k => flags[k] != '1').ToList();
                if (missing.Count == 0)
                    break;
                flags[missing[NextRandom(missing.Count)]] = '1';
            }
            u.Pieces[midx] = new string(flags);
            if (!g.PieceMidx.Contains(midx))
                g.PieceMidx.Add(midx);
            if (flags.All(c => c == '1'))
                g.PieceIdx = AddCharacter(u, now, midx, g).CharIdx;
        }

        Mail AddMail(UserState u, DateTime now, int tab, int msg, int type, int price, int vol, UserState from = null)
        {
            int hours = Master.Config.I(tab == 1 ? "msg_friend_time" : "msg_reward_time");
            var mail = new Mail
            {
                Seq = u.NextMailSeq++, Tab = tab, MsgIdx = msg, GoodsType = type, GoodsPrice = price, GoodsVol = vol,
                EndAt = Later(now, hours * 3600.0),
            };
            if (from != null)
            {
                mail.FromUid = from.Uid;
                mail.Nick = from.Nick;
                mail.PicUrl = from.PicUrl;
            }
            u.Mails.Add(mail);
            return mail;
        }

        static JsonObject MailJson(Mail m, DateTime now)
        {
            return new JsonObject
            {
                ["tab"] = m.Tab, ["seq"] = m.Seq, ["nick"] = m.Nick, ["msg_idx"] = m.MsgIdx,
                ["goods_type"] = m.GoodsType, ["goods_price"] = m.GoodsPrice, ["goods_vol"] = m.GoodsVol,
                ["end_date"] = Secs(now, m.EndAt), ["fb_pic_url"] = m.PicUrl, ["msg"] = m.Msg, ["f_uidx"] = m.FromUid,
            };
        }

        JsonObject CharJson(Character c, DateTime now)
        {
            bool harvest = HarvestSkill(c.CharMidx) != null;
            return new JsonObject
            {
                ["char_idx"] = c.CharIdx, ["char_midx"] = c.CharMidx, ["lv"] = c.Lv, ["exp"] = c.Exp,
                ["skill1_time"] = harvest ? Secs(now, c.SkillReadyAt) : -1, ["skill2_time"] = 0, ["skill3_time"] = 0,
                ["skill1_endtime"] = 0,
            };
        }

        static JsonObject PieceJson(UserState u, int midx)
        {
            string piece;
            u.Pieces.TryGetValue(midx, out piece);
            return new JsonObject { ["char_midx"] = midx, ["piece"] = piece ?? string.Empty };
        }

        JsonArray FinalGoods(UserState u, Gain g)
        {
            var list = new List<JsonNode>();
            foreach (int t in g.Types)
                list.Add(Goods(t, 0, u.GetGoods(t)));
            foreach (int midx in g.Items)
                list.Add(Goods(GoodsType.Item, midx, u.ItemCount(midx)));
            return Array(list);
        }

        /// <summary>Writes what a Gain changed into the answer fields the page's response class has.</summary>
        void Fill(Req r, JsonObject a, Gain g)
        {
            Func<string, bool> has = name => Has(r, name);
            if (has("final_goods_info"))
                a["final_goods_info"] = FinalGoods(r.User, g);
            if (has("get_goods_info"))
                a["get_goods_info"] = Array(g.Got.Select(x => (JsonNode)x.DeepClone()));
            if (has("char_info"))
                a["char_info"] = Array(g.Chars.Select(c => (JsonNode)CharJson(c, r.Now)));
            if (has("char_piece"))
                a["char_piece"] = Array(g.PieceMidx.Select(m => (JsonNode)PieceJson(r.User, m)));
            if (has("char_piece_idx"))
                a["char_piece_idx"] = g.PieceIdx;
            if (has("mail_box_info"))
                a["mail_box_info"] = Array(g.Mails.Select(m => (JsonNode)MailJson(m, r.Now)));
            if (has("unlimit_heart_time") && g.UnlimitedHeart)
                a["unlimit_heart_time"] = Secs(r.Now, r.User.UnlimitedHeartUntil);
            foreach (var m in g.Mails)
                m.Seen = true;
        }

        /// <summary>Whether the page's response class has this field.</summary>
        bool Has(Req r, string name)
        {
            string fields = " " + _pages[r.Page].Fields + " ";
            return fields.Contains(" " + name + " ") || fields.Contains(" " + name + "[] ") || fields.Contains(" " + name + "$ ");
        }

        /// <summary>Current heart count, seconds to the next one and the charge time, where the response class has them.</summary>
        void PutHearts(Req r, JsonObject a)
        {
            a["heart"] = r.User.Heart;
            a["heart_time"] = Secs(r.Now, r.User.HeartRefillAt);
            if (Has(r, "heart_charge_time"))
                a["heart_charge_time"] = Master.Config.I("heart_charge_time");
        }
    }
}
