/*
 * Loads the SDK's editor and runtime settings from a JSON file and keeps them in one shared
 * object. The static constructor calls LoadSharedData, which reads the JSON either as a Resources
 * text asset or straight from disk. It deserializes the JSON into this class, then rebuilds
 * several nested sections from a second, dictionary-shaped parse. Each serialized private field
 * has a public static twin, and the matching instance property setter writes both, so the static
 * copies follow values assigned through those properties.
 */
namespace Midavex.SDK.Editor
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Midavex.Base;
    using UnityEngine;

    [Serializable]
    public class KGSharedData
    {
        /// <summary>
        /// Holds the single loaded settings object. It is assigned only by LoadSharedData, through
        /// the private setter of the instance property, and stays null if loading fails before
        /// deserialization finishes.
        /// </summary>
        public static KGSharedData _instance;

        /// <summary>
        /// Pattern repeated for every setting: the private field is what gets serialized, and the
        /// static twin below it changes only when the instance property setter runs. Anything that
        /// writes the private field directly, such as a serializer, leaves the static twin
        /// unchanged.
        /// </summary>
        [SerializeField, HideInInspector]
        private GoogleInjectionData _google;
        public static GoogleInjectionData Google;
        [SerializeField, HideInInspector]
        private FacebookInjectionData _facebook;
        public static FacebookInjectionData Facebook;
        [SerializeField, HideInInspector]
        private bool _usePush;
        public static bool UsePush;
        [SerializeField, HideInInspector]
        private bool _useObnenix;
        public static bool UseObnenix;
        [SerializeField, HideInInspector]
        private bool _useFacebook;
        public static bool UseFacebook;
        [SerializeField, HideInInspector]
        private bool _useFacebookNative;
        public static bool UseFacebookNative;
        [SerializeField, HideInInspector]
        private bool _useGoogle;
        public static bool UseGoogle;
        [SerializeField, HideInInspector]
        private bool _useGoogleNative;
        public static bool UseGoogleNative;
        [SerializeField, HideInInspector]
        private NZMutableConfiguration _configuration;
        public static NZMutableConfiguration Configuration;
        [SerializeField, HideInInspector]
        private NZEditorSDKConfiguration _editorSDKConfiguration;
        public static NZEditorSDKConfiguration EditorSDKConfiguration;
        [SerializeField, HideInInspector]
        private KGEtcSDKConfiguration _etcSDKConfiguration;
        public static KGEtcSDKConfiguration EtcSDKConfiguration;
        [SerializeField, HideInInspector]
        private KGSdkDevelopConfiguration _sdkDevelopConfiguration;
        public static KGSdkDevelopConfiguration SdkDevelopConfiguration;
        [SerializeField, HideInInspector]
        private bool _useSimulation;
        public static bool UseSimulation;
        [SerializeField, HideInInspector]
        private string _simPath;
        public static string SimPath;
        [SerializeField, HideInInspector]
        private List<string> _permissions;
        public static List<string> Permissions;
        [SerializeField, HideInInspector]
        private bool _customManifest;
        public static bool CustomManifest;

        /// <summary>
        /// The setter is private, so only code in this class can replace the loaded instance.
        /// Nothing outside the class can clear it to force a reload.
        /// </summary>
        public static KGSharedData instance
        {
            get
            {
                if (_instance == null)
                    return null;

                return _instance;
            }

            private set
            {
                _instance = value;
            }
        }

        public GoogleInjectionData google
        {
            get
            {
                return _google;
            }

            set
            {
                _google = value;
                Google = value;
            }
        }

        public FacebookInjectionData facebook
        {
            get
            {
                return _facebook;
            }

            set
            {
                _facebook = value;
                Facebook = value;
            }
        }

        public bool usePush
        {
            get
            {
                return _usePush;
            }

            set
            {
                _usePush = value;
                UsePush = value;
            }
        }

        public bool useObnenix
        {
            get
            {
                return _useObnenix;
            }

            set
            {
                _useObnenix = value;
                UseObnenix = value;
            }
        }

        public bool useFacebook
        {
            get
            {
                return _useFacebook;
            }

            set
            {
                _useFacebook = value;
                UseFacebook = value;
            }
        }

        public bool useFacebookNative
        {
            get
            {
                return _useFacebookNative;
            }

            set
            {
                _useFacebookNative = value;
                UseFacebookNative = value;
            }
        }

        public bool useGoogle
        {
            get
            {
                return _useGoogle;
            }

            set
            {
                _useGoogle = value;
                UseGoogle = value;
            }
        }

        public bool useGoogleNative
        {
            get
            {
                return _useGoogleNative;
            }

            set
            {
                _useGoogleNative = value;
                UseGoogleNative = value;
            }
        }

        public NZMutableConfiguration configuration
        {
            get
            {
                return _configuration;
            }

            set
            {
                _configuration = value;
                Configuration = value;
            }
        }

        public NZEditorSDKConfiguration editorSDKConfiguration
        {
            get
            {
                return _editorSDKConfiguration;
            }

            set
            {
                _editorSDKConfiguration = value;
                EditorSDKConfiguration = value;
            }
        }

        public KGEtcSDKConfiguration etcSDKConfiguration
        {
            get
            {
                return _etcSDKConfiguration;
            }

            set
            {
                _etcSDKConfiguration = value;
                EtcSDKConfiguration = value;
            }
        }

        public KGSdkDevelopConfiguration sdkDevelopConfiguration
        {
            get
            {
                return _sdkDevelopConfiguration;
            }

            set
            {
                _sdkDevelopConfiguration = value;
                SdkDevelopConfiguration = value;
            }
        }

        public bool useSimulation
        {
            get
            {
                return _useSimulation;
            }

            set
            {
                _useSimulation = value;
                UseSimulation = value;
            }
        }

        public string simPath
        {
            get
            {
                return _simPath;
            }

            set
            {
                _simPath = value;
                SimPath = value;
            }
        }

        /// <summary>
        /// LoadSharedData replaces a null list here with an empty one, so after a successful load
        /// this is never null.
        /// </summary>
        public List<string> permissions
        {
            get
            {
                return _permissions;
            }

            set
            {
                _permissions = value;
                Permissions = value;
            }
        }

        public bool customManifest
        {
            get
            {
                return _customManifest;
            }

            set
            {
                _customManifest = value;
                CustomManifest = value;
            }
        }

        /// <summary>
        /// Loads the settings once and fills instance. With loadByResource true it reads the text
        /// asset "Midavex/KGSharedData" through Resources. Otherwise it reads
        /// "Assets/Resources/Midavex/KGSharedData.json" from the project folder, which only exists
        /// in the editor. Errors are logged and not rethrown, so callers must check instance for
        /// null.
        /// </summary>
        public static void LoadSharedData(bool loadByResource = true)
        {
            if (!Application.isEditor) Debug.Log("LoadSharedData : " + loadByResource);
            try
            {
                // Once an instance exists, any further call returns here and does nothing,
                // whichever source is requested.
                if (instance != null)
                    return;
            }
            catch (Exception ex)
            {
                Debug.Log("LoadSharedData::Exception : " + ex);
                Debug.LogException(ex);
            }

            try
            {
                string json = "";
                if (loadByResource)
                    json = Resources.Load<TextAsset>("Midavex/KGSharedData").text;
                else
                    json = File.ReadAllText("Assets/Resources/Midavex/KGSharedData.json");

                string strJson = json;
                // instance is assigned before the sections below are rebuilt. If a later step
                // throws, instance stays non-null but only partly rebuilt, and later calls return
                // early at the check above.
                instance = KGJson.JsonToObject<KGSharedData>(strJson);

                // This second parse gives raw nested dictionaries. The sections below are read
                // from it by key, instead of using the values from the typed deserialization.
                Dictionary<string, object> dic = KGJson.JsonToObject<Dictionary<string, object>>(strJson);

                if (instance.permissions == null)
                    instance.permissions = new List<string>();

                // This is to solve instance is entire proxied in Mono
                instance.configuration = new NZMutableConfiguration();
                // Each key is read with the dictionary indexer and a hard cast. A missing key
                // throws KeyNotFoundException and a value of the wrong type throws
                // InvalidCastException, and both land in the catch below.
                Dictionary<string, object> config = (Dictionary<string, object>)dic["configuration"];
                instance.configuration.appId = (string)config["appId"];
                instance.configuration.appSecret = (string)config["appSecret"];
                instance.configuration.appVersion = (string)config["appVersion"];
                instance.configuration.market = (string)config["market"];
                // debugLevel is stored as the enum member's name. For example, "Verbose" parses to
                // KGDebugLevel.Verbose, while an unknown name makes Enum.Parse throw.
                instance.configuration.debugLevel = (KGConfiguration.KGDebugLevel)Enum.Parse(typeof(KGConfiguration.KGDebugLevel), (string)config["debugLevel"]);
                instance.configuration.serverType = (string)config["serverType"];
                instance.configuration.isCustomMarket = (bool)config["isCustomMarket"];

                instance.editorSDKConfiguration = new NZEditorSDKConfiguration();
                config = (Dictionary<string, object>)dic["editorSDKConfiguration"];
                instance.editorSDKConfiguration.deviceKey = (string)config["deviceKey"];
                instance.editorSDKConfiguration.useCustomDeviceKey = (bool)config["useCustomDeviceKey"];

                // This is to solve instance is entire proxied in Mono
                instance.facebook = new FacebookInjectionData();
                Dictionary<string, object> facebookDic = (Dictionary<string, object>)dic["facebook"];

                // JSON arrays come back as object[]. Each element is cast to string, so a
                // non-string entry throws.
                object[] obj = (object[])facebookDic["permissions"];
                instance.facebook.permissions = obj.Select(x => (string)x).ToList();
                instance.facebook.appKey = (string)facebookDic["appKey"];
                instance.facebook.appTitle = (string)facebookDic["appTitle"];

                // etc
                instance.etcSDKConfiguration = new KGEtcSDKConfiguration();
                Dictionary<string, object> etcDic = (Dictionary<string, object>)dic["etcSDKConfiguration"];

                // The indexer above already throws when the key is absent, so this check only
                // covers a key whose value is JSON null. In that case both receiver lists stay
                // empty from the constructor.
                if (etcDic != null)
                {
                    object[] objNames = (object[])etcDic["receiverNames"];
                    instance.etcSDKConfiguration.receiverNames = objNames.Select(x => (string)x).ToList();

                    object[] objValues = (object[])etcDic["receiverValues"];
                    instance.etcSDKConfiguration.receiverValues = objValues.Select(x => (string)x).ToList();
                }

                instance.sdkDevelopConfiguration = new KGSdkDevelopConfiguration();
                Dictionary<string, object> sdkDevelopDic = (Dictionary<string, object>)dic["sdkDevelopConfiguration"];
                // As with the section above, this covers only an explicit null, and
                // useIOSTestAppAutoSetting then keeps its constructor default of false.
                if (sdkDevelopDic != null)
                {
                    instance.sdkDevelopConfiguration.useIOSTestAppAutoSetting = (bool)sdkDevelopDic["useIOSTestAppAutoSetting"];
                }

                // The full JSON is dumped only on device builds and only when debugLevel is
                // Verbose.
                if (!Application.isEditor)
                {
                    if (instance.configuration.debugLevel == KGConfiguration.KGDebugLevel.Verbose)
                    {
                        string secret = instance.configuration.appSecret;
                        // string.Replace throws ArgumentException on an empty search string, hence
                        // the check. For example, with appSecret "abc", every "abc" in the JSON is
                        // logged as "****".
                        KGDebug.Verbose(string.IsNullOrEmpty(secret) ? strJson : strJson.Replace(secret, "****"));
                    }
                }
            }
            catch (Exception e)
            {
                // Reached on a missing asset or file, malformed JSON, or any missing or mistyped
                // key. instance may be null here, or set but only partly rebuilt.
                Debug.LogError("Failed to load KGSharedData : " + e);
                Debug.LogException(e);

                Debug.LogError("Please set up SDK first. (Menu -> Obnenix -> ConfigureSDK)");
            }
        }

        /// <summary>
        /// Runs once, before the first use of any static member. It loads from Resources, the
        /// default of LoadSharedData.
        /// </summary>
        static KGSharedData()
        {
            LoadSharedData();
        }

        private bool initialized = false;

        /// <summary>
        /// The only work here is the log line and setting initialized. It runs for every object
        /// created, including the one deserialization builds.
        /// </summary>
        public KGSharedData()
        {
            if (initialized)
            {
                KGDebug.Verbose("AlreadyInitialized");
            }
            else
            {
                if (!Application.isEditor) KGDebug.Verbose("Initialize KGSharedData");
                initialized = true;
            }
        }

        [Serializable]
        public class GoogleInjectionData
        {
            public string urlScheme;
            public string clientID;
            public List<string> permissions;
            public string webappClientId;

            /// <summary>
            /// Starts with an empty permissions list, so a newly constructed object never holds
            /// null there.
            /// </summary>
            public GoogleInjectionData()
            {
                permissions = new List<string>();
            }
        }

        [Serializable]
        public class FacebookInjectionData
        {
            public string appKey;
            public string appTitle;
            public List<string> permissions;

            public FacebookInjectionData()
            {
                permissions = new List<string>();
            }
        }

        [Serializable]
        public class NZMutableConfiguration
        {
            public string appId;
            public string appSecret;
            public string appVersion;
            public string market;
            public KGConfiguration.KGDebugLevel debugLevel;
            public bool isCustomMarket;
            public string serverType;
        }

        [Serializable]
        public class NZEditorSDKConfiguration
        {
            public bool useCustomDeviceKey;
            public string deviceKey;
        }

        [Serializable]
        public class KGEtcSDKConfiguration
        {
            /// <summary>
            /// Filled from the JSON arrays receiverNames and receiverValues in LoadSharedData. Both
            /// stay empty when that section is null.
            /// </summary>
            public List<string> receiverNames;
            public List<string> receiverValues;

            public KGEtcSDKConfiguration()
            {
                receiverNames = new List<string>();
                receiverValues = new List<string>();
            }
        }

        [Serializable]
        public class KGSdkDevelopConfiguration
        {
            public bool useIOSTestAppAutoSetting;

            public KGSdkDevelopConfiguration()
            {
                useIOSTestAppAutoSetting = false;
            }
        }
    }
}
