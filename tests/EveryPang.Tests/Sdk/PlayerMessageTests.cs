using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Midavex.SDK;
using Midavex.SDK.Obnenix;
using Xunit;

namespace EveryPang.Tests.Sdk
{
    /// <summary>Players and messages: two phones of Obnenix friends, as PlatformManager and NetworkManager use them.</summary>
    [Collection(SdkHost.Collection)]
    public class PlayerMessageTests
    {
        private readonly string friendId;

        public PlayerMessageTests()
        {
            // a friend who plays, and a friend who signed up once and left (still in Obnenix, not in the game)
            friendId = SdkHost.LogIn("friend-phone", KGIdpCode.Obnenix, newWorld: true).playerId;
            SdkHost.LogIn("left-phone", KGIdpCode.Obnenix);
            Assert.True(SdkHost.Call(cb => KGSessionForCustomUI.Unregister(cb)).isSuccess);
        }

        [Fact]
        public void P3_Players_ProfileCustomPropertiesFriendsAndInvitableFriends()
        {
            KGLocalPlayer me = SdkHost.LogIn("my-phone", KGIdpCode.Obnenix);
            var profile = (KGObnenixProfile)me.idpProfile;
            Assert.Equal("Obnenix", profile.idpCode);
            Assert.False(string.IsNullOrEmpty(profile.nickname));
            Assert.True(profile.isAllowedMessage);
            Assert.True(profile.remainingInviteCount > 0);

            Assert.True(SdkHost.Call(cb => me.SaveCustomProperty("stage", "12", cb)).isSuccess);
            Assert.True(SdkHost.Call(cb => me.SaveCustomProperties(new Dictionary<string, string> { { "heart", "5" } }, cb)).isSuccess);
            SdkHost.StartApp("my-phone");
            Assert.True(SdkHost.Start());
            Assert.Equal("12", KGLocalPlayer.currentPlayer.GetCustomProperty("stage"));
            Assert.Equal("5", KGLocalPlayer.currentPlayer.GetCustomProperty("heart"));

            List<KGPlayer> friends = null;
            KGPlayer.LoadFriendPlayers((result, players) => { Assert.True(result.isSuccess); friends = players; });
            Assert.Equal(friendId, Assert.Single(SdkHost.Wait(ref friends)).playerId);
            Assert.IsType<KGObnenixProfile>(friends[0].idpProfile);

            List<KGObnenixProfile> invitable = null;
            int total = -1;
            KGObnenixProfile.LoadInvitableFriendProfiles(0, 1000, (result, totalCount, profiles) => { total = totalCount; invitable = profiles; });
            Assert.Single(SdkHost.Wait(ref invitable));
            Assert.Equal(1, total);
            Assert.False(invitable[0].isAppRegistered);
        }

