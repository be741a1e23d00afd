/*
 * Matches responses to their callers by transaction number. Request stores the caller's callback
 * under the request's txNo, then hands the request to OnRequest for sending. ProcessResponse turns
 * the raw string into a result via OnResponse, takes the callback out under the same lock and
 * queues it on the main thread, so a stored callback fires at most once. Subclasses supply
 * OnRequest and OnResponse; the base versions only log a warning.
 */
using System;
using System.Collections.Generic;

using Midavex.Base;

namespace Midavex.SDK.Internal.Broker
{
    class RequestPool
    {
        private Dictionary<int, Action<KGRawResult>> pendingRequests { get; set; }

        public RequestPool()
        {
            pendingRequests = new Dictionary<int, Action<KGRawResult>>();
        }

        public virtual void OnRequest(KGRawRequest request)
        {
            KGDebug.Warning("RequestPool::OnRequest : OverrideMe");
        }

        public virtual KGRawResult OnResponse(string result)
        {
            KGDebug.Warning("RequestPool::OnResponse : OverrideMe");
            return null;
        }

        public void Request(KGRawRequest request, Action<KGRawResult> callback)
        {
            KGLockGuard.Lock(pendingRequests, () =>
            {
                if (pendingRequests.ContainsKey(request.txNo))
                    KGDebug.Warning("RequestPool::Request : TxNo already exists - " + request.ToString());

                // The callback is stored before OnRequest runs, so a response that arrives quickly
                // can already find it. A repeated txNo replaces the earlier callback after the
                // warning.
                pendingRequests[request.txNo] = callback;
            });

            OnRequest(request);
        }

        public void ProcessResponse(string response)
        {
            KGRawResult result = OnResponse(response);

            Action<KGRawResult> callback = null;

            KGLockGuard.Lock(pendingRequests, () =>
            {
                // Removing the entry here means a second response with the same txNo finds
                // nothing.
                if (pendingRequests.ContainsKey(result.txNo))
                {
                    callback = pendingRequests[result.txNo];
                    pendingRequests.Remove(result.txNo);
                }
            });

            // A response whose txNo has no pending entry is dropped without a callback.
            if (callback != null)
            {
                KGApplication.asyncManager.QueueOnMainThread(() =>
                {
                    callback(result);
                });
            }
        }

        public void Dump()
        {
            KGDebug.Verbose("pendingRequests : " + pendingRequests.Count);
        }
    }
}
