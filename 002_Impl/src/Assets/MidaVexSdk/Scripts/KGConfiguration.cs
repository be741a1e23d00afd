/*
 * Wraps a string-keyed dictionary from the native side as typed, read-only settings for SDK setup.
 * Each property looks up its key on every read and uses a default when the key is absent: null for
 * the strings, Real for the server type, Verbose for the debug level and false for the framework
 * flag. openAPIUrl picks the service endpoint from serverType.
 */
using System;
using Midavex.Base;
using System.Collections.Generic;

namespace Midavex.SDK
{
    /// <summary>
    /// 게임 초기화에 필요한 정보 수록.
    /// </summary>
    [Serializable]
    public sealed class KGConfiguration : KGObject<string, object>
    {
        static readonly string keyAppId = "appId";

        public string appId { get { return this.GetValueOrDefault<string, string>(keyAppId, null); } }

        static readonly string keyAppSecret = "appSecret";

        public string appSecret { get { return this.GetValueOrDefault<string, string>(keyAppSecret, null); } }

        static readonly string keyAppVersion = "appVersion";

        public string appVersion { get { return this.GetValueOrDefault<string, string>(keyAppVersion, null); } }

        static readonly string keyMarket = "market";

        public string market { get { return this.GetValueOrDefault<string, string>(keyMarket, null); } }

        static readonly string keyServerType = "serverType";

        /// <summary>
        /// A missing key gives Real, so the production endpoint is used unless another type is set.
        /// </summary>
        public KGServerType serverType { get { return this.GetValueOrDefault<string, KGServerType>(keyServerType, KGServerType.Real); } }

        static readonly string keyDebugLevel = "debugLevel";
                
        /// <summary>
        /// Defaults to Verbose, the most detailed level, when the key is absent.
        /// KGApplication.Awake maps each member by name onto KGDebug.LogLevel, not by number.
        /// </summary>
        public KGDebugLevel debugLevel { get { return this.GetValueOrDefault<string, KGDebugLevel>(keyDebugLevel, KGConfiguration.KGDebugLevel.Verbose); } }

        static readonly string keyUseGameFramework = "useGameFramework";

        public bool useGameFramework { get { return this.GetValueOrDefault<string, bool>(keyUseGameFramework, false); } }

        /// <summary>
        /// 서버의 종류.
        /// </summary>
        public enum KGServerType
        {
            Alpha,
            Sandbox,
            QA,
            Real,
        }

        public enum KGDebugLevel
        {
            None,
            Verbose,
            Debug,
            Error,
        }

        internal string openAPIUrl
        {
            get
            {
                // Reads serverType once per branch test. Any value outside the four named members
                // gets the same endpoint as Real.
                if (serverType == KGServerType.Alpha)
                    return "https://alpha-openapi.gameservice.example/service";
                else if (serverType == KGServerType.Sandbox)
                    return "https://sb-openapi.gameservice.example/service";
                else if (serverType == KGServerType.QA)
                    return "https://qa-openapi.gameservice.example/service";
                else if (serverType == KGServerType.Real)
                    return "https://openapi.gameservice.example/service";
                else
                    return "https://openapi.gameservice.example/service";
            }
        }

        internal KGConfiguration()
            : base()
        {
        }

        /// <summary>
        /// Used by KGApplication.configuration to wrap the dictionary fetched from the native side.
        /// </summary>
        internal KGConfiguration(Dictionary<string, object> dic)
            : base(dic)
        {
        }
    }
}
