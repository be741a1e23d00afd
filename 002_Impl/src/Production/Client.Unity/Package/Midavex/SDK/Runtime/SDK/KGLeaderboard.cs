using System.Collections.Generic;
using Midavex.SDK.Internal;

namespace Midavex.SDK
{
    public class KGLeaderboard
    {
        private static KGResult _ReportScore(string leaderboardId, long score)
        {
            return InterfaceBroker.Request(
                    "Zinny://Leaderboard.reportScore",
                    ()=>  { return new Dictionary<string, object> { 
                        {"leaderboardId", leaderboardId },
                        {"score", score }}; }).Acquire();
        }

        /// <summary>
        /// 리더보드 점수 등록
        /// </summary>
        ///
        /// <param name="leaderboardId">리더보드 ID</param>
        /// <param name="score">점수</param>
        /// <param name="callback">실행 결과 콜백</param>
        public static void ReportScore(string leaderboardId, long score, KGResultCallback callback)
        {
            Async.RunAsync<KGResult>(()=>{return _ReportScore(leaderboardId, score);}, (x) => {callback(x);});
        }
        
        private static KGResult _AccumulateScore(string leaderboardId, long score)
        {
            return InterfaceBroker.Request(
                    "Zinny://Leaderboard.accumulateScore",
                    ()=>  { return new Dictionary<string, object> { 
                        {"leaderboardId", leaderboardId },
                        {"score", score }}; }).Acquire();
        }

        /// <summary>
        /// 리더보드 점수 갱신
        /// 적립 리더보드 등록, 등록 시 기존 리더보드 점수에 이번에 전송한 점수를 더한 점수로 랭킹이 갱신됨
        /// </summary>
        ///
        /// <param name="leaderboardId">리더보드 ID</param>
        /// <param name="score">점수</param>
        /// <param name="callback">실행 결과 콜백</param>
        public static void AccumulateScore(string leaderboardId, long score, KGResultCallback callback)
        {
            Async.RunAsync<KGResult>(()=>{return _AccumulateScore(leaderboardId, score);}, (x)=>{callback(x);});
        }
        
        private static KGResult _SaveRankingProperty(string key, object value)
        {
            return InterfaceBroker.Request(
                    "Zinny://Leaderboard.saveRankingProperty",
                    ()=>  { return new Dictionary<string, object> { 
                        {"key", key },
                        {"value", value }}; }).Acquire();
        }

        /// <summary>
        /// 랭킹 프로퍼티 저장
        /// </summary>
        ///
        /// <param name="key">DefaultKey.nickname, DefaultKey.profileImageUrl, 서비스 고유 키</param>
        /// <param name="value">프로퍼티 값</param>
        /// <param name="callback">실행 결과</param>
        public static void SaveRankingProperty(string key, object value, KGResultCallback callback)
        {
            Async.RunAsync<KGResult>(()=>{return _SaveRankingProperty(key, value);}, (x) => {callback(x);});
        }
        
        private static KGResult _SaveRankingProperties(Dictionary<string, object> properties)
        {
            return InterfaceBroker.Request(
                    "Zinny://Leaderboard.saveRankingProperties",
                    ()=>  { return new Dictionary<string, object> { 
                        {"properties", properties }}; }).Acquire();
        }

        /// <summary>
        /// 한번에 여러 개의 랭킹 프로퍼티 저장
        /// </summary>
        ///
        /// <param name="properties">딕셔너리 Key는 Zinny에서 지원하는 Default Ranking Property(DefaultKey.nickname, DefaultKey.profileImageUrl)와 서비스 고유 키, Value는 가질 수 있는 데이터 타입(number, string, bool, null)</param>
        /// <param name="callback">실행 결과</param>
        public static void SaveRankingProperties(Dictionary<string, object> properties, KGResultCallback callback)
        {
            Async.RunAsync<KGResult>(()=>{return _SaveRankingProperties(properties);}, (x) => {callback(x);});
        }
        