        [Fact]
        public void P4_Messages_TalkMessagesLandInTheFriendsMailbox()
        {
            KGLocalPlayer me = SdkHost.LogIn("my-phone", KGIdpCode.Obnenix);
            List<KGPlayer> friends = null;
            KGPlayer.LoadFriendPlayers((result, players) => friends = players);
            var friend = (KGObnenixProfile)SdkHost.Wait(ref friends)[0].idpProfile;
            List<KGObnenixProfile> invitable = null;
            KGObnenixProfile.LoadInvitableFriendProfiles(0, 1000, (result, totalCount, profiles) => invitable = profiles);
            SdkHost.Wait(ref invitable);

            // NetworkManager: SendHeartMessage (template 2960) and SendInviteObnenix (template 2959)
            var template = new Dictionary<string, object> { { "sender_name", ((KGObnenixProfile)me.idpProfile).nickname } };
            Assert.True(SdkHost.Call(cb => KGObnenixTalkMessage.SendGameMessage(friend, "2960", template, cb)).isSuccess);
            Assert.True(SdkHost.Call(cb => KGObnenixTalkMessage.SendInviteMessage(invitable[0], "2959", null, cb)).isSuccess);
            Assert.Equal(((KGObnenixProfile)me.idpProfile).remainingInviteCount - 1, ((KGObnenixProfile)KGLocalPlayer.currentPlayer.idpProfile).remainingInviteCount);
            KGResult notPlaying = SdkHost.Call(cb => KGObnenixTalkMessage.SendGameMessage(invitable[0], "2960", template, cb));
            Assert.False(notPlaying.isSuccess);

            // suOption: the friend turns messages off; a game message is then refused with MessageSettingDisabled
            SdkHost.LogIn("friend-phone", KGIdpCode.Obnenix);
            bool allow = true;
            KGResult shown = null;
            KGObnenixTalkMessage.ShowAllowMessageSettingView((result, allowed) => { allow = allowed; shown = result; });
            Assert.True(SdkHost.Wait(ref shown).isSuccess);
            Assert.False(allow);
            Assert.False(((KGObnenixProfile)KGLocalPlayer.currentPlayer.idpProfile).isAllowedMessage);

            // the friend's mailbox holds the heart message
            int unread = -1;
            KGResult counted = null;
            KGMessage.LoadUnreadMessageCount(KGMessage.MessageBoxId_Inbox, (result, count) => { unread = count; counted = result; });
            SdkHost.Wait(ref counted);
            Assert.Equal(1, unread);
            List<KGMessage> mails = null;
            long nextPageKey = 0;
            KGMessage.LoadMessages(KGMessage.MessageBoxId_Inbox, KGMessageState.Unread | KGMessageState.Read, KGMessage.PageKeyInit, 10,
                (result, messages, pageKey, maxCount, totalCount) => { mails = messages; nextPageKey = pageKey; });
            KGMessage mail = Assert.Single(SdkHost.Wait(ref mails));
            Assert.Equal(KGMessage.PageKeyEnd, nextPageKey);
            Assert.Equal(KGMessageState.Unread, mail.state);
            Assert.Equal("2960", mail.title);
            Assert.Contains(((KGObnenixProfile)me.idpProfile).nickname, mail.body);

            Assert.True(SdkHost.Call(cb => KGMessage.MarkAsReadMessages(mails, cb)).isSuccess);
            Assert.Equal(KGMessageState.Read, mail.state);
            counted = null;
            KGMessage.LoadUnreadMessageCount(KGMessage.MessageBoxId_Inbox, (result, count) => { unread = count; counted = result; });
            SdkHost.Wait(ref counted);
            Assert.Equal(0, unread);
            Assert.True(SdkHost.Call(cb => KGMessage.DeleteMessages(mails, cb)).isSuccess);
            mails = null;
            KGMessage.LoadMessages(KGMessage.MessageBoxId_Inbox, KGMessageState.Unread | KGMessageState.Read, KGMessage.PageKeyInit, 10,
                (result, messages, pageKey, maxCount, totalCount) => mails = messages);
            Assert.Empty(SdkHost.Wait(ref mails));

            // back on my phone: the friend refuses messages now
            SdkHost.LogIn("my-phone", KGIdpCode.Obnenix);
            KGResult refused = SdkHost.Call(cb => KGObnenixTalkMessage.SendGameMessage(friend, "3026", template, cb));
            Assert.Equal(KGResultCode.MessageSettingDisabled, refused.code);
        }

        [Fact]
        public void P4_Invitation_ShareCouponAndWebView()
        {
            SdkHost.LogIn("my-phone", KGIdpCode.Obnenix);
            System.Type invitation = typeof(KGSession).Assembly.GetType("Midavex.SDK.KGInvitation");
            KGResult shared = null;
            invitation.GetMethod("ShowShareCouponPopup", new[] { typeof(System.Action<KGResult>) })
                .Invoke(null, new object[] { (System.Action<KGResult>)(r => shared = r) });
            Assert.True(SdkHost.Wait(ref shared).isSuccess);

            KGResult viewed = null;
            invitation.GetMethod("ShowInvitationWebView").Invoke(null, new object[] { (System.Action<KGResult, string>)((r, url) => viewed = r) });
            Assert.True(SdkHost.Wait(ref viewed).isSuccess);
        }
    }
}
