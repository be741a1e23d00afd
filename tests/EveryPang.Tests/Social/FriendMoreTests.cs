using System.Collections.Generic;
using System.Linq;
using EveryPang.GameServer;
using EveryPang.ObnenixPlatform;
using EveryPang.OutGame;
using EveryPang.Tests.Sdk;
using Midavex.SDK;
using UnityEngine;
using Xunit;
using static EveryPang.Tests.Social.SocialHost;
using static EveryPang.Tests.WorldMap.Shown;

namespace EveryPang.Tests.Social
{
    /// <summary>A friend's profile and characters, random friends, Facebook invites and their rewards.</summary>
    [Collection(SocialHost.Collection)]
    public class FriendMoreTests
    {
        [Fact]
        public void Friends_Profile_UserInfoThenCharacterList_FromCsFriendChar()
        {
            KGLocalPlayer friendPhone = OtherPhone("friend-phone", playing: true, newWorld: true);
            UserState friend = null;
            OnMap("my-phone", PlatformManager.eLoginType.Obnenix, newWorld: false, arrange: () => friend = PlaysOnServer(friendPhone));

            // muMainMenu.OnClickPlayerPicture: a friend's character on the map
            var info = (suUserInfo)UI.OpenSubUI(eOutGameSubUIType.SU_UserInfo, new UserInfoUIOpenOption { uid_ = friend.Uid });
            Assert.Equal(friend.Nick, Field<UILabel>(info, "userName_").text);
            Assert.Equal(friend.StageMax.ToString("N0"), Field<UILabel>(info, "stageMax_").text);
            Assert.True(Field<GameObject>(info, "heartSendButton_").activeSelf);
            Assert.True(Pump(() => UserInfoManager.Instance.UserInfo.friendCharacterInfo_.GetFriendCharacterList(friend.Uid) != null));
            Assert.Equal(1, Sent("cs_friend_char"));

            info.OnClickCharacterLibararyButton();
            Assert.True(Pump(() => UI.CurSubUI_ is suUserCharList));
            var chars = (suUserCharList)UI.CurSubUI_;
            Assert.Equal(friend.Nick, Field<UILabel>(chars, "userName_").text);
            var shown = Field<List<char_info>>(chars, "charInfoList_");
            Assert.Equal(friend.Characters.Values.Select(c => c.CharMidx).OrderBy(m => m), shown.Select(c => c.char_midx).OrderBy(m => m));
            Assert.Equal(1, Sent("cs_friend_char")); // kept from the profile's request
        }

        [Fact]
        public void Friends_RandomFriend_OptionOffThenOn_CsRandomFriendOnTheMap()
        {
            KGLocalPlayer strangerPhone = OtherPhone("stranger-phone", playing: true, newWorld: true);
            UserState stranger = null;
            UserState me = OnMap("my-phone", PlatformManager.eLoginType.Obnenix, newWorld: false, arrange: () =>
            {
                stranger = PlaysOnServer(strangerPhone);
                stranger.PlayerId = "not-a-platform-friend"; // another player of the game, not a platform friend
            });
            Assert.DoesNotContain(stranger.Uid, me.Friends);

            var option = (suOption)UI.OpenSubUI(eOutGameSubUIType.SU_Option);
            Assert.True(option.randomfriendToggle.value);
            option.OnClickRandomFriendToggle(); // off
            Assert.True(Pump(() => me.RandomFriend == 0 && UI.CurPopUpUI_ is popOneBtn));
            Frames(30);
            ((popOneBtn)UI.CurPopUpUI_).OnClickComfirm();
            Assert.True(Pump(() => UI.CurPopUpUI_ == null));
            Assert.Empty(UserInfoManager.Instance.GameFriend.RandomFriendList);

            option.OnClickRandomFriendToggle(); // on: the notice, then cs_random_friend
            Assert.True(Pump(() => me.RandomFriend == 1 && UI.CurPopUpUI_ is popOneBtn));
            Assert.Equal(StringLocalUtil.GetStrTable("setting_15_obnenix_on"), ((popOneBtn)UI.CurPopUpUI_).msgLB.text);
            Frames(30);
            ((popOneBtn)UI.CurPopUpUI_).OnClickComfirm();
            Assert.True(Pump(() => UserInfoManager.Instance.GameFriend.RandomFriendList.Count == 1));
            friend_list random = UserInfoManager.Instance.GameFriend.RandomFriendList[0];
            Assert.Equal(stranger.Uid, random.f_uidx);
            Assert.Equal(StringLocalUtil.MIDXToName(random.char_midx), random.fb_name); // shown by its character's name
            Assert.NotNull(UserInfoManager.Instance.GameFriend.SearchFriend(stranger.Uid));
        }

