/*
 * Wraps the Midavex SDK session and the Facebook Unity SDK in one singleton that starts the
 * platform, logs in, connects, logs out and unregisters accounts, and loads and caches friend and
 * invitable-friend lists. Most public calls store their caller's callback in the single
 * lastEndCallback slot and start an asynchronous SDK call. They finish through
 * DefaultObnenixCallback or SetPlatformResult, which publish the result in LastResult, fire the
 * slot once and clear it. After session changes, UpdatePlatformState re-reads the SDK login state
 * and maps the provider code to AccountType and LoginType, which later calls check as
 * preconditions. Facebook-only helpers report through a second slot, _simpleCallback, with a plain
 * bool.
 */
using UnityEngine;
using System.Collections.Generic;

namespace EveryPang.ObnenixPlatform
{
    public class PlatformManager : Singleton<PlatformManager>
    {
        
        /// <summary>
        /// Resets the singleton to its "not started, not logged in" state, with Max as the "no
        /// account" marker for both enums. The Facebook caches and cashedAppRequestResult are left
        /// null here and are created lazily by their loaders. cachedInviteFriendList is created
        /// here because LoadInvitableFriendObnenix clears it without a null check.
        /// </summary>
        protected override void Init()
        {
            IsStart = false;
            IsIDPLogin = false;
            AccountType = eAccountType.Max;
            LoginType = eLoginType.Max;
            cachedFriendIDPID = new Dictionary<string, Midavex.SDK.KGPlayer>();
            cachedFriendList = new List<Midavex.SDK.KGPlayer>();
            cachedInviteFriendList = new List<InviteFriendInfo>();
        }

        /// <summary>
        /// Platform 초기화 함수 (device state로 소셜 계정 연결됨)
        /// </summary>
        /// <param name="end"></param>
        public void StartPlatform( System.Action<PlatformResultBase> end )
        {
            // The log level is set before anything else, so the whole start sequence logs at the
            // configured level.
            EveryPang.OutGame.AppController.SetLogLevel();

            // The callback is stored first so that both the "already started" branch and the
            // asynchronous SDK result reach it through the shared slot.
            lastEndCallback = end;
            if ( IsStart )
                SetPlatformResult( PlatformResult.AlreadyResult() );
            else
            {
                // The SDK reports whether the device state already holds an authorized session.
                // Only in that case are the account fields refreshed; otherwise the saved UID is
                // reset to 0.
                Midavex.SDK.KGSession.Start(( result, isAuthorized ) =>
                {
                    // When the SDK reports AlreadyUsedIDPAccount, the whole start is retried with
                    // the same callback. The return keeps this failed attempt from touching state
                    // or firing the callback.
                    if( result.isSuccess == false && result.code == Midavex.SDK.KGResultCode.AlreadyUsedIDPAccount)
                    {
                        StartPlatform(end);
                        return;
                    }
                    
                    Debug.Log( "isAuthorized : " + isAuthorized );
                    if (isAuthorized == true) {
                        UpdatePlatformState();
                    } else {
                        EveryPang.OutGame.SaveLocalUtil.SaveValue( "UID", 0 );
                    }
                    
                    // The callback fires before IsStart is updated. A StartPlatform call made from
                    // inside that callback still sees IsStart as false and starts again.
                    DefaultObnenixCallback(result);
                    IsStart = result.isSuccess;
                });


            }
        }

        /// <summary>
        /// Ap 가 Background로 갈 때 호출 해야하는 함수
        /// </summary>
        public void PausePlatform()
        {
            // The pause result is discarded, so callers get no notice of a failed pause.
            Midavex.SDK.KGSession.Pause((_) => { });
        }

        /// <summary>
        /// Ap 가 Foreground로 올 때 호출 해야하는 함수
        /// </summary>
        public void ResumePlatform()
        {
            // A success needs no action. Auth failures show a popup and reset the app when it is
            // closed. Any other failure shows a popup whose close handler calls ResumePlatform
            // again, so resuming repeats until it succeeds or fails with an auth code.
            Midavex.SDK.KGSession.Resume(result =>
            {
                if (result.isSuccess)
                {

                }else  if ( result.code == Midavex.SDK.KGResultCode.AuthFailure || result.code == Midavex.SDK.KGResultCode.IdpAuthFailure  ) {
                    // The two strings are looked up by key in the string table.
                    OutGame.OutGameUIManager.Instance.SimpleOneBtnPopUp(OutGame.StringLocalUtil.GetStrTable( "popup_title01" ), OutGame.StringLocalUtil.GetStrTable( "401" )).onClosed_ = () => {
                        MonoAppEvent<EveryPang.OutGame.AppController>.Instance.ResetApp();
                    };
                }
                else
                {
                    OutGame.OutGameUIManager.Instance.SimpleOneBtnPopUp(OutGame.StringLocalUtil.GetStrTable( "popup_title01" ), OutGame.StringLocalUtil.GetStrTable( "error02" )).onClosed_ = () => {
                        ResumePlatform();
                    };
                }
            });
        }

        /// <summary>
        /// 마지막 platform 실행결과
        /// </summary>
        public static PlatformResultBase LastResult { get; protected set; }

        /// <summary>
        /// 캐쉬해둔 친구 리스트
        /// </summary>
        public List<Midavex.SDK.KGPlayer> cachedFriendList { get; protected set; }

