// Stand-in for the Midavex platform implementation (Midavex.Impl): mailbox, rankings, coupons and the other services.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text.Json;
using Midavex.Impl.Common;
using Midavex.Impl.Internal;

namespace Midavex.Impl
{
    public static class NZMessage
    {
        internal const int MaxCount = 100;

        /// <summary>Newest first; pageKey is the message id to continue below (-1 when no more).</summary>
        public static void LoadMessages(long pageKey, List<string> states, int count, string messageBoxId, Action<NZResult, Dictionary<string, object>> callback)
        {
            NZState.Reply(callback, () =>
            {
                PlayerRecord p = NZState.RequirePlayer();
                var matching = p.mailbox.Where(m => m.messageBoxId == messageBoxId && states.Contains(m.currentState))
                    .OrderByDescending(m => m.id).ToList();
                var page = matching.Where(m => m.id < pageKey).Take(count).ToList();
                bool more = page.Count > 0 && matching.Any(m => m.id < page.Last().id);
                return new Dictionary<string, object>
                {
                    { "messages", page.Select(m => (object)m.ToDictionary()).ToList() },
                    { "nextPageKey", more ? page.Last().id : -1L },
                    { "maxCount", MaxCount },
                    { "totalCount", matching.Count },
                };
            });
        }

        [ResponseId("count")]
        public static void LoadUnreadMessageCount(string messageBoxId, Action<NZResult, int> callback)
        {
            NZState.Reply(callback, () => NZState.RequirePlayer().mailbox.Count(m => m.messageBoxId == messageBoxId && m.currentState == "Unread"));
        }

        public static void MarkAsReadMessages(List<Dictionary<string, object>> messages, Action<NZResult> callback)
        {
            NZState.Reply(callback, () =>
            {
                foreach (MailRecord mail in Find(messages))
                {
                    mail.state = "Read";
                    mail.readTime = NZState.Now();
                }
            });
        }

        public static void DeleteMessages(List<Dictionary<string, object>> messages, Action<NZResult> callback)
        {
            NZState.Reply(callback, () =>
            {
                foreach (MailRecord mail in Find(messages))
                    mail.state = "Deleted";
            });
        }

        private static List<MailRecord> Find(List<Dictionary<string, object>> messages)
        {
            PlayerRecord p = NZState.RequirePlayer();
            var ids = messages.Select(m => Convert.ToString(m["messageId"])).ToList();
            var found = p.mailbox.Where(m => ids.Contains(m.id.ToString())).ToList();
            if (found.Count != ids.Count)
                throw new NZException(Code.NotExistData, "no such message in the mailbox");
            return found;
        }
    }

    public static class NZLeaderboard
    {
        public static void ReportScore(string leaderboardId, long score, Action<NZResult> callback)
        {
            NZState.Reply(callback, () =>
            {
                ScoreRecord s = Entry(leaderboardId, NZState.RequirePlayer());
                if (score > s.score)
                {
                    s.score = score;
                    s.time = NZState.Now();
                }
            });
        }

        public static void AccumulateScore(string leaderboardId, long score, Action<NZResult> callback)
        {
            NZState.Reply(callback, () =>
            {
                ScoreRecord s = Entry(leaderboardId, NZState.RequirePlayer());
                s.score += score;
                s.time = NZState.Now();
            });
        }

        public static void SaveRankingProperty(string key, object value, Action<NZResult> callback)
        {
            NZState.Reply(callback, () => { NZState.RequirePlayer().rankingProperty[key] = value; });
        }

        public static void SaveRankingProperties(Dictionary<string, object> properties, Action<NZResult> callback)
        {
            NZState.Reply(callback, () =>
            {
                PlayerRecord p = NZState.RequirePlayer();
                foreach (var kv in properties)
                    p.rankingProperty[kv.Key] = kv.Value;
            });
        }

        public static void LoadMyRanking(string leaderboardId, Action<NZResult, Dictionary<string, object>> callback)
        {
            NZState.Reply(callback, () =>
            {
                PlayerRecord p = NZState.RequirePlayer();
                List<ScoreRecord> ranked = Ranked(leaderboardId, null);
                int index = ranked.FindIndex(s => s.playerId == p.playerId);
                if (index < 0)
                    throw new NZException(Code.NotExistData, "no score on " + leaderboardId);
                return new Dictionary<string, object> { { "rankingInfo", Info(ranked[index], index + 1, false) }, { "totalPlayerCount", ranked.Count } };
            });
        }

