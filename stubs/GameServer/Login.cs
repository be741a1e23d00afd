// Stand-in for the game server's account pages: version, logins (Obnenix and the older ones), withdraw,
// settings, tutorial, notices, etc info, telemetry and the anti-cheat report.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace EveryPang.GameServer
{
    public partial class GameServer
    {
        const string AccountFields = "ukey uid char_idx ruby gold heart heart_time heart_charge_time stage_max stage_fail stage_cur "
            + "tutorial_clear_flag ticket_normal ticket_premium ticket_capsule free_capsule_time unlimit_heart_time specialprice_buy_info[] ";

        void RegisterLogin()
        {
            On("version", "con_url$ ab_down_url$ notice_list[]", r =>
            {
                Require(r.S("version").Length > 0, Err.VersionNone);
                return new JsonObject
                {
                    ["con_url"] = GameUrl, ["ab_down_url"] = AssetBundleUrl,
                    ["notice_list"] = NoticeList(r.Now, n => n.MsgType < 10),
                };
            }, open: true);

            On("string_url", "ab_down_url$", r =>
            {
                Require(r.S("version").Length > 0, Err.VersionNone);
                return new JsonObject { ["ab_down_url"] = AssetBundleUrl };
            }, open: true);

            On("obnenix_login", AccountFields + "fb_name$ sp_1 sp_2 sp_3 sp_4 sp_5 review first_login idpstatus obnenix_invite_count total_gold", ObnenixLogin, open: true);
            On("obnenix_idp_change", AccountFields + "fb_name$ sp_1 sp_2 sp_3 sp_4 sp_5 review first_login change_flag idpstatus total_gold", IdpChange, open: true);

            On("obnenix_withdraw", "idpstatus withdraw_etime playerid$ idpid$", r =>
            {
                Require(r.S("playerid") == r.User.PlayerId, Err.NotLogin);
                Withdraw(r.User, r.Now);
                return new JsonObject
                {
                    ["idpstatus"] = r.User.IdpStatus, ["withdraw_etime"] = Secs(r.Now, r.User.WithdrawAt),
                    ["playerid"] = r.User.PlayerId, ["idpid"] = r.User.IdpId,
                };
            });
            On("obnenix_withdraw_cancel", "idpstatus playerid$ idpid$", r =>
            {
                Require(r.S("playerid") == r.User.PlayerId, Err.NotLogin);
                Require(r.User.IdpStatus == 2, Err.NoState);
                r.User.IdpStatus = 0;
                r.User.WithdrawAt = DateTime.MaxValue;
                return new JsonObject { ["idpstatus"] = 0, ["playerid"] = r.User.PlayerId, ["idpid"] = r.User.IdpId };
            });
            On("withdraw", "", r =>
            {
                Withdraw(r.User, r.Now);
                return null;
            });

            On("settings_info", "music sound lang push obnenix_alert random_friend", r => new JsonObject
            {
                ["music"] = r.User.Music, ["sound"] = r.User.Sound, ["lang"] = r.User.Lang, ["push"] = r.User.Push,
                ["obnenix_alert"] = r.User.ObnenixAlert, ["random_friend"] = r.User.RandomFriend,
            });
            On("settings_set", "", r =>
            {
                UserState u = r.User;
                u.Music = r.I("music");
                u.Sound = r.I("sound");
                u.Lang = r.I("lang");
                u.Push = r.I("push");
                u.ObnenixAlert = r.I("obnenix_alert");
                u.RandomFriend = r.I("random_friend");
                return null;
            });

            On("tutorial_info", "tutorial_list[]", r => new JsonObject { ["tutorial_list"] = TutorialList(r.User) });
            On("tutorial_clear_req", "tutorial_list[]", r =>
            {
                int id = r.I("tuto_id");
                Require(Master.Find("mst_tutorial", "tuto_id", id) != null, Err.NoState);
                r.User.Tutorials[id] = 1;
                return new JsonObject { ["tutorial_list"] = TutorialList(r.User) };
            });

            On("image_notice_info", "notice_list[]", r => new JsonObject { ["notice_list"] = NoticeList(r.Now, n => n.MsgType >= 10) });
            On("etc_info", "ad_cnt ad_remain_time ad_next_remain_time package_remain_time[]", r =>
            {
                var a = new JsonObject();
                PutAds(r, a);
                a["package_remain_time"] = PackageRemainTimes(r.User, r.Now);
                return a;
            });
            On("ad_reward", "ad_cnt ad_remain_time ad_next_remain_time final_goods_info[] get_goods_info[]", r =>
            {
                UserState u = r.User;
                ResetAdDay(u, r.Now);
                Require(u.AdCount < Master.Config.I("ad_times_limit") && r.Now >= u.AdNextAt, Err.NoTime);
                Row prize = PickWeighted(Master.Table("mst_ad_reward"), "item_rate");
                Require(prize != null, Err.MstInfo);
                u.AdCount++;
                u.AdNextAt = r.Now.AddMinutes(Master.Config.I("ad_waiting_minute"));
                var g = new Gain();
                Grant(u, r.Now, prize, g);
                var a = new JsonObject();
                PutAds(r, a);
                Fill(r, a, g);
                return a;
            });

            On("review_set", "", r =>
            {
                r.User.Review = 1;
                return null;
            });
            On("check_d", "", r => null);
            On("check_e", "", r => null);
            On("check_h", "", r =>
            {
                r.User.HackReports.Add(r.S("code"));
                return null;
            });

            On("account_info", "nick$ char_idx ruby gold heart heart_time heart_charge_time stage_max stage_fail stage_cur", r => Account(r, r.User));

            // the older login pages (defined by the client, not sent by its current code)
            On("enter", AccountFields + "nick$ facebook_first", r =>
            {
                string dev = r.S("dev_id");
                UserState u = _users.Values.FirstOrDefault(x => dev.Length > 0 && x.DevId == dev) ?? NewUser(string.Empty, "device", string.Empty, r.Now);
                u.DevId = dev;
                return LoginAnswer(r, u);
            }, open: true);
            On("login", AccountFields + "nick$ fb_login_flag gg_login_flag ios_login_flag facebook_first sp_1 sp_2 sp_3 review", r =>
            {
                UserState u;
                if (!_users.TryGetValue(r.I("uid"), out u))
                    u = _users.Values.FirstOrDefault(x => (r.S("fb_id").Length > 0 && x.FbId == r.S("fb_id")) || (r.S("gg_id").Length > 0 && x.GgId == r.S("gg_id")))
                        ?? NewUser(string.Empty, "device", string.Empty, r.Now);
                u.DevId = r.S("dev_id");
                return LoginAnswer(r, u);
            }, open: true);
            Links("facebook", "fb_id", x => x.FbId, (x, v) => x.FbId = v);
            Links("google", "gg_id", x => x.GgId, (x, v) => x.GgId = v);
            Links("apple", "apple_id", x => x.AppleId, (x, v) => x.AppleId = v);
        }

        UserState NewUser(string playerId, string idpCode, string idpId, DateTime now)
        {
            var u = new UserState { Uid = _nextUid++, PlayerId = playerId ?? string.Empty, IdpCode = idpCode ?? string.Empty, IdpId = idpId ?? string.Empty };
            _users[u.Uid] = u;
            Refill(u, now);
            GiveQuests(u, now, new List<Quest>());
            return u;
        }

        /// <summary>cs_obnenix_login: create=1 makes an account (or finds the one of this playerid); otherwise logs uid in.</summary>
        JsonObject ObnenixLogin(Req r)
        {
            string playerId = r.S("playerid");
            Require(playerId.Length > 0, Err.NotLogin);
            UserState u;
            if (r.I("create") == 1 || !_users.TryGetValue(r.I("uid"), out u))
            {
                u = _users.Values.FirstOrDefault(x => x.PlayerId == playerId && x.IdpStatus != 3);
                if (u == null)
                    u = NewUser(playerId, r.S("idpcode"), r.S("idpid"), r.Now);
            }
            else if (u.PlayerId != playerId)
            {
                // the saved uid belongs to another platform account
                r.User = u;
                return new JsonObject { ["uid"] = u.Uid, ["idpstatus"] = 1 };
            }
            SetIdp(u, r);
            if (r.S("fb_name").Length > 0)
                u.Nick = r.S("fb_name");
            u.PicUrl = r.S("fb_pic_url");
            u.DevId = r.S("dev_id");
            JsonObject a = LoginAnswer(r, u);
            a["idpstatus"] = u.IdpStatus;
            a["obnenix_invite_count"] = u.ObnenixInvites;
            return a;
        }

        /// <summary>cs_obnenix_idp_change: links the account (pre_* = the old platform account) to a new IdP account.</summary>
        JsonObject IdpChange(Req r)
        {
            string playerId = r.S("playerid");
            Require(playerId.Length > 0, Err.NotLogin);
            UserState u;
            Require(_users.TryGetValue(r.I("uid"), out u), Err.NotLogin);
            if (u.PlayerId != r.S("pre_playerid"))
            {
                r.User = u;
                return new JsonObject { ["uid"] = u.Uid, ["idpstatus"] = 1 };
            }
            UserState owner = _users.Values.FirstOrDefault(x => x != u && x.PlayerId == playerId && x.IdpStatus != 3);
            int changed = 0;
            if (owner != null)
            {
                u = owner;
                changed = 1;
            }
            else
            {
                u.PlayerId = playerId;
            }
            SetIdp(u, r);
            JsonObject a = LoginAnswer(r, u);
            a["change_flag"] = changed;
            a["idpstatus"] = u.IdpStatus;
            return a;
        }

        /// <summary>The IdP account the login carries; a Facebook one is also the Facebook id that friends are matched by.</summary>
        static void SetIdp(UserState u, Req r)
        {
            u.IdpId = r.S("idpid");
            u.IdpCode = r.S("idpcode");
            if (u.IdpCode == "facebook")
                u.FbId = u.IdpId;
        }

        /// <summary>Issues a new ukey (none for a withdrawn account) and answers the account's state.</summary>
        JsonObject LoginAnswer(Req r, UserState u)
        {
            if (u.IdpStatus == 2 && r.Now >= u.WithdrawAt)
                u.IdpStatus = 3;
            u.Ukey = u.IdpStatus == 3 ? 0 : 100000 + NextRandom(900000);
            r.User = u;
            Refill(u, r.Now);
            JsonObject a = Account(r, u);
            a["ukey"] = u.Ukey;
            a["uid"] = u.Uid;
            if (Has(r, "fb_name"))
                a["fb_name"] = u.Nick;
            var rows = Master.Table("mst_tutorial");
            a["tutorial_clear_flag"] = rows.Count > 0 && rows.All(t => u.Tutorials.ContainsKey(t.I("tuto_id"))) ? 1 : 0;
            a["ticket_normal"] = u.TicketNormal;
            a["ticket_premium"] = u.TicketPremium;
            a["ticket_capsule"] = u.TicketCapsule;
            a["free_capsule_time"] = Secs(r.Now, u.FreeCapsuleAt);
            a["unlimit_heart_time"] = Secs(r.Now, u.UnlimitedHeartUntil);
            a["specialprice_buy_info"] = Array(Master.Table("mst_package_price").Select(p => p.I("buy_check")).Where(c => c > 0).Distinct()
                .Select(c => (JsonNode)new JsonObject { ["buy_check"] = c, ["buy"] = u.BoughtSpecial.Contains(c) ? 0 : 1 }));
            for (int i = 1; i <= 5; i++)
                if (Has(r, "sp_" + i))
                    a["sp_" + i] = u.Bought.Contains(500200 + i) ? 0 : 1;
            if (Has(r, "review"))
                a["review"] = u.Review;
            if (Has(r, "first_login"))
                a["first_login"] = u.FirstLogin ? 1 : 0;
            if (Has(r, "total_gold"))
                a["total_gold"] = u.Stages.Values.Count(s => s.Grade >= 3);
            if (Has(r, "fb_login_flag"))
                a["fb_login_flag"] = u.FbId.Length > 0 ? 1 : 0;
            if (Has(r, "gg_login_flag"))
                a["gg_login_flag"] = u.GgId.Length > 0 ? 1 : 0;
            u.FirstLogin = false;
            return a;
        }

        JsonObject Account(Req r, UserState u)
        {
            var a = new JsonObject
            {
                ["char_idx"] = u.CharIdx, ["ruby"] = u.Ruby, ["gold"] = u.Gold,
                ["stage_max"] = u.StageMax, ["stage_cur"] = u.StageCur,
                ["stage_fail"] = u.Stages.ContainsKey(u.StageCur) ? u.Stages[u.StageCur].Fails : 0,
            };
            if (Has(r, "nick"))
                a["nick"] = u.Nick;
            PutHearts(r, a);
            return a;
        }

        void Withdraw(UserState u, DateTime now)
        {
            int hours = Master.Config.I("withdraw_hour_obnenix");
            u.IdpStatus = hours > 0 ? 2 : 3;
            u.WithdrawAt = hours > 0 ? now.AddHours(hours) : now;
            if (u.IdpStatus == 3)
                u.Ukey = 0;
        }

        JsonArray TutorialList(UserState u)
        {
            return Array(Master.Table("mst_tutorial").Select(t => (JsonNode)new JsonObject
            {
                ["tuto_id"] = t.I("tuto_id"), ["clear"] = u.Tutorials.ContainsKey(t.I("tuto_id")) ? u.Tutorials[t.I("tuto_id")] : 0,
            }));
        }

        JsonArray NoticeList(DateTime now, Func<Notice, bool> which)
        {
            return Array(Notices.Where(n => which(n) && n.Start <= now && now < n.End).Select(n => (JsonNode)new JsonObject
            {
                ["msg_type"] = n.MsgType,
                ["start_day"] = n.Start.ToString("yyyy-MM-dd HH:mm:ss"), ["start_time"] = n.Start.Hour,
                ["end_day"] = (n.End == DateTime.MaxValue ? now.AddYears(10) : n.End).ToString("yyyy-MM-dd HH:mm:ss"), ["end_time"] = n.End.Hour,
                ["image_url"] = n.ImageUrl, ["link_url"] = n.LinkUrl, ["msg_index"] = n.MsgIndex,
                ["msg_title"] = n.Title, ["msg"] = n.Msg, ["remain_sec"] = Secs(now, n.End),
            }));
        }

        void ResetAdDay(UserState u, DateTime now)
        {
            if (u.AdDay != now.Date)
            {
                u.AdDay = now.Date;
                u.AdCount = 0;
            }
        }

        void PutAds(Req r, JsonObject a)
        {
            ResetAdDay(r.User, r.Now);
            a["ad_cnt"] = r.User.AdCount;
            a["ad_remain_time"] = Math.Max(0, Master.Config.I("ad_times_limit") - r.User.AdCount);
            a["ad_next_remain_time"] = Secs(r.Now, r.User.AdNextAt);
        }

        /// <summary>cs_facebook_* / cs_google_* / cs_apple_*: is / link_state / login / logout of an outside account id.</summary>
        void Links(string kind, string field, Func<UserState, string> get, Action<UserState, string> set)
        {
            Func<string, UserState> owner = id => id.Length == 0 ? null : _users.Values.FirstOrDefault(x => get(x) == id);
            On(kind + "_is", "flag uidx", r =>
            {
                UserState o = owner(r.S(field));
                return new JsonObject { ["flag"] = o == null ? 0 : 1, ["uidx"] = o == null ? 0 : o.Uid };
            }, open: true);
            On(kind + "_link_state", "done uidx", r =>
            {
                UserState o = owner(r.S(field));
                return new JsonObject { ["done"] = o == r.User ? 1 : 0, ["uidx"] = o == null ? 0 : o.Uid };
            });
            string loginFields = kind == "facebook" ? "first mail_box_info[]" : kind == "google" ? "uidx first" : "uidx";
            On(kind + "_login", loginFields, r =>
            {
                string id = r.S(field);
                Require(id.Length > 0, Err.Empty);
                UserState o = owner(id);
                bool first = o == null;
                if (first)
                    set(r.User, id);
                if (kind == "facebook" && r.S("fb_name").Length > 0)
                {
                    r.User.Nick = r.S("fb_name");
                    r.User.PicUrl = r.S("fb_pic_url");
                }
                var a = new JsonObject();
                if (Has(r, "uidx"))
                    a["uidx"] = (o ?? r.User).Uid;
                if (Has(r, "first"))
                    a["first"] = first ? 1 : 0;
                return a;
            });
            On(kind + "_logout", "", r =>
            {
                set(r.User, string.Empty);
                return null;
            });
        }
    }
}
