using EveryPang.OutGame;
using UnityEngine;
using Xunit;

namespace EveryPang.Tests.Shop
{
    public class PackageRemainTimeTests
    {
        [Fact]
        public void PackageCanBeBoughtOnlyUntilItsRemainTimeRunsOut()
        {
            EngineHost.Reset();
            var remain = new PackageRemainTime();
            remain.SetServerData(new[] { new package_remain_time { package_id = 7, remain_time = 2 } });

            Assert.True(remain.IsPossibleByu(7));
            Assert.False(remain.IsPossibleByu(8));

            EngineHost.RunFrames((int)(2.5f / EngineHost.FrameTime));

            Assert.False(remain.IsPossibleByu(7));
        }
    }
}