        /// <summary>No season has ended in this world, so there is no last season.</summary>
        public static void LoadLastSeasonMyRanking(string leaderboardId, Action<NZResult, Dictionary<string, object>> callback)
        {
            NZState.Reply(callback, () =>
            {
                NZState.RequirePlayer();
                throw new NZException(Code.NotExistData, "no last season on " + leaderboardId);
            });
        }

        public static void LoadRankings(string leaderboardId, int beginRank, int endRank, Action<NZResult, Dictionary<string, object>> callback)
        {
            NZState.Reply(callback, () =>
            {
                NZState.RequirePlayer();
                if (beginRank < 1 || endRank < beginRank)
                    throw new NZException(Code.InvalidParameter, "bad rank range");
                List<ScoreRecord> ranked = Ranked(leaderboardId, null);
                var infos = new List<object>();
                for (int rank = beginRank; rank <= endRank && rank <= ranked.Count; rank++)
                    infos.Add(Info(ranked[rank - 1], rank, false));
                return new Dictionary<string, object> { { "rankingInfos", infos }, { "totalPlayerCount", ranked.Count } };
            });
        }

        public static void LoadLastSeasonRankings(string leaderboardId, int beginRank, int endRank, Action<NZResult, Dictionary<string, object>> callback)
        {
            NZState.Reply(callback, () =>
            {
                NZState.RequirePlayer();
                return new Dictionary<string, object> { { "rankingInfos", new List<object>() }, { "totalPlayerCount", 0 } };
            });
        }

        private static ScoreRecord Entry(string leaderboardId, PlayerRecord p)
        {
            List<ScoreRecord> board;
            if (!NZState.leaderboards.TryGetValue(leaderboardId, out board))
                NZState.leaderboards[leaderboardId] = board = new List<ScoreRecord>();
            ScoreRecord s = board.FirstOrDefault(x => x.playerId == p.playerId);
            if (s == null)
                board.Add(s = new ScoreRecord() { playerId = p.playerId, score = long.MinValue });
            return s;
        }

        /// <summary>Scores best first (earlier first on a tie); only the given players when a filter is set.</summary>
        internal static List<ScoreRecord> Ranked(string leaderboardId, HashSet<string> only)
        {
            List<ScoreRecord> board;
            if (!NZState.leaderboards.TryGetValue(leaderboardId, out board))
                return new List<ScoreRecord>();
            return board.Where(s => only == null || only.Contains(s.playerId)).OrderByDescending(s => s.score).ThenBy(s => s.time).ToList();
        }

        internal static Dictionary<string, object> Info(ScoreRecord s, int rank, bool withPlayer)
        {
            PlayerRecord p = NZState.players[s.playerId];
            var info = new Dictionary<string, object>
            {
                { "playerId", s.playerId }, { "rank", rank }, { "score", s.score }, { "property", new Dictionary<string, object>(p.rankingProperty) },
            };
            if (withPlayer)
                info["player"] = p.ToDictionary(false);
            return info;
        }
    }

    public static class NZFriendLeaderboard
    {
        /// <summary>The player and the friends who play, ranked among themselves.</summary>
        public static void LoadFriendRankings(string leaderboardId, Action<NZResult, Dictionary<string, object>> callback)
        {
            NZState.Reply(callback, () =>
            {
                PlayerRecord p = NZState.RequirePlayer();
                var group = new HashSet<string>(NZState.FriendsOf(p.account).Where(a => a.playerId != null).Select(a => a.playerId));
                group.Add(p.playerId);
                List<ScoreRecord> ranked = NZLeaderboard.Ranked(leaderboardId, group);
                var infos = ranked.Select((s, i) => (object)NZLeaderboard.Info(s, i + 1, true)).ToList();
                return new Dictionary<string, object> { { "friendRankingInfos", infos } };
            });
        }

