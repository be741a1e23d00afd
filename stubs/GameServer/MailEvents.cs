// Stand-in for the game server's mailbox and event pages: mail list and acquire, push gifts, one-time event mails,
// attendance event and the daily login reward.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace EveryPang.GameServer
{
    public partial class GameServer
    {
        const int AttendanceReceived = 1;

        void RegisterMail()
        {
            On("mailbox_info", "mail_box_info[]", r =>
            {
                DropExpiredMail(r.User, r.Now);
                foreach (Mail m in r.User.Mails)
                    m.Seen = true;
                return new JsonObject { ["mail_box_info"] = Array(r.User.Mails.OrderByDescending(m => m.Seq).Select(m => (JsonNode)MailJson(m, r.Now))) };
            });
            On("push_gift", "mail_box_info[]", r =>
            {
                DropExpiredMail(r.User, r.Now);
                var fresh = r.User.Mails.Where(m => !m.Seen).ToList();
                foreach (Mail m in fresh)
                    m.Seen = true;
                return new JsonObject { ["mail_box_info"] = Array(fresh.Select(m => (JsonNode)MailJson(m, r.Now))) };
            });
            On("mailbox_acquire", "del_seq final_goods_info[] char_info[] char_piece[] char_piece_idx unlimit_heart_time get_goods_info[]", MailAcquire);

            On("open_event", "mail_box_info[]", r => OnceMails(r, "open_event", g =>
            {
                foreach (Row row in Master.Table("MST_BOOKING_REWARD").OrderBy(x => x.I("id")))
                    for (int i = 1; i <= 3; i++)
                        if (row.I("goods_vol_" + i) > 0)
                            g.Mails.Add(AddMail(r.User, r.Now, 0, row.I("mail_id") > 0 ? row.I("mail_id") : MailMsg.Event,
                                row.I("goods_type_" + i), row.I("goods_price_" + i), row.I("goods_vol_" + i)));
            }));
            On("obnenix_reservation", "mail_box_info[]", r => OnceMails(r, "obnenix_reservation", g =>
            {
                foreach (Row row in Master.Table("MST_OBNENIX_RESERVATION").OrderBy(x => x.I("id")))
                    MailGoods(r.User, r.Now, MailMsg.Event, row, g);
            }));

            On("attendance_event_info", "type event_id num mail_box_info[]", r =>
            {
                UserState u = r.User;
                var g = new Gain();
                var a = new JsonObject();
                var rows = Master.Table("mst_attendance_event");
                if (u.AttendanceDate != r.Now.Date)
                {
                    int ev = u.AttendanceEvent, day = u.AttendanceDay + 1;
                    if (!rows.Any(x => x.I("event_id") == ev && x.I("day_id") == day))
                    {
                        ev = rows.Select(x => x.I("event_id")).Where(e => e > u.AttendanceEvent).DefaultIfEmpty(0).Min();
                        day = 1;
                    }
                    Row reward = rows.FirstOrDefault(x => x.I("event_id") == ev && x.I("day_id") == day);
                    if (reward != null)
                    {
                        u.AttendanceEvent = ev;
                        u.AttendanceDay = day;
                        u.AttendanceDate = r.Now.Date;
                        MailGoods(u, r.Now, MailMsg.Attendance, reward, g);
                        a["type"] = AttendanceReceived;
                    }
                }
                a["event_id"] = u.AttendanceEvent;
                a["num"] = u.AttendanceDay;
                Fill(r, a, g);
                return a;
            });
            On("daily_attendance", "type mail_box_info[]", r =>
            {
                UserState u = r.User;
                var g = new Gain();
                var a = new JsonObject();
                // every day the row 1 that the client's popLoginReward shows
                Row reward = Master.Find("MST_DAILY_REWARD", "id", 1);
                if (u.DailyDate != r.Now.Date && reward != null)
                {
                    u.DailyDate = r.Now.Date;
                    MailGoods(u, r.Now, MailMsg.DailyLogin, reward, g);
                    a["type"] = AttendanceReceived;
                }
                Fill(r, a, g);
                return a;
            });
        }

        static void DropExpiredMail(UserState u, DateTime now)
        {
            u.Mails.RemoveAll(m => m.EndAt <= now);
        }

        JsonObject OnceMails(Req r, string key, Action<Gain> give)
        {
            var g = new Gain();
            if (r.User.OnceRewards.Add(key))
                give(g);
            var a = new JsonObject();
            Fill(r, a, g);
            return a;
        }

        /// <summary>Receives one mail: its goods, or for a heart request (805) a heart sent back to the friend who asked.</summary>
        JsonObject MailAcquire(Req r)
        {
            UserState u = r.User;
            int seq = r.I("seq");
            DropExpiredMail(u, r.Now);
            Mail mail = u.Mails.FirstOrDefault(m => m.Seq == seq);
            if (mail == null)
                throw new ServerError(Err.MailSeq, new JsonObject { ["del_seq"] = seq });
            Require(mail.Tab != 2, Err.MailNone);
            var g = new Gain();
            if (mail.MsgIdx == MailMsg.HeartDemand)
            {
                UserState friend;
                if (_users.TryGetValue(mail.FromUid, out friend))
                    AddMail(friend, r.Now, 1, MailMsg.FriendHeart, GoodsType.Heart, 0, 1, u);
            }
            else
            {
                Require(!OverCap(u, mail.GoodsType, mail.GoodsVol), 30);
                Grant(u, r.Now, mail.GoodsType, mail.GoodsPrice, mail.GoodsVol, g);
            }
            u.Mails.Remove(mail);
            var a = new JsonObject { ["del_seq"] = seq };
            Fill(r, a, g);
            return a;
        }
    }
}
