using System;
using System.Collections.Generic;
using Midavex.Base;
using Midavex.SDK.Internal;

namespace Midavex.SDK
{

    public sealed class MokChatManager
    {
        /// <summary>
        /// Room type values compared by string value in dispatch, join and leave; Guild selects the
        /// guild listener map.
        /// </summary>
        public class MokChatRoomType
        {
            public static readonly String World = "WORLD";
            public static readonly String Guild = "GUILD";
        }

        public class MokChatMessageType
        {
            public static readonly String Join = "JOIN";
            public static readonly String Leave = "LEAVE";
            public static readonly String Text = "TEXT";
        }

        /// <summary>
        /// Page of messages built by _LoadChatMessages; the list starts empty, so a response with
        /// no messages still yields a usable list.
        /// </summary>
        public class MokChatMessageResponse
        {
            public List<MokChatMessage> chatMessages { get; internal set; }
            /// <summary>
            /// Read from the response's nextPageKey entry through Convert.ToInt64.
            /// </summary>
            public long nextPageKey { get; internal set; }

            public MokChatMessageResponse()
            {
                chatMessages = new List<MokChatMessage>();
            }
        }

        /// <summary>
        /// Maps room ID to the single listener for that room; both maps stay null until the first
        /// join creates them together.
        /// </summary>
        private static Dictionary<String, Action<String, String, MokChatMessage>> worldChatListeners { get; set; }
        private static Dictionary<String, Action<String, String, MokChatMessage>> guildChatListeners { get; set; }

        /// <summary>
        /// Sentinel page-key values exposed to callers; nothing in this class reads them itself.
        /// </summary>
        public static readonly long InitialPageKey = long.MaxValue;
        public static readonly long EmptyPageKey = -1;

        /// <summary>
        /// Write-only: setting it sends setWorldId, whose reply resolves with no value and whose
        /// completion callback is empty, so the caller gets no result back.
        /// </summary>
        public static string worldId
        {
            set
            {
                InterfaceBroker.Request("Mok://MokChatManager.setWorldId", () => new Dictionary<string, object>
                {
                    { "worldId", value }
                }, (contents, resolver) => resolver(), _ => { });
            }
        }

        /// <summary>
        /// Dispatches one notified message: the room type picks the map and the room ID picks the
        /// listener. A message with any other type, or for a room with no listener, is dropped.
        /// </summary>
        private static void OnReceivedChatMessage(String chatRoomType, String roomId, MokChatMessage message)
        {
            if (chatRoomType == MokChatRoomType.Guild)
            {
                if (guildChatListeners.ContainsKey(roomId)) guildChatListeners[roomId](chatRoomType, roomId, message);
            }
            else if (chatRoomType == MokChatRoomType.World)
            {
                if (worldChatListeners.ContainsKey(roomId)) worldChatListeners[roomId](chatRoomType, roomId, message);
            }

        }

        private static void _JoinChatRoom(String chatRoomType, String chatRoomId, Action<string, string, MokChatMessage> listener, Action<KGResult, MokChatInfo> callback)
        {

            // Runs on the first join only: both maps are created and the notification handler is
            // registered once, so later joins reuse it.
            if (guildChatListeners == null)
            {
                guildChatListeners = new Dictionary<String, Action<String, String, MokChatMessage>>();
                worldChatListeners = new Dictionary<String, Action<String, String, MokChatMessage>>();
                var notiType = "Noti://MokChatManager.notifyChatMessage";
                InterfaceBroker.RegisterNotiHandler(notiType, (code, description, contents) =>
                {
                    OnReceivedChatMessage((String)contents["chatRoomType"], (String)contents["chatRoomId"], new MokChatMessage((Dictionary<string, object>)contents["chatMessage"]));
                });
            }

            // Any type other than Guild is stored in the world map; joining the same room again
            // replaces its listener, because the indexer overwrites.
            if (chatRoomType == MokChatRoomType.Guild)
            {
                guildChatListeners[chatRoomId] = listener;
            }
            else
            {
                worldChatListeners[chatRoomId] = listener;
            }

            var requestType = "Mok://MokChatManager.joinChatRoom";
            Func<Dictionary<string, object>> contents1 = () => new Dictionary<string, object>
                {
                    { "chatRoomType", chatRoomType.ToString() },
                    { "chatRoomId", chatRoomId}
                };

            // The listener is stored before the request is sent; the reply's chatInfo dictionary
            // becomes the MokChatInfo handed to callback.
            InterfaceBroker.Request(requestType, contents1, (content, resolver) => resolver(new MokChatInfo((Dictionary<string, object>)content["chatInfo"])), callback);
        }