        public static void LoadLastSeasonFriendRankings(string leaderboardId, Action<NZResult, Dictionary<string, object>> callback)
        {
            NZState.Reply(callback, () =>
            {
                NZState.RequirePlayer();
                return new Dictionary<string, object> { { "friendRankingInfos", new List<object>() } };
            });
        }
    }

    public static class NZCoupon
    {
        /// <summary>The coupon entry popup: nobody types a code into it here, so it closes canceled.</summary>
        public static void ShowCouponPopup(Action<NZResult> callback)
        {
            NZState.Reply(callback, () =>
            {
                NZState.RequirePlayer();
                throw new NZException(Code.UserCanceled, "the coupon popup was closed without a code");
            });
        }

        /// <summary>Only coupons this platform issued (invitation share coupons) are accepted, once per player.</summary>
        public static void UseCoupon(string couponCode, Action<NZResult> callback)
        {
            NZState.Reply(callback, () =>
            {
                PlayerRecord p = NZState.RequirePlayer();
                string owner;
                if (couponCode == null || !NZState.couponOwners.TryGetValue(couponCode, out owner) || owner == p.playerId)
                    throw new NZException(Code.CouponInvalid, "invalid coupon : " + couponCode);
                if (!NZState.couponUsers[couponCode].Add(p.playerId))
                    throw new NZException(Code.CouponUsed, "coupon already used");
                NZState.Deliver(p, new MailRecord()
                {
                    senderId = "coupon",
                    title = "coupon",
                    body = couponCode,
                    items = new List<Dictionary<string, object>>
                    {
                        new Dictionary<string, object>
                        {
                            { "itemId", NZState.NewId().ToString() }, { "itemCode", "coupon:" + couponCode }, { "quantity", 1L },
                            { "validityTime", 0L }, { "expiredTime", 0L }, { "state", "Unconfirmed" },
                        },
                    },
                });
            });
        }
    }

    public static class NZInvitation
    {
        /// <summary>Issues (once) the player's share coupon and shows it.</summary>
        public static void ShowShareCouponPopup(Action<NZResult> callback)
        {
            NZState.Reply(callback, () =>
            {
                PlayerRecord p = NZState.RequirePlayer();
                if (p.shareCoupon == null)
                {
                    p.shareCoupon = "INV" + NZState.NewId();
                    NZState.couponOwners[p.shareCoupon] = p.playerId;
                    NZState.couponUsers[p.shareCoupon] = new HashSet<string>();
                }
            });
        }

        [ResponseId("deepLinkUrl")]
        public static void ShowInvitationWebView(Action<NZResult, string> callback)
        {
            NZSupport.Show("invitation", null, callback);
        }
    }

    /// <summary>No promotion is set up in this world.</summary>
    public static class NZPromotion
    {
        public static void ShowStartingPromotionPopups(Action<NZResult, Dictionary<string, object>> callback)
        {
            NZState.Reply(callback, () => { throw new NZException(Code.NotExistData, "no starting promotion"); });
        }

        public static void ShowEndingPromotionPopup(Action<NZResult, Dictionary<string, object>> callback)
        {
            NZState.Reply(callback, () => { throw new NZException(Code.NotExistData, "no ending promotion"); });
        }

        public static void LoadPromotions(string promotionType, Action<NZResult, Dictionary<string, object>> callback)
        {
            NZState.Reply(callback, () => new Dictionary<string, object> { { "promotions", new List<object>() } });
        }

        public static void LoadEndingPromotion(Action<NZResult, Dictionary<string, object>> callback)
        {
            NZState.Reply(callback, () => new Dictionary<string, object> { { "promotion", null } });
        }

        public static void Apply(Dictionary<string, object> promotion, Action<NZResult> callback)
        {
            NZState.Reply(callback, () => { throw new NZException(Code.NotExistData, "no such promotion"); });
        }
    }

    public static class NZPush
    {
        [ResponseId("enabled")]
        public static void IsEnablePush(string pushOption, Action<NZResult, bool> callback)
        {
            NZState.Reply(callback, () =>
            {
                bool enabled;
                return !NZState.RequirePlayer().push.TryGetValue(pushOption, out enabled) || enabled;
            });
        }

