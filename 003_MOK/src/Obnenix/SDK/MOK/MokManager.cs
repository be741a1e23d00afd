/*
 * Subscribes to and unsubscribes from a world through InterfaceBroker requests. Each public method
 * runs its private synchronous counterpart on Async.RunAsync and hands the resulting KGResult to
 * the callback.
 */
using System;
using System.Collections.Generic;
using Midavex.SDK;
using Midavex.SDK.Internal;

namespace Midavex.SDK
{

    public sealed class MokManager
    {
        private static KGResult Subscribe(String worldId)
        {
            return InterfaceBroker.Request("Mok://MokManager.subscribe", () => new Dictionary<string, object>
                {
                    { "worldId", worldId}
                }
            ).Acquire();

        }

        public static void Subscribe(String worldId, Action<KGResult> callback)
        {
            Async.RunAsync(() => Subscribe(worldId), callback);
        }

        /// <summary>
        /// Sends an empty payload, so no world is named when unsubscribing.
        /// </summary>
        private static KGResult Unsubscribe()
        {
            return InterfaceBroker.Request("Mok://MokManager.unsubscribe", () => new Dictionary<string, object>
                {
                }
            ).Acquire();
        }

        public static void Unsubscribe(Action<KGResult> callback)
        {
            Async.RunAsync(() => Unsubscribe(), callback);
        }
    }
}