        private static void _LoadMyRanking(string leaderboardId, System.Action<KGResult, KGRankingInfo, int> callback)
        {
            InterfaceBroker.Request<KGRankingInfo, int>(
                "Zinny://Leaderboard.loadMyRanking",
                ()=> { return new Dictionary<string, object> {
                    { "leaderboardId", leaderboardId },
                }; },
                (content, resolver) =>
                {
                    resolver(
                        new KGRankingInfo((Dictionary<string, object>) content ["rankingInfo"]), 
                        (int) content ["totalPlayerCount"]);
                },
                callback);
        }
        
        /// <summary>
        /// 내 랭킹 조회
        /// </summary>
        public static void LoadMyRanking(string leaderboardId, KGResultWithMyRankingDataCallback callback)
        {
            _LoadMyRanking(leaderboardId, (a, b, c) => {callback(a, b, c);});
        }
    
        private static void _LoadLastSeasonMyRanking(string leaderboardId,
                                                     System.Action<KGResult, KGRankingInfo, int> callback)
        {
            InterfaceBroker.Request<KGRankingInfo, int>(
                "Zinny://Leaderboard.loadLastSeasonMyRanking",
                ()=> { return new Dictionary<string, object> {
                    { "leaderboardId", leaderboardId },
                }; },
                (content, resolver) =>
                {
                    resolver(
                        new KGRankingInfo((Dictionary<string, object>) content ["rankingInfo"]),
                        (int) content ["totalPlayerCount"]);
                },
                callback);

        }
        
        /// <summary>
        /// 내 랭킹 조회(지난 시즌)
        /// </summary>
        public static void LoadLastSeasonMyRanking(string leaderboardId, KGResultWithMyRankingDataCallback callback)
        {
            _LoadLastSeasonMyRanking(leaderboardId, (a, b, c) => {callback(a, b, c);});
        }
    
        private static void _LoadRankings(
            string leaderboardId, int beginRanking, int endRanking, System.Action<KGResult,
            List<KGRankingInfo>, int> callback)
        {
            InterfaceBroker.Request<List<KGRankingInfo>, int>(
                "Zinny://Leaderboard.loadRankings",
                ()=> { return new Dictionary<string, object> {
                        { "leaderboardId", leaderboardId },
                        { "beginRank", beginRanking },
                        { "endRank",  endRanking},
                }; },
                (content, resolver) =>
                {
                    var rankings = new List<KGRankingInfo>();
                    if (((object[]) content ["rankingInfos"]).Length > 0)
                    {
                        foreach (var item in (object[]) content ["rankingInfos"])
                        {
                            rankings.Add(new KGRankingInfo((Dictionary<string, object>) item));
                        }
                    }

                    resolver(rankings, (int)content["totalPlayerCount"]);
                },
                callback);
        }
        
        /// <summary>
        /// 랭킹 목록 조회
        /// </summary>
        public static void LoadRankings(string leaderboardId, int beginRanking, int endRanking, KGResultWithRankingDataCallback callback)
        {
            _LoadRankings(leaderboardId, beginRanking, endRanking, (a, b, c) => {callback(a, b, c);});
        }
        
        private static void _LoadLastSeasonRankings(
            string leaderboardId, int beginRanking, int endRanking, System.Action<KGResult, List<KGRankingInfo>, int> callback)
        {
            InterfaceBroker.Request<List<KGRankingInfo>, int>(
                "Zinny://Leaderboard.loadLastSeasonRankings",
                ()=> { return new Dictionary<string, object> {
                    { "leaderboardId", leaderboardId },
                    { "beginRank", beginRanking },
                    { "endRank",  endRanking},
                }; },
                (content, resolver) =>
                {
                    var rankings = new List<KGRankingInfo>();
                    if (((object[]) content ["rankingInfos"]).Length > 0)
                    {
                        foreach (var item in (object[]) content ["rankingInfos"])
                        {
                            rankings.Add(new KGRankingInfo((Dictionary<string, object>) item));
                        }
                    }

                    resolver(rankings,
                        (int) content ["totalPlayerCount"]);
                },
                callback);
        }
        
        /// <summary>
        /// 랭킹 목록(지난 시즌) 조회
        /// </summary>
        public static void LoadLastSeasonRankings(string leaderboardId, int beginRanking, int endRanking, KGResultWithRankingDataCallback callback)
        {
            _LoadLastSeasonRankings(leaderboardId, beginRanking, endRanking, (a, b, c) => {callback(a, b, c);});
        }
    }
}
