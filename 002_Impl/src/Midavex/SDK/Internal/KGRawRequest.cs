/*
 * Builds the JSON payload for a native SDK call from a scheme and a content dictionary, in one of
 * two array layouts. Each request gets a random transaction number when it is created, and
 * protocol V2 includes that number.
 */
using System;
using System.Collections.Generic;

namespace Midavex.SDK.Internal
{
    using Base;
    internal class KGRawRequest
    {
        public string scheme { get; set; }
        public int txNo { get; set; }
        public Dictionary<string, object> content { get; set; }

        /// <summary>
        /// One shared generator for all requests. System.Random is not thread-safe, so it is
        /// accessed only under syncLock.
        /// </summary>
        private static readonly System.Random random = new System.Random();

        private static readonly object syncLock = new object();

        public KGRawRequest()
        {
            //Create random transaction number
            lock (syncLock)
            {
                // Random.Next gives a value from 0 up to int.MaxValue - 1. The number is random
                // rather than counted, so two requests can share one.
                txNo = random.Next();
            }
        }

        /// <summary>
        /// Produces a two-element array, scheme then content, and emits content as-is even when it
        /// is null.
        /// </summary>
        public string BuildForProtocolV1()
        {
            List<object> requestJson = new List<object>()
            {
                scheme,
                content
            };


            var strJson = KGJson.ObjectToJson(requestJson);
            return strJson;
        }

        public string BuildForProtocolV2()
        {
            List<object> requestJson = new List<object>()
            {
                scheme,
                new Dictionary<string, object>()
                {
                    {"txNo", this.txNo}
                },
                content != null ? content : new Dictionary<string, object>()
            };

            var result= KGJson.ObjectToJson(requestJson);
            return result;
        }
    }
}
