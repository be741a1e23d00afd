// Stands in for MiniJSON (MiniJson.Deserialize / Serialize): a replacement handing to Newtonsoft.Json.
// Deserialize gives MiniJSON's shapes: Dictionary<string, object> for objects, List<object> for arrays,
// long for integers, double for other numbers, string, bool, null.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static class MiniJson
{
    public static object Deserialize(string json)
    {
        if (json == null)
        {
            return null;
        }
        try
        {
            var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None };
            return ToPlain(JToken.ReadFrom(reader));
        }
        catch (JsonReaderException)
        {
            return null;
        }
    }

    public static string Serialize(object obj)
    {
        return JsonConvert.SerializeObject(obj, Formatting.None);
    }

    static object ToPlain(JToken token)
    {
        switch (token.Type)
        {
            case JTokenType.Object:
                var dic = new Dictionary<string, object>();
                foreach (var p in (JObject)token)
                {
                    dic[p.Key] = ToPlain(p.Value);
                }
                return dic;
            case JTokenType.Array:
                var list = new List<object>();
                foreach (var item in (JArray)token)
                {
                    list.Add(ToPlain(item));
                }
                return list;
            case JTokenType.Integer:
                return (long)token;
            case JTokenType.Float:
                return (double)token;
            case JTokenType.Null:
            case JTokenType.Undefined:
                return null;
            case JTokenType.Boolean:
                return (bool)token;
            default:
                return (string)token;
        }
    }
}
