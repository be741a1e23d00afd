/*
 * Routes SDK requests on Android between a synchronous native broker and an asynchronous pool, and
 * dispatches incoming notifications. Create builds the pool with a back-reference to this broker,
 * an InterfaceBrokerAndroid for blocking calls, and a NotificationHandler. A call made on the main
 * thread without a context callback runs synchronously. Any other call goes through the pool,
 * which sends protocol-V2 JSON to a static method of a Java class. Responses passed to OnResponse
 * go to the pool, and the pool's parse step hands notification messages back to OnMessage for the
 * registered handlers.
 */
using Midavex.SDK.Internal.Broker;

namespace Midavex.SDK.Internal
{
    using Midavex.Base;
    using System;
    using Midavex.Base.Unity;
    using Midavex.Base.Unity.Android;
    using UnityEngine;

    internal class InterfaceBrokerAsync : IRequestable, INotifiable
    {
        private AsyncRequestPool pool { get; set; }
        private InterfaceBrokerAndroid syncImpl { get; set; }

        private Broker.NotificationHandler notiHandler { get; set; }

        public bool isAsyncSupported { get { return true; } }

        public string protocolVersion { get { return ProtocolVersion.V2; } }

        /// <summary>
        /// Objects must come from here, since the constructor leaves pool, syncImpl and notiHandler
        /// null.
        /// </summary>
        public static InterfaceBrokerAsync Create()
        {
            InterfaceBrokerAsync broker = new InterfaceBrokerAsync();
            broker.pool = new AsyncRequestPool(broker);
            broker.syncImpl = InterfaceBrokerAndroid.Create();
            broker.notiHandler = new Broker.NotificationHandler();
            return broker;
        }

        public void AsynchronousRequest<T>(KGRequestContext<T> ctx, KGRawRequest req, Action<KGRawResult> callback)
        {
            KGDebug.Verbose(ctx.uri + " /  IsMainThread : " + KGAsyncManager.isMainThread);

            // On the main thread with no context callback, a blocking call is used and the
            // callback runs before this method returns. Calls from any other thread, or ones
            // carrying a callback, are queued in the pool.
            if (KGAsyncManager.isMainThread && ctx.callback == null)
            {
                // optimized
                KGRawResult rr = this.SynchronousRequest(ctx, req);
                callback(rr);
            }
            else
            {
                this.pool.Request(req, callback);
            }
        }

        public void RegisterNotiHandler(string uri, Action<KGRawResult> callback)
        {
            notiHandler.RegisterNotificationHandler(uri, callback);
        }

        public void UnregisterNotiHandler(string uri)
        {
            notiHandler.UnregisterNotificationHandler(uri);
        }

        public KGRawResult SynchronousRequest<T>(KGRequestContext<T> ctx, KGRawRequest req)
        {
            return this.syncImpl.SynchronousRequest(ctx, req);
        }

        public void OnResponse(string response)
        {
            pool.ProcessResponse(response);
        }

        public void OnMessage(KGRawResult message)
        {
            notiHandler.PublishMessage(message);
        }

        private class AsyncRequestPool : RequestPool
        {
            /// <summary>
            /// These are static and are reassigned by every pool constructor, so all pools share
            /// the latest UnityPlayer class, plugin class and current activity.
            /// </summary>
            private static DynamicAndroidJavaClass unity;
            private static DynamicAndroidJavaClass plugin;
            private static object activity;
            private static bool initialized = false;
            private static string targetKlassName = "com.midavex.broker.InterfaceBrokerManager";

            private InterfaceBrokerAsync parent { get; set; }

            public AsyncRequestPool(InterfaceBrokerAsync _parent)
            {
                this.parent = _parent;

                unity = new DynamicAndroidJavaClass("com.unity3d.player.UnityPlayer");
                plugin = new DynamicAndroidJavaClass(targetKlassName);
                activity = unity.GetStatic("currentActivity", DynamicAndroidJavaClass.GetAndroidJavaObjectType());
            }

            public override void OnRequest(KGRawRequest request)
            {
                // Off the main thread, the thread is attached before the Java call and detached
                // after it.
                if (!KGAsyncManager.isMainThread)
                    DynamicAndroidJavaClass.AttachThread();

                KGDebug.Verbose("OnRequest : " + request.scheme);
                // Passes the current activity and the request as protocol-V2 JSON to the Java
                // method requestASync.
                plugin.CallStatic("requestASync", new object[] {activity, request.BuildForProtocolV2()});

                if (!KGAsyncManager.isMainThread)
                    DynamicAndroidJavaClass.DetachThread();
            }

            public override KGRawResult OnResponse(string response)
            {
                KGDebug.Verbose("OnResponse : " + response);
                KGRawResult result = KGRawResult.CreateFromProtocolV2(response);
                // Notification messages are published to the parent's handlers and also returned
                // like any other result.
                if (result.isNotiMessage)
                {
                    this.parent.OnMessage(result);
                }

                return result;
            }
        }
    }
}
