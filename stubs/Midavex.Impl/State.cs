// Stand-in for the Midavex platform implementation (Midavex.Impl): the sign-in world kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using Midavex.Impl.Common;
using Midavex.Impl.Internal;

namespace Midavex.Impl
{
    /// <summary>
    /// The device this process plays. A host may switch it to act as another phone of the same world
    /// (a friend), or start a fresh world.
    /// </summary>
    public static class NZDevice
    {
        public static string key
        {
            get { lock (NZState.sync) return NZState.deviceKey; }
            set { lock (NZState.sync) NZState.deviceKey = value; }
        }

        public static void ResetWorld()
        {
            NZState.Reset();
        }
    }

    internal static class Code
    {
        public const int Success = 200, BadRequest = 400, AuthFailure = 401, CouponInvalid = 403, NotFound = 404;
        public const int NotExistData = 406, AlreadyUsedIDPAccount = 406, CouponUsed = 460;
        public const int NotInitialized = 3001, NotAuthorized = 3002, InvalidParameter = 4000, InvalidState = 4002;
        public const int NotSupported = 5001, ExceedMonthlyUsage = 7001, ExceedDailyUsage = 7002, MessageSettingDisabled = 7101;
        public const int UserCanceled = 9001;
    }

    internal sealed class NZException : Exception
    {
        public readonly int code;

        public NZException(int code, string message) : base(message)
        {
            this.code = code;
        }
    }

    /// <summary>An account of an identity provider (a guest account is one too).</summary>
    internal sealed class IdpAccount
    {
        public string idpCode;
        public string userId;
        public string accessToken;
        public string playerId;
        public long serviceUserId;
        public string uuid = Guid.NewGuid().ToString();
        public bool isAllowedMessage = true;
        public int remainingInviteCount = 30;
        public int remainingGroupMessageCount = 20;
        public string messageDay = "";
        public readonly List<Dictionary<string, object>> talkInbox = new List<Dictionary<string, object>>();
        public readonly List<Dictionary<string, object>> gameRequests = new List<Dictionary<string, object>>();

        public string nickname { get { return idpCode + " user " + userId; } }

        public Dictionary<string, object> ToProfile(bool withToken)
        {
            var profile = new Dictionary<string, object>
            {
                { "idpCode", idpCode },
                { "idpUserId", userId },
            };
            if (withToken)
                profile["idpAccessToken"] = accessToken;
            if (idpCode == "Obnenix")
            {
                profile["nickname"] = nickname;
                profile["thumbnailImageUrl"] = "";
                profile["obnenixTalkOS"] = "Unknown";
                profile["remainingInviteCount"] = remainingInviteCount;
                profile["remainingGroupMessageCount"] = remainingGroupMessageCount;
                profile["isAllowedMessage"] = isAllowedMessage;
                profile["isAppRegistered"] = playerId != null;
                profile["serviceUserId"] = serviceUserId;
                profile["uuid"] = uuid;
            }
            else if (idpCode == "Facebook")
            {
                profile["name"] = nickname;
                profile["profileImageUrl"] = "";
            }
            return profile;
        }
    }

    internal sealed class MailRecord
    {
        public long id;
        public string messageBoxId = "inbox";
        public string senderId;
        public string title;
        public string body;
        public string state = "Unread";
        public long readTime;
        public long expiredTime;
        public Dictionary<string, object> resourceMap = new Dictionary<string, object>();
        public List<Dictionary<string, object>> items = new List<Dictionary<string, object>>();

        public string currentState
        {
            get
            {
                if ((state == "Unread" || state == "Read") && expiredTime < NZState.Now())
                    state = "Expired";
                return state;
            }
        }

        public Dictionary<string, object> ToDictionary()
        {
            return new Dictionary<string, object>
            {
                { "message", new Dictionary<string, object>
                    {
                        { "messageId", id.ToString() }, { "messageBoxId", messageBoxId }, { "senderId", senderId },
                        { "title", title }, { "body", body }, { "state", currentState }, { "readTime", readTime },
                        { "expiredTime", expiredTime }, { "resourceMap", resourceMap },
                    }
                },
                { "items", items },
            };
        }
    }

