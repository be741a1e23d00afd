/*
 * Exposes the SDK session lifecycle as static calls: start, login and connect, authorize, resume,
 * pause, logout, unregister, a general API request and online push listeners. Most public methods
 * wrap a private counterpart that sends a named request through InterfaceBroker and adapts the
 * public delegate to an Action. Two pieces of static state are shared: unityAccount, and the push
 * listener list with its registered flag. When unityAccount is set, Logout and Unregister go
 * through an unauthorize instead of their own requests. After a successful login, authorize or
 * start, the local player's id is copied to the Crashlytics service.
 */
using System.Collections.Generic;

using Midavex.Base;
using Midavex.Base.Unity;
using Midavex.Impl.Unity;
using Midavex.Internal;
using Midavex.SDK.Internal;
using UnityEngine;

namespace Midavex.SDK
{
    public sealed class KGSession
    {
        #region account
        /// <summary>
        /// Identity-provider account held by the SDK, or null when none is held. Logout and
        /// Unregister branch on it, and ResetUnityAccount clears it.
        /// </summary>
        internal static IntegratedIDProvider unityAccount { get; set; }
        #endregion

        /// <summary>
        /// Shared by every push delivery and guarded by locking the list itself. Duplicates are
        /// allowed, so a listener added twice is called twice for each message.
        /// </summary>
        private static List<System.Action<Dictionary<string, object>>> listeners = new List<System.Action<Dictionary<string, object>>>();
        /// <summary>
        /// Set to true on the first registration so the broker handler is registered once. Clearing
        /// the listeners does not reset it.
        /// </summary>
        private static bool registered = false;

        /// <summary>
        /// 현재 게임 유저가 SDK에 로그인 상태인지의 여부
        /// </summary>
        /// <returns></returns>
        public static bool isLoggedIn
        {
            // A synchronous get from the native side on every read; nothing is cached here.
            get { return InterfaceBroker.RequestGet<bool>("Zinny://Session.isLoggedIn"); }
        }

        /// <summary>
        /// 게임서버 인증을 위한 accessToken 
        /// </summary>
        /// <returns></returns>
        public static string accessToken
        {
            get { return InterfaceBroker.RequestGet<string>("Zinny://Session.getAccessToken"); }
        }

        /// <summary>
        /// 오너 계정연결 및 로그인 시도, 라이프 사이클 상 필요한 시점을 선택적으로 호출
        /// </summary>
        /// @ingroup api_session
        static void _Login(System.Action<KGResult> callback)
        {
            // The Logger object is disposed when this method returns, whether or not the
            // asynchronous request has finished.
            using (new Midavex.Internal.Logger())
            {
                // Login sends an empty parameter dictionary and ignores the content; only the
                // result is used.
                InterfaceBroker.RequestAsync("Zinny://Session.login",
                () =>
                {
                    return new Dictionary<string, object>();
                },
                (Dictionary<string, object> content) =>
                {
                },
                (KGResult result) =>
                {
                    // The player id is copied only on success and only when a local player exists.
                    // The callback runs afterwards, whatever the outcome.
                    if (result.isSuccess)
                    {
                        if (KGLocalPlayer.currentPlayer != null)
                            Midavex.Internal.Services.Crashlytics.playerId = KGLocalPlayer.currentPlayer.playerId;
                    }

                    if (callback != null)
                    {
                        KGDebug.Callback("KGSession.Login", "result : " + result.ToString());
                        callback(result);
                    }
                });
            }
        }

        /// <summary>
        /// 계정연결 및 로그인 시도
        /// </summary>
        /// @ingroup api_session
        public static void Login(KGResultCallback callback)
        {
            // Enter and Leave bracket only the sending of the request; the result callback may run
            // after Leave.
            KGDebug.Enter("KGSession.Login");
            _Login((KGResult x) =>
            {
                callback(x);
            });
            KGDebug.Leave("KGSession.Login");
        }
             