        public static void EnablePush(string pushOption, bool enable, Action<NZResult> callback)
        {
            NZState.Reply(callback, () => { NZState.RequirePlayer().push[pushOption] = enable; });
        }
    }

    public static class NZInternal
    {
        private const long TokenLifetime = 12L * 60 * 60 * 1000;

        public static string LanguageCode { get; set; }
        public static string CountryCode { get; set; }

        /// <summary>The infodesk of the logged-in player (null when nobody is logged in).</summary>
        public static NZObject<string, object> CurrentInfodesk
        {
            get
            {
                lock (NZState.sync)
                {
                    if (NZState.currentPlayer == null)
                        return null;
                    return new NZObject<string, object>(new Dictionary<string, object>
                    {
                        { "appVerStatus", "noNeedToUpdate" }, { "verRecent", NZApplication.Setting("appVersion") }, { "svcStatus", "Open" },
                        { "marketUrl", "" }, { "notices", new List<object>() }, { "appOption", new Dictionary<string, object>(NZAppOption.values) },
                    });
                }
            }
        }

        public static long AccessTokenExpiryTime
        {
            get
            {
                lock (NZState.sync)
                    return NZState.currentPlayer == null ? 0 : Math.Max(0, NZState.device.tokenIssued + TokenLifetime - NZState.Now());
            }
        }

        public static string LocalPushToken
        {
            get { lock (NZState.sync) return NZState.device.pushToken; }
        }

        /// <summary>No promotion is ever skipped here, so there is nothing to delete.</summary>
        [ResponseId("deleted")]
        public static void DeletePromotionSkipData(Action<NZResult, bool> callback)
        {
            NZState.Reply(callback, () => true);
        }
    }

    public static class NZInfodesk
    {
        public static void RegisterWhitelist(string deviceNickname, Action<NZResult> callback)
        {
            NZState.Reply(callback, () => { NZState.device.whitelisted = true; });
        }
    }

    /// <summary>Web views (notices, CS, events, community). Nothing is tapped in them here, so the deep link comes back empty.</summary>
    public static class NZSupport
    {
        public static readonly List<string> shownViews = new List<string>();

        [ResponseId("deepLinkUrl")]
        public static void ShowCSView(Action<NZResult, string> callback) { Show("cs", null, callback); }

        [ResponseId("deepLinkUrl")]
        public static void ShowNoticeView(string noticeKey, Action<NZResult, string> callback) { Show("notice", noticeKey, callback); }

        [ResponseId("deepLinkUrl")]
        public static void ShowEventView(string eventKey, Action<NZResult, string> callback) { Show("event", eventKey, callback); }

        [ResponseId("deepLinkUrl")]
        public static void ShowInAppWebView(string url, Action<NZResult, string> callback) { Show("web", url, callback); }

        [ResponseId("deepLinkUrl")]
        public static void ShowCommunityView(string pageCode, long articleId, Action<NZResult, string> callback)
        {
            Show("community", pageCode ?? (articleId != 0 ? articleId.ToString() : null), callback);
        }

        internal static void Show(string view, string target, Action<NZResult, string> callback)
        {
            NZState.Reply(callback, () =>
            {
                NZState.RequirePlayer();
                shownViews.Add(target == null ? view : view + ":" + target);
                return "";
            });
        }
    }

    /// <summary>App options set up for the app (none here).</summary>
    public static class NZAppOption
    {
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static bool isInReview { get { return Find("isInReview") == "true"; } }
        public static string GameServerAddress { get { return Find("gameServerAddress"); } }
        public static string CDNAddress { get { return Find("cdnAddress"); } }

        [ResponseId("value")]
        public static void GetValue(string key, Action<NZResult, string> callback)
        {
            NZState.Reply(callback, () => Find(key) ?? "");
        }

        public static string Find(string key)
        {
            lock (NZState.sync)
            {
                object value;
                return values.TryGetValue(key, out value) && value != null ? value.ToString() : null;
            }
        }
    }