    internal sealed class PlayerRecord
    {
        public string playerId;
        public IdpAccount account;
        public readonly Dictionary<string, object> customProperty = new Dictionary<string, object>();
        public readonly List<MailRecord> mailbox = new List<MailRecord>();
        public readonly Dictionary<string, object> rankingProperty = new Dictionary<string, object>();
        public readonly Dictionary<string, bool> push = new Dictionary<string, bool>();
        public int level;
        public int grade;
        public readonly string[] cohorts = new string[5];
        public string shareCoupon;

        public Dictionary<string, object> ToDictionary(bool local)
        {
            return new Dictionary<string, object>
            {
                { "playerId", playerId },
                { "idpProfile", account.ToProfile(local) },
                { "customProperty", new Dictionary<string, object>(customProperty) },
            };
        }
    }

    /// <summary>What one phone keeps: its guest account, the IdP accounts signed in on it, the session.</summary>
    internal sealed class DeviceRecord
    {
        public string key;
        public bool started;
        public string guestPlayerId;
        public readonly Dictionary<string, IdpAccount> signedIn = new Dictionary<string, IdpAccount>();
        public string lastIdpCode;
        public string sessionPlayerId;
        public string accessToken;
        public long tokenIssued;
        public bool paused;
        public bool whitelisted;
        public bool googleGames;
        public readonly HashSet<string> permissions = new HashSet<string>();
        public readonly Dictionary<string, Dictionary<string, object>> achievements = new Dictionary<string, Dictionary<string, object>>();
        public string pushToken = Guid.NewGuid().ToString("N");
        public string chatWorldId;
        public string subscribedWorldId;
    }

    internal sealed class ScoreRecord
    {
        public string playerId;
        public long score;
        public long time;
    }

    internal sealed class ChatRoom
    {
        public string type;
        public string id;
        public readonly HashSet<string> members = new HashSet<string>();
        public readonly List<Dictionary<string, object>> messages = new List<Dictionary<string, object>>();
    }

    internal static class NZState
    {
        public static readonly object sync = new object();
        public static string deviceKey = "device-1";

        public static readonly Dictionary<string, DeviceRecord> devices = new Dictionary<string, DeviceRecord>();
        public static readonly Dictionary<string, PlayerRecord> players = new Dictionary<string, PlayerRecord>();
        public static readonly List<IdpAccount> accounts = new List<IdpAccount>();
        public static readonly Dictionary<string, List<ScoreRecord>> leaderboards = new Dictionary<string, List<ScoreRecord>>();
        public static readonly Dictionary<string, string> couponOwners = new Dictionary<string, string>();
        public static readonly Dictionary<string, HashSet<string>> couponUsers = new Dictionary<string, HashSet<string>>();
        public static readonly Dictionary<string, ChatRoom> chatRooms = new Dictionary<string, ChatRoom>();
        public static readonly List<Dictionary<string, object>> logs = new List<Dictionary<string, object>>();

        public static readonly List<Action<Dictionary<string, object>>> pushListeners = new List<Action<Dictionary<string, object>>>();
        public static readonly List<Action<Dictionary<string, object>>> chatListeners = new List<Action<Dictionary<string, object>>>();
        public static readonly List<Action> notices = new List<Action>();

        private static long nextId = 100000;

        public static void Reset()
        {
            lock (sync)
            {
                devices.Clear();
                players.Clear();
                accounts.Clear();
                leaderboards.Clear();
                couponOwners.Clear();
                couponUsers.Clear();
                chatRooms.Clear();
                logs.Clear();
                ClearListeners();
                deviceKey = "device-1";
            }
        }

        public static void ClearListeners()
        {
            lock (sync)
            {
                pushListeners.Clear();
                chatListeners.Clear();
                NZGameServer.messageListeners.Clear();
                NZGameServer.connectionListeners.Clear();
            }
        }

        public static long NewId()
        {
            return ++nextId;
        }

