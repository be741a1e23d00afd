// Stand-in for the Midavex platform implementation (Midavex.Impl): the MOK chat service.
using System;
using System.Collections.Generic;
using System.Linq;
using Midavex.Impl.Common;

namespace Midavex.Impl
{
    public static class NZMokManager
    {
        public static void Subscribe(string worldId, Action<NZResult> callback)
        {
            NZState.Reply(callback, () =>
            {
                NZState.RequirePlayer();
                NZState.device.subscribedWorldId = worldId;
            });
        }

        public static void Unsubscribe(Action<NZResult> callback)
        {
            NZState.Reply(callback, () => { NZState.device.subscribedWorldId = null; });
        }
    }

    /// <summary>
    /// Chat rooms of a world: members and messages. Every message is pushed to the application
    /// (Noti://MokChatManager.notifyChatMessage) while its player is in the room.
    /// </summary>
    public static class NZMokChatManager
    {
        private const int PageSize = 20;

        public static string WorldId
        {
            get { lock (NZState.sync) return NZState.device.chatWorldId; }
            set { lock (NZState.sync) NZState.device.chatWorldId = value; }
        }

        public static void RegisterChatMessageListener(Action<Dictionary<string, object>> listener)
        {
            lock (NZState.sync)
                NZState.chatListeners.Add(listener);
        }

        public static void JoinChatRoom(string chatRoomType, string chatRoomId, Action<NZResult, Dictionary<string, object>> callback)
        {
            NZState.Reply(callback, () =>
            {
                PlayerRecord p = Member();
                ChatRoom room = Room(chatRoomType, chatRoomId, true);
                if (room.members.Add(p.playerId))
                    Post(room, p, "JOIN", "", null);
                var info = new Dictionary<string, object>
                {
                    { "chatRoomId", room.id }, { "chatRoomType", room.type }, { "chatMemberCount", room.members.Count },
                };
                AddPage(info, room, long.MaxValue, PageSize);
                return new Dictionary<string, object> { { "chatInfo", info } };
            });
        }

        public static void LeaveChatRoom(string chatRoomType, string chatRoomId, Action<NZResult> callback)
        {
            NZState.Reply(callback, () =>
            {
                PlayerRecord p = Member();
                ChatRoom room = Room(chatRoomType, chatRoomId, false);
                if (!room.members.Contains(p.playerId))
                    throw new NZException(Code.InvalidState, "not in the chat room");
                Post(room, p, "LEAVE", "", null);
                room.members.Remove(p.playerId);
            });
        }

        public static void SendTextMessage(string chatRoomType, string chatRoomId, string message, Dictionary<string, object> properties, Action<NZResult, Dictionary<string, object>> callback)
        {
            SendMessage(chatRoomType, chatRoomId, "TEXT", message, properties, callback);
        }

        public static void SendMessage(string chatRoomType, string chatRoomId, string messageType, string message, Dictionary<string, object> properties, Action<NZResult, Dictionary<string, object>> callback)
        {
            NZState.Reply(callback, () =>
            {
                PlayerRecord p = Member();
                ChatRoom room = Room(chatRoomType, chatRoomId, false);
                if (!room.members.Contains(p.playerId))
                    throw new NZException(Code.InvalidState, "not in the chat room");
                return new Dictionary<string, object> { { "chatMessage", Post(room, p, messageType, message, properties) } };
            });
        }

        /// <summary>Messages older than pageKey, newest first; nextPageKey -1 when there are no older ones.</summary>
        public static void LoadChatMessages(string chatRoomType, string chatRoomId, long pageKey, int limit, Action<NZResult, Dictionary<string, object>> callback)
        {
            NZState.Reply(callback, () =>
            {
                Member();
                var response = new Dictionary<string, object>();
                AddPage(response, Room(chatRoomType, chatRoomId, false), pageKey, limit);
                return new Dictionary<string, object> { { "chatMessageResponse", response } };
            });
        }

        private static PlayerRecord Member()
        {
            PlayerRecord p = NZState.RequirePlayer();
            if (NZState.device.subscribedWorldId == null)
                throw new NZException(Code.InvalidState, "MokManager.Subscribe has not been called");
            return p;
        }

        private static ChatRoom Room(string type, string id, bool create)
        {
            string key = (NZState.device.chatWorldId ?? NZState.device.subscribedWorldId) + "/" + type + "/" + id;
            ChatRoom room;
            if (!NZState.chatRooms.TryGetValue(key, out room))
            {
                if (!create)
                    throw new NZException(Code.NotExistData, "no such chat room : " + key);
                NZState.chatRooms[key] = room = new ChatRoom() { type = type, id = id };
            }
            return room;
        }

        private static Dictionary<string, object> Post(ChatRoom room, PlayerRecord p, string messageType, string message, Dictionary<string, object> properties)
        {
            var chatMessage = new Dictionary<string, object>
            {
                { "messageId", NZState.NewId() }, { "timestamp", NZState.Now() }, { "messageType", messageType }, { "message", message },
                { "playerId", p.playerId }, { "properties", properties != null ? new Dictionary<string, object>(properties) : new Dictionary<string, object>() },
            };
            room.messages.Add(chatMessage);

            PlayerRecord local = NZState.currentPlayer;
            if (local != null && room.members.Contains(local.playerId))
            {
                var noti = new Dictionary<string, object>
                {
                    { "chatRoomType", room.type }, { "chatRoomId", room.id }, { "chatMessage", new Dictionary<string, object>(chatMessage) },
                };
                foreach (var listener in NZState.chatListeners.ToArray())
                    NZState.notices.Add(() => listener(noti));
            }
            return chatMessage;
        }

        private static void AddPage(Dictionary<string, object> target, ChatRoom room, long pageKey, int limit)
        {
            var older = room.messages.Where(m => (long)m["messageId"] < pageKey).OrderByDescending(m => (long)m["messageId"]).ToList();
            var page = older.Take(limit).ToList();
            target["chatMessages"] = page.Select(m => (object)new Dictionary<string, object>(m)).ToList();
            target["nextPageKey"] = older.Count > page.Count ? (long)page.Last()["messageId"] : -1L;
        }
    }
}
