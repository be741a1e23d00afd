/*
 * Hosts the SDK's single scene object and the static entry points that start the SDK and ask for
 * or check platform permissions. Awake does one-time setup behind a static flag: crash logging, a
 * threaded Unity log hook that reports exceptions, the debug level from shared data, then
 * InterfaceBroker and IntegratedIDProvider initialization. Static methods call CreateSdkObject so
 * the object exists before they send named requests through InterfaceBroker. The native side
 * answers through the OnResponse methods, which pass each message back to the broker. OnEnable
 * owns the static KGAsyncManager and runs its coroutine on this component.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Midavex.Base;
using Midavex.Base.Unity;
using Midavex.Impl.Unity;
using Midavex.Internal;
using Midavex.Internal.Services;
using Midavex.SDK.Editor;
using Midavex.SDK.Internal;
using UnityEngine;

namespace Midavex.SDK
{
    [DisallowMultipleComponent]
    [RequireComponent(typeof(KGRetain))]
    public sealed class KGApplication : MonoBehaviour
    {
        #region Application
        /// <summary>
        /// Static, so Awake's setup runs once. Nothing here sets it back to false, so a component
        /// created later skips setup.
        /// </summary>
        private static bool initialized { get; set; } = false;
        /// <summary>
        /// Holds the component whose Awake ran the setup; it is only written there.
        /// </summary>
        private static KGApplication instance = null;

        /// <summary>
        /// Created by the first OnEnable and shared by every later instance. OnApplicationQuit also
        /// uses it.
        /// </summary>
        internal static KGAsyncManager asyncManager;

        /// <summary>
        /// Read from the native side through a synchronous broker get each time it is accessed.
        /// </summary>
        static string sdkVersion
        {
            get { return InterfaceBroker.RequestGet<string>("Zinny://Application.getSdkVersion"); }
        }

        /// <summary>
        /// Each access builds a new KGConfiguration around the dictionary the native side returns.
        /// </summary>
        public static KGConfiguration configuration
        {
            get
            {
                Dictionary<string, object> dic = InterfaceBroker.RequestGet<Dictionary<string, object>>("Zinny://Application.getConfiguration");
                return new KGConfiguration(dic);
            }
        }

        /// <summary>
        /// Only the first component runs setup. In CreateSdkObject, AddComponent already triggers
        /// Awake, so the explicit call that follows finds the flag set and does nothing.
        /// </summary>
        private void Awake()
        {
            KGDebug.Verbose("KGApplication::Awake");

            if(!initialized)
            {
                initialized = true;
                instance = this;

                Crashlytics.Initialize();
                Crashlytics.Log("[Midavex.SDK] initialize");
                // Only Debug and Error messages are copied into the crash log, so Verbose traffic
                // stays out of it.
                KGDebug.customLogCallback += (KGDebug.LogLevel level, string msg) =>
                {
                    if (level == KGDebug.LogLevel.Debug || level == KGDebug.LogLevel.Error)
                    {
                        Crashlytics.Log(msg);
                    }
                };

                //남길 로그를 적어놓는다.
                Application.RegisterLogCallbackThreaded(delegate(string condition, string stackTrace, LogType type)
                {
                    // This callback may run on any thread. Traces longer than 196 characters are
                    // cut, so a 500-character trace keeps only characters 0 to 195; a null trace
                    // passes through unchanged.
                    if (stackTrace != null && stackTrace.Length > 196)
                        stackTrace = stackTrace.Substring(0, 196);

                    // Only exceptions are reported. The report has an empty modifier type and uuid
                    // and carries the message and the truncated trace.
                    if (type == LogType.Exception)
                    {
                        KGDebug.Debug("UnhandledException : " + condition + "");

                        string basetype = "unityClientCrash";
                        string moditype = "";
                        string uuid = "";
                        Dictionary<string, object> data = new Dictionary<string, object>();
                        data.Add("exception", condition);
                        data.Add("trace", stackTrace);
                        KGLog.WriteBasicLogForException(basetype, moditype, uuid, data);
                    }
                });


                // Shared data is loaded before the log level is chosen. If no instance results,
                // the error is logged and the current level stays.
                KGSharedData.LoadSharedData(true);
                if (KGSharedData.instance == null)
                    KGDebug.Error("KGSharedData -> null");
                else
                switch (KGSharedData.instance.configuration.debugLevel)
                {
                    // Each configuration level is mapped by name onto KGDebug.LogLevel. A missing
                    // debugLevel key reads as Verbose, the configuration's default.
                    case KGConfiguration.KGDebugLevel.Verbose:
                        KGDebug.logLevel = KGDebug.LogLevel.Verbose;
                        break;
                    case KGConfiguration.KGDebugLevel.Debug:
                        KGDebug.logLevel = KGDebug.LogLevel.Debug;
                        break;
                    case KGConfiguration.KGDebugLevel.Error:
                        KGDebug.logLevel = KGDebug.LogLevel.Error;
                        break;
                    case KGConfiguration.KGDebugLevel.None:
                        KGDebug.logLevel = KGDebug.LogLevel.None;
                        break;
                }
                KGDebug.Debug("MidaVexSdk::DebugLevel -> " + KGDebug.logLevel.ToString());

                // Broker and identity provider start after logging is configured, so their
                // messages already pass through the chosen level and the crash-log hooks.
                InterfaceBroker.Initialize();
                IntegratedIDProvider.Initialize();

                KGDebug.Verbose("Start SDK");
            }
        }
        #endregion

        #region MonoBehaviour
        /// <summary>
        /// KGAsyncManager의 코루틴 실행을 위한 메서드 실행.
        /// </summary>
        void OnEnable()
        {
            // The manager is static and outlives this component. Only the first enable creates it
            // and records the current thread's managed id as the main thread; Unity calls OnEnable
            // on the main thread.
            if (asyncManager == null)
            {
                asyncManager = new KGAsyncManager();
                KGAsyncManager.mainThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
            }
            // Starts the manager's coroutine on this component on every enable, not only the
            // first.
            StartCoroutine(asyncManager.MainThreadActionCoroutine());
            KGDebug.Verbose("KGSdk::OnEnable");
        }

        void OnDisable()
        {
            // Disabling the object is only logged as an error; nothing is torn down.
            KGDebug.Error("Error - MidaVexSDK object disabled.");
        }

        void OnApplicationQuit()
        {
            KGDebug.Verbose("OnApplicationQuit");
            // Shuts down the shared manager at quit; it expects OnEnable to have created it.
            asyncManager.OnDisable();
        }
        #endregion

        #region SDK
        /// <summary>
        /// Shortcut that also clears the registered online push listeners.
        /// </summary>
        internal static void CreateSdkObject()
        {
            CreateSdkObject(true);
        }

        /// <summary>
        /// Sends KGDebug output to the Unity console: Error level goes to LogError, every other
        /// level goes to Log.
        /// </summary>
        internal static void CreateSdkObject(bool resetHandlers)
        {
            KGDebug.Setup(Application.isEditor);
            KGDebug.logFunc += (KGDebug.LogLevel level, string x) => {
                if (level == KGDebug.LogLevel.Error)
                    UnityEngine.Debug.LogError(x);
                else
                    UnityEngine.Debug.Log(x);
            };

            // Listeners are cleared even when the SDK object already exists, so Initialize and
            // KGSession.Start drop listeners registered earlier. The permission-list methods pass
            // false to keep them.
            if (resetHandlers)
            {
                KGSession.UnregisterOnlinePushListeners();
            }

            // At most one SDK object is created; if one is already in the scene, the method stops
            // here.
            if (FindObjectOfType<KGApplication>() != null)
                return;

            // Adding KGApplication also adds KGRetain to this GameObject, because of the
            // RequireComponent attribute.
            var go = new GameObject("MidaVexSDK");
            var cb = go.AddComponent<KGApplication>();
            cb.Awake();
        }

        /// <summary>
        /// SDK 초기화
        /// </summary>
        /// @ingroup api_application
        public static void Initialize()
        {
            // Creates the SDK object, which clears push listeners, then sends the session
            // initialize request with no parameters and no callback.
            KGDebug.Setup(Application.isEditor);
            CreateSdkObject();
            InterfaceBroker.Request("Zinny://Session.initialize", () => { return null; }, null);
        }               

        /// <summary>
        /// 하나의 명시된 권한의 허여 여부를 확정한다
        /// </summary>
        /// @ingroup api_application
        static void _RequestPermission(string permission, Action<KGResult, bool> callback)
        {
            // Stays false unless the content callback stores the native answer. The completion
            // callback passes on whatever it holds, so if no content arrives it reports false.
            bool granted = false;
            InterfaceBroker.RequestAsync("Zinny://Application.requestPermission",
            () =>
            {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic.Add("permission", permission);
                return dic;
            },
            (Dictionary <string, object> content)=>{
                granted = (bool)content["granted"];
            },
            (KGResult result) =>
            {
                if (callback != null)
                    callback(result, granted);
            });
        }

        /// <summary>
        /// 하나의 명시된 권한의 허여 여부를 확정한다
        /// </summary>
        /// @ingroup api_application
        public static void RequestPermission(string permission, KGResultCallbackWithPermissionGranted callback)
        {
            // Adapts the public KGResultCallbackWithPermissionGranted delegate to the Action the
            // private method takes.
            _RequestPermission(permission, (KGResult x, bool y) => 
            {
                callback(x, y);
            });
        }

        /// <summary>
        /// 하나의 명시된 권한에 대해 허여 여부를 확인한다
        /// </summary>
        /// @ingroup api_application
        static void _CheckPermission(string permission, Action<KGResult, bool> callback)
        {
            // Same capture pattern as _RequestPermission, but it only queries the current state.
            bool granted = false;

            InterfaceBroker.RequestAsync("Zinny://Application.checkPermission",
                () =>
                {
                    Dictionary<string, object> dic = new Dictionary<string, object>();
                    dic.Add("permission", permission);
                    return dic;
                },
                (Dictionary<string, object> content) =>
                {
                    granted = (bool)content["granted"];
                },
                (KGResult result) =>
                {
                    if (callback != null)
                        callback(result, granted);
                });
        }

        /// <summary>
        /// 하나의 명시된 권한에 대해 허여 여부를 확인한다
        /// </summary>
        /// @ingroup api_application
        public static void CheckPermission(string permission, KGResultCallbackWithPermissionGranted callback)
        {
            _CheckPermission(permission, (KGResult x, bool y) =>
            {
                callback(x, y);
            });
        }

        /// <summary>
        /// 명시된 권한의 허여 여부를 확정한다
        /// </summary>
        /// @ingroup api_application
        static void _RequestPermissions(List<string> permissions, Action<KGResult, bool> callback)
        {
            // The whole list goes under one key and comes back as a single flag, not one flag per
            // permission.
            bool granted = false;
            InterfaceBroker.RequestAsync("Zinny://Application.requestPermissions",
            () =>
            {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic.Add("permissions", permissions);
                return dic;
            },
            (Dictionary<string, object> content) => {
                granted = (bool)content["granted"];
            },
            (KGResult result) =>
            {
                if (callback != null)
                    callback(result, granted);
            });
        }

        /// <summary>
        /// 명시된 권한의 허여 여부를 확정한다
        /// </summary>
        /// @ingroup api_application
        public static void RequestPermissions(List<string> permissions, KGResultCallbackWithPermissionGranted callback)
        {
            // Makes sure the SDK object exists without clearing push listeners; the
            // single-permission methods don't create it.
            CreateSdkObject(false);
            _RequestPermissions(permissions, (KGResult x, bool y) =>
            {
                callback(x, y);
            });
        }

        /// <summary>
        /// 명시된 권한들은 모두 허여되었는지 확인한다.
        /// </summary>
        /// @ingroup api_application
        static void _CheckPermissions(List<string> permissions, Action<KGResult, bool> callback)
        {
            bool granted = false;
            InterfaceBroker.RequestAsync("Zinny://Application.checkPermissions",
                () =>
                {
                    Dictionary<string, object> dic = new Dictionary<string, object>();
                    dic.Add("permissions", permissions);
                    return dic;
                },
                (Dictionary<string, object> content) =>
                {
                    granted = (bool)content["granted"];
                },
                (KGResult result) =>
                {
                    if (callback != null)
                        callback(result, granted);
                });
        }

        /// <summary>
        /// 명시된 권한들은 모두 허여되었는지 확인한다.
        /// </summary>
        /// @ingroup api_application
        public static void CheckPermissions(List<string> permissions, KGResultCallbackWithPermissionGranted callback)
        {
            // Same object check as RequestPermissions before the query is sent.
            CreateSdkObject(false);
            _CheckPermissions(permissions, (KGResult x, bool y) =>
            {
                callback(x, y);
            });
        }
        #endregion

        #region Callback
        /// <summary>
        /// 네이티브 모듈로 부터 응답이 도착하면 호출됨.
        /// </summary>
        /// <param name="message"></param>
        public void OnResponse(string message)
        {
            // The raw response string goes unchanged to InterfaceBroker.NotifyResponse, which
            // handles parsing and dispatch.
            KGDebug.Debug("KGApplication::OnResponse : " + message);
            InterfaceBroker.NotifyResponse(message);
        }

        /// <summary>
        /// v1의 형식으로 오는 메시지.
        /// </summary>
        /// <param name="message"></param>
        public void OnResponseV1(string message)
        {
            // Handled exactly like OnResponse; both message formats reach the same broker entry.
            KGDebug.Debug("KGApplication::OnResponseV1 : " + message);
            InterfaceBroker.NotifyResponse(message);
        }

        public void OnResponseBase64(string message)
        {
            // The log shows the encoded text, but the broker receives the text already decoded by
            // FromBase64.
            KGDebug.Verbose("KGApplication::OnResponseBase64 : " + message);
            InterfaceBroker.NotifyResponse(message.FromBase64());
        }
        #endregion
    }
}
