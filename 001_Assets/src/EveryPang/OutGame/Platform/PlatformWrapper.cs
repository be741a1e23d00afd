/*
 * Keeps one login wrapper per social platform and exposes each through a common interface whose
 * operations report back through a callback that receives a result with an Error string.
 * WrapperBase supplies defaults: most operations do nothing, and the friend calls answer at once.
 * FBWrapper only holds placeholder profile values. GGWrapper and AppleWrapper drive Unity's Social
 * API and save a login-state value under a key, which a later InitPlatform reads to decide whether
 * to log in automatically. Google's InitPlatform can call LoginPlatform, and LoginPlatform falls
 * back to InitPlatform when initialization has not happened yet.
 */
namespace EveryPang.OutGame
{
    using UnityEngine;
    using UnityEngine.SocialPlatforms;
    using UnityEngine.SocialPlatforms.GameCenter;

    #region Main
    
    public class PlatformWrapper : Singleton<PlatformWrapper>
    {
        public enum PlatformType
        {
            Facebook,
            Google,
            Apple,
            Max
        }

        IPlatformWrapper[] platformWrappers;


        /// <summary>
        /// The array is built only on the first Init. PlatformType.Max is used as its length, so
        /// there are three slots indexed in enum order.
        /// </summary>
        protected override void Init()
        {
            if (platformWrappers == null)
            {
                platformWrappers = new IPlatformWrapper[(int)PlatformType.Max];
                platformWrappers[(int)PlatformType.Facebook] = new FBWrapper();
                platformWrappers[(int)PlatformType.Google] = new GGWrapper();
                platformWrappers[(int)PlatformType.Apple] = new AppleWrapper();
            }
        }

        /// <summary>
        /// Max equals the array length, so passing PlatformType.Max indexes past the end and throws
        /// IndexOutOfRangeException.
        /// </summary>
        public IPlatformWrapper GetPlatformType(PlatformType type)
        {
            return platformWrappers[(int)type];
        }

        public IPlatformWrapper FaceBook
        {
            get { return platformWrappers[(int)PlatformType.Facebook]; }
        }

        /// <summary>
        /// This returns the Google slot, so on any device this property hands out the GGWrapper,
        /// never the AppleWrapper.
        /// </summary>
        public IPlatformWrapper OSPlatform
        {
            get { return platformWrappers[(int)PlatformType.Google]; }
        }
    }

    /// <summary>
    /// The default Error is the text "Not Use". The platform result classes replace it with an
    /// empty string, which is how they mark an outcome with no error.
    /// </summary>
    public class PlatformResultBase : IPlatformResult
    {
        public PlatformResultBase()
        {
            Error = "Not Use";
        }

        public virtual string Error { get; set; }
    }

    public class WrapperBase : IPlatformWrapper
    {
        public WrapperBase()
        {
        }

        /// <summary>
        /// The base reports Max, which here stands for no concrete platform.
        /// </summary>
        public virtual PlatformWrapper.PlatformType PlatformType
        {
            get { return PlatformWrapper.PlatformType.Max; }
        }

        public virtual string PlayerID
        {
            get;
            protected set;
        }

        public virtual string PlayerName
        {
            get;
            protected set;
        }

        public virtual Texture PlayerProtrait
        {
            get;
            protected set;
        }

        public virtual string PlayerProtraitUrl
        {
            get;
            protected set;
        }

        public virtual string PlayerLocale
        {
            get;
            protected set;
        }

        public virtual string LastErrorMsg { get; protected set; }

        public virtual string PlatformName
        {
            get
            {
                return string.Empty;
            }
        }

        public virtual bool IsInitPlatform { get; protected set; }
        public virtual void InitPlatform(System.Action<IPlatformResult> callback = null)
        {
        }

        public virtual bool IsLoginPlatform { get; protected set; }
        public virtual void LoginPlatform(System.Action<IPlatformResult> callback = null)
        {

        }

        public virtual void UserInfo(System.Action<IPlatformResult> callback = null)
        {

        }

        /// <summary>
        /// The default answers straight away with a base result whose Error is "Not Use", so a
        /// caller's callback still runs on wrappers that do not override this.
        /// </summary>
        public virtual void FriendInfo(System.Action<IPlatformResult> callback = null)
        {
            if (callback != null)
                callback(new PlatformResultBase());
        }

        public virtual void InvitFriendInfo(System.Action<IPlatformResult> callback = null)
        {
            if (callback != null)
                callback(new PlatformResultBase());
        }

        public virtual void LogoutPlatform(System.Action<IPlatformResult> callback = null)
        {
        }
    }

    #endregion

    /// <summary>
    /// Every operation is overridden with an empty body, so a callback passed to this wrapper never
    /// runs, not even the immediate friend-info answer that the base gives.
    /// </summary>
    public class FBWrapper : WrapperBase
    {
        public FBWrapper()
        {
            this.PlayerID = "No FB Login";
            this.PlayerName = string.Empty;
            this.PlayerProtraitUrl = string.Empty;
        }

