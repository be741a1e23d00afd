using System.Linq;
using EveryPang.GameServer;
using EveryPang.ObnenixPlatform;
using EveryPang.OutGame;
using Midavex.SDK;
using UnityEngine;
using Xunit;
using static EveryPang.Tests.Social.SocialHost;
using static EveryPang.Tests.WorldMap.Shown;

namespace EveryPang.Tests.Social
{
    /// <summary>The option screen's toggles, language and help links.</summary>
    [Collection(SocialHost.Collection)]
    public class OptionTests
    {
        [Fact]
        public void Options_Toggles_SavedLocallyAndOnTheServer()
        {
            UserState u = OnMap("option-1", PlatformManager.eLoginType.Obnenix);
            var option = (suOption)UI.OpenSubUI(eOutGameSubUIType.SU_Option);
            Assert.True(option.bgmToggle.value);
            Assert.True(option.pushToggle.value);
            Assert.True(option.obnenixToggle.value);
            Assert.Equal(PlatformManager.Instance.PlayerID, option.idpLB.text);

            // music and sound: this device only (PlayerPrefs setting:*), the sound manager mutes
            option.OnClickBgmToggle();
            option.OnClickSoundToggle();
            Assert.False(option.bgmToggle.value);
            Assert.Equal(0, PlayerPrefs.GetInt("setting:music"));
            Assert.Equal(0, PlayerPrefs.GetInt("setting:sound"));
            Assert.True(Field<bool>(SoundManager.Instance, "isMuteBgm_"));

            // push: cs_settings_set
            option.OnClickPushToggle();
            Assert.True(Pump(() => u.Push == 0));
            Assert.Equal(0, u.Music);
            Assert.False(option.pushToggle.value);

            // Obnenix talk alerts: the platform's message setting
            option.OnClickObnenixPushToggle();
            Assert.True(Pump(() => !option.obnenixToggle.value));
            Assert.False(((KGObnenixProfile)KGLocalPlayer.currentPlayer.idpProfile).isAllowedMessage);

            // random friends off: cs_settings_set, then the notice
            option.OnClickRandomFriendToggle();
            Assert.True(Pump(() => u.RandomFriend == 0 && UI.CurPopUpUI_ is popOneBtn));
            Assert.Equal(StringLocalUtil.GetStrTable("setting_15_obnenix_off"), ((popOneBtn)UI.CurPopUpUI_).msgLB.text);
        }

        [Fact]
        public void Options_HelpLink_OpensTheCustomerCentreOfThisServer()
        {
            OnMap("option-2", PlatformManager.eLoginType.Obnenix);
            var option = (suOption)UI.OpenSubUI(eOutGameSubUIType.SU_Option);
            option.OnClickHelpButton();
            string url = EngineHost.OpenedUrls.Last();
            Assert.StartsWith(WWWUtil.ServerDNS + "/customer/customer/eng_customer_center.html?MemberNo=" + PlatformManager.Instance.PlayerID, url);
            Assert.StartsWith(Server.BaseUrl, url);
        }

        [Fact]
        public void Options_Language_SavedThenTheAppRestartsInIt()
        {
            UserState u = OnMap("option-3", PlatformManager.eLoginType.Obnenix);
            var option = (suOption)UI.OpenSubUI(eOutGameSubUIType.SU_Option);
            Assert.Equal(7, option.listitmes.Length);
            Assert.Equal("btn_lan_KO", option.listitmes[0].languageMarkImg_.spriteName);
            string english = StringLocalUtil.GetStrTable("popup_title01");

            option.listitmes[0].OnClickLanguageButton(); // Korean: asks first
            var ask = Assert.IsType<popTwoBtn>(UI.CurPopUpUI_);
            var before = UserInfoManager.Instance;
            ask.OnClickComfirm();
            Assert.True(Pump(() => u.Lang == 0 && PlayerPrefs.GetInt("setting:lang", -1) == 0));

            // ResetApp: the title loads the Korean strings and signs in again
            Assert.IsType<muMainMenu>(Restarted(before));
            Assert.Equal(0, UserInfoManager.Instance.UserInfo.settingInfo_.recievedInfo_.lang);
            Assert.NotEqual(english, StringLocalUtil.GetStrTable("popup_title01"));
            Assert.Equal("알림", StringLocalUtil.GetStrTable("popup_title01"));
        }
    }
}
