using System.Collections.Generic;
using Midavex.SDK;
using Xunit;
using Room = Midavex.SDK.MokChatManager.MokChatRoomType;

namespace EveryPang.Tests.Sdk
{
    /// <summary>MOK chat: subscribe, world id, join / leave, send, history and incoming messages.</summary>
    [Collection(SdkHost.Collection)]
    public class MokChatTests
    {
        [Fact]
        public void P8_MokChat_RoomKeepsMembersAndMessagesAndPushesThem()
        {
            SdkHost.LogIn("device-1", KGIdpCode.Guest, newWorld: true);
            string me = KGLocalPlayer.currentPlayer.playerId;
            KGResult subscribed = null;
            MokManager.Subscribe("world-1", r => subscribed = r);
            Assert.True(SdkHost.Wait(ref subscribed).isSuccess);
            MokChatManager.worldId = "world-1";

            var received = new List<MokChatManager.MokChatMessage>();
            MokChatManager.MokChatInfo info = null;
            MokChatManager.JoinChatRoom(Room.World, "lobby", (type, roomId, message) => received.Add(message), (result, chatInfo) => info = chatInfo);
            SdkHost.Wait(ref info);
            Assert.Equal(1, info.chatMemberCount);
            Assert.Equal("lobby", info.chatRoomId);
            Assert.Equal(MokChatManager.MokChatMessageType.Join, Assert.Single(info.chatMessages).messageType);

            MokChatManager.MokChatMessage sent = null;
            MokChatManager.SendTextMessage(Room.World, "lobby", "hello", new Dictionary<string, object> { { "level", 3 } }, (result, message) => sent = message);
            SdkHost.Wait(ref sent);
            Assert.Equal("hello", sent.message);
            Assert.Equal(me, sent.playerId);
            Assert.True(SdkHost.Pump(() => received.Exists(m => m.message == "hello")));

            MokChatManager.MokChatMessageResponse history = null;
            MokChatManager.LoadChatMessages(Room.World, "lobby", MokChatManager.InitialPageKey, 1, (result, response) => history = response);
            SdkHost.Wait(ref history);
            Assert.Equal("hello", Assert.Single(history.chatMessages).message);
            MokChatManager.MokChatMessageResponse older = null;
            MokChatManager.LoadChatMessages(Room.World, "lobby", history.nextPageKey, 10, (result, response) => older = response);
            Assert.Equal(MokChatManager.MokChatMessageType.Join, Assert.Single(SdkHost.Wait(ref older).chatMessages).messageType);
            Assert.Equal(MokChatManager.EmptyPageKey, older.nextPageKey);

            KGResult left = null;
            MokChatManager.LeaveChatRoom(Room.World, "lobby", r => left = r);
            Assert.True(SdkHost.Wait(ref left).isSuccess);
            MokChatManager.MokChatMessage afterLeaving = null;
            KGResult refused = null;
            MokChatManager.SendTextMessage(Room.World, "lobby", "anyone?", null, (result, message) => { refused = result; afterLeaving = message; });
            Assert.False(SdkHost.Wait(ref refused).isSuccess);
        }
    }
}
