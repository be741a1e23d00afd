using System.Reflection;
using EveryPang.ObnenixPlatform;
using EveryPang.OutGame;
using UnityEngine;
using Xunit;

namespace EveryPang.Tests.OutGame.Screens
{
    // The KR terms screen, the Obnenix login button (PlatformManager.Login -> KGSessionForCustomUI.Login),
    // and a returning player's auto-login (PlatformManager.StartPlatform -> KGSession.Start) on the next launch
    public class LoginTests
    {
        [Fact]
        public void A2_KoreanTermsObnenixLoginAndTheReturningPlayersAutoLogin()
        {
            PropertyInfo country = typeof(DeviceInfoManager).GetProperty("cachedCountryCode");
            string deviceCountry = DeviceInfoManager.Instance.cachedCountryCode;
            try
            {
                country.SetValue(DeviceInfoManager.Instance, "kr");
                ScreensHost.Launch(true);
                PlayerPrefs.SetInt("setting:lang", 0);   // Korean
                muTitle title = null;
                Assert.True(ScreensHost.Until(() => (title = ScreensHost.UI?.CurMainUI_ as muTitle) != null && title._policy.IsShow), "the terms screen");
                Assert.False(title._obnenixLogin.activeSelf);

                title._policy.OnClickTopBtn();
                title._policy.OnClickBottomBtn();
                Assert.True(ScreensHost.Until(() => title._obnenixLogin.activeSelf), "the Obnenix login button");
                Assert.False(title._facebookLogin.activeSelf);
                Assert.Equal(1, PlayerPrefs.GetInt("PolicyState"));

                title.OnClickObnenixLogin();
                ScreensHost.RunUntilMainUI<muFirstOpening>();
                Assert.Equal(PlatformManager.eLoginType.Obnenix, PlatformManager.Instance.LoginType);
                Assert.Equal("obnenix", ScreensHost.Last("cs_obnenix_login").Fields["idpcode"]);
                string playerId = ScreensHost.Last("cs_obnenix_login").Fields["playerid"];

                // the next launch on the same phone (its saved settings kept): signed in again, no buttons
                ScreensHost.Launch(false);
                PlayerPrefs.SetInt("setting:lang", 0);
                PlayerPrefs.SetInt("PolicyState", 1);
                bool buttonsShown = false;
                Assert.True(ScreensHost.Until(() =>
                {
                    title = ScreensHost.UI?.CurMainUI_ as muTitle;
                    buttonsShown |= title != null && (title._obnenixLogin.activeSelf || title._facebookLogin.activeSelf);
                    return ScreensHost.Pages.Contains("cs_obnenix_login");
                }), "the returning player's login");
                Assert.False(buttonsShown);
                Assert.Equal(playerId, ScreensHost.Last("cs_obnenix_login").Fields["playerid"]);
                Assert.Equal("obnenix", ScreensHost.Last("cs_obnenix_login").Fields["idpcode"]);
            }
            finally
            {
                country.SetValue(DeviceInfoManager.Instance, deviceCountry);
            }
        }
    }
}