        /// <summary>
        /// 명시된 계정으로 연동
        /// </summary>
        /// @ingroup api_session
        static void _Authorize(KGIdpProfile account, System.Action<KGResult> callback)
        {
            // Uses the broker's resolver form. The success handler updates the crash log's player
            // id, then calls resolver, and callback receives the result.
            using (new Midavex.Internal.Logger())
            {
                InterfaceBroker.Request("Zinny://Session.authorize",
                    () => {
                        Dictionary<string, object> dic = new Dictionary<string, object>();
                        // The account is sent as three fields built by hand, idpCode, userId and
                        // accessToken. The connect and resume calls use AsDictionary instead.
                        dic.Add("account",
                            new Dictionary<string, object>
                            {
                                { "idpCode", account.idpCode},
                                { "userId", account.idpUserId},
                                { "accessToken", account.idpAccessToken},
                            });
                        return dic;
                    },
                    (Dictionary<string, object> contents, System.Action resolver) => {
                        if (KGLocalPlayer.currentPlayer != null)
                            Midavex.Internal.Services.Crashlytics.playerId = KGLocalPlayer.currentPlayer.playerId;

                        resolver();
                    }, callback);
            }
        }

        /// <summary>
        /// (게임프레임워크 사용시)IdP 계정과 연동을 진행한다.
        /// </summary>
        /// <param name="account"></param>
        /// <param name="callback"></param>
        /// @ingroup api_session
        static void Authorize(KGIdpProfile account, System.Action<KGResult> callback)
        {
            _Authorize(account, callback);
        }

        /// <summary>
        /// 명시된 계정으로의 연결 및 로그인
        /// </summary>
        /// @ingroup api_session
        static KGFuture<KGResult> _ConnectWithAccount(KGIdpProfile account, System.Action<KGResult> callback)
        {
            using (new Midavex.Internal.Logger())
            {
                // The result is available both through the returned future and through callback.
                var future = InterfaceBroker.RequestAsync("Zinny://Session.connectWithAccount",
                    () => {
                        Dictionary<string, object> dic = new Dictionary<string, object>();
                        dic.Add("account", account.AsDictionary());
                        return dic;
                    }, callback);

                return future;
            }
        }

        /// <summary>
        /// 명시된 계정으로 연결 및 로그인
        /// </summary>
        /// @ingroup api_session
        static void ConnectWithAccount(KGIdpProfile account, System.Action<KGResult> callback)
        {
            _ConnectWithAccount(account, callback);
        }

        /// <summary>
        /// 표준 연결 및 로그인 수행
        /// </summary>
        /// @ingroup api_session
        static KGFuture<KGResult> _Connect(System.Action<KGResult> callback)
        {
            using (new Midavex.Internal.Logger())
            {
                // Connect sends no account; the result goes to callback and to the returned
                // future.
                var future = InterfaceBroker.RequestAsync("Zinny://Session.connect",
                    () => {
                        return new Dictionary<string, object>();
                    }, callback);

                return future;
            }
        }

        /// <summary>
        /// 표준 연결 및 로그인 수행
        /// </summary>
        /// @ingroup api_session
        public static void Connect(KGResultCallback callback)
        {
            KGDebug.Enter("KGSession.Connect");
            _Connect((KGResult x) =>
            {
                callback(x);
            });
            KGDebug.Leave("KGSession.Connect");
        }
        

        /// <summary>
        /// 모든 계정에 대한 연결 해제 수행
        /// </summary>
        /// @ingroup api_session
        static KGFuture<KGResult> _Unauthorize(System.Action<KGResult> callback)
        {
            using (new Midavex.Internal.Logger())
            {
                var future = InterfaceBroker.RequestAsync("Zinny://Session.unauthorize",
                    () => {
                        return new Dictionary<string, object>();
                    }, callback);
                return future;
            }
        }

        /// <summary>
        /// 모든 계정에 대한 연결 해제  수행
        /// </summary>
        /// @ingroup api_session
        internal static void Unauthorize(KGResultCallback callback)
        {
            // Internal; _Logout and _Unregister use it when unityAccount is set.
            _Unauthorize((KGResult x) =>
            {
                callback(x);
            });
        }