        public override PlatformWrapper.PlatformType PlatformType
        {
            get { return PlatformWrapper.PlatformType.Facebook; }
        }

        public override string PlatformName
        {
            get
            {
                return "FaceBook";
            }
        }

        public override void InitPlatform(System.Action<IPlatformResult> callback = null)
        {
        }

        public override void LoginPlatform(System.Action<IPlatformResult> callback = null)
        {
        }

        public override void UserInfo(System.Action<IPlatformResult> callback = null)
        {
        }

        public override void FriendInfo(System.Action<IPlatformResult> callback = null)
        {

        }

        public override void InvitFriendInfo(System.Action<IPlatformResult> callback = null)
        {

        }

        public override void LogoutPlatform(System.Action<IPlatformResult> callback = null)
        {
        }
    }

    /// <summary>
    /// The parameterless constructor means no error. The string constructor carries an error
    /// message.
    /// </summary>
    public class FBResult : PlatformResultBase
    {
        public FBResult()
        {
            this.Error = string.Empty;
        }

        public FBResult(string error)
        {
            this.Error = error;
        }
    }

    public class GGWrapper : WrapperBase
    {
        public GGWrapper()
        {
            PlayerID = "No GG Login";
        }

        public override PlatformWrapper.PlatformType PlatformType
        {
            get { return PlatformWrapper.PlatformType.Google; }
        }

        public override string PlatformName
        {
            get
            {
                return "Google";
            }
        }

        /// <summary>
        /// Returns null until both initialization and login have been recorded, even when
        /// Social.localUser already has an image.
        /// </summary>
        public override Texture PlayerProtrait
        {
            get
            {
                if (IsInitPlatform && IsLoginPlatform)
                    return Social.localUser.image;
                return null;
            }
        }

        /// <summary>
        /// In the editor this calls back at once and never sets IsInitPlatform. A later
        /// LoginPlatform without an authenticated user therefore comes back here and gets a plain
        /// result, with no authentication attempt.
        /// </summary>
        public override void InitPlatform(System.Action<IPlatformResult> callback = null)
        {
            base.InitPlatform(callback);

            var result = new GGResult();
            if (Application.isEditor)
            {
                if (callback != null)
                    callback(result);

                return;
            }

            IsInitPlatform = true;

            // The saved GoogleLoginState is 0 when LogoutPlatform last found the user
            // authenticated and 1 otherwise. A value of 0 leads to an automatic login, and 1 only
            // calls back. When the read reports failure, LogoutPlatform first writes a fresh value
            // from the current authentication, and its callback then decides using temp as read
            // here.
            if (!IsLoginPlatform)
            {
                int temp = 0;
                if (SaveLocalUtil.GetValue("GoogleLoginState", out temp, 0) == false)
                {
                    LogoutPlatform( 
                        (logoutResult) => 
                        {
                            if (temp == 0)
                                LoginPlatform(callback);
                            else if (callback != null)
                                callback(result);
                            return;
                        } );
                }
                else
                {
                    if (temp == 0)
                        LoginPlatform(callback);
                    else if (callback != null)
                        callback(result);
                }

                Debug.Log("GG Login State : " + temp);
            }
            else
            {
                if (callback != null)
                    callback(result);
            }
        }

        /// <summary>
        /// An already authenticated user short-circuits: the ID, name and login flag are copied and
        /// a success result is returned without calling Authenticate.
        /// </summary>
        public override void LoginPlatform(System.Action<IPlatformResult> callback = null)
        {
            base.LoginPlatform(callback);

            if (Social.localUser.authenticated)
            {
                PlayerID = Social.localUser.id;
                PlayerName = Social.localUser.userName;
                IsLoginPlatform = Social.localUser.authenticated;

                if (callback != null)
                    callback(new GGResult());
                return;
            }

            Debug.Log("Login Google");

            // InitPlatform sets IsInitPlatform before it calls LoginPlatform, so outside the
            // editor this detour returns here only once and does not loop.
            if (!IsInitPlatform)
            {
                InitPlatform(callback);
                return;
            }

            Social.localUser.Authenticate((bool success) =>
            {
                var result = new GGResult();
                if (success)
                {
                    PlayerID = Social.localUser.id;
                    PlayerName = Social.localUser.userName;
                }
                else
                {
                    result.Error = "Login Failed";
                }

                // The login flag is taken from the user's actual authentication state, not from
                // the callback's success argument.
                IsLoginPlatform = Social.localUser.authenticated;

                if (callback != null)
                    callback(result);
            });
        }

        public override void UserInfo(System.Action<IPlatformResult> callback = null)
        {
            base.UserInfo(callback);

            PlayerID = Social.localUser.id;
            PlayerName = Social.localUser.userName;

            if (callback != null)
                callback(new GGResult());
        }

