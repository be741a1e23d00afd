using System.Collections.Generic;
using System.Reflection;
using Midavex.SDK;
using Xunit;

namespace EveryPang.Tests.Sdk
{
    /// <summary>Services: coupons, promotions, push, infodesk, support views, app options, system, permissions, logs.</summary>
    [Collection(SdkHost.Collection)]
    public class ServiceTests
    {
        public ServiceTests()
        {
            SdkHost.LogIn("device-1", KGIdpCode.Guest, newWorld: true);
        }

        [Fact]
        public void P6_Coupon_UnissuedCouponRefused_PopupWithoutCodeCanceled()
        {
            // the game reaches UseCoupon through the coupon popup; the popup has no one to type a code here
            Assert.Equal(KGResultCode.UserCanceled, SdkHost.Call(cb => KGCoupon.ShowCouponPopup(cb)).code);
            MethodInfo useCoupon = typeof(KGCoupon).GetMethod("UseCoupon", BindingFlags.NonPublic | BindingFlags.Static);
            KGResult used = null;
            useCoupon.Invoke(null, new object[] { "FREE-RUBY-2024", (KGResultCallback)(r => used = r) });
            Assert.Equal(403, SdkHost.Wait(ref used).code);
        }

        [Fact]
        public void P6_PromotionPushSupportAppOptionSystemPermissions()
        {
            string deepLink = "unset";
            KGResult promotion = null;
            KGPromotion.ShowStartingPromotionPopups((result, url) => promotion = result);
            Assert.Equal(KGResultCode.NotExistData, SdkHost.Wait(ref promotion).code);

            Assert.True(KGPush.IsEnablePush(KGPushOption.Night));
            Assert.True(SdkHost.Call(cb => KGPush.EnablePush(KGPushOption.Night, false, cb)).isSuccess);
            Assert.False(KGPush.IsEnablePush(KGPushOption.Night));
            Assert.True(KGPush.IsEnablePush(KGPushOption.Player));

            KGResult notice = null;
            KGSupport.ShowNoticeView((result, url) => { notice = result; deepLink = url; });
            Assert.True(SdkHost.Wait(ref notice).isSuccess);
            Assert.Equal("", deepLink);

            Assert.False(KGAppOption.isInReview);
            Assert.Null(KGAppOption.GetValue("event_url"));
            Assert.Equal("device-1", KGSystem.deviceId);
            Assert.False(string.IsNullOrEmpty(KGSystem.languageCode));
            Assert.Equal("linuxplayer", KGSystem.osName);
            Assert.Equal("everypang-local", KGApplication.configuration.appId);

            bool granted = true;
            KGResult checkedResult = null;
            KGApplication.CheckPermission("android.permission.CAMERA", (result, isGranted) => { granted = isGranted; checkedResult = result; });
            SdkHost.Wait(ref checkedResult);
            Assert.False(granted);
            KGResult requested = null;
            KGApplication.RequestPermission("android.permission.CAMERA", (result, isGranted) => { granted = isGranted; requested = result; });
            SdkHost.Wait(ref requested);
            Assert.True(granted);

            object infodesk = typeof(KGSession).Assembly.GetType("Midavex.SDK.KGInfodesk").GetProperty("currentInfodesk").GetValue(null);
            Assert.Equal("Open", infodesk.GetType().GetProperty("appServiceStatus").GetValue(infodesk).ToString());
            Assert.Equal("Latest", infodesk.GetType().GetProperty("appUpdateStatus").GetValue(infodesk).ToString());
        }

        [Fact]
        public void P6_Log_WritesLatencyChecksAndPlayerGameData()
        {
            Assert.True(SdkHost.Call(cb => KGLog.WriteActionLog(new Dictionary<string, object> { { "action", "stage_clear" } }, cb)).isSuccess);
            Assert.True(KGLog.StartLatencyCheck("network", "login").isSuccess);
            Assert.True(KGLog.StopLatencyCheck("network", "login").isSuccess);
            Assert.Equal(KGResultCode.InvalidState, KGLog.StopLatencyCheck("network", "login").code);
            Assert.True(KGLog.AccumulateValue("play", "stage", 3).isSuccess);

            KGLog.playerGameData.level = 7;
            KGLog.playerGameData.cohort1 = "A";
            Assert.True(SdkHost.Pump(() => KGLog.playerGameData.level == 7 && KGLog.playerGameData.cohort1 == "A"));
        }
    }
}
