/*
 * Sends SDK requests to a native iOS bridge that is found by reflection, using the V2 wire format,
 * and supports asynchronous replies and notifications. Create builds the notification handler and
 * the request pool, links the pool back to this broker, and then calls Initialize. Initialize
 * stores a delegate to the bridge's static Request(string) method in a static property.
 * Synchronous calls go through that delegate and parse its return value at once. Asynchronous
 * calls go to the pool. Their replies arrive later through OnResponse and are parsed by
 * IosRequestPool, and any reply whose scheme marks it as a notification is also published to the
 * registered handlers.
 */
using UnityEngine;
using System;
using System.Linq;
using Midavex.SDK.Internal.Broker;
using Midavex.Base;
using KGBase = Midavex.Base;
using KGUnity = Midavex.Base.Unity;

namespace Midavex.SDK.Internal
{
    internal sealed class InterfaceBrokerIos : IRequestable, INotifiable
    {
        private NotificationHandler notiHandler { get; set; }
        private IosRequestPool pool { get; set; }

        /// <summary>
        /// Static, so the nested pool can call it too; each Initialize overwrites it, and it stays
        /// null until a matching type is found.
        /// </summary>
        private static Func<string, string> KGInterfaceBrokerRequest { get; set; }

        public static InterfaceBrokerIos Create()
        {
            InterfaceBrokerIos ret = new InterfaceBrokerIos();
            ret.notiHandler = new NotificationHandler();
            ret.pool = new IosRequestPool();
            ret.pool.parent = ret;

            ret.Initialize();

            return ret;
        }

        public bool isAsyncSupported
        {
            get
            {
                return true;
            }
        }
        public string protocolVersion
        {
            get
            {
                // 프로토콜 버전 결정
                return ProtocolVersion.V2;
            }
        }

        void Initialize()
        {
            KGDebug.Verbose("KGInterfaceBrokerIos::Initialize()");
            // DllImport를 dynamic하게 호출
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                // Assemblies whose name lacks "Assembly-CSharp", or that have no matching type,
                // are skipped, and the loop goes on to the next assembly.
                if (asm.FullName.Contains("Assembly-CSharp"))
                {
                    // Takes the first public type in namespace Midavex.SDK.Internal whose name
                    // contains "IosSyncRequest"; a different type that happens to contain that
                    // text would match as well.
                    Type req = asm.GetTypes()
                    .Where(x => x.IsPublic)
                    .Where(x => x.Namespace == "Midavex.SDK.Internal")
                    .Where(x => x.Name.Contains("IosSyncRequest"))
                    .FirstOrDefault();

                    if (req != null) {
                        KGInterfaceBrokerRequest = (json) =>
                        {
                            // Calls the public static method named Request with no target instance
                            // and the JSON string as its only argument, then casts the returned
                            // object to string.
                            var ret = (String)req.InvokeMember("Request",
                            System.Reflection.BindingFlags.Public |
                            System.Reflection.BindingFlags.Static |
                            System.Reflection.BindingFlags.InvokeMethod,
                            null, null, new object[] { json });
                            return ret;
                        };
                        return;
                    }
                }
            }

            // Reached only when no loaded assembly produced a match, so Create throws and returns
            // no broker.
            throw new InvalidOperationException("failed to find ibimpl");
        }

        public KGRawResult SynchronousRequest<T>(KGRequestContext<T> ctx, KGRawRequest request)
        {
            string res = KGInterfaceBrokerRequest(request.BuildForProtocolV2());
            return KGRawResult.CreateFromProtocolV2(res);
        }

        public void AsynchronousRequest<T>(KGRequestContext<T> ctx, KGRawRequest request, Action<KGRawResult> callback)
        {
            pool.Request(request, callback);
        }

        public void RegisterNotiHandler(string uri, Action<KGRawResult> callback)
        {
            notiHandler.RegisterNotificationHandler(uri, callback);
        }

        public void UnregisterNotiHandler(string uri)
        {
            notiHandler.UnregisterNotificationHandler(uri);
        }

        public void OnResponse(string message)
        {
            pool.ProcessResponse(message);
        }

        public void OnMessage(KGRawResult message)
        {
            notiHandler.PublishMessage(message);
        }

        /// <summary>
        /// OnRequest discards the bridge's return value, because replies to asynchronous requests
        /// come back separately through InterfaceBrokerIos.OnResponse.
        /// </summary>
        private class IosRequestPool : RequestPool
        {
            public InterfaceBrokerIos parent { get; set; }
            public override void OnRequest(KGRawRequest request)
            {
                KGInterfaceBrokerRequest(request.BuildForProtocolV2());
            }

            public override KGRawResult OnResponse(string response)
            {
                KGRawResult res = KGRawResult.CreateFromProtocolV2(response);
                // A notification is published to the handlers and is still returned to the pool as
                // an ordinary response.
                if (res.isNotiMessage)
                    parent.OnMessage(res);

                return res;
            }
        }
    }
}
