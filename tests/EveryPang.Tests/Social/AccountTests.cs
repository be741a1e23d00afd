using System;
using EveryPang.GameServer;
using EveryPang.ObnenixPlatform;
using EveryPang.OutGame;
using Midavex.SDK;
using UnityEngine;
using Xunit;
using static EveryPang.Tests.Social.SocialHost;

namespace EveryPang.Tests.Social
{
    /// <summary>The account buttons of the option screen, and the account states the login answers.</summary>
    [Collection(SocialHost.Collection)]
    public class AccountTests
    {
        static void Confirm()
        {
            Assert.True(Pump(() => UI.CurPopUpUI_ is popTwoBtn));
            ((popTwoBtn)UI.CurPopUpUI_).OnClickComfirm();
        }

        /// <summary>The title's login buttons are up again (no platform login).</summary>
        static bool AtLoginButtons()
        {
            return UI != null && UI.CurMainUI_ is muTitle && !PlatformManager.Instance.IsIDPLogin;
        }

        [Fact]
        public void Account_LinkGuest_PlatformConnectThenIdpChange_SameGameAccount()
        {
            UserState u = OnMap("link-1", PlatformManager.eLoginType.Guest);
            Assert.Equal("guest", u.IdpCode);
            Assert.False(PlatformManager.Instance.IsSocialAccountType());
            string playerId = PlatformManager.Instance.PlayerID;
            Facebook.Unity.FB.StandInUserId = "fb-link-1"; // the Facebook login the linked account brings

            var option = (suOption)UI.OpenSubUI(eOutGameSubUIType.SU_Option);
            var before = UserInfoManager.Instance;
            option.OnClickRightBtn(); // a guest: link an account (Facebook outside Korea)
            Assert.IsType<muMainMenu>(Restarted(before));

            Assert.Equal(1, Sent("cs_obnenix_idp_change"));
            Assert.Equal(PlatformManager.eLoginType.Facebook, PlatformManager.Instance.LoginType);
            Assert.Equal(playerId, PlatformManager.Instance.PlayerID);
            Assert.Equal("facebook", u.IdpCode);
            Assert.Equal(u.Uid, UserInfoManager.Instance.uid);
            Assert.Equal(u.Uid, PlayerPrefs.GetInt("UID"));
        }

        [Fact]
        public void Account_Logout_BackToTheLoginButtons()
        {
            OnMap("logout-1", PlatformManager.eLoginType.Obnenix);
            var option = (suOption)UI.OpenSubUI(eOutGameSubUIType.SU_Option);
            option.OnClickLeftBtn();
            Confirm();
            Assert.True(Pump(AtLoginButtons));
            Assert.False(KGSession.isLoggedIn);
            Assert.Equal(0, PlayerPrefs.GetInt("UID"));
        }

        [Fact]
        public void Account_Unregister_ThenCancelledAtTheNextLogin()
        {
            UserState u = OnMap("withdraw-1", PlatformManager.eLoginType.Obnenix);
            var option = (suOption)UI.OpenSubUI(eOutGameSubUIType.SU_Option);
            option.OnClickUnregister();
            Confirm();
            Assert.True(Pump(AtLoginButtons));
            Assert.Equal(2, u.IdpStatus); // withdrawal pending

            // the next login: idpstatus 2 asks whether to cancel the withdrawal
            ((muTitle)UI.CurMainUI_).OnClickObnenixLogin();
            Assert.True(Pump(() => UI.CurPopUpUI_ is popTwoBtn && Sent("cs_obnenix_login") == 3));
            Assert.Equal(StringLocalUtil.GetStrTable("setting_19_delete_cancel"), ((popTwoBtn)UI.CurPopUpUI_).msgLB.text);
            Confirm();
            Assert.IsType<muMainMenu>(FirstScreen());
            Assert.Equal(1, Sent("cs_obnenix_withdraw_cancel"));
            Assert.Equal(0, u.IdpStatus);
            Assert.Equal(u.Uid, UserInfoManager.Instance.uid);
        }

        [Fact]
        public void Account_WithdrawnAtLogin_LoggedOutAndTheAppQuits()
        {
            UserState u = OnMap("withdraw-2", PlatformManager.eLoginType.Obnenix);
            var option = (suOption)UI.OpenSubUI(eOutGameSubUIType.SU_Option);
            option.OnClickUnregister();
            Confirm();
            Assert.True(Pump(AtLoginButtons));

            // the withdrawal time (MST_CONFIG.withdraw_hour_obnenix) has passed: idpstatus 3
            Server.Clock = () => DateTime.UtcNow.AddHours(Server.Master.Config.I("withdraw_hour_obnenix") + 1);
            ((muTitle)UI.CurMainUI_).OnClickObnenixLogin();
            Assert.True(Pump(() => UI.CurPopUpUI_ is popOneBtn && Sent("cs_obnenix_login") == 3));
            Assert.Equal(3, u.IdpStatus);
            Assert.Equal(StringLocalUtil.GetStrTable("463"), ((popOneBtn)UI.CurPopUpUI_).msgLB.text);
            Assert.False(PlatformManager.Instance.IsIDPLogin);
            ((popOneBtn)UI.CurPopUpUI_).OnClickComfirm();
            Assert.True(Pump(() => EngineHost.QuitRequested));
        }

        [Fact]
        public void Account_SavedUidOfAnotherAccount_LoggedOutWithError461()
        {
            UserState u = OnMap("other-1", PlatformManager.eLoginType.Obnenix);
            UserState other = Server.CreateUser("someone-else", "obnenix");
            PlayerPrefs.SetInt("UID", other.Uid); // this phone remembers another account's game id
            var before = UserInfoManager.Instance;
            AppController.Instance.ResetApp();
            Assert.True(Pump(() => UserInfoManager.Instance != null && !ReferenceEquals(UserInfoManager.Instance, before) && UI?.CurPopUpUI_ is popOneBtn));
            Assert.Equal(StringLocalUtil.GetStrTable("461"), ((popOneBtn)UI.CurPopUpUI_).msgLB.text);
            Assert.False(PlatformManager.Instance.IsIDPLogin);
            Assert.Equal(0, other.IdpStatus);
        }
    }
}