        /// <summary>
        /// Maps a friend's idpUserId to its player entry for lookups by provider id. LoadFriend
        /// clears and rebuilds it, and only on the non-Facebook path does it get filled.
        /// </summary>
        public Dictionary<string, Midavex.SDK.KGPlayer> cachedFriendIDPID { get; protected set; }

        /// <summary>
        /// 캐쉬해둔 Obnenix 초대 친구 리스트
        /// </summary>
        public List<InviteFriendInfo> cachedInviteFriendList { get; protected set; }
        /// <summary>
        /// 캐쉬해둔 Facebook 초대 친구 리스트
        /// </summary>
        public List<FacebookProfile> cachedInviteFriendListFacebook { get; protected set; }
        /// <summary>
        /// 캐쉬해둔 Facebook 친구 리스트
        /// </summary>
        public List<FacebookProfile> cachedFriendListFacebook { get; protected set; }
        /// <summary>
        /// 캐시해둔 Facebook 에 요청된 상대 ID 리스트
        /// </summary>
        public List<string> cashedAppRequestResult { get; protected set; }
        /// <summary>
        /// 현재 AP에서 Platform schem이 잘 동작하는지
        /// </summary>
        public bool IsStart { get; protected set; }
        /// <summary>
        /// 현재 IDP( 플랫폼 or 소셜 계정 포함) 로그인이 되어있는지
        /// </summary>
        public bool IsIDPLogin { get; protected set; }

        /// <summary>
        /// 친구정보가 로딩된 경우
        /// </summary>
        public bool IsFriendInfo { get; protected set; }

        /// <summary>
        /// 캐쉬해둔 Player info
        /// </summary>
        public Midavex.SDK.KGLocalPlayer cachedLocalPlayer { get; protected set; }
        /// <summary>
        /// 캐쉬해둔 토큰
        /// </summary>
        public string cachedAcceccToken { get; protected set; }
        /// <summary>
        /// Platform 계정 타입
        /// </summary>
        public eAccountType AccountType { get; protected set; }
        /// <summary>
        /// Login 타입
        /// </summary>
        public eLoginType LoginType { get; protected set; }

        /// <summary>
        /// Platform 상태및 계정 정보 생성
        /// </summary>
        private void UpdatePlatformState()
        {
            // Everything below rests on the SDK's own login flag, so this method can be called
            // after any session change to bring the cached account fields in line.
            IsIDPLogin = Midavex.SDK.KGSession.isLoggedIn;
            if (IsIDPLogin) {
                cachedAcceccToken = Midavex.SDK.KGSession.accessToken;
                cachedLocalPlayer = Midavex.SDK.KGLocalPlayer.currentPlayer;

                // Without a current player, PlayerID, NickName and the other accessors cannot
                // work. The problem is reported through WWWRequest.Requestcheck_d, the session is
                // logged out, and the app is reset after a popup. AccountType and LoginType keep
                // their earlier values on this path.
                if (cachedLocalPlayer == null)	{
                    EveryPang.OutGame.WWWRequest.Requestcheck_d("cachedLocalPlayer is Null", null, null);
                    // Logout takes over the lastEndCallback slot, so this popup lambda becomes the
                    // pending callback in place of whatever the caller had stored.
                    Logout(data => {
                        OutGame.OutGameUIManager.Instance.SimpleOneBtnPopUp(OutGame.StringLocalUtil.GetStrTable( "popup_ttle01" ), OutGame.StringLocalUtil.GetStrTable( "22" )).onClosed_ = () => {
                            MonoAppEvent<EveryPang.OutGame.AppController>.Instance.ResetApp();
                        };
                    });
                    return;
                }

                // The provider code is lowercased before matching. For example "Facebook" becomes
                // "facebook" and maps to Social and Facebook. Google and AppleGameCenter count as
                // Platform accounts, while Facebook and Obnenix count as Social.
                string idpcode = cachedLocalPlayer.idpProfile.idpCode.ToLower();
                switch(idpcode)
                {
                    case "guest":
                        AccountType = eAccountType.Guest;
                        LoginType = eLoginType.Guest;
                        break;
                    case "google":
                        AccountType = eAccountType.Platform;
                        LoginType = eLoginType.Google;
                        break;
                    case "facebook":
                        AccountType = eAccountType.Social;
                        LoginType = eLoginType.Facebook;
                        break;
                    case "applegamecenter":
                        AccountType = eAccountType.Platform;
                        LoginType = eLoginType.AppleGameCenter;
                        break;
                    case "obnenix":
                        AccountType = eAccountType.Social;
                        LoginType = eLoginType.Obnenix;
                        break;
                    // An unknown provider code is logged and reported, and the session is logged
                    // out with the same popup-and-reset path as a missing player. AccountType and
                    // LoginType are not changed here.
                    default:
                        Debug.Log("Not define Login Type : " + idpcode);

                        EveryPang.OutGame.WWWRequest.Requestcheck_d("Not define Login Type : " + idpcode, null, null);
                        Logout(data =>
                        {
                            OutGame.OutGameUIManager.Instance.SimpleOneBtnPopUp(OutGame.StringLocalUtil.GetStrTable( "popup_ttle01" ), OutGame.StringLocalUtil.GetStrTable( "22" )).onClosed_ = () => {
                                MonoAppEvent<EveryPang.OutGame.AppController>.Instance.ResetApp();
                            };
                        });
                        break;
                }
            }
            else {
                // Logged out: both fields go back to Max, which IsSocialAccountType, Connect and
                // the friend loaders treat as "no usable account".
                AccountType = eAccountType.Max;
                LoginType = eLoginType.Max;
            }
        }