    /// <summary>The machine this player runs on.</summary>
    public static class NZSystem
    {
        public static string DeviceId { get { lock (NZState.sync) return NZState.device.key; } }
        public static string NetworkType { get { return isNetworkConnected ? "wifi" : "none"; } }
        public static bool isNetworkConnected { get { return NetworkInterface.GetIsNetworkAvailable(); } }
        public static string CountryCode { get { return NZInternal.CountryCode ?? RegionInfo.CurrentRegion.TwoLetterISORegionName.ToLower(); } }
        public static string LanguageCode { get { return NZInternal.LanguageCode ?? CultureInfo.CurrentUICulture.TwoLetterISOLanguageName; } }
        public static string DeviceModel { get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; } }
    }

    public static class NZApplication
    {
        public static string SdkVersion { get { return "3.0.0"; } }

        /// <summary>The configuration part of the shared SDK settings the broker handed over.</summary>
        public static NZObject<string, object> Configuration
        {
            get
            {
                var config = new NZObject<string, object>();
                JsonElement section;
                if (KGPlatform.SharedData != null && JsonDocument.Parse(KGPlatform.SharedData).RootElement.TryGetProperty("configuration", out section))
                {
                    foreach (JsonProperty p in section.EnumerateObject())
                        config[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : (object)(p.Value.ValueKind == JsonValueKind.True);
                }
                return config;
            }
        }

        internal static string Setting(string key)
        {
            object value;
            return Configuration.TryGetValue(key, out value) ? value as string : null;
        }

        /// <summary>A desktop has no runtime permissions to refuse: a request grants it, a check tells whether it was granted.</summary>
        [ResponseId("granted")]
        public static void RequestPermission(string permission, Action<NZResult, bool> callback)
        {
            NZState.Reply(callback, () => { NZState.device.permissions.Add(permission); return true; });
        }

        [ResponseId("granted")]
        public static void RequestPermissions(List<string> permissions, Action<NZResult, bool> callback)
        {
            NZState.Reply(callback, () => { NZState.device.permissions.UnionWith(permissions); return true; });
        }

        [ResponseId("granted")]
        public static void CheckPermission(string permission, Action<NZResult, bool> callback)
        {
            NZState.Reply(callback, () => NZState.device.permissions.Contains(permission));
        }

        [ResponseId("granted")]
        public static void CheckPermissions(List<string> permissions, Action<NZResult, bool> callback)
        {
            NZState.Reply(callback, () => permissions.All(NZState.device.permissions.Contains));
        }
    }

    public static class NZLog
    {
        private static readonly Dictionary<string, Stopwatch> latencies = new Dictionary<string, Stopwatch>();
        private static readonly Dictionary<string, long> sums = new Dictionary<string, long>();

        public static void WriteActionLog(Dictionary<string, object> logBody, Action<NZResult> callback) { Write("action", logBody, callback); }
        public static void WriteNetworkLog(Dictionary<string, object> logBody, Action<NZResult> callback) { Write("network", logBody, callback); }
        public static void WriteRoundLog(Dictionary<string, object> logBody, Action<NZResult> callback) { Write("round", logBody, callback); }
        public static void WriteItemLog(Dictionary<string, object> logBody, Action<NZResult> callback) { Write("item", logBody, callback); }
        public static void WriteResourceLog(Dictionary<string, object> logBody, Action<NZResult> callback) { Write("resource", logBody, callback); }

        public static void StartLatencyCheck(string category, string action, string label, Action<NZResult> callback)
        {
            NZState.Reply(callback, () => { latencies[category + "/" + action + "/" + label] = Stopwatch.StartNew(); });
        }

        public static void StopLatencyCheck(string category, string action, string label, Action<NZResult> callback)
        {
            NZState.Reply(callback, () =>
            {
                string key = category + "/" + action + "/" + label;
                Stopwatch watch;
                if (!latencies.TryGetValue(key, out watch))
                    throw new NZException(Code.InvalidState, "latency check was not started : " + key);
                latencies.Remove(key);
                Add("latency", new Dictionary<string, object> { { "key", key }, { "latency", watch.ElapsedMilliseconds } });
            });
        }

        public static void AccumulateValue(string category, string action, string label, long value, Action<NZResult> callback)
        {
            NZState.Reply(callback, () =>
            {
                string key = category + "/" + action + "/" + label;
                long sum;
                sums.TryGetValue(key, out sum);
                sums[key] = sum + value;
            });
        }

        private static void Write(string kind, Dictionary<string, object> logBody, Action<NZResult> callback)
        {
            NZState.Reply(callback, () =>
            {
                if (logBody == null)
                    throw new NZException(Code.InvalidParameter, "no log body");
                Add(kind, logBody);
            });
        }

        private static void Add(string kind, Dictionary<string, object> body)
        {
            PlayerRecord p = NZState.currentPlayer;
            NZState.logs.Add(new Dictionary<string, object>
            {
                { "kind", kind }, { "playerId", p != null ? p.playerId : null }, { "time", NZState.Now() }, { "body", new Dictionary<string, object>(body) },
            });
        }
    }

    /// <summary>Level, grade and cohorts of the logged-in player.</summary>
    public static class NZPlayerGameData
    {
        public static int Level { get { return Get(p => p.level); } set { Set(p => p.level = value); } }
        public static int Grade { get { return Get(p => p.grade); } set { Set(p => p.grade = value); } }
        public static string Cohort1 { get { return Get(p => p.cohorts[0]); } set { Set(p => p.cohorts[0] = value); } }
        public static string Cohort2 { get { return Get(p => p.cohorts[1]); } set { Set(p => p.cohorts[1] = value); } }
        public static string Cohort3 { get { return Get(p => p.cohorts[2]); } set { Set(p => p.cohorts[2] = value); } }
        public static string Cohort4 { get { return Get(p => p.cohorts[3]); } set { Set(p => p.cohorts[3] = value); } }
        public static string Cohort5 { get { return Get(p => p.cohorts[4]); } set { Set(p => p.cohorts[4] = value); } }

        private static T Get<T>(Func<PlayerRecord, T> read)
        {
            lock (NZState.sync)
            {
                PlayerRecord p = NZState.currentPlayer;
                return p == null ? default(T) : read(p);
            }
        }

        private static void Set(Action<PlayerRecord> write)
        {
            lock (NZState.sync)
            {
                PlayerRecord p = NZState.currentPlayer;
                if (p != null)
                    write(p);
            }
        }
    }

    public static class NZGoogleGames
    {
        public static bool isLoggedIn { get { lock (NZState.sync) return NZState.device.googleGames; } }

        public static void Login(Action<NZResult> callback)
        {
            NZState.Reply(callback, () => { NZState.device.googleGames = true; });
        }

        public static void Logout(Action<NZResult> callback)
        {
            NZState.Reply(callback, () => { NZState.device.googleGames = false; });
        }
    }

    /// <summary>Achievements of the Google Play Games account signed in on this device.</summary>
    public static class NZGoogleGamesAchievements
    {
        public static void Unlock(string id, Action<NZResult> callback) { Update(id, callback, a => { a["revealed"] = true; a["unlocked"] = true; }); }
        public static void Reveal(string id, Action<NZResult> callback) { Update(id, callback, a => a["revealed"] = true); }
        public static void Increment(string id, int numSteps, Action<NZResult> callback) { Update(id, callback, a => a["steps"] = (int)a["steps"] + numSteps); }
        public static void SetSteps(string id, int numSteps, Action<NZResult> callback) { Update(id, callback, a => a["steps"] = Math.Max((int)a["steps"], numSteps)); }

        public static void ShowAchievementView(Action<NZResult> callback)
        {
            NZState.Reply(callback, () => Account());
        }

        private static void Update(string id, Action<NZResult> callback, Action<Dictionary<string, object>> change)
        {
            NZState.Reply(callback, () =>
            {
                Dictionary<string, Dictionary<string, object>> achievements = Account();
                if (!achievements.ContainsKey(id))
                    achievements[id] = new Dictionary<string, object> { { "revealed", false }, { "unlocked", false }, { "steps", 0 } };
                change(achievements[id]);
            });
        }

        private static Dictionary<string, Dictionary<string, object>> Account()
        {
            if (!NZState.device.googleGames)
                throw new NZException(Code.NotAuthorized, "not logged in to Google Play Games");
            return NZState.device.achievements;
        }
    }

    /// <summary>Facebook Graph API and game requests over the Facebook accounts of this world.</summary>
    public static class NZFacebook
    {
        public static void ExecuteGraphRequest(string graphPath, Dictionary<string, string> parameters, string httpMethod, Action<NZResult, Dictionary<string, object>> callback)
        {
            NZState.Reply(callback, () =>
            {
                PlayerRecord p = NZState.RequirePlayer("Facebook");
                if (httpMethod.Replace("KGFacebookHTTPMethod", "") != "GET")
                    throw new NZException(Code.BadRequest, "only GET is served : " + httpMethod);

                string[] parts = graphPath.Split('?');
                var query = parts.Length > 1
                    ? parts[1].Split('&').Select(x => x.Split('=')).ToDictionary(x => x[0], x => x.Length > 1 ? x[1] : "")
                    : new Dictionary<string, string>();
                if (parameters != null)
                    foreach (var kv in parameters)
                        query[kv.Key] = kv.Value;

                if (parts[0] == "/me")
                    return User(p.account);
                IEnumerable<IdpAccount> friends;
                if (parts[0] == "/me/friends")
                    friends = NZState.FriendsOf(p.account).Where(a => a.playerId != null);
                else if (parts[0] == "/me/invitable_friends")
                    friends = NZState.FriendsOf(p.account).Where(a => a.playerId == null);
                else
                    throw new NZException(Code.NotFound, "unknown graph path : " + parts[0]);

                string excluded;
                if (query.TryGetValue("excluded_ids", out excluded))
                {
                    var ids = JsonSerializer.Deserialize<string[]>(excluded);
                    friends = friends.Where(a => !ids.Contains(a.userId));
                }
                string limit;
                if (query.TryGetValue("limit", out limit))
                    friends = friends.Take(int.Parse(limit));
                return new Dictionary<string, object> { { "data", friends.Select(a => (object)User(a)).ToList() } };
            });
        }

        /// <summary>The request dialog sends to the listed friends and answers the ids it sent to.</summary>
        public static void ShowGameRequestDialog(List<string> to, string message, string objectId, string actionType, string data, string title, Action<NZResult, Dictionary<string, object>> callback)
        {
            NZState.Reply(callback, () =>
            {
                PlayerRecord p = NZState.RequirePlayer("Facebook");
                var sent = new List<object>();
                foreach (IdpAccount friend in NZState.FriendsOf(p.account).Where(a => to != null && to.Contains(a.userId)))
                {
                    friend.gameRequests.Add(new Dictionary<string, object>
                    {
                        { "from", p.account.userId }, { "message", message }, { "title", title }, { "data", data }, { "actionType", actionType }, { "objectId", objectId },
                    });
                    sent.Add(friend.userId);
                }
                if (sent.Count == 0)
                    throw new NZException(Code.InvalidParameter, "none of the ids is a Facebook friend");
                return new Dictionary<string, object> { { "facebookIds", sent } };
            });
        }

        private static Dictionary<string, object> User(IdpAccount a)
        {
            return new Dictionary<string, object>
            {
                { "id", a.userId }, { "name", a.nickname },
                { "picture", new Dictionary<string, object> { { "data", new Dictionary<string, object> { { "url", "" }, { "is_silhouette", true } } } } },
            };
        }
    }

    public enum NZGameServerConnectionState
    {
        Disconnected,
        Connecting,
        Connected,
    }

    /// <summary>Listeners for a game-server connection; this world has no game-server connection to report.</summary>
    public static class NZGameServer
    {
        internal static readonly List<Action<string, Dictionary<string, object>>> messageListeners = new List<Action<string, Dictionary<string, object>>>();
        internal static readonly List<Action<NZGameServerConnectionState, NZResult>> connectionListeners = new List<Action<NZGameServerConnectionState, NZResult>>();

        public static void RegisterGameServerMessageListener(Action<string, Dictionary<string, object>> listener)
        {
            lock (NZState.sync)
                messageListeners.Add(listener);
        }

        public static void RegisterGameServerConnectionListener(Action<NZGameServerConnectionState, NZResult> listener)
        {
            lock (NZState.sync)
                connectionListeners.Add(listener);
        }
    }
}