        /// <summary>
        /// 현재 연결한 계정으로 로그아웃 수행
        /// </summary>
        /// @ingroup api_session
        static KGFuture<KGResult> _Logout(System.Action<KGResult> callback)
        {
            using (new Midavex.Internal.Logger())
            {
                // While an account is held, logout becomes a local reset followed by an
                // unauthorize of all accounts, and the native logout request is not sent.
                if (unityAccount != null)
                {
                    // A future is created and produced by hand here, because Unauthorize returns
                    // nothing.
                    KGFuture<KGResult> f = new KGFuture<KGResult>();

                    // The reset happens before unauthorizing, so unityAccount is already null when
                    // the result arrives.
                    ResetUnityAccount();

                    Unauthorize((KGResult result) =>
                    {
                        // Here the future is produced before the callback runs; _Unregister does
                        // it the other way round.
                        f.Produce(result);
                        callback(result);
                    });

                    return f;
                }
                else
                {
                    var future = InterfaceBroker.RequestAsync("Zinny://Session.logout", () => {
                        return new Dictionary<string, object>();
                    }, callback);
                    return future;
                }
            }
        }

        /// <summary>
        /// 현재 연결한 계정으로 로그아웃 수행
        /// </summary>
        /// @ingroup api_session
        public static void Logout(KGResultCallback callback)
        {
            _Logout((KGResult x) =>
            {
                callback(x);
            });
        }

        /// <summary>
        /// 현재 연결 중인 사용자의 플레이어 정보 삭제 수행
        /// </summary>
        /// @ingroup api_session
        static KGFuture<KGResult> _Unregister(System.Action<KGResult> callback)
        {
            using (new Midavex.Internal.Logger())
            {
                if (unityAccount != null)
                {
                    KGFuture<KGResult> f = new KGFuture<KGResult>();

                    // Unauthorizes first, then starts the provider's unregister without waiting
                    // for it and drops the reference. The reported result is the unauthorize
                    // result, not the provider's.
                    Unauthorize((KGResult result) => 
                    {
                        unityAccount.Unregister((bool success) => 
                        {
                        });
                        unityAccount = null;

                        callback(result);
                        f.Produce(result);
                    });
                    return f;
                }
                else
                {
                    // Without a held account, the native unregister request is sent directly and
                    // its future is returned.
                    var future = InterfaceBroker.RequestAsync("Zinny://Session.unregister", () => {
                        return new Dictionary<string, object>();
                    }, callback);
                    return future;
                }
            }
        }

        /// <summary>
        /// 현재 연결 중인 사용자의 플레이어 정보 삭제 수행
        /// </summary>
        /// @ingroup api_session
        public static void Unregister(KGResultCallback callback)
        {
            _Unregister((KGResult x) =>
            {
                callback(x);
            });
        }


        #region account
        /// <summary>
        /// When nothing is held it only logs a warning, so a second call does nothing else.
        /// </summary>
        internal static void ResetUnityAccount()
        {
            if (unityAccount == null)
            {
                KGDebug.Warning("KGSession::ResetUnityAccount : account already null");
                return;
            }

            KGDebug.Verbose("KGSession::ResetUnityAccount");
            // The provider logout is started without waiting for its outcome. The reference and
            // the saved NZ_LastIdpCode preference are removed at once.
            unityAccount.Logout((bool success) => { });

            unityAccount = null;
            PlayerPrefs.DeleteKey("NZ_LastIdpCode");
        }
        #endregion