        /// <summary>
        /// 현재 계정의 프사 URL
        /// </summary>
        public string ImageUrl {
            // A logged-in Facebook SDK session takes priority and returns the picture URL fetched
            // by FBLogin. Otherwise only a Social account logged in through Obnenix yields its
            // thumbnail. Every other case, and a null URL, gives an empty string.
            get {
                string url = string.Empty;
                if ( IsFacebookLoggedIn() ) {
                    url = _strFBImageURL;
                }
                else {
                    if ( AccountType == eAccountType.Social ) {
                        if ( LoginType == eLoginType.Obnenix )
                            url = ((Midavex.SDK.KGObnenixProfile)cachedLocalPlayer.idpProfile).thumbnailImageUrl;
                    }
                }

                if ( url == null )
                    url = string.Empty;
                return url;
            }
        }
        /// <summary>
        /// 현재 계정의 닉네임
        /// </summary>
        public string NickName {
            // Only Obnenix and Facebook logins carry a name. Guest, Google and AppleGameCenter
            // return an empty string, as does a null name.
            get {
                string name = string.Empty;
                if ( LoginType == eLoginType.Obnenix ) {
                    name = ( (Midavex.SDK.KGObnenixProfile)cachedLocalPlayer.idpProfile ).nickname;
                }
                else if ( LoginType == eLoginType.Facebook ) {
                    name = ( (Midavex.SDK.KGFacebookProfile)cachedLocalPlayer.idpProfile ).name;
                }
                if ( name == null )
                    name = string.Empty;
                return name;
            }
        }

        /// <summary>
        /// These three accessors read cachedLocalPlayer directly, so they need UpdatePlatformState
        /// to have run with a logged-in session and a non-null current player.
        /// </summary>
        public string PlayerID { get { return cachedLocalPlayer.playerId; } }
        public string IdpUserID { get { return cachedLocalPlayer.idpProfile.idpUserId; } }
        public string IdpCode { get { return cachedLocalPlayer.idpProfile.idpCode; } }

