using System;
using System.Collections.Generic;

namespace Midavex.Base
{
    /// <summary>
    /// Result of an SDK call: status code, description and message.
    /// </summary>
    public class KGApiResult
    {
        public KGApiResult()
        {
        }

        public KGApiResult(Dictionary<string, object> dic)
        {
            if (dic == null)
                return;
            if (dic.ContainsKey("code"))
                code = Convert.ToInt32(dic["code"]);
            if (dic.ContainsKey("description"))
                description = (string)dic["description"];
            if (dic.ContainsKey("message"))
                message = (string)dic["message"];
        }

        public static KGApiResult Create(int code, string description)
        {
            return new KGApiResult() { code = code, description = description };
        }

        public virtual bool isSuccess { get { return code == KGResultCode.Success; } }
        public virtual int code { get; internal set; }
        public virtual string description { get; internal set; }
        public virtual string message { get; internal set; }
    }

    /// <summary>
    /// Result codes shared by every SDK part (Midavex.SDK.KGResultCode adds the rest).
    /// </summary>
    public class KGResultCode
    {
        public static readonly int Success = 200;
        public static readonly int ClientException = 4001;
    }
}