        /// <summary>
        /// SDK 초기화 및 라이프 사이클 이벤트
        /// </summary>
        /// @ingroup api_session
        static void _Start(System.Action<KGResult, bool> callback)
        {
            // The content callback fills it and the completion callback reads it. It stays null if
            // no content arrives.
            Dictionary<string, object> contents = null;

            InterfaceBroker.RequestAsync("Zinny://Session.start",
            () =>
            {
                return null;
            },
            (Dictionary<string, object> contentDic) =>
            {
                contents = contentDic;
            },
            (KGResult result) =>
            {
                if (result.isSuccess)
                {
                    // Test mode needs the key to be present and true. It raises logging to
                    // Verbose, overriding the level set in KGApplication.Awake, and marks the
                    // crash log's player as a test player.
                    if (contents != null && contents.ContainsKey("isTestMode") && (bool)contents["isTestMode"])
                    {
                        KGDebug.logLevel = KGDebug.LogLevel.Verbose;
                        KGDebug.Debug("MidaVex.SDK - testmode enabled");
                        Midavex.Internal.Services.Crashlytics.isTestPlayer = true;
                    }

                    // Runs on every successful start, whether or not test mode is on.
                    KGLog.UpdateExceptionLogPerc();

                    // isLoggedIn is fetched from the native side here and again for the callback,
                    // so these are two separate gets.
                    if (isLoggedIn)
                    {
                        if (KGLocalPlayer.currentPlayer != null)
                            Midavex.Internal.Services.Crashlytics.playerId = KGLocalPlayer.currentPlayer.playerId;
                    }
                }

                // The callback also runs on failure, with the result and the current login state.
                if (callback != null)
                {
                    KGDebug.Callback("KGSession.Start", "result : " + result.ToString());
                    callback(result, isLoggedIn);
                }
            });
        }

        /// <summary>
        /// SDK 초기화 및 라이프 사이클 이벤트
        /// </summary>
        /// @ingroup api_session
        public static void Start(KGResultWithIsAuthorized callback)
        {
            KGDebug.Enter("KGSession.Start");
            // Creating the SDK object here also clears any push listeners registered before Start.
            KGApplication.CreateSdkObject();
            _Start((KGResult x, bool y) =>
            {
                callback(x, y);
            });
            KGDebug.Leave("KGSession.Start");
        }

        /// <summary>
        /// SDK 초기화 및 라이프 사이클 이벤트
        /// </summary>
        /// @ingroup api_session
        static void _Resume(System.Action<KGResult> callback)
        {
            InterfaceBroker.RequestAsync("Zinny://Session.resume",
            () =>
            {
                return new Dictionary<string, object>();
            },
            (Dictionary<string, object> content) => {
            },
            (KGResult result) =>
            {
                if (callback != null)
                    callback(result);
            });
        }

        /// <summary>
        /// KGApplication 객체가 없으면 바로 성공을 반환하고, 있으면 resume 을 요청함.
        /// </summary>
        /// @ingroup api_session
        public static void Resume(KGResultCallback callback)
        {
            // With no KGApplication in the scene, success with an empty description is reported at
            // once and no resume request is sent. Otherwise the native resume result is passed on.
            if (UnityEngine.Object.FindObjectOfType<KGApplication>() == null)
            {
                callback(new KGResult(KGResultCode.Success, ""));
            }
            else
            {
                _Resume((KGResult x) =>
                {
                    callback(x);
                });
            }
        }

        /// <summary>
        /// 명시된 계정으로 하는 resume
        /// </summary>
        /// @ingroup api_session
        static void _Resume(KGIdpProfile account, System.Action<KGResult> callback)
        {
            // Overload that sends the account in its AsDictionary form under the account key.
            InterfaceBroker.RequestAsync("Zinny://Session.resume",
                () =>
                {
                    Dictionary<string, object> dic = new Dictionary<string, object>();
                    dic.Add("account", account.AsDictionary());
                    return dic;
                }, callback);
        }

        /// <summary>
        /// 명시된 계정으로 하는 resume
        /// </summary>
        /// @ingroup api_session
        static void Resume(KGIdpProfile account, System.Action<KGResult> callback)
        {
            _Resume(account, callback);
        }
                
        /// <summary>
        /// pause 요청
        /// </summary>
        /// @ingroup api_session
        static void _Pause(System.Action<KGResult> callback)
        {
            InterfaceBroker.RequestAsync("Zinny://Session.pause",
            () =>
            {
               return null;
            },
            callback);
        }