        /// <summary>
        /// 구글 로그인 사용여부
        /// </summary>
        public static bool IsGoogleLogin {
            get {
                return false;
            }
        }
        /// <summary>
        /// Login 기능을 사용(최초의 한번만 사용가능)
        /// </summary>
        /// <param name="type"></param>
        /// <param name="end"></param>
        public void Login( eLoginType type , System.Action<PlatformResultBase> end )
        {
            // The callback is stored before the try, so the failure branch in the catch also
            // reaches it.
            lastEndCallback = end;
            // The login type is passed to the SDK by its numeric value. For example Facebook = 2
            // becomes KGIdpCode 2, so the two enums must keep the same order.
            int index = (int)type;

            try
            {
                Midavex.SDK.KGIdpCode code = (Midavex.SDK.KGIdpCode)index;
                // The Facebook login state is saved whatever the result. Then the account fields
                // are refreshed before the caller is told, so the callback already sees the new
                // LoginType.
                Midavex.SDK.KGSessionForCustomUI.Login(code, result => {
                    if( type == eLoginType.Facebook) {
                        EveryPang.OutGame.SaveLocalUtil.SaveValue("FacebookLoginState", 1);
                    }
                    UpdatePlatformState();
                    DefaultObnenixCallback(result);
                });
            }
            catch (System.Exception ex)
            {
                // An exception thrown while starting the login is logged, the state is refreshed,
                // and the caller gets a "Login Fail" result instead.
                Debug.Log( ex.Message );
                UpdatePlatformState();
                SetPlatformResult(PlatformResult.FailResult("Login Fail"));

            }
        }
        /// <summary>
        /// Platform 계정에 soical 계정 연결
        /// </summary>
        /// <param name="type"></param>
        /// <param name="end"></param>
        public void Connect( eLoginType type , System.Action<PlatformResultBase> end )
        {
            lastEndCallback = end;

            // Only a logged-in Guest account can have a provider connected. For example, a
            // Facebook login fails here at once with "Not Connect" and makes no SDK call.
            if( !IsIDPLogin || LoginType != eLoginType.Guest )
            {
                SetPlatformResult(PlatformResult.FailResult("Not Connect"));
                return;
            }

            int index = (int)type;

            try
            {
                // Uses the same numeric enum mapping as Login.
                Midavex.SDK.KGIdpCode idpCode = (Midavex.SDK.KGIdpCode)index;
                Midavex.SDK.KGSessionForCustomUI.Connect(idpCode, result => {
                    UpdatePlatformState();
                    DefaultObnenixCallback(result);
                });
            }
            catch (System.Exception ex)
            {
                // Unlike Login, this failure path does not refresh the account state before
                // reporting "Connect Fail".
                Debug.Log( ex.Message );
                SetPlatformResult(PlatformResult.FailResult("Connect Fail"));
            }
        }
        /// <summary>
        /// IDP 로그아웃 하여 AP 가 Login 화면으로 가게 한다.
        /// </summary>
        /// <param name="end"></param>
        public void Logout(System.Action<PlatformResultBase> end)
        {
            lastEndCallback = end;

            // Even without a login, the saved UID is reset to 0 before the "Not Login" failure is
            // reported.
            if(!IsIDPLogin)
            {
                EveryPang.OutGame.SaveLocalUtil.SaveValue("UID", 0);
                SetPlatformResult(PlatformResult.FailResult("Not Login"));
                return;
            }

            Midavex.SDK.KGSessionForCustomUI.Logout(result =>
            {
                // The UID is cleared and the state refreshed before the result is delivered, so
                // the callback sees AccountType and LoginType already back at Max.
                EveryPang.OutGame.SaveLocalUtil.SaveValue("UID", 0);
                UpdatePlatformState();
                DefaultObnenixCallback(result);
            });
        }
        /// <summary>
        /// IDP 계정 탈퇴
        /// </summary>
        /// <param name="end"></param>
        public void UnRegister(System.Action<PlatformResultBase> end)
        {
            lastEndCallback = end;

            if (!IsIDPLogin)
            {
                SetPlatformResult(PlatformResult.FailResult("Not Login"));
                return;
            }

            // After unregistering, UpdatePlatformState re-reads the session, so the account fields
            // follow whatever login state the SDK reports afterwards.
            Midavex.SDK.KGSessionForCustomUI.Unregister(result =>
            {
                UpdatePlatformState();
                DefaultObnenixCallback(result);
            });
        }
        /// <summary>
        /// IDP 친구정보 로드
        /// </summary>
        /// <param name="end"></param>
        public void LoadFriend( System.Action<PlatformResultBase> end )
        {
            lastEndCallback = end;

            if (!IsIDPLogin)
            {
                SetPlatformResult(PlatformResult.FailResult("Not Login"));
                return;
            }

            // The id index is cleared on every call, including the Facebook path, which does not
            // refill it.
            if ( cachedFriendIDPID == null ) cachedFriendIDPID = new Dictionary<string, Midavex.SDK.KGPlayer>();
            cachedFriendIDPID.Clear();

            // The Facebook path fills cachedFriendListFacebook. On a Graph error, FBGetFriendsList
            // already fires and clears lastEndCallback through SetPlatformResult, so the null
            // check here keeps it from being called a second time with AlreadyResult.
            if ( IsFacebookLoggedIn() )
            {
                FBGetFriendsList((ret) => {
                    if (lastEndCallback != null) {
                        lastEndCallback(PlatformResult.AlreadyResult());
                    }
                });
            }
            else {
                // The SDK path replaces cachedFriendList and builds cachedFriendIDPID from it.
                // With null players the old list stays but the index is empty.
                Midavex.SDK.KGPlayer.LoadFriendPlayers(( result, players ) =>
                {
                    if (players != null) {
                        cachedFriendList = players;
                        Debug.Log("LoadFriend Players Count : " + cachedFriendList.Count);
                        for (var i = 0; i < cachedFriendList.Count; ++i) {
                            Debug.Log("ISidpProfile : " + (cachedFriendList[i].idpProfile == null));
                            // Duplicate idpUserIds keep their first player. For example, entries
                            // A1 and A2 both with id "a" leave only A1 in the index, and A2 is
                            // only logged.
                            if ( !cachedFriendIDPID.ContainsKey( cachedFriendList[i].idpProfile.idpUserId ) ) {
                                cachedFriendIDPID.Add(  cachedFriendList[i].idpProfile.idpUserId , cachedFriendList[i] );
                                Debug.LogFormat("idpUserId : {0} , playerId : {1}", cachedFriendList[i].idpProfile.idpUserId , cachedFriendList[i].playerId);
                            }
                            else
                            {
                                Debug.Log("중복된 친구가 존재합니다." + cachedFriendList[i].idpProfile.idpUserId);
                            }
                        }
                    }
                    else {
                        Debug.Log("LoadFriend Players Null !!");
                    }

                    DefaultObnenixCallback(result);
                });
            }
        }

