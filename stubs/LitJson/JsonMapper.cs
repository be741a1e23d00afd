// Stands in for LitJson (JsonMapper, JsonData): a replacement handing to Newtonsoft.Json.
// Mapped like LitJson: public fields and public properties; objects and nested objects are made
// anew on import (no merging into defaults); untyped JSON becomes JsonData.
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LitJson
{
    public static class JsonMapper
    {
        static readonly JsonSerializerSettings sSettings = new JsonSerializerSettings
        {
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            DateParseHandling = DateParseHandling.None,
        };

        public static string ToJson(object obj)
        {
            return JsonConvert.SerializeObject(obj, Formatting.None, sSettings);
        }

        public static JsonData ToObject(string json)
        {
            var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None };
            return new JsonData(JToken.ReadFrom(reader));
        }

        public static T ToObject<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, sSettings);
        }
    }

    // An untyped JSON value (object, array or scalar) as LitJson reads it.
    public class JsonData
    {
        readonly JToken mToken;

        internal JsonData(JToken token)
        {
            mToken = token;
        }

        public JsonData this[int index]
        {
            get { return new JsonData(((JArray)mToken)[index]); }
        }

        public string ToJson()
        {
            return mToken.ToString(Formatting.None);
        }

        public override string ToString()
        {
            return mToken.Type == JTokenType.String ? (string)mToken : ToJson();
        }
    }
}
