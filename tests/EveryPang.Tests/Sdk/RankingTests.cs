using System.Collections.Generic;
using Midavex.SDK;
using Xunit;

namespace EveryPang.Tests.Sdk
{
    /// <summary>Rankings: reported scores rank the players of the world, friends among themselves.</summary>
    [Collection(SdkHost.Collection)]
    public class RankingTests
    {
        [Fact]
        public void P5_Rankings_ReportedScoresMakeRankings()
        {
            string friendId = SdkHost.LogIn("friend-phone", KGIdpCode.Obnenix, newWorld: true).playerId;
            Assert.True(SdkHost.Call(cb => KGLeaderboard.ReportScore("stage_1", 300, cb)).isSuccess);

            string myId = SdkHost.LogIn("my-phone", KGIdpCode.Obnenix).playerId;
            Assert.True(SdkHost.Call(cb => KGLeaderboard.ReportScore("stage_1", 100, cb)).isSuccess);
            Assert.True(SdkHost.Call(cb => KGLeaderboard.ReportScore("stage_1", 50, cb)).isSuccess);
            Assert.True(SdkHost.Call(cb => KGLeaderboard.SaveRankingProperty("nickname", "me", cb)).isSuccess);

            KGRankingInfo mine = null;
            int total = 0;
            KGLeaderboard.LoadMyRanking("stage_1", (result, info, totalPlayerCount) => { mine = info; total = totalPlayerCount; });
            SdkHost.Wait(ref mine);
            Assert.Equal(2, mine.rank);
            Assert.Equal(100, mine.score);
            Assert.Equal(2, total);
            Assert.Equal("me", mine.rankingProperties["nickname"]);

            // accumulated points overtake the friend
            Assert.True(SdkHost.Call(cb => KGLeaderboard.AccumulateScore("stage_1", 250, cb)).isSuccess);
            List<KGRankingInfo> rankings = null;
            KGLeaderboard.LoadRankings("stage_1", 1, 10, (result, infos, totalPlayerCount) => rankings = infos);
            SdkHost.Wait(ref rankings);
            Assert.Equal(new[] { myId, friendId }, rankings.ConvertAll(r => r.playerId));
            Assert.Equal(350, rankings[0].score);
            Assert.True(rankings[0].isLocalPlayer);

            List<KGFriendRankingInfo> friendRankings = null;
            KGFriendLeaderboard.LoadFriendRankings("stage_1", (result, infos) => friendRankings = infos);
            SdkHost.Wait(ref friendRankings);
            Assert.Equal(2, friendRankings.Count);
            Assert.Equal(friendId, friendRankings[1].player.playerId);

            KGResult lastSeason = null;
            KGLeaderboard.LoadLastSeasonMyRanking("stage_1", (result, info, totalPlayerCount) => lastSeason = result);
            Assert.Equal(KGResultCode.NotExistData, SdkHost.Wait(ref lastSeason).code);
            KGResult none = null;
            KGLeaderboard.LoadMyRanking("stage_2", (result, info, totalPlayerCount) => none = result);
            Assert.Equal(KGResultCode.NotExistData, SdkHost.Wait(ref none).code);
        }
    }
}