        /// <summary>
        /// Obnenix 초대 가능한 친구를 로딩
        /// </summary>
        /// <param name="end"></param>
        public void LoadInvitableFriendObnenix( System.Action<PlatformResultBase> end )
        {
            lastEndCallback = end;

            // The list is cleared before the account checks, so a failed call also leaves it
            // empty.
            cachedInviteFriendList.Clear();
            // Two checks apply: the account must be Social, and its login must be Obnenix. A
            // Facebook login passes the first check but fails the second.
            if (AccountType != eAccountType.Social)
            {
                Debug.Log("Social 기능이 가능한 계정에서만 사용 가능합니다.");
                SetPlatformResult(PlatformResult.FailResult("Social 기능이 가능한 계정에서만 사용 가능합니다."));
                return;
            }

            if (LoginType == eLoginType.Obnenix) {
                // The SDK is called with the fixed arguments 0 and 1000. Each returned profile is
                // wrapped as an InviteFriendInfo in a freshly created list, and null profiles
                // leave that list empty.
                Midavex.SDK.KGObnenixProfile.LoadInvitableFriendProfiles(0, 1000, (result, totalCount, obnenixProfiles) =>
                {
                    Debug.Log("LoadInvitableFriend TotalCount : " + totalCount);
                    cachedInviteFriendList = new List<InviteFriendInfo>();
                    if (obnenixProfiles != null)
                    {
                        for (var i = 0; i < obnenixProfiles.Count; i++)
                        {
                            cachedInviteFriendList.Add(new InviteFriendInfo(obnenixProfiles[i]));
                        }
                    }
                    DefaultObnenixCallback(result);
                });
            }
            else
            {
                SetPlatformResult(PlatformResult.FailResult("Obnenix 계정에서만 사용 가능합니다."));
            }
        }
        /// <summary>
        /// Obnenix 초대 메시지 보내기
        /// </summary>
        /// <param name="profile"></param>
        /// <param name="end"></param>
        public void SendInviteObnenix( Midavex.SDK.KGObnenixProfile profile ,System.Action<PlatformResultBase> end)
        {
            // The message is sent with a fixed client id string, and the result comes back through
            // the shared lastEndCallback slot.
            var clientId = "2959";
            lastEndCallback = end;

            Midavex.SDK.Obnenix.KGObnenixTalkMessage.SendInviteMessage(profile, clientId, null, DefaultObnenixCallback);
        }
        /// <summary>
        /// 하트 메시지 수신 허용 여부 확인
        /// </summary>
        /// <param name="end"></param>
        public void ChangeAllowMessageState( System.Action<PlatformResultBase> end )
        {
            lastEndCallback = end;

            // Shows the SDK's message-setting view, then refreshes the account state before
            // delivering the result. The chosen allow value is only logged and is not stored.
            Midavex.SDK.Obnenix.KGObnenixTalkMessage.ShowAllowMessageSettingView( ( result, allow ) => {
                UpdatePlatformState();
                DefaultObnenixCallback(result);
                Debug.Log("AllowMessage State : " + allow);
            });            
        }
        /// <summary>
        /// 하트 메시지 보내기
        /// </summary>
        /// <param name="profile"></param>
        /// <param name="end"></param>
        public void SendHeartMessage( Midavex.SDK.KGObnenixProfile profile , System.Action<PlatformResultBase> end )
        {
            lastEndCallback = end;

            // The sender's own Obnenix nickname fills the "sender_name" template entry. The cast
            // needs the current login to carry an Obnenix profile.
            var clientId = "2960";
            Dictionary<string, object> template = new Dictionary<string, object>()
            {
                {"sender_name" , ((Midavex.SDK.KGObnenixProfile)cachedLocalPlayer.idpProfile).nickname}
            };

            Midavex.SDK.Obnenix.KGObnenixTalkMessage.SendGameMessage(profile, clientId, template, DefaultObnenixCallback);
        }

        /// <summary>
        /// 하트 메시지 보내기
        /// </summary>
        /// <param name="profile"></param>
        /// <param name="end"></param>
        public void RequestHeartMessage( Midavex.SDK.KGObnenixProfile profile , System.Action<PlatformResultBase> end )
        {
            lastEndCallback = end;

            // This matches SendHeartMessage except for the fixed client id string, which selects a
            // different message.
            var clientId = "3026";
            Dictionary<string, object> template = new Dictionary<string, object>()
            {
                {"sender_name" , ((Midavex.SDK.KGObnenixProfile)cachedLocalPlayer.idpProfile).nickname}
            };

            Midavex.SDK.Obnenix.KGObnenixTalkMessage.SendGameMessage(profile, clientId, template, DefaultObnenixCallback);
        }


        public void FBinit(System.Action<bool> end = null)
        {
            // _simpleCallback is shared by all Facebook helpers, so a later helper call replaces a
            // callback still waiting here.
            _simpleCallback = end;
            if (!Facebook.Unity.FB.IsInitialized)
            {
                // Initialize the Facebook SDK
                Facebook.Unity.FB.Init(_onInitCallback);
            }
            else
            {
                // When the SDK is already initialized, the callback gets true at once without
                // calling Init again.
                if (_simpleCallback != null)
                    _simpleCallback(true);
            }
        }

        private void _onInitCallback()
        {
            // The callback gets the SDK's initialized flag, so a failed init is reported as false.
            if (_simpleCallback != null)
                _simpleCallback(Facebook.Unity.FB.IsInitialized);
        }




        public void FBLogin(System.Action<bool> end = null)
        {
            // Same shared slot as FBinit. The bool passed back later is the Facebook SDK's login
            // flag.
            _simpleCallback = end;
            Facebook.Unity.FB.ActivateApp();
            List<string> perms = new List<string>(){"public_profile", "email", "user_friends" };
            // Asks for profile, email and friend-list read permissions. The result goes to
            // _onFBLoginCallback.
            Facebook.Unity.FB.LogInWithReadPermissions(perms, _onFBLoginCallback);
        }

        private void _onFBLoginCallback(Facebook.Unity.ILoginResult loginResult)
        {
            if (Facebook.Unity.FB.IsLoggedIn)
            {

                // After a login, the user's 64x64 picture is requested so that ImageUrl can return
                // it later.
                Facebook.Unity.FB.API("/me?fields=picture.width(64).height(64)&limit=20", Facebook.Unity.HttpMethod.GET, (Facebook.Unity.IGraphResult result) => {
                    if (result.Error != null && result.Error.Length > 0)
                    {
                        Debug.Log(result.Error);
                        // A Graph error is also reported through lastEndCallback, so a platform
                        // call still pending in that slot receives this failure. _simpleCallback
                        // still gets the login flag below.
                        SetPlatformResult(PlatformResult.FailResult(result.Error));
                    }
                    else {
                        // Walks the nested response picture, then data, then url. The URL is
                        // stored only when all three levels are present.
                        var dic = (Dictionary<string, object>)result.ResultDictionary;
                        System.Object obj;
                        if (dic.TryGetValue("picture", out obj))
                        {
                            var dic1 = obj as Dictionary<string, object>;
                            if (dic1.TryGetValue("data", out obj))
                            {
                                var dic2 = obj as Dictionary<string, object>;
                                if (dic2.TryGetValue("url", out obj))
                                {
                                    _strFBImageURL = obj as string;
                                }
                            }
                        }
                    }

                    // On success and on error alike, the callback gets the SDK login flag and not
                    // the picture lookup result.
                    if (_simpleCallback != null)
                        _simpleCallback(Facebook.Unity.FB.IsLoggedIn);
                });
            }
            else {
                if (_simpleCallback != null)
                    _simpleCallback(Facebook.Unity.FB.IsLoggedIn);
            }
        }

