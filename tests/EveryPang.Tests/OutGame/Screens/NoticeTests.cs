using System.Linq;
using EveryPang.GameServer;
using EveryPang.OutGame;
using UnityEngine;
using Xunit;

namespace EveryPang.Tests.OutGame.Screens
{
    // cs_version's notices on the title (an info notice, then maintenance: quit), and an image notice on the map
    // (cs_image_notice_info -> SU_ImageNotice; "not again today" keeps it away on the next start)
    public class NoticeTests
    {
        [Fact]
        public void A3_MaintenanceNoticeEndsInQuit()
        {
            muTitle title = ScreensHost.BootToLoginButtons();
            ScreensHost.Server.Notices.Add(new Notice { MsgType = 1, Title = "Hello", Msg = "Welcome back" });
            ScreensHost.Server.Notices.Add(new Notice { MsgType = 2, Title = "Maintenance", Msg = "Back soon" });
            title.OnClickGuestLogin();

            var info = (muTitleOneBtnPopup)title._popups[0];
            Assert.True(ScreensHost.Until(() => info.IsShow && info._titleLB.text == "Hello"), "the info notice");
            Assert.Equal("Welcome back", info._messageLB.text);
            info.OnConfirm();

            Assert.True(ScreensHost.Until(() => info.IsShow && info._titleLB.text == "Maintenance"), "the maintenance notice");
            Assert.StartsWith("Back soon", info._messageLB.text);
            Assert.False(EngineHost.QuitRequested);
            info.OnConfirm();
            Assert.True(EngineHost.QuitRequested);
            EngineHost.RunFrames(30);
            Assert.DoesNotContain("cs_obnenix_login", ScreensHost.Pages);   // the login stops at the notice
        }

        [Fact]
        public void A3_ImageNoticeOnTheMapNotAgainToday()
        {
            ScreensHost.NewUserToWorldMap(user => ScreensHost.Server.Notices.Add(new Notice { MsgType = 12, Title = "Event", ImageUrl = "", LinkUrl = "http://127.0.0.1/event" }));
            suImageNotice notice = null;
            Assert.True(ScreensHost.Until(() => (notice = ScreensHost.UI.CurSubUI_ as suImageNotice) != null), "SU_ImageNotice");
            Assert.Contains("cs_image_notice_info", ScreensHost.Pages);

            notice.OnClickImage();
            Assert.Contains("http://127.0.0.1/event", EngineHost.OpenedUrls);
            notice.OnClickNotShowAgainTodayButton();
            Assert.Null(ScreensHost.UI.CurSubUI_);

            AppController.Instance.ResetApp();
            ScreensHost.RunUntilMainUI<muMainMenu>();
            int requests = ScreensHost.Pages.Count(p => p == "cs_image_notice_info");
            Assert.True(ScreensHost.Until(() => ScreensHost.Pages.Count(p => p == "cs_image_notice_info") > requests), "the map's notice request");
            EngineHost.RunFrames(60);
            Assert.False(ScreensHost.UI.CurSubUI_ is suImageNotice);
        }

        [Fact]
        public void A3_MapNoticeOfAnUnhandledKind_MapGoesOnToTheAttendanceCheck()
        {
            ScreensHost.NewUserToWorldMap(user => ScreensHost.Server.Notices.Add(new Notice { MsgType = 11, Title = "Other", Msg = "Not a popup kind" }));
            Assert.True(ScreensHost.Until(() => ScreensHost.Pages.Contains("cs_attendance_event_info")), "the map's next request after the notice");
        }
    }
}
