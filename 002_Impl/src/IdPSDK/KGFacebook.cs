using Midavex.Internal;
using Midavex.SDK.Internal;
using System;
using System.Collections.Generic;

namespace Midavex.SDK.Facebook
{
    public enum KGFacebookHTTPMethod
    {
        GET = 0,
        KGFacebookHTTPMethodGET = GET,
    }

    public enum KGFacebookActionType
    {
        None = 0,
    }

    public delegate void KGResultWithFacebookIdsCallback(KGResult result, List<string> facebookIds);

    /// <summary>
    /// <para>Facebook Graph API 요청과 게임 요청 대화상자를 제공합니다.</para>
    /// </summary>
    public sealed class KGFacebook
    {
        /// <summary>
        /// <para>Graph API를 호출하고 응답(Dictionary&lt;string, object&gt;)을 돌려줍니다.</para>
        /// </summary>
        public static void ExecuteGraphRequest(string graphPath, Dictionary<string, string> parameters, KGFacebookHTTPMethod httpMethod, Action<KGResult, object> callback)
        {
            using (new Logger())
            {
                InterfaceBroker.Request<object>("Zinny://Facebook.executeGraphRequest",
                    () =>
                    {
                        var reqParams = new Dictionary<string, object>();
                        reqParams.Add("graphPath", graphPath);
                        reqParams.Add("parameters", parameters);
                        reqParams.Add("httpMethod", httpMethod.ToString());
                        return reqParams;
                    },
                    (content, resolver) => { resolver(content); },
                    callback);
            }
        }

        /// <summary>
        /// <para>게임 요청 대화상자를 보여주고, 요청을 받은 친구의 Facebook ID 목록을 돌려줍니다.</para>
        /// </summary>
        public static void ShowGameRequestDialog(List<string> to, string message, string objectId, KGFacebookActionType actionType, string data, string title, KGResultWithFacebookIdsCallback callback)
        {
            using (new Logger())
            {
                InterfaceBroker.Request<List<string>>("Zinny://Facebook.showGameRequestDialog",
                    () =>
                    {
                        var reqParams = new Dictionary<string, object>();
                        reqParams.Add("to", to);
                        reqParams.Add("message", message);
                        reqParams.Add("objectId", objectId);
                        reqParams.Add("actionType", actionType.ToString());
                        reqParams.Add("data", data);
                        reqParams.Add("title", title);
                        return reqParams;
                    },
                    (content, resolver) =>
                    {
                        var ids = new List<string>();
                        foreach (object id in (object[])content["facebookIds"])
                            ids.Add((string)id);
                        resolver(ids);
                    },
                    (KGResult x, List<string> y) => { callback(x, y); });
            }
        }
    }
}