        public void FBLogOut()
        {
            // Logs out only the Facebook SDK. LoginType and the platform session are not changed.
            if ( Facebook.Unity.FB.IsLoggedIn )
                Facebook.Unity.FB.LogOut();
        }

        public bool IsFacebookLoggedIn()
        {
            // Both conditions must hold. For example, an Obnenix login with the Facebook SDK also
            // logged in gives false, while a Guest login with the Facebook SDK logged in gives
            // true.
            return (LoginType == eLoginType.Guest || LoginType == eLoginType.Facebook) && Facebook.Unity.FB.IsLoggedIn;
        }

        /// <summary>
        /// Facebook 초대 가능한 친구를 로딩
        /// </summary>
        /// <param name="excludeidlist"></param>
        /// <param name="end"></param>
        public void LoadInvitableFriendFacebook( List<string> excludeidlist, System.Action<PlatformResultBase> end )
        {
            lastEndCallback = end;

            // The Facebook invite cache is created on first use and cleared before the LoginType
            // check, so a failed call leaves it empty.
            if ( cachedInviteFriendListFacebook == null ) cachedInviteFriendListFacebook = new List<FacebookProfile>();
            cachedInviteFriendListFacebook.Clear();
            if (LoginType != eLoginType.Facebook)
            {
                Debug.Log("Facebook 기능이 가능한 계정에서만 사용 가능합니다.");
                SetPlatformResult(PlatformResult.FailResult("Facebook 기능이 가능한 계정에서만 사용 가능합니다."));
                return;
            }

            Dictionary<string, string> parameters = null;
            // Excluded ids are sent as one JSON array string. For example ["1","2"] becomes the
            // text ["1","2"] under "excluded_ids". A null or empty list sends no parameters.
            if (excludeidlist != null && excludeidlist.Count > 0)
            {
                parameters = new Dictionary<string, string>();
                parameters.Add("excluded_ids", LitJson.JsonMapper.ToJson(excludeidlist));
            }

            var graphPath = "/me/invitable_friends?fields=id,name,picture.width(64).height(64)&limit=20";
            Debug.Log("Facebook graphPath : " + graphPath);
            var method = Midavex.SDK.Facebook.KGFacebookHTTPMethod.GET;
            // The request goes through the Midavex SDK's Facebook bridge and not the Facebook
            // Unity SDK. On failure the SDK message is reported as a PlatformResult.
            Midavex.SDK.Facebook.KGFacebook.ExecuteGraphRequest(graphPath, parameters, method, (result, resultData) =>
            {
                if (result.isSuccess) {
                    Debug.Log("resultData : " + LitJson.JsonMapper.ToJson(resultData));
                    cachedInviteFriendList = new List<InviteFriendInfo>();
                    var dic = (Dictionary<string, object>)resultData;
                    System.Object obj;
                    if (dic.TryGetValue("data", out obj))
                    {
                        // The entries are read only if "data" is an array of dictionaries. Any
                        // other shape gives null here and adds nothing, yet the call still reports
                        // success.
                        var lst = obj as Dictionary<string, object>[];
                        if (lst != null)
                        {
                            for (var i = 0; i < lst.Length; ++i)
                            {
                                cachedInviteFriendListFacebook.Add(new FacebookProfile(lst[i]));
                            }
                        }
                    }
                    DefaultObnenixCallback(result);
                }
                else {
                    Debug.Log(result.message);
                    SetPlatformResult(PlatformResult.FailResult(result.message));
                }
            });
        }

        /// <summary>
        /// Filled only by the FBLogin picture request and read by ImageUrl while IsFacebookLoggedIn
        /// is true.
        /// </summary>
        private string _strFBImageURL = string.Empty;

        /// <summary>
        /// Gives Obnenix and Facebook invite candidates one shape: one source profile is kept and
        /// the other is null, and IdpID, ImageUrl and NickName are copied from the source.
        /// </summary>
        public class InviteFriendInfo
        {
            public InviteFriendInfo() {
                kakaoprofile = null;
                facebookprofile = null;
                IdpID = string.Empty;
                ImageUrl = string.Empty;
                NickName = string.Empty;
            }

            /// <summary>
            /// kakaoprofile holds the Obnenix profile passed in, and the id, thumbnail and nickname
            /// are copied from it.
            /// </summary>
            public InviteFriendInfo(Midavex.SDK.KGObnenixProfile obnenix) {
                facebookprofile = null;
                kakaoprofile = obnenix;
                IdpID = obnenix.idpUserId;
                ImageUrl = obnenix.thumbnailImageUrl;
                NickName = obnenix.nickname;
            }

            public InviteFriendInfo(FacebookProfile facebook) {
                kakaoprofile = null;
                facebookprofile = facebook;
                IdpID = facebook.IdpID;
                ImageUrl = facebook.ImageUrl;
                NickName = facebook.NickName;
            }