        public static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        public static DeviceRecord device
        {
            get
            {
                DeviceRecord d;
                if (!devices.TryGetValue(deviceKey, out d))
                    devices[deviceKey] = d = new DeviceRecord() { key = deviceKey };
                return d;
            }
        }

        /// <summary>The player logged in on this device, or null.</summary>
        public static PlayerRecord currentPlayer
        {
            get
            {
                PlayerRecord p;
                string id = device.sessionPlayerId;
                return id != null && players.TryGetValue(id, out p) ? p : null;
            }
        }

        public static PlayerRecord RequirePlayer()
        {
            if (!device.started)
                throw new NZException(Code.NotInitialized, "Session.start has not been called");
            PlayerRecord p = currentPlayer;
            if (p == null)
                throw new NZException(Code.NotAuthorized, "not logged in");
            return p;
        }

        public static PlayerRecord RequirePlayer(string idpCode)
        {
            PlayerRecord p = RequirePlayer();
            if (p.account.idpCode != idpCode)
                throw new NZException(Code.InvalidState, "this needs a " + idpCode + " login");
            return p;
        }

        /// <summary>Other accounts of the same identity provider: the IdP's friends.</summary>
        public static IEnumerable<IdpAccount> FriendsOf(IdpAccount account)
        {
            if (account.idpCode == "Guest")
                return Enumerable.Empty<IdpAccount>();
            return accounts.Where(a => a != account && a.idpCode == account.idpCode);
        }

        public static IdpAccount NewAccount(string idpCode)
        {
            long id = NewId();
            var account = new IdpAccount() { idpCode = idpCode, userId = id.ToString(), serviceUserId = id };
            account.accessToken = NZAES256.Encrypt(idpCode + ":" + account.userId);
            accounts.Add(account);
            return account;
        }

        public static PlayerRecord NewPlayer(IdpAccount account)
        {
            var p = new PlayerRecord() { playerId = NewId().ToString(), account = account };
            account.playerId = p.playerId;
            players[p.playerId] = p;
            Log("new player " + p.playerId + " (" + account.idpCode + " " + account.userId + ")");
            return p;
        }

        public static void StartSession(PlayerRecord p)
        {
            DeviceRecord d = device;
            d.sessionPlayerId = p.playerId;
            d.lastIdpCode = p.account.idpCode;
            d.tokenIssued = Now();
            d.accessToken = NZAES256.Encrypt(p.playerId + ":" + d.key + ":" + d.tokenIssued);
        }

        public static void EndSession()
        {
            DeviceRecord d = device;
            d.sessionPlayerId = null;
            d.accessToken = null;
        }

        public static void Deliver(PlayerRecord receiver, MailRecord mail)
        {
            mail.id = NewId();
            if (mail.expiredTime == 0)
                mail.expiredTime = Now() + 30L * 24 * 60 * 60 * 1000;
            receiver.mailbox.Add(mail);
            if (receiver.mailbox.Count > NZMessage.MaxCount)
                receiver.mailbox.RemoveAt(0);

            if (currentPlayer == receiver)
            {
                var message = (Dictionary<string, object>)mail.ToDictionary()["message"];
                foreach (var listener in pushListeners.ToArray())
                    notices.Add(() => listener(message));
            }
        }

        public static void Log(string text)
        {
            Action<string> log = KGPlatform.LogDebug;
            if (log != null)
                log("[Midavex.Impl] " + text);
        }

        /// <summary>Runs work under the world lock and answers the callback on the calling thread.</summary>
        public static void Reply(Action<NZResult> callback, Action work)
        {
            Reply<object>((r, _) => callback(r), () => { work(); return null; });
        }

        public static void Reply<T>(Action<NZResult, T> callback, Func<T> work)
        {
            T value = default(T);
            NZResult result;
            Action[] pending;
            lock (sync)
            {
                try
                {
                    value = work();
                    result = new NZResult(Code.Success, "success");
                }
                catch (NZException e)
                {
                    result = new NZResult(e.code, e.Message);
                }
                pending = notices.ToArray();
                notices.Clear();
            }
            callback(result, value);
            foreach (Action notice in pending)
                notice();
        }
    }
}
