/*
 * Sends SDK requests to an Android Java class through Unity's current player activity, using the
 * V1 wire format. Initialize looks up the UnityPlayer class, the broker class and the current
 * activity, and stores them in static fields that all instances share. SynchronousRequest runs
 * Initialize on a worker first if it has not yet succeeded. It then passes the activity and the V1
 * request string to the static Java method "requestSync" and decodes its Base64 reply into a
 * KGRawResult. The asynchronous path always hands null to its callback, and notification handlers
 * only log a warning.
 */
using UnityEngine;
using System;
using Midavex.Base;
using KGUnity = Midavex.Base.Unity;

namespace Midavex.SDK.Internal
{
    internal sealed class InterfaceBrokerAndroid : IRequestable
    {
        /// <summary>
        /// Set to true only after all three lookups in Initialize succeed, so a failed lookup
        /// leaves it false and the next SynchronousRequest tries again.
        /// </summary>
        private static bool initialized = false;
        private static KGUnity.Android.DynamicAndroidJavaClass unity;
        private static KGUnity.Android.DynamicAndroidJavaClass plugin;
        private static string targetKlassName = "com.midavex.broker.InterfaceBrokerManager";
        private static object activity;

        public static InterfaceBrokerAndroid Create()
        {
            InterfaceBrokerAndroid ret = new InterfaceBrokerAndroid();
            ret.Initialize();
            return ret;
        }

        void Initialize()
        {
            // These System.Diagnostics asserts only run in builds with DEBUG defined; in other
            // builds a second Initialize simply looks everything up again.
            System.Diagnostics.Debug.Assert(!initialized);
            System.Diagnostics.Debug.Assert(Application.platform == RuntimePlatform.Android);

            KGDebug.Verbose("InterfaceBrokerAndroid::Initialize");

            try
            {
                unity = new KGUnity.Android.DynamicAndroidJavaClass("com.unity3d.player.UnityPlayer");
                plugin = new KGUnity.Android.DynamicAndroidJavaClass(targetKlassName);
                // If any lookup throws, the catch below leaves activity null, and both request
                // methods then refuse to send.
                activity = unity.GetStatic("currentActivity", KGUnity.Android.DynamicAndroidJavaClass.GetAndroidJavaObjectType());

                initialized = true;
            }
            catch (Exception e)
            {
                KGDebug.Exception(e);
            }
        }

        /// <summary>
        /// False here makes InterfaceBroker run non-getter requests through SynchronousRequest on a
        /// worker thread instead of calling AsynchronousRequest.
        /// </summary>
        public bool isAsyncSupported {
            get {
                return false;
            }
        }

        public string protocolVersion {
            get {
                return ProtocolVersion.V1;
            }
        }

        public KGRawResult SynchronousRequest<T>(KGRequestContext<T> ctx, KGRawRequest request)
        {
            if (!initialized) {
                // Runs Initialize on the async manager's worker and blocks this thread on Acquire
                // until that finishes.
                Async.RunAsync(() => { Initialize(); }).Acquire();
            }

            if (activity == null) {
                KGDebug.Error("Cannot find current android activity.");
                return null;
            }

            // The Java side returns Base64 text, which is decoded to JSON before being parsed with
            // the V1 layout.
            var responseBase64 = plugin.CallStatic<string>("requestSync", activity, request.BuildForProtocolV1());
            return KGRawResult.CreateFromProtocolV1(KGBase64.FromBase64(responseBase64));
        }

        public void AsynchronousRequest<T>(KGRequestContext<T> ctx, KGRawRequest request, Action<KGRawResult> callback)
        {
            if (activity == null) {
                KGDebug.Error("Cannot find current android activity.");
                callback(null);
                return;
            }

            callback(null);
        }

        public void RegisterNotiHandler(string uri, Action<KGRawResult> callback)
        {
            KGDebug.Warning("NotiHandler not supported on this impl");
        }

        public void UnregisterNotiHandler(string uri)
        {
            KGDebug.Warning("NotiHandler not supported on this impl");
        }
    }
}
