using EveryPang.OutGame;
using UnityEngine;
using Xunit;

namespace EveryPang.Tests.OutGame.Screens
{
    // Player -> AppStart -> OutgameUI -> MU_Intro (version, strings, title) -> login -> server login -> first opening
    public class StartAppTests
    {
        [Fact]
        public void A1_NewUserGoesFromTheTitleThroughTheServerLoginToTheFirstOpening()
        {
            muTitle title = ScreensHost.BootToLoginButtons();

            Assert.Equal("ver " + StringLocalUtil.ViewVersion + "b1", title._versionLB.text);   // StreamingAssets/version_info.txt "b1|18"
            string notice;
            Assert.True(String_Table.Instance.TryGetString("popup_title01", out notice));      // the "string" bundle's table
            Assert.Equal("Notice", notice);                                                   // (the device's language: en)
            Assert.DoesNotContain("cs_version", ScreensHost.Pages);                            // nothing before the login

            title.OnClickGuestLogin();
            muFirstOpening opening = ScreensHost.RunUntilMainUI<muFirstOpening>();

            Assert.Contains("cs_version", ScreensHost.Pages);
            Assert.Equal("guest", ScreensHost.Last("cs_obnenix_login").Fields["idpcode"]);
            Assert.Single(ScreensHost.Server.Users);                                            // a new account
            Assert.Equal(0, UserInfoManager.Instance.SelectCharIDX);
        }
    }
}
