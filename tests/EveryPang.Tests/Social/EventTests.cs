using System.Linq;
using EveryPang.GameServer;
using EveryPang.ObnenixPlatform;
using EveryPang.OutGame;
using UnityEngine;
using Xunit;
using static EveryPang.Tests.Social.SocialHost;
using static EveryPang.Tests.WorldMap.Shown;

namespace EveryPang.Tests.Social
{
    /// <summary>The attendance event and the login reward, shown by the world map's opening popups.</summary>
    [Collection(SocialHost.Collection)]
    public class EventTests
    {
        static T Popup<T>() where T : uOutGamePopUpUIBase
        {
            Assert.True(Pump(() => UI.CurPopUpUI_ is T), "no " + typeof(T).Name + ", " + UI.CurPopUpUI_);
            Frames(30); // its opening tween
            return (T)UI.CurPopUpUI_;
        }

        static void Close(uOutGamePopUpUIBase pop)
        {
            pop.OnClickClose();
            Assert.True(Pump(() => UI.CurPopUpUI_ != pop));
        }

        [Fact]
        public void Events_NextDay_MapOpensAttendanceThenLoginReward_EachReceivedOnceADay()
        {
            UserState u = OnMap("event-1", PlatformManager.eLoginType.Obnenix); // day 1's popups seen and closed
            Assert.Equal(1, u.AttendanceDay);

            // the next day: the login sequence's cs_daily_attendance, then the map's cs_attendance_event_info
            Server.Clock = () => System.DateTime.UtcNow.AddDays(1);
            var before = UserInfoManager.Instance;
            AppController.Instance.ResetApp();
            Assert.IsType<muMainMenu>(Restarted(before));

            var attendance = Popup<popAttendanceEvent>();
            Assert.Equal(2, u.AttendanceDay);
            var day2 = Server.Master.Table("mst_attendance_event").Single(r => r.I("event_id") == u.AttendanceEvent && r.I("day_id") == 2);
            Mail attendanceMail = u.Mails.Where(m => m.MsgIdx == 850).OrderBy(m => m.Seq).Last();
            Assert.Equal(day2.I("goods_vol"), attendanceMail.GoodsVol);
            Assert.Contains(UserInfoManager.Instance.MailInfo.giftMailList, m => m.recievedInfo_.seq == attendanceMail.Seq);
            var days = Field<LoginRewardEventRewardIcon[]>(attendance, "dailyGiftRewardIconlist_7");
            Assert.Equal("DAY 2", Field<UILabel>(days[1], "dayLabel_").text);
            Assert.Equal("icon_stage_gold", Field<UISprite>(days[0], "dayIcon_").spriteName); // received before
            Assert.Equal("icon_stage_on", Field<UISprite>(days[1], "dayIcon_").spriteName);  // today
            Assert.Equal("icon_stage_off", Field<UISprite>(days[2], "dayIcon_").spriteName);
            Assert.True(Field<GameObject>(days[1], "todayMark_").activeSelf);

            // closing it shows what the day gave
            Close(attendance);
            var got = Popup<popItemGet>();
            Assert.Equal("+" + day2.I("goods_vol").ToString("N0"), got.itemDescLBSmall.text);

            // then the login reward (MST_DAILY_REWARD), sent by mail
            Close(got);
            var login = Popup<popLoginReward>();
            var reward = Server.Master.Table("MST_DAILY_REWARD").Single(r => r.I("id") == 1);
            Assert.Equal("+" + reward.I("goods_vol").ToString("N0"), Field<UILabel>(login, "itemName_").text);
            Assert.Equal(2, u.Mails.Count(m => m.MsgIdx == 851));
            Mail loginMail = u.Mails.Where(m => m.MsgIdx == 851).OrderBy(m => m.Seq).Last();
            Assert.Equal((reward.I("goods_type"), reward.I("goods_vol")), (loginMail.GoodsType, loginMail.GoodsVol));
            Assert.Contains(UserInfoManager.Instance.MailInfo.giftMailList, m => m.recievedInfo_.seq == loginMail.Seq);
            Close(login);
            Settle();

            // the attendance button later the same day: the event popup again, no second reward
            ((muMainMenu)UI.CurMainUI_).OnClickAttendanceEventBtn();
            var again = Popup<popAttendanceEvent>();
            Assert.Equal(0, UserInfoManager.Instance.UserInfo.attendanceEventInfo_.recievedInfo_.type);
            Close(again);
            Frames(30);
            Assert.Null(UI.CurPopUpUI_);
            Assert.Equal(2, u.AttendanceDay);
            Assert.Equal(2, u.Mails.Count(m => m.MsgIdx == 850));

            // a restart the same day: neither popup
            before = UserInfoManager.Instance;
            AppController.Instance.ResetApp();
            Assert.IsType<muMainMenu>(Restarted(before));
            Frames(120);
            Assert.Null(UI.CurPopUpUI_);
            Assert.Equal(2, u.Mails.Count(m => m.MsgIdx == 851));
        }
    }
}
