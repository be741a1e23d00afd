/*
 * Keeps one callback per notification URI and routes each published message to the callback
 * registered under the message's scheme. Registration, removal and dispatch all lock the same
 * dictionary. Dispatch is deferred through the main-thread queue, so handlers run there, not on
 * the publishing thread.
 */
using System;
using System.Collections.Generic;

using Midavex.Base;

namespace Midavex.SDK.Internal.Broker
{
    class NotificationHandler
    {
        Dictionary<string, Action<KGRawResult>> notiHandlers { get; set; }

        public NotificationHandler()
        {
            notiHandlers = new Dictionary<string, Action<KGRawResult>>();
        }

        public void RegisterNotificationHandler(string uri, Action<KGRawResult> callback)
        {
            KGLockGuard.Lock(notiHandlers, "NotificationHandler::RegisterNotiHandler", () =>
            {
                // Indexer assignment replaces any earlier callback for the same URI, so at most
                // one handler exists per URI.
                notiHandlers[uri] = callback;
            });
        }

        public void UnregisterNotificationHandler(string uri)
        {
            KGLockGuard.Lock(notiHandlers, "NotificationHandler::UnregisterNotiHandler", () =>
            {
                if (notiHandlers.ContainsKey(uri) == false)
                    KGDebug.Warning("NotificationHandler::RegisterNotiHandler - uri(" + uri + ") not registered.");

                // Dictionary.Remove on an absent key returns false without throwing, so removing
                // twice only adds a warning.
                notiHandlers.Remove(uri);
            });
        }

        public void PublishMessage(KGRawResult message)
        {
            KGApplication.asyncManager.QueueOnMainThread(() =>
            {
                KGLockGuard.Lock(notiHandlers, "NotificationHandler::OnNotiMessage", () =>
                {
                    // The lookup happens when the queued action runs, not at publish time. A
                    // handler removed before then is not called, and the handler itself runs while
                    // the lock is held.
                    if (notiHandlers.ContainsKey(message.scheme))
                        notiHandlers[message.scheme](message);
                    else
                        KGDebug.Warning("NotificationHandler::OnNotiMessage - Unregistered uri " + message.scheme);
                });
            });
        }
    }
}
