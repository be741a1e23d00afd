// Stand-in for the game server's friend pages: platform friends (other accounts on this server), hearts and heart
// requests with their cool times, invites and invite rewards, random friends, a friend's characters, stage ranking.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace EveryPang.GameServer
{
    public partial class GameServer
    {
        void RegisterSocial()
        {
            On("friend_add", "friend_list[]", r =>
            {
                bool facebook = r.S("platform_name") == "facebook";
                foreach (string id in PlatformIds(r))
                {
                    UserState f = _users.Values.FirstOrDefault(x => x != r.User && x.IdpStatus != 3 && (facebook ? x.FbId : x.PlayerId) == id);
                    if (f != null)
                    {
                        r.User.Friends.Add(f.Uid);
                        f.Friends.Add(r.User.Uid);
                    }
                }
                return new JsonObject { ["friend_list"] = FriendList(r) };
            });
            On("friend_del", "", r =>
            {
                bool facebook = r.S("platform_name") == "facebook";
                var ids = new HashSet<string>(PlatformIds(r));
                foreach (int uid in r.User.Friends.ToList())
                {
                    UserState f = _users[uid];
                    if (ids.Contains(facebook ? f.FbId : f.PlayerId))
                    {
                        r.User.Friends.Remove(uid);
                        f.Friends.Remove(r.User.Uid);
                    }
                }
                return null;
            });
            On("friend_list", "friend_list[]", r => new JsonObject { ["friend_list"] = FriendList(r) });

            On("friend_heart", "", r =>
            {
                SendToFriends(r, r.User.HeartSentAt, "heart_send_cool_time", MailMsg.FriendHeart, GoodsType.Heart, 1);
                return null;
            });
            On("friend_heart_demand", "", r =>
            {
                SendToFriends(r, r.User.HeartAskedAt, "heart_ask_cool_time", MailMsg.HeartDemand, 0, 0);
                return null;
            });

            On("friend_invite_add", "", r =>
            {
                UserState u = r.User;
                int cycle = Master.Config.I("invite_cycle");
                foreach (string id in r.J("friend").Select(x => x == null ? string.Empty : x.ToString()).Where(x => x.Length > 0))
                {
                    int at = u.Invites.FindIndex(kv => kv.Key == id);
                    if (at >= 0 && After(u.Invites[at].Value, cycle * 3600.0) > r.Now)
                        continue;
                    if (at >= 0)
                        u.Invites.RemoveAt(at);
                    u.Invites.Add(new KeyValuePair<string, DateTime>(id, r.Now));
                }
                return null;
            });
            On("friend_invite_list", "friend_invite_list[]", r =>
            {
                int cycle = Master.Config.I("invite_cycle");
                return new JsonObject
                {
                    ["friend_invite_list"] = Array(r.User.Invites.Select(kv => (JsonNode)new JsonObject
                    {
                        ["f_fb_id"] = kv.Key, ["invite_time"] = Secs(r.Now, After(kv.Value, cycle * 3600.0)),
                    })),
                };
            });
            On("friend_invite_reward_info", "amount f_fb_id_1$ get_time_1 f_fb_id_2$ get_time_2 f_fb_id_3$ get_time_3 f_fb_id_4$ get_time_4 f_fb_id_5$ get_time_5", r =>
            {
                var joined = JoinedInvites(r.User);
                var rewards = Master.Table("MST_INVITE_REWARD").OrderBy(x => x.I("id")).ToList();
                var a = new JsonObject { ["amount"] = joined.Count };
                for (int i = 0; i < 5; i++)
                {
                    a["f_fb_id_" + (i + 1)] = i < joined.Count ? joined[i] : string.Empty;
                    DateTime got;
                    a["get_time_" + (i + 1)] = i < rewards.Count && r.User.InviteRewards.TryGetValue(rewards[i].I("id"), out got)
                        ? (int)new DateTimeOffset(got, TimeSpan.Zero).ToUnixTimeSeconds() : 0;
                }
                return a;
            });
            On("friend_invite_reward", "final_goods_info[] char_info[] get_goods_info[]", r =>
            {
                UserState u = r.User;
                Row reward = Master.Find("MST_INVITE_REWARD", "id", r.I("order"));
                Require(reward != null, Err.MstInfo);
                Require(!u.InviteRewards.ContainsKey(reward.I("id")), Err.Already);
                Require(JoinedInvites(u).Count >= reward.I("invite_success"), Err.NoState);
                u.InviteRewards[reward.I("id")] = DateTime.SpecifyKind(r.Now, DateTimeKind.Utc);
                var g = new Gain();
                Grant(u, r.Now, reward, g);
                var a = new JsonObject();
                Fill(r, a, g);
                return a;
            });
            On("friend_invite_obnenix", "mail_box_info[]", r =>
            {
                UserState u = r.User;
                int before = u.ObnenixInvites;
                int limit = Master.Config.I("invite_limit_obnenix");
                Require(r.I("invite_count") > 0, Err.Empty);
                Require(limit <= 0 || before + r.I("invite_count") <= limit, Err.Overflow);
                u.ObnenixInvites += r.I("invite_count");
                var g = new Gain();
                foreach (Row row in Master.Table("MST_OBNENIX_INVITE").Where(x => x.I("invite_success") > before && x.I("invite_success") <= u.ObnenixInvites).OrderBy(x => x.I("id")))
                    MailGoods(u, r.Now, MailMsg.Invite, row, g);
                var a = new JsonObject();
                Fill(r, a, g);
                return a;
            });

            On("friend_char", "count char_info[]", r =>
            {
                UserState f;
                Require(_users.TryGetValue(r.I("f_uidx"), out f), Err.Empty);
                return CharList(f, r.Now);
            });
            On("random_friend", "friend_list[]", r =>
            {
                int count = Master.Config.I("random_friends");
                var pool = _users.Values.Where(x => x != r.User && x.IdpStatus == 0 && x.RandomFriend == 1 && !r.User.Friends.Contains(x.Uid))
                    .OrderBy(x => x.Uid).ToList();
                var picked = new List<JsonNode>();
                while (pool.Count > 0 && (count <= 0 || picked.Count < count))
                {
                    int at = NextRandom(pool.Count);
                    picked.Add(FriendJson(r.User, pool[at], r.Now));
                    pool.RemoveAt(at);
                }
                return new JsonObject { ["friend_list"] = Array(picked) };
            });
            On("stage_friend_score", "stage_idx friend_ranking_info[]", r =>
            {
                int stageIdx = r.I("stage_idx");
                var ranking = r.User.Friends.Select(uid => _users[uid]).Where(f => Cleared(f, stageIdx))
                    .OrderByDescending(f => f.Stages[stageIdx].Score).ThenBy(f => f.Uid)
                    .Select(f => (JsonNode)new JsonObject
                    {
                        ["f_uidx"] = f.Uid, ["f_fb_id"] = f.FbId.Length > 0 ? f.FbId : f.PlayerId,
                        ["score"] = f.Stages[stageIdx].Score, ["grade"] = f.Stages[stageIdx].Grade,
                    });
                return new JsonObject { ["stage_idx"] = stageIdx, ["friend_ranking_info"] = Array(ranking) };
            });
        }

        static IEnumerable<string> PlatformIds(Req r)
        {
            JsonArray ids = r.J("playerid").Count > 0 ? r.J("playerid") : r.J("sns_uid");
            return ids.Select(x => x == null ? string.Empty : x.ToString()).Where(x => x.Length > 0);
        }

        JsonArray FriendList(Req r)
        {
            return Array(r.User.Friends.OrderBy(uid => uid).Select(uid => (JsonNode)FriendJson(r.User, _users[uid], r.Now)));
        }

        JsonObject FriendJson(UserState u, UserState f, DateTime now)
        {
            Character ch;
            f.Characters.TryGetValue(f.CharIdx, out ch);
            DateTime sent, asked;
            return new JsonObject
            {
                ["f_uidx"] = f.Uid, ["f_playerid"] = f.PlayerId, ["f_idpcode"] = f.IdpCode, ["f_idpid"] = f.IdpId,
                ["heart_time"] = u.HeartSentAt.TryGetValue(f.Uid, out sent) ? Secs(now, After(sent, Master.Config.I("heart_send_cool_time") * 3600.0)) : 0,
                ["heart_demand_time"] = u.HeartAskedAt.TryGetValue(f.Uid, out asked) ? Secs(now, After(asked, Master.Config.I("heart_ask_cool_time") * 3600.0)) : 0,
                ["stage_max"] = f.StageMax, ["char_midx"] = ch == null ? 0 : ch.CharMidx, ["char_lv"] = ch == null ? 0 : ch.Lv,
                ["stage_acc_gold"] = f.Stages.Values.Count(s => s.Clears > 0 && s.Grade >= 3),
                ["fb_pic_url"] = f.PicUrl, ["fb_name"] = f.Nick,
            };
        }

        /// <summary>A heart (or a heart request) to each listed friend, once per cool time (MST_CONFIG hours).</summary>
        void SendToFriends(Req r, Dictionary<int, DateTime> last, string coolColumn, int msg, int goodsType, int vol)
        {
            UserState u = r.User;
            var targets = r.J("friend_id").Select(x => (int?)x ?? 0).Distinct().ToList();
            Require(targets.Count > 0, Err.Empty);
            double cool = Master.Config.I(coolColumn) * 3600.0;
            foreach (int uid in targets)
            {
                Require(u.Friends.Contains(uid) && _users.ContainsKey(uid), Err.Empty);
                DateTime at;
                Require(!last.TryGetValue(uid, out at) || After(at, cool) <= r.Now, Err.NoTime);
            }
            foreach (int uid in targets)
            {
                AddMail(_users[uid], r.Now, 1, msg, goodsType, 0, vol, u);
                last[uid] = r.Now;
            }
        }

        /// <summary>Invited Facebook ids that now have an account here (a successful invite).</summary>
        List<string> JoinedInvites(UserState u)
        {
            return u.Invites.Select(kv => kv.Key).Where(id => _users.Values.Any(x => x.FbId == id)).Distinct().ToList();
        }
    }
}