        /// <summary>
        /// Nothing is signed out here. The method only refreshes IsLoginPlatform and saves 0 when
        /// the user is still authenticated and 1 when not, which steers the next InitPlatform
        /// toward an automatic login or away from it.
        /// </summary>
        public override void LogoutPlatform(System.Action<IPlatformResult> callback = null)
        {
            base.LogoutPlatform(callback);

            IsLoginPlatform = Social.localUser.authenticated;

            if (IsLoginPlatform)            
                SaveLocalUtil.SaveValue("GoogleLoginState", 0);
            else SaveLocalUtil.SaveValue("GoogleLoginState", 1);

            if (callback != null)
                callback(new GGResult());
        }
    }

    public class GGResult : PlatformResultBase
    {
        public GGResult()
        {
            this.Error = string.Empty;
        }

        public GGResult(string error)
        {
            this.Error = error;
        }
    }

    public class AppleWrapper : WrapperBase
    {
        public AppleWrapper()
        {
            PlayerID = "No GC Login";
        }

        /// <summary>
        /// This field is set only by InitPlatform. It is null when the active social platform is
        /// not Game Center, and LoginPlatform, UserInfo and InitPlatform's own else branch all
        /// dereference it.
        /// </summary>
        GameCenterPlatform gameCenterPlatform;
        /// <summary>
        /// LoginWait is static and true while an authentication request is outstanding. If it is
        /// cleared before the answer arrives, the answer is ignored: no state is updated and no
        /// callback runs.
        /// </summary>
        public static bool LoginWait { get; set; }
        /// <summary>
        /// Set to 30 seconds after the first attempt of a waiting period. A second call at 15s
        /// while still waiting from 10s keeps the end time at 40s.
        /// </summary>
        public static float LoginWaitEndTime { get; protected set; }

        public override PlatformWrapper.PlatformType PlatformType
        {
            get { return PlatformWrapper.PlatformType.Apple; }
        }

        public override string PlatformName
        {
            get
            {
                return "Apple";
            }
        }

        public override Texture PlayerProtrait
        {
            get
            {
                if (IsInitPlatform && IsLoginPlatform)
                    return Social.localUser.image;
                return null;
            }
        }

        public override void InitPlatform(System.Action<IPlatformResult> callback = null)
        {
            base.InitPlatform(callback);

            gameCenterPlatform = Social.Active as GameCenterPlatform;
            IsInitPlatform = gameCenterPlatform != null;

            // The Game Center key works the other way from Google's: 1 is written after a
            // successful login and triggers an automatic login here, and 0 is written after a
            // failure.
            int temp = 0;
            SaveLocalUtil.GetValue("GameCenterLoginState", out temp, 0);
            if (temp == 1)
                LoginPlatform(callback);
            else
            {
                IsLoginPlatform = gameCenterPlatform.localUser.authenticated;
                if (callback != null)
                    callback(new AppleResult());
            }
                
        }

        public override void LoginPlatform(System.Action<IPlatformResult> callback = null)
        {
            base.LoginPlatform(callback);

            // The cached flag alone is enough to skip authentication. In that case PlayerID and
            // PlayerName are not refreshed.
            if (IsLoginPlatform || Social.localUser.authenticated)
            {
                IsLoginPlatform = true;
                if (callback != null)
                    callback(new AppleResult());
                return;
            }

            Debug.Log("Login Apple");

            if (!LoginWait)
            {
                // Only the first call of a waiting period sets the deadline, because LoginWait is
                // already true on repeat calls.
                LoginWaitEndTime = Time.time + 30;

                Debug.Log("Start Waiting : " + Time.time);
            }

            LoginWait = true;

            gameCenterPlatform.localUser.Authenticate((bool success) =>
            {
                var result = new AppleResult();

                if (!LoginWait)
                    return;

                LoginWait = false;
                if (success)
                {
                    PlayerID = Social.localUser.id;
                    PlayerName = Social.localUser.userName;

                    Debug.Log("Apple Login Sucess");
                    SaveLocalUtil.SaveValue("GameCenterLoginState", 1);
                }
                else
                {
                    result.Error = "Login Failed";

                    Debug.Log("Apple Login Failed");
                    SaveLocalUtil.SaveValue("GameCenterLoginState", 0);
                }

                // As in the Google wrapper, the login flag follows the user's actual
                // authentication state rather than the success argument.
                IsLoginPlatform = Social.localUser.authenticated;

                if (callback != null)
                    callback(result);
            });
        }

        /// <summary>
        /// Reads through the Game Center platform field, so InitPlatform must have run and found
        /// Game Center first.
        /// </summary>
        public override void UserInfo(System.Action<IPlatformResult> callback = null)
        {
            base.UserInfo(callback);

            PlayerID = gameCenterPlatform.localUser.id;
            PlayerName = gameCenterPlatform.localUser.userName;

            if (callback != null)
                callback(new AppleResult());

        }
    }

    /// <summary>
    /// Same convention as the other result classes: an empty Error means success.
    /// </summary>
    public class AppleResult : PlatformResultBase
    {
        public AppleResult()
        {
            this.Error = string.Empty;
        }

        public AppleResult(string error)
        {
            this.Error = error;
        }
    }
}
