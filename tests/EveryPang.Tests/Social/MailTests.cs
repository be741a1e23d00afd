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
    /// <summary>The mailbox lists what cs_mailbox_info and the other answers carried, and receives a mail.</summary>
    [Collection(SocialHost.Collection)]
    public class MailTests
    {
        [Fact]
        public void Mail_ListedFromTheServer_ReceivedWithItsGoodsAndTheItemGetPopup()
        {
            UserState u = OnMap("mail-1", PlatformManager.eLoginType.Obnenix);
            int serverGifts = u.Mails.Count(m => m.Tab == 0);
            Assert.True(serverGifts > 0); // the open-event and reservation mails of the first login

            var mail = (suMail)UI.OpenSubUI(eOutGameSubUIType.SU_Mail);
            Assert.Equal(serverGifts, UserInfoManager.Instance.MailInfo.giftMailList.Count);
            Assert.Equal(serverGifts.ToString(), Field<UILabel>(mail, "giftMailCountLabel_").text);

            // the first row of the gift list shows the newest mail; its receive button
            var row = mail.GetComponentsInChildren<uGiftMailScrollViewElement>().First(r => r.gameObject.activeSelf && r.name.EndsWith("_000"));
            MailInfo first = UserInfoManager.Instance.MailInfo.giftMailList[0];
            Assert.Equal("+" + first.recievedInfo_.goods_vol, Field<UILabel>(row, "countLabel_").text);
            Mail onServer = u.Mails.First(m => m.Seq == first.recievedInfo_.seq);
            int before = u.GetGoods(onServer.GoodsType);

            row.OnClickRecieveItemButton();
            Assert.True(Pump(() => UI.CurPopUpUI_ is popItemGet));

            Assert.DoesNotContain(u.Mails, m => m.Seq == onServer.Seq);
            Assert.Equal(before + onServer.GoodsVol, u.GetGoods(onServer.GoodsType));
            Assert.Equal(serverGifts - 1, UserInfoManager.Instance.MailInfo.giftMailList.Count);
            Assert.Equal((serverGifts - 1).ToString(), Field<UILabel>(mail, "giftMailCountLabel_").text);
            Assert.Equal("+" + onServer.GoodsVol.ToString("N0"), ((popItemGet)UI.CurPopUpUI_).itemDescLBSmall.text);
        }

        [Fact]
        public void Mail_AlreadyReceived_Error221_DropsItFromTheList()
        {
            UserState u = OnMap("mail-2", PlatformManager.eLoginType.Obnenix);
            var mail = (suMail)UI.OpenSubUI(eOutGameSubUIType.SU_Mail);
            int count = UserInfoManager.Instance.MailInfo.giftMailList.Count;
            MailInfo stale = UserInfoManager.Instance.MailInfo.giftMailList[0];
            Mail onServer = u.Mails.First(m => m.Seq == stale.recievedInfo_.seq);
            int before = u.GetGoods(onServer.GoodsType);
            u.Mails.Remove(onServer); // received meanwhile on another device

            mail.OnClickRecieveItemButton(stale);
            Assert.True(Pump(() => UserInfoManager.Instance.MailInfo.giftMailList.Count == count - 1));

            Assert.DoesNotContain(UserInfoManager.Instance.MailInfo.giftMailList, m => m.recievedInfo_.seq == onServer.Seq);
            Assert.Equal((count - 1).ToString(), Field<UILabel>(mail, "giftMailCountLabel_").text);
            Assert.Equal(before, u.GetGoods(onServer.GoodsType));
            Assert.False(UI.CurPopUpUI_ is popItemGet);
        }
    }
}
