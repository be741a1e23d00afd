/*
 * Turns JSON replies from the native bridges into one KGRawResult shape for the three wire
 * formats. Each CreateFromProtocol method keeps the raw string, parses a JSON array with KGJson
 * and reads fields by their position in that array. If anything throws (bad JSON, a missing index
 * or key, or an element of the wrong type), the whole result is replaced by CreateFromException.
 * That result carries the ClientException code and the exception message, tagged V1, with no raw
 * string. Because the constructor is private, every instance comes from one of these factory
 * methods.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Midavex.Base;

namespace Midavex.SDK.Internal
{
    /// <summary>
    /// These are the tags stored in KGRawResult.protocolVersion and reported by each broker's
    /// protocolVersion property.
    /// </summary>
    internal sealed class ProtocolVersion
    {
        public static readonly string V1 = "V1";
        public static readonly string V2 = "V2";
        public static readonly string Compact = "compact";
    }

    internal class KGRawResult 
    {
        public string rawString { get; private set; }
        public int txNo { get; private set; }
        public int code { get; private set; }
        public string scheme { get; private set; }
        public string description { get; private set; }
        public string message { get; private set; }
        public Dictionary<string, object> content { get; private set; }
        public string protocolVersion { get; private set; }

        /// <summary>
        /// Only the Compact and V2 parsers set scheme, so a V1 result is never treated as a
        /// notification.
        /// </summary>
        public bool isNotiMessage {
            get {
                return scheme != null && scheme.StartsWith("Noti://");
            }
        }

        /// <summary>
        /// The Compact layout is [scheme, content]; code is always set to 200 with a fixed
        /// description, and message stays null.
        /// </summary>
        public static KGRawResult CreateFromProtocolCompact(string json)
        {
            KGDebug.Verbose("KGRawResult::CreateFromProtocolCompact : " + json);

            KGRawResult result = new KGRawResult(ProtocolVersion.Compact);
            result.rawString = json;
            try
            {
                List<object> response = KGJson.JsonToObject<List<object>>(json);
                result.scheme = (string)response[0];
                result.content = (Dictionary<string, object>)response[1];
                result.code = 200;
                result.description = "No description provided";
            }
            catch (Exception e)
            {
                result = CreateFromException(e);
            }

            return result;
        }
        /// <summary>
        /// The V1 layout is [code, description, content?, message?]; for example, [200, "ok"] gives
        /// code 200, an empty content dictionary and message "".
        /// </summary>
        public static KGRawResult CreateFromProtocolV1(string json)
        {
            KGDebug.Verbose("KGRawResult::CreateFromProtocolV1 : " + json);

            KGRawResult result = new KGRawResult(ProtocolVersion.V1);
            result.rawString = json;
            try
            {
                List<object> response = KGJson.JsonToObject<List<object>>(json);
                // This is an unboxing cast, so it succeeds only if KGJson boxes the number as an
                // int; any other numeric type throws and leads to the exception result.
                result.code = (int)response[0];
                result.description = (string)response[1];
                if (response.Count >= 3)
                {
                    result.content = (Dictionary<string, object>)response[2];
                }
                else {
                    result.content = new Dictionary<string, object>();
                }

                if (response.Count >= 4)
                    result.message = (string)response[3];
                else
                    result.message = "";
            }
            catch (Exception e)
            {
                result = CreateFromException(e);
            }

            return result;
        }

        /// <summary>
        /// The V2 layout is [scheme, body, attributes]; body must contain "txNo", attributes must
        /// contain "status", and "desc" and "message" stay null when they are absent.
        /// </summary>
        public static KGRawResult CreateFromProtocolV2(string json)
        {
            KGDebug.Verbose("KGRawResult::CreateFromProtocolV2 : " + json);

            KGRawResult result = new KGRawResult(ProtocolVersion.V2);
            result.rawString = json;
            try
            {
                List<object> response = KGJson.JsonToObject<List<object>>(json);
                Dictionary<string, object> body = (Dictionary<string, object>)response[1];
                Dictionary<string, object> attributes = (Dictionary<string, object>)response[2];

                // A missing "status" key throws KeyNotFoundException, which turns the whole reply
                // into a ClientException result.
                result.code = (int)attributes["status"];
                if (attributes.ContainsKey("desc"))
                    result.description = (string)attributes["desc"];
                if (attributes.ContainsKey("message"))
                    result.message = (string)attributes["message"];
                if (attributes.ContainsKey("content"))
                    result.content = (Dictionary<string, object>)attributes["content"];
                else
                    result.content = new Dictionary<string, object>();

                result.txNo = (int)body["txNo"];
                result.scheme = (string)response[0];
            }
            catch (Exception e)
            {
                result = CreateFromException(e);
            }

            return result;
        }

        /// <summary>
        /// Its rawString and message are left null, and its content is empty rather than null, so
        /// callers can read content without a null check.
        /// </summary>
        public static KGRawResult CreateFromException(Exception e)
        {
            KGRawResult result = new KGRawResult(ProtocolVersion.V1);
            result.code = KGResultCode.ClientException;
            result.description = e.Message;
            result.content = new Dictionary<string, object>();
            Debug.LogException(e);
            return result;
        }

        /// <summary>
        /// Unlike the parsers, this stores content exactly as given, so the content of the result
        /// can be null.
        /// </summary>
        public static KGRawResult CreateFromRawData(int code, string description, Dictionary<string, object> content, string message = null)
        {
            KGRawResult result = new KGRawResult(ProtocolVersion.V1);
            result.code = code;
            result.description = description;
            result.content = content;
            result.message = message;
            return result;
        }

        private KGRawResult(string protocolVersion)
        {
            this.protocolVersion = protocolVersion;
        }
    }
}
