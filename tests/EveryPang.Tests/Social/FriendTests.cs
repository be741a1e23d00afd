using System.Linq;
using EveryPang.GameServer;
using EveryPang.ObnenixPlatform;
using EveryPang.OutGame;
using Midavex.SDK;
using UnityEngine;
using Xunit;
using static EveryPang.Tests.Social.SocialHost;

namespace EveryPang.Tests.Social
{
    /// <summary>
    /// The Obnenix friends popup (POP_Friend opens POP_FriendObnenix for an Obnenix login). The friend list is the
    /// login's PLATFORMFRIEND / GAMEFRIEND steps: the platform's friends who play, as the server knows them.
    /// </summary>
    [Collection(SocialHost.Collection)]
    public class FriendTests
    {
        static friendObnenixScrollViewItem FirstItem(popFriendObnenix pop, InfiniteScrollViewControl list)
        {
            return list.GetComponentsInChildren<friendObnenixScrollViewItemSet>(true)
                .Where(s => s.gameObject.activeSelf).OrderBy(s => s.name).First().items[0];
        }

        static popFriendObnenix OpenFriends(suFriend.TabIndex tab)
        {
            // muMainMenu.OnClickBtn_Friend / suHeartCharge open POP_Friend with the tab to start on
            var pop = UI.OpenPopUpUI(eOutGamePopUpUIType.POP_Friend, new FriendUIOpenOption { startTabType_ = tab, secondTabType_ = tab });
            return Assert.IsType<popFriendObnenix>(pop);
        }

        [Fact]
        public void Friends_SendHeart_TalkMessageServerMailAndCoolTime_SecondSendRefused()
        {
            KGLocalPlayer friendPhone = OtherPhone("friend-phone", playing: true, newWorld: true);
            UserState friend = null;
            UserState me = OnMap("my-phone", PlatformManager.eLoginType.Obnenix, newWorld: false, arrange: () => friend = PlaysOnServer(friendPhone));

            Assert.Contains(friend.Uid, me.Friends);
            friend_list listed = Assert.Single(UserInfoManager.Instance.GameFriend.GetFriends());
            Assert.Equal(friend.Uid, listed.f_uidx);

            popFriendObnenix pop = OpenFriends(suFriend.TabIndex.HeartSend);
            friendObnenixScrollViewItem item = FirstItem(pop, pop.sendScrollView);
            Assert.Equal(friend.Nick, item.nameLB.text);
            Assert.Equal(friendObnenixScrollViewItem.FriendBtnType.OK, item.btnType);

            item.OnClickItem();
            Assert.True(Pump(() => Sent("cs_friend_heart") == 1 && item.btnType == friendObnenixScrollViewItem.FriendBtnType.CoolTime));
            Mail heart = Assert.Single(friend.Mails, m => m.MsgIdx == 801);
            Assert.Equal(me.Uid, heart.FromUid);
            Assert.Equal(GoodsType.Heart, heart.GoodsType);
            Assert.True(me.HeartSentAt.ContainsKey(friend.Uid));
            // the next send waits MST_CONFIG.heart_send_cool_time hours
            float wait = UserInfoManager.Instance.GameFriend.PossibleToSendHeartTime(friend.Uid) - Time.realtimeSinceStartup;
            Assert.InRange(wait, Server.Master.Config.I("heart_send_cool_time") * 3600 - 60, Server.Master.Config.I("heart_send_cool_time") * 3600);

            // sent again inside the cool time: the button is cooling, nothing goes out
            item.OnClickItem();
            Frames(10);
            Assert.Equal(1, Sent("cs_friend_heart"));
            Assert.Single(friend.Mails, m => m.MsgIdx == 801);
        }

        [Fact]
        public void Friends_RequestHeart_ServerMailToTheFriend()
        {
            KGLocalPlayer friendPhone = OtherPhone("friend-phone", playing: true, newWorld: true);
            UserState friend = null;
            UserState me = OnMap("my-phone", PlatformManager.eLoginType.Obnenix, newWorld: false, arrange: () => friend = PlaysOnServer(friendPhone));

            popFriendObnenix pop = OpenFriends(suFriend.TabIndex.HeartRequest);
            friendObnenixScrollViewItem item = FirstItem(pop, pop.sendScrollView);
            Assert.Equal(friendObnenixScrollViewItem.FriendBtnType.OK, item.btnType);
            item.OnClickItem();
            Assert.True(Pump(() => Sent("cs_friend_heart_demand") == 1 && item.btnType == friendObnenixScrollViewItem.FriendBtnType.CoolTime));

            Mail ask = Assert.Single(friend.Mails, m => m.MsgIdx == 805);
            Assert.Equal(me.Uid, ask.FromUid);
            Assert.True(me.HeartAskedAt.ContainsKey(friend.Uid));
        }

        [Fact]
        public void Friends_InviteThroughObnenixTalk_CountsAndMailsTheInviteReward()
        {
            OtherPhone("left-phone", playing: false, newWorld: true);
            UserState me = OnMap("my-phone", PlatformManager.eLoginType.Obnenix, newWorld: false);

            popFriendObnenix pop = OpenFriends(suFriend.TabIndex.FriendInvite);
            Assert.True(Pump(() => PlatformManager.Instance.cachedInviteFriendList.Count == 1));
            friendObnenixScrollViewItem item = null;
            Assert.True(Pump(() => (item = FirstItem(pop, pop.inviteScrollView)).cachedInviteData != null));
            Assert.Equal(friendObnenixScrollViewItem.FriendBtnType.OK, item.btnType);
            int mails = UserInfoManager.Instance.MailInfo.giftMailList.Count;
            int remaining = ((KGObnenixProfile)PlatformManager.Instance.cachedLocalPlayer.idpProfile).remainingInviteCount;

            item.OnClickItem();
            Assert.True(Pump(() => Sent("cs_friend_invite_obnenix") == 1 && UI.CurPopUpUI_ is popItemGet));

            Assert.Equal(1, me.ObnenixInvites);
            Assert.Equal(1, UserInfoManager.Instance.Kakaoinvitecount);
            // MST_OBNENIX_INVITE: the first invite's reward arrives as mail
            var row = Server.Master.Table("MST_OBNENIX_INVITE").OrderBy(r => r.I("id")).First();
            Mail reward = Assert.Single(me.Mails, m => m.MsgIdx == 860);
            Assert.Equal(row.I("goods_vol"), reward.GoodsVol);
            Assert.Equal(mails + 1, UserInfoManager.Instance.MailInfo.giftMailList.Count);
            Assert.True(pop.rewardItems[0].receivedGO.activeSelf);
            Assert.False(pop.rewardItems[1].receivedGO.activeSelf);
            // the platform counted the talk invitation
            Assert.Equal(remaining - 1, ((KGObnenixProfile)KGLocalPlayer.currentPlayer.idpProfile).remainingInviteCount);
        }
    }
}