            /// <summary>
            /// 카카오톡 정보
            /// </summary>
            public Midavex.SDK.KGObnenixProfile kakaoprofile { get; protected set; }
            /// <summary>
            /// 페이스북 정보
            /// </summary>
            public FacebookProfile facebookprofile { get; protected set; }
            /// <summary>
            /// IdpUserID
            /// </summary>
            public string IdpID { get; protected set; }
            /// <summary>
            /// 이미지 URL
            /// </summary>
            public string ImageUrl { get; protected set; }
            /// <summary>
            /// 닉네임
            /// </summary>
            public string NickName{ get; protected set; }
        }

        /// <summary>
        /// Builds a Facebook friend entry from a Graph response dictionary.
        /// </summary>
        public class FacebookProfile {
            public FacebookProfile(Dictionary<string , object> data) {
                // "id" and "name" must be present, because the Dictionary indexer throws
                // KeyNotFoundException for a missing key. "picture" is looked up the same way.
                IdpID = System.Convert.ToString(data["id"]);
                NickName = System.Convert.ToString( data["name"] );
                var pictureObj = data["picture"] as Dictionary<string, object>;
                if ( pictureObj != null ) {
                    pictureObj = pictureObj["data"] as Dictionary<string, object>;
                    if ( pictureObj != null ) {
                        ImageUrl = System.Convert.ToString(pictureObj["url"]);
                        // The flag goes through its text form. For example a boxed true becomes
                        // "True", which bool.Parse reads as true. A missing "is_silhouette" key
                        // throws.
                        IsSilhouette = bool.Parse(System.Convert.ToString(pictureObj["is_silhouette"]));
                        Debug.Log("Facebook ImageUrl : " + ImageUrl);
                        Debug.Log("Facebook IsSilhouette : " + IsSilhouette);
                    }
                }
                Debug.Log("Facebook IdpID : " + IdpID);
                Debug.Log("Facebook NickName : " + NickName);
            }
            /// <summary>
            /// FB ID
            /// </summary>
            public string IdpID { get; protected set; }
            /// <summary>
            /// 이미지 URL
            /// </summary>
            public string ImageUrl { get; protected set; }
            /// <summary>
            /// 닉네임
            /// </summary>
            public string NickName { get; set; }
            /// <summary>
            /// 실루엣 이미지 여부
            /// </summary>
            public bool IsSilhouette { get; protected set; }
        }


        /// <summary>
        /// Obnenix 에서 사용하는 Login 처리용 callback
        /// </summary>
        /// <param name="result"></param>
        private void DefaultObnenixCallback( Midavex.SDK.KGResult result )
        {
            // The SDK result is wrapped as a PlatformObnenixResult and published in the static
            // LastResult. The stored callback fires once and is cleared, so a late second result
            // does not reach it. A null result changes nothing and leaves the callback pending.
            if (result != null) {
                LastResult = new PlatformObnenixResult(result);
                if ( lastEndCallback != null ) {
                    lastEndCallback( LastResult );
                    lastEndCallback = null;
                }
            }
        }
        /// <summary>
        /// Platform 결과 처리용 callback
        /// </summary>
        /// <param name="result"></param>
        private void SetPlatformResult(PlatformResult result)
        {
            // Counterpart of DefaultObnenixCallback for results built in this class, such as
            // AlreadyResult or FailResult. It has the same fire-once-and-clear rule and the same
            // null handling.
            if (result != null)
            {
                LastResult = result;
                if (lastEndCallback != null)
                {
                    lastEndCallback(LastResult);
                    lastEndCallback = null;
                }
            }
        }
       

        /// <summary>
        /// One slot for every platform call, so only the most recent call's callback is kept.
        /// DefaultObnenixCallback and SetPlatformResult clear it after firing.
        /// </summary>
        private System.Action<PlatformResultBase> lastEndCallback;
        
        /// <summary>
        /// One slot shared by FBinit, FBLogin, FBGetFriendsList and FBAppRequest. A later call
        /// replaces a callback still waiting.
        /// </summary>
        private System.Action<bool> _simpleCallback;
        public bool IsSocialAccountType()
        {
            // True for a Facebook login with the Facebook SDK logged in, for a Guest login with
            // the Facebook SDK logged in, or for any Social account (Facebook or Obnenix).
            return  IsFacebookLoggedIn() || AccountType == eAccountType.Social;
        }

        /// <summary>
        /// Platfom 계정 타입
        /// </summary>
        public enum eAccountType
        {
            /// <summary>
            /// 소셜
            /// </summary>
            Social = 0,
            /// <summary>
            /// 플랫폼
            /// </summary>
            Platform = 1,
            /// <summary>
            /// 게스트( 구글 플레이 게임 사용시 )
            /// </summary>
            Guest = 2,
            /// <summary>
            /// 없음
            /// </summary>
            Max = 3,
        }

        /// <summary>
        /// login 타입(Midavex.SDK.kgIdpCode 에 sync 되어야 함)
        /// </summary>
        public enum eLoginType
        {
            /// <summary>
            /// These values are cast straight to KGIdpCode in Login and Connect. Max is the "no
            /// login" marker, set in Init and after a logout.
            /// </summary>
            Guest = 0,
            Obnenix = 1,
            Facebook = 2,
            Google = 3,
            AppleGameCenter = 4,
            Max = 5,
        }

        public void ShowAchievement()
        {

        }