        public static void JoinChatRoom(String chatRoomType, String chatRoomId, Action<String, String, MokChatMessage> listener, Action<KGResult, MokChatInfo> callback)
        {
            _JoinChatRoom(chatRoomType, chatRoomId, listener, callback);
        }

        /// <summary>
        /// Synchronous leave: the local listener is removed first, so no further messages reach it,
        /// then the request result is returned through Acquire. Removing an unknown room ID is
        /// harmless, but an earlier JoinChatRoom must have created the maps.
        /// </summary>
        public static KGResult LeaveChatRoom(String chatRoomType, String chatRoomId)
        {
            if (chatRoomType == MokChatRoomType.Guild)
            {
                guildChatListeners.Remove(chatRoomId);
            } else {
                worldChatListeners.Remove(chatRoomId);
            }
            return InterfaceBroker.Request("Mok://MokChatManager.leaveChatRoom", () => new Dictionary<string, object>
                {
                    { "chatRoomType", chatRoomType.ToString() },
                    { "chatRoomId", chatRoomId}
                }
           ).Acquire();

		   }

          /// <summary>
          /// Asynchronous form: runs the synchronous overload through Async.RunAsync and passes its
          /// KGResult to callback.
          /// </summary>
          public static void LeaveChatRoom(String chatRoomType, String chatRoomId, Action<KGResult> callback)
          {
              Async.RunAsync(() => LeaveChatRoom(chatRoomType, chatRoomId), callback);
          }

        /// <summary>
        /// Like _SendMessage but without a messageType; properties are placed in the payload as
        /// given.
        /// </summary>
        private static void _SendTextMessage(String chatRoomType, String chatRoomId, String message, Dictionary<String, Object> properties, Action<KGResult, MokChatMessage> callback)
        {
            var requestType = "Mok://MokChatManager.sendTextMessage";
            Func<Dictionary<string, object>> contents = () => new Dictionary<string, object>
                {
                    { "chatRoomType", chatRoomType.ToString() },
                    { "chatRoomId", chatRoomId},
                    { "properties", properties },
                    { "message", message }
                };

            // The reply's chatMessage dictionary becomes the MokChatMessage handed to callback.
            InterfaceBroker.Request(requestType, contents, (content, resolver) => resolver(new MokChatMessage((Dictionary<string, object>)content["chatMessage"])), callback);
        }

        public static void SendTextMessage(String chatRoomType, String chatRoomId, String message, Dictionary<String, Object> properties, Action<KGResult, MokChatMessage> callback)
        {
            _SendTextMessage(chatRoomType, chatRoomId, message, properties, callback);
        }

        /// <summary>
        /// messageType is sent unchanged; MokChatMessageType holds the Join, Leave and Text values.
        /// </summary>
        private static void _SendMessage(String chatRoomType, String chatRoomId, String messageType, String message, Dictionary<String, Object> properties, Action<KGResult, MokChatMessage> callback)
        {
            var requestType = "Mok://MokChatManager.sendMessage";
            Func<Dictionary<string, object>> contents = () => new Dictionary<string, object>
                {
                    { "chatRoomType", chatRoomType.ToString() },
                    { "chatRoomId", chatRoomId},
                    { "messageType", messageType},
                    { "message", message },
                    { "properties", properties }
                };

            InterfaceBroker.Request(requestType, contents, (content, resolver) => resolver(new MokChatMessage((Dictionary<string, object>)content["chatMessage"])), callback);

        }

        public static void SendMessage(String chatRoomType, String chatRoomId, String messageType, String message, Dictionary<String, Object> properties, Action<KGResult, MokChatMessage> callback)
        {
            _SendMessage(chatRoomType, chatRoomId, messageType, message, properties, callback);
        }