        [Fact]
        public void Friends_FacebookHearts_SendToTheFriendsWhoPlay_ThenWaitForTheCoolTime()
        {
            // the friend's phone signs in with its Facebook user; its game login sends that IdP account's id
            Facebook.Unity.FB.StandInUserId = "fb-friend-2";
            KGLocalPlayer friendPhone = SdkHost.LogIn("friend-phone", KGIdpCode.Facebook, newWorld: true);
            UserState friend = null;
            UserState me = OnMap("fb-phone", PlatformManager.eLoginType.Facebook, newWorld: false, arrange: () =>
            {
                Facebook.Unity.FB.StandInUserId = "fb-me";
                Facebook.Unity.FB.StandInGraph["/me/friends"] =
                    "{\"data\":[{\"id\":\"fb-friend-2\",\"name\":\"Friend Two\",\"picture\":{\"data\":{\"url\":\"\",\"is_silhouette\":\"true\"}}}]}";
                friend = PlaysOnServer(friendPhone.playerId, friendPhone.idpProfile.idpUserId, "facebook", "Friend Two");
            });
            // the login's friend steps: the Facebook friends (graph /me/friends) who play here, by the Facebook id of their login
            Assert.Equal("fb-me", me.FbId);
            Assert.Contains(friend.Uid, me.Friends);

            var pop = Assert.IsType<suFriend>(UI.OpenPopUpUI(eOutGamePopUpUIType.POP_Friend,
                new FriendUIOpenOption { startTabType_ = suFriend.TabIndex.HeartSend, secondTabType_ = suFriend.TabIndex.HeartSend }));
            Assert.Equal(friend.Uid, Assert.Single(pop.friendControl.TotalFriendList).f_uidx);
            Assert.True(pop.friendControl.IsSelectAll);

            pop.OnClickHeartSendButton();
            Assert.True(Pump(() => Sent("cs_friend_heart") == 1 && pop.friendControl.TotalFriendList.Count == 0));
            Mail heart = Assert.Single(friend.Mails, m => m.MsgIdx == 801);
            Assert.Equal(me.Uid, heart.FromUid);
            // inside the cool time the friend is no longer offered; sending again sends nothing
            pop.OnClickHeartSendButton();
            Frames(10);
            Assert.Equal(1, Sent("cs_friend_heart"));
        }

        [Fact]
        public void Friends_FacebookInvite_ThenItsReward_OnceOnly()
        {
            UserState me = OnMap("fb-phone", PlatformManager.eLoginType.Facebook, arrange: () =>
            {
                Facebook.Unity.FB.StandInUserId = "fb-me";
                Facebook.Unity.FB.StandInRequestTo = new List<string> { "fb-friend-1" };
            });
            Assert.True(PlatformManager.Instance.IsFacebookLoggedIn());

            var pop = Assert.IsType<suFriend>(UI.OpenPopUpUI(eOutGamePopUpUIType.POP_Friend, new FriendUIOpenOption()));
            var contents = Field<uFriendInviteRewardContent[]>(pop.inviteControl.rewardList, "contentList_");
            Assert.Equal(Server.Master.Table("MST_INVITE_REWARD").Count, contents.Length);

            // the app request dialog picks a friend: cs_friend_invite_add
            pop.OnClickFBInviteButton();
            Assert.True(Pump(() => me.Invites.Any(kv => kv.Key == "fb-friend-1")));

            // the friend joins; the first invite reward
            PlaysOnServer("fb-friend-player", "fb-friend-1", "facebook", "Friend One");
            var first = Server.Master.Table("MST_INVITE_REWARD").OrderBy(r => r.I("id")).First();
            int before = me.GetGoods(first.I("goods_type"));
            int infos = Sent("cs_friend_invite_reward_info"); // the login's INVITEFRIEND step asked once
            Assert.True(infos > 0);
            contents[0].OnClickInviteRewardButton();
            Assert.True(Pump(() => Sent("cs_friend_invite_reward_info") == infos + 1 && UI.CurPopUpUI_ is popItemGet));
            Assert.Equal(before + first.I("goods_vol"), me.GetGoods(first.I("goods_type")));
            Assert.Equal(1, UserInfoManager.Instance.UserInfo.GameFriendInfo.inviterewardinfo.amount);
            Assert.Equal(StringLocalUtil.GetStrTable("invite_reward_09"), Field<UILabel>(contents[0], "noticeText_").text);

            // asked again: the server refuses it, nothing more is given
            contents[0].OnClickInviteRewardButton();
            Assert.True(Pump(() => Sent("cs_friend_invite_reward") == 2 && UI.CurPopUpUI_ is popOneBtn));
            Assert.Equal(before + first.I("goods_vol"), me.GetGoods(first.I("goods_type")));
        }
    }
}
