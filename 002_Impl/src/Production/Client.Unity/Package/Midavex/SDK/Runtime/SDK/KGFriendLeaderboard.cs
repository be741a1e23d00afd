using System.Collections.Generic;
using Midavex.SDK.Internal;

namespace Midavex.SDK
{
    public sealed class KGFriendLeaderboard
    {
        private static void _LoadFriendRankings(string leaderboardId, System.Action<KGResult, List<KGFriendRankingInfo>> callback)
        {
            InterfaceBroker.Request<List<KGFriendRankingInfo>>(
                "Zinny://FriendLeaderboard.loadFriendRankings",
                ()=> { return new Dictionary<string, object> {
                    { "leaderboardId", leaderboardId},
                }; },
                (content, resolver) =>
                {
                    var friendRankingInfos = new List<KGFriendRankingInfo>();
                    if (((object[]) content ["friendRankingInfos"]).Length > 0)
                    {
                        foreach (var item in (object[]) content ["friendRankingInfos"])
                        {
                            friendRankingInfos.Add(new KGFriendRankingInfo((Dictionary<string, object>) item));
                        }
                    }

                    resolver(friendRankingInfos);
                },
                callback);
        }
        
        /// <summary>
        /// 친구 리더보드 목록 조회
        /// </summary>
        public static void LoadFriendRankings(string leaderboardId, KGResultWithFriendRankingDataCallback callback)
        {
            _LoadFriendRankings(leaderboardId, (x, y) => { callback(x, y); });
        }
    
        private static void _LoadLastSeasonFriendRankings(string leaderboardId, System.Action<KGResult, List<KGFriendRankingInfo>> callback)
        {
            InterfaceBroker.Request<List<KGFriendRankingInfo>>(
                "Zinny://FriendLeaderboard.loadLastSeasonFriendRankings",
                ()=> { return new Dictionary<string, object> {
                    { "leaderboardId", leaderboardId},
                }; },
                (content, resolver) =>
                {
                    var friendRankingInfos = new List<KGFriendRankingInfo>();
                    if (((object[]) content ["friendRankingInfos"]).Length > 0)
                    {
                        foreach (var item in (object[]) content ["friendRankingInfos"])
                        {
                            friendRankingInfos.Add(new KGFriendRankingInfo((Dictionary<string, object>) item));
                        }
                    }

                    resolver(friendRankingInfos);
                },
                callback);
        }
        
        /// <summary>
        /// 친구 리더보드 목록(지난 시즌) 조회
        /// </summary>
        public static void LoadLastSeasonFriendRankings(string leaderboardId, KGResultWithFriendRankingDataCallback callback)
        {
            _LoadLastSeasonFriendRankings(leaderboardId, (x, y) => { callback(x, y); });
        }
    }
}