		/// <summary>
		/// Sends pageKey and limit unchanged and rebuilds the reply into a MokChatMessageResponse.
		/// </summary>
		private static void _LoadChatMessages(String chatRoomType, String chatRoomId, long pageKey, int limit, Action<KGResult, MokChatMessageResponse> callback)
		{
			var requestType = "Mok://MokChatManager.loadChatMessages";
			Func<Dictionary<string, object>> contents = () => new Dictionary<string, object>
			{
				{ "chatRoomType", chatRoomType.ToString() },
				{ "chatRoomId", chatRoomId},
				{ "pageKey", pageKey },
				{ "limit", limit }
			};

			InterfaceBroker.Request(requestType, contents, (content, resolver) => {
				var res = new MokChatMessageResponse();
				Dictionary<string,object> response = (Dictionary<string,object>)content["chatMessageResponse"];
				// Convert.ToInt64 accepts whatever numeric type the reply boxed; for example, an
				// int 42 becomes 42L.
				res.nextPageKey = Convert.ToInt64(response["nextPageKey"]);
				// chatMessages must be an object[] whose elements are each Dictionary<string,
				// object>; any other element type throws InvalidCastException in the foreach.
				if (((object[])response["chatMessages"]).Length > 0) {
					foreach (Dictionary<string, object> dictionary in (object[])response["chatMessages"])
					{
							res.chatMessages.Add(new MokChatMessage(dictionary));
					}
				}
				resolver(res);
			}, callback);
		}

		public static void LoadChatMessages(String chatRoomType, String chatRoomId, long pageKey, int limit, Action<KGResult, MokChatMessageResponse> callback)
		{
			_LoadChatMessages(chatRoomType, chatRoomId, pageKey, limit, callback);
		}

        /// <summary>
        /// Room details over the reply dictionary: scalar fields are read on demand with defaults,
        /// while chatMessages is built once in the constructor.
        /// </summary>
        public class MokChatInfo : KGObject<string, object>
        {
            private static readonly string keyChatRoomId = "chatRoomId";
            private static readonly string keyChatMemberCount = "chatMemberCount";
            private static readonly string keyChatRoomType = "chatRoomType";
            private static readonly string keyChatMessages = "chatMessages";
            private static readonly string keyNextPageKey = "nextPageKey";

            public String chatRoomType
            {
                get
                {
                    return this.GetValueOrDefault(keyChatRoomType, "");
                }
            }

            public String chatRoomId
            {
                get
                {
                    return this.GetValueOrDefault(keyChatRoomId, "");
                }
            }

            public int chatMemberCount
            {
                get
                {
                    return this.GetValueOrDefault(keyChatMemberCount, -1);
                }
            }

            public List<MokChatMessage> chatMessages { get; internal set; }

            /// <summary>
            /// Defaults to -1 when absent, the same value as EmptyPageKey.
            /// </summary>
            public long nextPageKey
            {
                get
                {
                    return this.GetValueOrDefault(keyNextPageKey, -1);
                }
            }

            /// <summary>
            /// The chatMessages key must be present and hold an object[]; otherwise the Dictionary
            /// indexer or the cast throws.
            /// </summary>
            internal MokChatInfo(Dictionary<string, object> dic) : base(dic)
            {
                chatMessages = new List<MokChatMessage>();
                if (((object[])dic[keyChatMessages]).Length > 0) {
                    foreach (Dictionary<string, object> dictionary in (object[])dic[keyChatMessages])
                    {
                            chatMessages.Add(new MokChatMessage(dictionary));
                    }
                }
            }
        }

        /// <summary>
        /// One chat message; each field reads the wrapped dictionary, falling back to 0 for
        /// messageId, -1 for timestamp and empty strings for the text fields.
        /// </summary>
        public class MokChatMessage : KGObject<string, object>
        {
            private static readonly string keyMessageId = "messageId";
            private static readonly string keyTimestamp = "timestamp";
            private static readonly string keyMessageType = "messageType";
            private static readonly string keyMessage = "message";
            private static readonly string keyPlayerId = "playerId";
            private static readonly string keyProperty = "properties";


            public long messageId
            {
                get
                {
                    return this.GetValueOrDefault(keyMessageId, 0L);
                }
            }

            public long timestamp
            {
                get
                {
                    return this.GetValueOrDefault(keyTimestamp, -1L);
                }
            }

            public String messageType
            {
                get
                {
                    return this.GetValueOrDefault(keyMessageType, "");
                }
            }

            public String message
            {
                get
                {
                    return this.GetValueOrDefault(keyMessage, "");
                }
            }

            public String playerId
            {
                get
                {
                    return this.GetValueOrDefault(keyPlayerId, "");
                }
            }

            public Dictionary<string, object> properties
            {
                get
                {
                    // A fresh empty dictionary is built as the default on each read.
                    return this.GetValueOrDefault(keyProperty,new Dictionary<string, object> {});
                }
            }

            internal MokChatMessage(Dictionary<string, object> dic) : base(dic)
            {
            }
        }
    }
}