        /// <summary>
        /// pause 를 요청하고 결과와 관계없이 성공을 반환함.
        /// </summary>
        /// @ingroup api_session
        public static void Pause(KGResultCallback callback)
        {
            // Exceptions thrown while sending are swallowed and the request's own result is
            // discarded. The caller always gets Success right away, without waiting for the pause
            // request.
            try
            {
                _Pause((KGResult _) => {});
            }
            catch (System.Exception ex)
            {
            }

            callback(new KGResult(KGResultCode.Success, "success"));
        }

        /// <summary>
        /// 리스너를 SDK object 가 삭제되더라도 유지하도록 직접 객체에 추가합니다.
        /// </summary>
        /// @ingroup api_session
        public static void RegisterOnlinePushListener(System.Action<Dictionary<string, object>> listener)
        {
            // The listener is added under the lock. Only the first call goes on to register the
            // broker handler; later calls return inside the lock because registered is already
            // true.
            lock(listeners)
            {
                listeners.Add(listener);
                if(registered)
                    return;
                registered = true;
            }

            // One handler serves all listeners. It takes the message dictionary from the
            // notification contents and calls each listener in order while holding the list lock.
            InterfaceBroker.RegisterNotiHandler("Noti://Session.notifyOnlinePushMessage", (int code, string description, Dictionary<string, object> contents) =>
            {
                Dictionary<string, object> message = (Dictionary<string, object>)contents["message"];
                KGLockGuard.Lock(listeners, () =>
                {
                   foreach (System.Action<Dictionary<string, object>> func in listeners)
                   {
                       func(message);
                   }
                });
            });
        }

        /// <summary>
        /// UnregisterOnlinePushListener 
        /// </summary>
        public static void UnregisterOnlinePushListener(System.Action<Dictionary<string, object>> listener)
        {
            KGLockGuard.Lock(listeners, () =>
            {
                // Removes one occurrence of the delegate, matched by target and method, so a
                // listener added twice stays registered once.
                listeners.Remove(listener);
            });
        }

        /// <summary>
        /// KGApplication.CreateSdkObject calls this when resetting handlers. The broker handler
        /// stays registered, so listeners added later still receive messages.
        /// </summary>
        internal static void UnregisterOnlinePushListeners()
        {
            KGDebug.Verbose("KGSession::UnregisterOnlinePushListeners");
            KGLockGuard.Lock(listeners, () =>
            {
                listeners.Clear();
            });
        }

        /// <summary>
        /// 범용 API 호출 시그니처
        /// </summary>
        /// @ingroup api_session
        static void _Request(string uri, Dictionary<string, object> header, Dictionary<string, object> body, long timeout, System.Action<KGResult, Dictionary<string, object>> callback)
        {
            using (new Midavex.Internal.Logger())
            {
                // Packs uri, header, body and timeout into one parameter dictionary; the timeout
                // is passed through unchanged.
                InterfaceBroker.Request("Zinny://Session.request",
                  () => {
                      return new Dictionary<string, object>()
                        {
                            {"uri", uri},
                            {"header", header},
                            {"body", body}, 
                            {"timeout", timeout},
                        };
                  },
                  (Dictionary<string, object> contents, System.Action<Dictionary<string, object>> resolver) =>
                  {
                      // The resolver gets the response dictionary taken from the contents, and
                      // callback then receives the result together with it.
                      resolver((Dictionary<string, object>)contents["response"]);
                  }, callback);
            }
        }

        /// <summary>
        /// 범용 API 호출 시그니처
        /// </summary>
        /// @ingroup api_session
        public static void Request(string uri, Dictionary<string, object> headerDic, Dictionary<string, object> bodyDic, long timeout, System.Action<KGResult, Dictionary<string, object>> callback)
        {
            // Forwards directly to _Request; the public signature already uses the Action type, so
            // no delegate adaptation is needed.
            _Request(uri, headerDic, bodyDic, timeout, callback);
        }
                
    }
}