        /// <summary>
        /// 업적해제( Google play games 사용시에만 가능, local 이면 나중에 platform에 등록 해야함)
        /// </summary>
        /// <param name="id"></param>
        public void CompleatAchevement( string id )
        {
            // The unlock is sent only when IsGoogleLogin is true.
            if (IsGoogleLogin)
                Midavex.SDK.KGGoogleGamesAchievements.Unlock(id);
        }

        void OnUpdatePlatformStateResult(Midavex.SDK.KGResult result)
        {
            // Follows the same refresh-then-deliver order used by Login, Connect and Logout, so
            // the callback sees updated account fields.
            UpdatePlatformState();
            DefaultObnenixCallback(result);
        }

        /// <summary>
        /// FB 친구 리스트 로드
        /// </summary>
        /// <param name="end"></param>
        private void FBGetFriendsList( System.Action<bool> end )
        {
            // The list is created on first use and cleared before the request, so a failed request
            // leaves it empty.
            _simpleCallback = end;
            if ( cachedFriendListFacebook == null ) cachedFriendListFacebook = new List<FacebookProfile>();
            cachedFriendListFacebook.Clear();
            // Reads one Graph request of friends with their 64x64 pictures.
            Facebook.Unity.FB.API("/me/friends?fields=id,name,picture.width(64).height(64)&limit=20", Facebook.Unity.HttpMethod.GET, (Facebook.Unity.IGraphResult result) => {
                var ret = true;
                if (result.Error != null && result.Error.Length > 0)
                {
                    // A failure goes to both slots: lastEndCallback through SetPlatformResult, and
                    // _simpleCallback with false.
                    ret = false;
                    Debug.Log(result.Error);
                    SetPlatformResult(PlatformResult.FailResult(result.Error));
                }
                else {
                    var dic = (Dictionary<string, object>)result.ResultDictionary;
                    System.Object obj;
                    if (dic.TryGetValue("data", out obj))
                    {
                        // Each entry of the "data" list is expected to be a dictionary, which
                        // FacebookProfile parses.
                        var lst = obj as System.Collections.Generic.List<object>;
                        for (var i = 0; i < lst.Count; ++i)
                        {
                            cachedFriendListFacebook.Add(new FacebookProfile(lst[i] as Dictionary<string, object>));
                        }
                    }
                }

                if (_simpleCallback != null)
                    _simpleCallback(ret);

            });
        }

        private void DealWithFriendName(Facebook.Unity.IGraphResult result)
        {
            var ret = true;
            // Any non-null error counts as failure here, including an empty string. The other
            // Graph handlers also require a non-empty error.
            if (result.Error != null)
            {
                ret = false;
                Debug.Log("Problem with getting user data");
            }

            if (_simpleCallback != null)
                _simpleCallback(ret);
        }

        /// <summary>
        /// Facebook 에 앱을 재요청하여 해당 친구를 리스트에 추가 시킨다, 캐시 하고 응답 친구 id 모음 추가
        /// </summary>
        public void FBAppRequest( System.Action<bool> end )
        {
            // The id cache is cleared before the dialog opens, so it holds only the recipients of
            // this request.
            _simpleCallback = end;
            if (cashedAppRequestResult == null) cashedAppRequestResult = new List<string>();
            cashedAppRequestResult.Clear();
            // Opens the Facebook request dialog with only a message. The other arguments are left
            // null.
            Facebook.Unity.FB.AppRequest("Play with me!", null, null, null, null, null, null, (Facebook.Unity.IAppRequestResult result) => {
                var ret = true;
                if (result.Error != null && result.Error.Length > 0)
                {
                    Debug.Log(result.Error);
                    ret = false;
                    SetPlatformResult(PlatformResult.FailResult(result.Error));
                }
                else {
                    // Recipient ids are added in the order the SDK returns them. A result without
                    // recipients leaves the cache empty and still reports true.
                    if (result.To != null) {
                        foreach (var to in result.To) {
                            Debug.Log(">>> FB : Requested Id : " + to);
                            cashedAppRequestResult.Add(to);
                        }
                    }
                }
                if (_simpleCallback != null)
                    _simpleCallback(ret);
            });
        }

        /// <summary>
        /// Facebook 초대 메시지 보내기
        /// </summary>
        public void SendInviteFacebook( List<FacebookProfile> targets , Midavex.SDK.Facebook.KGResultWithFacebookIdsCallback end) {
            // With no targets, the caller's callback gets a Failure result and null ids at once,
            // and no dialog opens. This method never uses lastEndCallback; the caller's callback
            // goes straight to the SDK.
            if (targets == null || targets.Count <= 0)
            {
                Debug.Log("선택한 친구가 없습니다.");
                end(new Midavex.SDK.KGResult(Midavex.SDK.KGResultCode.Failure, "선택한 친구가 없습니다."), null);
                return;
            }
            var ids = new List<string>();

            // Duplicate ids are dropped and the first order is kept. For example targets A, B, A
            // give ids A, B.
            for ( var i = 0; i < targets.Count; ++i ) {
                if ( !ids.Contains( targets[i].IdpID ) ) {
                    ids.Add(targets[i].IdpID);
                }
            }

            var title = "title";
            var message = "message";
            Midavex.SDK.Facebook.KGFacebookActionType action = Midavex.SDK.Facebook.KGFacebookActionType.None;
            var data = "Test Data";
            // The dialog is shown with fixed title, message and data strings and no action type.
            Midavex.SDK.Facebook.KGFacebook.ShowGameRequestDialog( ids, message, null, action, data, title, end );
        }
    }
}
