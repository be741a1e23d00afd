/*
 * Holds the URI, arguments and completion targets for one request; T is used only in the log text.
 * Produce passes a result to whichever of the callback and the future are set.
 */
using System;
using System.Collections.Generic;
using KGBase = Midavex.Base;
using KGUnity = Midavex.Base.Unity;

namespace Midavex.SDK.Internal
{
    internal class KGRequestContext<T>
    {
        public string uri { get; set; }
        public Dictionary<string, object> args { get; set; }

        // Callback part
        public Action<KGResult> callback { get; set; }
        public KGUnity.KGFuture<KGResult> futureWithoutContent { get; set; }

        // Option
        public bool isGetter { get; set; }

        public void Produce(KGResult result)
        {
            KGBase.KGDebug.Verbose("KGRequestContext<" + typeof(T).Name + ">::Produce : " + result);
            // Both targets run later on the main thread, not on the caller's thread, and the
            // callback runs before the future is produced.
            KGApplication.asyncManager.QueueOnMainThread(() =>
            {
                if (callback != null)
                    callback(result);
                if (futureWithoutContent != null)
                    futureWithoutContent.Produce(result);
            });
        }
    }
}
