using System.Collections.Generic;
using Midavex.SDK;
using Midavex.SDK.Facebook;
using Xunit;

namespace EveryPang.Tests.Sdk
{
    /// <summary>Google Play Games and Facebook (graph requests and game requests, as PlatformManager makes them).</summary>
    [Collection(SdkHost.Collection)]
    public class GoogleFacebookTests
    {
        [Fact]
        public void P7_GoogleGames_LoginLogout()
        {
            SdkHost.LogIn("device-1", KGIdpCode.Guest, newWorld: true);
            Assert.False(KGGoogleGames.isLoggedIn);
            KGResult login = null;
            KGGoogleGames.Login(r => login = r);
            Assert.True(SdkHost.Wait(ref login).isSuccess);
            Assert.True(KGGoogleGames.isLoggedIn);
            KGGoogleGamesAchievements.Unlock("first_clear");
            KGGoogleGamesAchievements.Increment("stars", 3);
            KGResult logout = null;
            KGGoogleGames.Logout(r => logout = r);
            Assert.True(SdkHost.Wait(ref logout).isSuccess);
            Assert.False(KGGoogleGames.isLoggedIn);
        }

        [Fact]
        public void P7_Facebook_GraphFriendsAndGameRequests()
        {
            string friendFacebookId = SdkHost.LogIn("friend-phone", KGIdpCode.Facebook, newWorld: true).idpProfile.idpUserId;
            SdkHost.LogIn("left-phone", KGIdpCode.Facebook);
            string leftFacebookId = KGLocalPlayer.currentPlayer.idpProfile.idpUserId;
            Assert.True(SdkHost.Call(cb => KGSessionForCustomUI.Unregister(cb)).isSuccess);
            SdkHost.LogIn("my-phone", KGIdpCode.Facebook);
            Assert.False(string.IsNullOrEmpty(((KGFacebookProfile)KGLocalPlayer.currentPlayer.idpProfile).name));

            // PlatformManager.LoadInvitableFriendFacebook
            object invitable = null;
            KGFacebook.ExecuteGraphRequest("/me/invitable_friends?fields=id,name,picture.width(64).height(64)&limit=20", null,
                KGFacebookHTTPMethod.GET, (result, resultData) => { Assert.True(result.isSuccess); invitable = resultData; });
            var data = ((Dictionary<string, object>)SdkHost.Wait(ref invitable))["data"] as Dictionary<string, object>[];
            Assert.Equal(leftFacebookId, Assert.Single(data)["id"]);
            var picture = (Dictionary<string, object>)((Dictionary<string, object>)data[0]["picture"])["data"];
            Assert.True((bool)picture["is_silhouette"]);

            object excluded = null;
            var parameters = new Dictionary<string, string> { { "excluded_ids", "[\"" + leftFacebookId + "\"]" } };
            KGFacebook.ExecuteGraphRequest("/me/invitable_friends", parameters, KGFacebookHTTPMethod.KGFacebookHTTPMethodGET, (result, resultData) => excluded = resultData);
            Assert.Null(((Dictionary<string, object>)SdkHost.Wait(ref excluded))["data"] as Dictionary<string, object>[]);

            // PlatformManager.SendInviteFacebook
            List<string> sentTo = null;
            KGFacebook.ShowGameRequestDialog(new List<string> { friendFacebookId }, "message", null, KGFacebookActionType.None, "Test Data", "title",
                (result, ids) => sentTo = ids);
            Assert.Equal(friendFacebookId, Assert.Single(SdkHost.Wait(ref sentTo)));

            KGResult strangers = null;
            KGFacebook.ShowGameRequestDialog(new List<string> { "no-such-user" }, "message", null, KGFacebookActionType.None, "Test Data", "title",
                (result, ids) => strangers = result);
            Assert.False(SdkHost.Wait(ref strangers).isSuccess);
        }
    }
}
