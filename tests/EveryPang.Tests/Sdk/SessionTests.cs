using System.Linq;
using System.Threading.Tasks;
using Midavex.SDK;
using Xunit;

namespace EveryPang.Tests.Sdk
{
    /// <summary>Session and log in / out, and the broker's error paths.</summary>
    [Collection(SdkHost.Collection)]
    public class SessionTests
    {
        public SessionTests()
        {
            SdkHost.StartApp(newWorld: true);
        }

        [Fact]
        public void P2_PlatformManagerChain_StartLoginGuestCurrentPlayerAccessTokenLogout()
        {
            bool isAuthorized = true;
            KGResult started = null;
            KGSession.Start((result, authorized) => { started = result; isAuthorized = authorized; });
            Assert.True(SdkHost.Wait(ref started).isSuccess);
            Assert.False(isAuthorized);

            // PlatformManager.Login: (KGIdpCode)(int)eLoginType.Guest, then UpdatePlatformState inside the callback
            bool isIdpLogin = false;
            string token = null, idpcode = null, playerId = null;
            KGResult loggedIn = null;
            KGSessionForCustomUI.Login((KGIdpCode)0, result =>
            {
                isIdpLogin = KGSession.isLoggedIn;
                token = KGSession.accessToken;
                KGLocalPlayer player = KGLocalPlayer.currentPlayer;
                playerId = player.playerId;
                idpcode = player.idpProfile.idpCode.ToLower();
                loggedIn = result;
            });
            Assert.True(SdkHost.Wait(ref loggedIn).isSuccess);
            Assert.True(isIdpLogin);
            Assert.False(string.IsNullOrEmpty(token));
            Assert.False(string.IsNullOrEmpty(playerId));
            Assert.Equal("guest", idpcode);
            Assert.IsType<KGGuestProfile>(KGLocalPlayer.currentPlayer.idpProfile);

            // PlatformManager.Logout, then UpdatePlatformState
            KGResult loggedOut = null;
            bool stillLoggedIn = true;
            KGSessionForCustomUI.Logout(result => { stillLoggedIn = KGSession.isLoggedIn; loggedOut = result; });
            Assert.True(SdkHost.Wait(ref loggedOut).isSuccess);
            Assert.False(stillLoggedIn);
            Assert.Null(KGLocalPlayer.currentPlayer);
            Assert.Null(KGSession.accessToken);

            // the device keeps its guest account: logging in again gives the same player
            Assert.True(SdkHost.Login(KGIdpCode.Guest).isSuccess);
            Assert.Equal(playerId, KGLocalPlayer.currentPlayer.playerId);
        }

        [Fact]
        public void P1_Session_ReturningPlayerIsAuthorizedAtStart_PauseResume()
        {
            SdkHost.Start();
            Assert.False(KGSession.isLoggedIn);
            Assert.True(SdkHost.Login(KGIdpCode.Obnenix).isSuccess);
            string playerId = KGLocalPlayer.currentPlayer.playerId;
            string token = KGSession.accessToken;

            Assert.True(SdkHost.Call(cb => KGSession.Pause(cb)).isSuccess);
            Assert.True(SdkHost.Call(cb => KGSession.Resume(cb)).isSuccess);
            Assert.True(KGSession.isLoggedIn);

            // the app starts again on the same device: the player who did not log out is authorized
            SdkHost.StartApp();
            Assert.True(SdkHost.Start());
            Assert.Equal(playerId, KGLocalPlayer.currentPlayer.playerId);
            Assert.NotEqual(token, KGSession.accessToken);
            Assert.IsType<KGObnenixProfile>(KGLocalPlayer.currentPlayer.idpProfile);
        }

        [Fact]
        public void P2_ConnectGuest_AlreadyUsedAccountRefused_UnregisterEndsPlayer()
        {
            SdkHost.Start();
            Assert.True(SdkHost.Login(KGIdpCode.Guest).isSuccess);
            string guestId = KGLocalPlayer.currentPlayer.playerId;

            KGResult connected = SdkHost.Call(cb => KGSessionForCustomUI.Connect(KGIdpCode.Facebook, cb));
            Assert.True(connected.isSuccess, connected.ToString());
            Assert.Equal(guestId, KGLocalPlayer.currentPlayer.playerId);
            Assert.Equal("Facebook", KGLocalPlayer.currentPlayer.idpProfile.idpCode);

            // a new guest cannot take over the Facebook account that already has a player
            Assert.True(SdkHost.Call(cb => KGSessionForCustomUI.Logout(cb)).isSuccess);
            Assert.True(SdkHost.Login(KGIdpCode.Guest).isSuccess);
            Assert.NotEqual(guestId, KGLocalPlayer.currentPlayer.playerId);
            KGResult refused = SdkHost.Call(cb => KGSessionForCustomUI.Connect(KGIdpCode.Facebook, cb));
            Assert.Equal(KGResultCode.AlreadyUsedIDPAccount, refused.code);

            // unregister ends the player: the next guest login makes another one
            string secondGuest = KGLocalPlayer.currentPlayer.playerId;
            Assert.True(SdkHost.Call(cb => KGSessionForCustomUI.Unregister(cb)).isSuccess);
            Assert.False(KGSession.isLoggedIn);
            Assert.True(SdkHost.Login(KGIdpCode.Guest).isSuccess);
            Assert.NotEqual(secondGuest, KGLocalPlayer.currentPlayer.playerId);

            // KGSession's own logout / unregister reach the same session
            Assert.True(SdkHost.Call(cb => KGSession.Unregister(cb)).isSuccess);
            Assert.False(KGSession.isLoggedIn);
        }

        [Fact]
        public void Broker_FailedLoginKeepsIsLoggedInFalse()
        {
            SdkHost.Start();
            // PlatformManager casts its eLoginType; Max (5) is no identity provider
            KGResult failed = SdkHost.Login((KGIdpCode)5);
            Assert.False(failed.isSuccess);
            Assert.Equal(KGResultCode.InvalidParameter, failed.code);
            Assert.False(KGSession.isLoggedIn);
            Assert.Null(KGLocalPlayer.currentPlayer);
        }

        [Fact]
        public async Task Broker_GetterBeforeStartAnswersDefault()
        {
            var isLoggedIn = Task.Run(() => KGSession.isLoggedIn);
            Assert.True(await Task.WhenAny(isLoggedIn, Task.Delay(3000)) == isLoggedIn, "isLoggedIn before Start never answered");
            Assert.False(await isLoggedIn);
        }

        [Fact]
        public void Broker_CallBeforeStartAnswersClientException()
        {
            KGResult early = null, invitable = null;
            KGSessionForCustomUI.Login(KGIdpCode.Guest, r => early = r);
            KGObnenixProfile.LoadInvitableFriendProfiles(0, 10, (r, totalCount, profiles) => invitable = r);
            Assert.Equal(KGResultCode.ClientException, SdkHost.Wait(ref early).code);
            Assert.Equal(KGResultCode.ClientException, SdkHost.Wait(ref invitable).code);

            SdkHost.Start();
            Assert.True(SdkHost.Login(KGIdpCode.Guest).isSuccess);
        }
    }
}
