using UnityEngine;

namespace Midavex.SDK {
    using Midavex.Base;
    using Midavex.SDK.Internal;
    using System.Collections.Generic;

    /// <summary>
    /// The KGInternalAPI class provides methods only allowed to use in KG. 
    /// </summary>
    public sealed class KGInternalAPI
    {
        public static string ObjectToJson(object obj)
        {
            return KGJson.ObjectToJson(obj);
        }

        public static Type JsonToObject<Type>(string json)
        {
            return KGJson.JsonToObject<Type>(json);
        }

        /// <summary>
        /// Builds the result from a dictionary with the keys "code", "description" and "message".
        /// </summary>
        public static KGResult CreateResult(int code, string description, string message)
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("code", code);
            dict.Add("description", description);
            dict.Add("message", message);

            return new KGResult(dict);
        }

        /// <summary>
        /// Deletes Promotion Skip Data in the Local Device.
        /// </summary>
        public static void DeleteSkipDataInLocalDevice()
        {
            InterfaceBroker.RequestGet<bool>("Zinny://Internal.deletePromotionSkipData");
        }

        public static long GetAccessTokenExpiryTime()
        {
            // The editor returns a fixed value without calling the broker.
            if (Application.isEditor)
            {
                return 43200000;
            }
            else
            {
                return InterfaceBroker.RequestGet<long>("Zinny://Internal.getAccessTokenExpiryTime", new Dictionary<string, object>());
            }
        }

        /// <summary>
        /// This interface is used to change language code.
        /// </summary>
        /// <remarks>
        /// BETA Feature. This interface is supported only Android native sdk. 
        /// </remarks>
        /// <param name="languageCode">
        /// Format of languageCode is like "en" or "ko".
        /// </param> 
        public static void SetLanguageCode(string languageCode)
        {
            // On other platforms the call does nothing and reports nothing.
            if (Application.platform == RuntimePlatform.Android)
            {
                InterfaceBroker.Request("Zinny://Internal.setLanguageCode", () =>
                {
                    Dictionary<string, object> parameters = new Dictionary<string, object>();
                    parameters.Add("languageCode", languageCode);
                    return parameters;
                },
                null);
            }
        }

        /// <summary>
        /// This interface is used to change country code.
        /// </summary>
        /// <remarks>
        /// BETA Feature. This interface is supported only Android native sdk. 
        /// </remarks>
        /// <param name="countryCode">
        /// Format of countryCode is like "JP" or "KR".
        /// </param> 
        public static void SetCountryCode(string countryCode)
        {
            // On other platforms the call does nothing and reports nothing.
            if (Application.platform == RuntimePlatform.Android)
            {
                InterfaceBroker.Request("Zinny://Internal.setCountryCode", () =>
                {
                    Dictionary<string, object> parameters = new Dictionary<string, object>();
                    parameters.Add("countryCode", countryCode);
                    return parameters;
                },
                null);
            }
        }

        public static string GetLocalPushToken()
        {
            // The editor gets an empty string without calling the broker.
            if (Application.isEditor)
                return "";

            return InterfaceBroker.RequestGet<string>("Zinny://Internal.getLocalPushToken", new Dictionary<string, object>());
        }
    }
}
