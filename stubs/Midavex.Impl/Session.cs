// Stand-in for the Midavex platform implementation (Midavex.Impl): session, sign-in, players and IdP profiles.
using System;
using System.Collections.Generic;
using System.Linq;
using Midavex.Impl.Common;

namespace Midavex.Impl
{
    public static class NZSession
    {
        private static readonly Dictionary<string, string> idpCodes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "guest", "Guest" }, { "obnenix", "Obnenix" }, { "facebook", "Facebook" }, { "google", "Google" }, { "applegamecenter", "AppleGameCenter" },
        };

        internal static string IdpCode(string code)
        {
            string canonical;
            if (code == null || !idpCodes.TryGetValue(code, out canonical))
                throw new NZException(Code.InvalidParameter, "unknown idp code : " + code);
            return canonical;
        }

        public static bool isLoggedIn
        {
            get { lock (NZState.sync) return NZState.currentPlayer != null; }
        }

        public static string AccessToken
        {
            get { lock (NZState.sync) return NZState.currentPlayer != null ? NZState.device.accessToken : null; }
        }

        public static void RegisterOnlinePushListener(Action<Dictionary<string, object>> listener)
        {
            lock (NZState.sync)
                NZState.pushListeners.Add(listener);
        }

        public static void Initialize(Action<NZResult> callback)
        {
            NZState.Reply(callback, () => { });
        }

        /// <summary>Starts the session; a player who never logged out on this device is logged in again.</summary>
        public static void Start(Action<NZResult, Dictionary<string, object>> callback)
        {
            NZState.Reply(callback, () =>
            {
                DeviceRecord d = NZState.device;
                d.started = true;
                PlayerRecord p = NZState.currentPlayer;
                if (p != null)
                    NZState.StartSession(p);
                else
                    NZState.EndSession();
                return new Dictionary<string, object> { { "isTestMode", false } };
            });
        }

        /// <summary>Standard login: without a login screen only the account last used on this device can sign in.</summary>
        public static void Login(Action<NZResult> callback)
        {
            NZState.Reply(callback, () =>
            {
                string last = NZState.device.lastIdpCode;
                if (NZState.currentPlayer == null && last == null)
                    throw new NZException(Code.UserCanceled, "no account on this device and no login screen");
                if (NZState.currentPlayer == null)
                    SignIn(last);
            });
        }

        public static void Connect(Action<NZResult> callback)
        {
            NZState.Reply(callback, () =>
            {
                NZState.RequirePlayer();
                throw new NZException(Code.UserCanceled, "no IdP chosen: the connect screen has no user");
            });
        }

        public static void Authorize(Dictionary<string, object> account, Action<NZResult> callback)
        {
            NZState.Reply(callback, () => SignIn(IdpCode((string)account["idpCode"]), Convert.ToString(account["userId"])));
        }

        public static void ConnectWithAccount(Dictionary<string, object> account, Action<NZResult> callback)
        {
            NZState.Reply(callback, () => ConnectTo(IdpCode((string)account["idpCode"]), Convert.ToString(account["idpUserId"])));
        }

        public static void Unauthorize(Action<NZResult> callback)
        {
            NZState.Reply(callback, () => NZState.EndSession());
        }

        public static void Logout(Action<NZResult> callback)
        {
            NZState.Reply(callback, () => { NZState.RequirePlayer(); NZState.EndSession(); });
        }

        public static void Unregister(Action<NZResult> callback)
        {
            NZState.Reply(callback, () => RemovePlayer(NZState.RequirePlayer()));
        }

        public static void Pause(Action<NZResult> callback)
        {
            NZState.Reply(callback, () => { NZState.device.paused = true; });
        }

        /// <summary>Resume checks the session's access token; a token of a removed player is refused.</summary>
        public static void Resume(Dictionary<string, object> account, Action<NZResult> callback)
        {
            NZState.Reply(callback, () =>
            {
                DeviceRecord d = NZState.device;
                d.paused = false;
                if (d.sessionPlayerId == null)
                    return;
                string plain = NZAES256.Decrypt(d.accessToken ?? "");
                string playerId = plain == null ? null : plain.Split(':')[0];
                if (playerId == null || !NZState.players.ContainsKey(playerId))
                {
                    NZState.EndSession();
                    throw new NZException(Code.AuthFailure, "access token is no longer valid");
                }
            });
        }

        /// <summary>The platform server's own APIs; this world serves none of them.</summary>
        public static void Request(string uri, Dictionary<string, object> header, Dictionary<string, object> body, long timeout, Action<NZResult, Dictionary<string, object>> callback)
        {
            NZState.Reply(callback, () =>
            {
                NZState.RequirePlayer();
                throw new NZException(Code.NotFound, "no such API : " + uri);
            });
        }

        internal static PlayerRecord SignIn(string idpCode, string userId = null)
        {
            DeviceRecord d = NZState.device;
            if (!d.started)
                throw new NZException(Code.NotInitialized, "Session.start has not been called");

            PlayerRecord p;
            if (idpCode == "Guest")
            {
                if (d.guestPlayerId == null || !NZState.players.TryGetValue(d.guestPlayerId, out p))
                {
                    p = NZState.NewPlayer(NZState.NewAccount("Guest"));
                    d.guestPlayerId = p.playerId;
                }
            }
            else
            {
                IdpAccount account = Account(d, idpCode, userId);
                d.signedIn[idpCode] = account;
                p = account.playerId != null ? NZState.players[account.playerId] : NZState.NewPlayer(account);
            }
            NZState.StartSession(p);
            return p;
        }

        /// <summary>The IdP account of userId, or (no userId) the one signed in on this device; a new one when there is none.</summary>
        private static IdpAccount Account(DeviceRecord d, string idpCode, string userId)
        {
            // Facebook signs in the Facebook user of this phone (the Facebook stand-in's), when it has one
            if (userId == null && idpCode == "Facebook")
                userId = Facebook.Unity.FB.StandInUserId;
            IdpAccount account = userId != null
                ? NZState.accounts.FirstOrDefault(a => a.idpCode == idpCode && a.userId == userId)
                : (d.signedIn.ContainsKey(idpCode) ? d.signedIn[idpCode] : null);
            if (account == null)
            {
                account = NZState.NewAccount(idpCode);
                if (userId != null)
                    account.userId = userId;
            }
            return account;
        }

        /// <summary>Links the logged-in guest player to an IdP account that has no player yet.</summary>
        internal static void ConnectTo(string idpCode, string userId = null)
        {
            PlayerRecord p = NZState.RequirePlayer();
            DeviceRecord d = NZState.device;
            if (p.account.idpCode != "Guest")
                throw new NZException(Code.InvalidState, "only a guest player can be connected");
            if (idpCode == "Guest")
                throw new NZException(Code.InvalidParameter, "cannot connect to a guest account");

            IdpAccount account = Account(d, idpCode, userId);
            if (account.playerId != null && account.playerId != p.playerId)
                throw new NZException(Code.AlreadyUsedIDPAccount, "this " + idpCode + " account already has a player");

            NZState.accounts.Remove(p.account);
            account.playerId = p.playerId;
            p.account = account;
            d.signedIn[idpCode] = account;
            d.guestPlayerId = null;
            d.lastIdpCode = idpCode;
        }

        /// <summary>Removes the player; its IdP account stays in the IdP and leaves this device.</summary>
        internal static void RemovePlayer(PlayerRecord p)
        {
            DeviceRecord d = NZState.device;
            NZState.players.Remove(p.playerId);
            p.account.playerId = null;
            if (p.account.idpCode == "Guest")
            {
                NZState.accounts.Remove(p.account);
                d.guestPlayerId = null;
            }
            else
            {
                d.signedIn.Remove(p.account.idpCode);
            }
            foreach (var board in NZState.leaderboards.Values)
                board.RemoveAll(s => s.playerId == p.playerId);
            foreach (var room in NZState.chatRooms.Values)
                room.members.Remove(p.playerId);
            d.lastIdpCode = null;
            NZState.EndSession();
        }
    }

    public static class NZSessionForCustomUI
    {
        public static void Login(string idpCode, Action<NZResult> callback)
        {
            NZState.Reply(callback, () => { NZSession.SignIn(NZSession.IdpCode(idpCode)); });
        }

        public static void Connect(string idpCode, Action<NZResult> callback)
        {
            NZState.Reply(callback, () => NZSession.ConnectTo(NZSession.IdpCode(idpCode)));
        }

        public static void Logout(Action<NZResult> callback)
        {
            NZSession.Logout(callback);
        }

        public static void Unregister(Action<NZResult> callback)
        {
            NZSession.Unregister(callback);
        }
    }

    public static class NZLocalPlayer
    {
        public static NZObject<string, object> CurrentPlayer
        {
            get
            {
                lock (NZState.sync)
                {
                    PlayerRecord p = NZState.currentPlayer;
                    return p == null ? null : new NZObject<string, object>(p.ToDictionary(true));
                }
            }
        }

        public static void SaveCustomProperty(string key, string value, Action<NZResult> callback)
        {
            NZState.Reply(callback, () => { NZState.RequirePlayer().customProperty[key] = value; });
        }

        public static void SaveCustomProperties(Dictionary<string, string> properties, Action<NZResult> callback)
        {
            NZState.Reply(callback, () =>
            {
                PlayerRecord p = NZState.RequirePlayer();
                if (properties.Count > 10)
                    throw new NZException(Code.InvalidParameter, "at most 10 properties at once");
                foreach (var kv in properties)
                    p.customProperty[kv.Key] = kv.Value;
            });
        }
    }

    public static class NZPlayer
    {
        /// <summary>The IdP friends who play the game.</summary>
        public static void LoadFriendPlayers(Action<NZResult, Dictionary<string, object>> callback)
        {
            NZState.Reply(callback, () =>
            {
                PlayerRecord p = NZState.RequirePlayer();
                var friends = NZState.FriendsOf(p.account).Where(a => a.playerId != null)
                    .Select(a => (object)NZState.players[a.playerId].ToDictionary(false)).ToList();
                return new Dictionary<string, object> { { "players", friends } };
            });
        }
    }

    public static class NZIdpProfile
    {
        public static void RefreshLocalIdpProfile(Action<NZResult> callback)
        {
            NZState.Reply(callback, () =>
            {
                IdpAccount account = NZState.RequirePlayer().account;
                account.accessToken = NZAES256.Encrypt(account.idpCode + ":" + account.userId + ":" + NZState.Now());
            });
        }
    }

    public static class NZObnenixProfile
    {
        /// <summary>Obnenix friends who do not play the game yet.</summary>
        public static void LoadInvitableFriendProfiles(int offset, int limit, Action<NZResult, Dictionary<string, object>> callback)
        {
            NZState.Reply(callback, () => Invitable(offset, limit, false));
        }

        /// <summary>Invitable friends this player has not invited yet.</summary>
        public static void LoadRecommendedInvitableFriendProfiles(int offset, int limit, Action<NZResult, Dictionary<string, object>> callback)
        {
            NZState.Reply(callback, () => Invitable(offset, limit, true));
        }

        private static Dictionary<string, object> Invitable(int offset, int limit, bool notInvitedOnly)
        {
            PlayerRecord p = NZState.RequirePlayer("Obnenix");
            var friends = NZState.FriendsOf(p.account).Where(a => a.playerId == null)
                .Where(a => !notInvitedOnly || !a.talkInbox.Any(m => (string)m["senderId"] == p.account.userId && (string)m["kind"] == "invite"))
                .ToList();
            var page = friends.Skip(offset).Take(limit).Select(a => (object)a.ToProfile(false)).ToList();
            return new Dictionary<string, object> { { "totalCount", friends.Count }, { "obnenixProfiles", page } };
        }
    }

    public static class NZObnenixTalkMessage
    {
        /// <summary>An invitation to an Obnenix friend who does not play yet; it lands in the friend's Talk inbox.</summary>
        public static void SendInviteMessage(Dictionary<string, object> receiver, string templateId, Dictionary<string, object> args, Action<NZResult> callback)
        {
            NZState.Reply(callback, () =>
            {
                PlayerRecord p = NZState.RequirePlayer("Obnenix");
                IdpAccount to = Friend(p, receiver);
                if (to.playerId != null)
                    throw new NZException(Code.InvalidParameter, "this friend already plays the game");
                if (!to.isAllowedMessage)
                    throw new NZException(Code.MessageSettingDisabled, "the friend does not accept messages");
                if (p.account.remainingInviteCount <= 0)
                    throw new NZException(Code.ExceedMonthlyUsage, "no invitations left this month");
                p.account.remainingInviteCount--;
                to.talkInbox.Add(TalkMessage(p, "invite", templateId, args));
            });
        }

        /// <summary>A game message to an Obnenix friend who plays; it lands in the friend's mailbox.</summary>
        public static void SendGameMessage(Dictionary<string, object> receiver, string templateId, Dictionary<string, object> args, Action<NZResult> callback)
        {
            NZState.Reply(callback, () =>
            {
                PlayerRecord p = NZState.RequirePlayer("Obnenix");
                IdpAccount to = Friend(p, receiver);
                if (to.playerId == null)
                    throw new NZException(Code.InvalidParameter, "this friend does not play the game");
                if (!to.isAllowedMessage)
                    throw new NZException(Code.MessageSettingDisabled, "the friend does not accept messages");
                string today = DateTime.UtcNow.ToString("yyyyMMdd");
                if (p.account.messageDay != today)
                {
                    p.account.messageDay = today;
                    p.account.remainingGroupMessageCount = 20;
                }
                if (p.account.remainingGroupMessageCount <= 0)
                    throw new NZException(Code.ExceedDailyUsage, "no game messages left today");
                p.account.remainingGroupMessageCount--;

                Dictionary<string, object> talk = TalkMessage(p, "game", templateId, args);
                to.talkInbox.Add(talk);
                NZState.Deliver(NZState.players[to.playerId], new MailRecord()
                {
                    senderId = p.playerId,
                    title = templateId,
                    body = string.Join(", ", ((Dictionary<string, object>)talk["args"]).Select(kv => kv.Key + "=" + kv.Value)),
                    resourceMap = new Dictionary<string, object>((Dictionary<string, object>)talk["args"]),
                });
            });
        }

        /// <summary>The setting screen: the player turns receiving messages on or off.</summary>
        [ResponseId("isAllowedMessage")]
        public static void ShowAllowMessageSettingView(Action<NZResult, bool> callback)
        {
            NZState.Reply(callback, () =>
            {
                IdpAccount account = NZState.RequirePlayer("Obnenix").account;
                account.isAllowedMessage = !account.isAllowedMessage;
                return account.isAllowedMessage;
            });
        }

        private static IdpAccount Friend(PlayerRecord p, Dictionary<string, object> receiver)
        {
            string userId = receiver == null || !receiver.ContainsKey("idpUserId") ? null : Convert.ToString(receiver["idpUserId"]);
            IdpAccount to = NZState.FriendsOf(p.account).FirstOrDefault(a => a.userId == userId);
            if (to == null)
                throw new NZException(Code.NotExistData, "not an Obnenix friend : " + userId);
            return to;
        }

        private static Dictionary<string, object> TalkMessage(PlayerRecord p, string kind, string templateId, Dictionary<string, object> args)
        {
            return new Dictionary<string, object>
            {
                { "kind", kind }, { "senderId", p.account.userId }, { "templateId", templateId },
                { "args", args != null ? new Dictionary<string, object>(args) : new Dictionary<string, object>() }, { "time", NZState.Now() },
            };
        }
    }
}
