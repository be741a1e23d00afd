using Midavex.Base.Unity;
using Midavex.Internal;
using Midavex.SDK.Internal;
using System;
using System.Collections.Generic;

namespace Midavex.SDK.Obnenix
{
    /// <summary>
    /// <para>Obnenix Talk 메시지(초대 메시지, 게임 메시지)와 메시지 수신 설정 기능을 제공합니다.</para>
    /// </summary>
    public sealed class KGObnenixTalkMessage
    {
        private static KGFuture<KGResult> _SendMessage(string uri, KGObnenixProfile receiver, string templateId, Dictionary<string, object> args, Action<KGResult> callback)
        {
            using (new Logger())
            {
                return InterfaceBroker.RequestAsync(uri, () =>
                {
                    var reqParams = new Dictionary<string, object>();
                    reqParams.Add("receiver", receiver.AsDictionary());
                    reqParams.Add("templateId", templateId);
                    reqParams.Add("args", args);
                    return reqParams;
                }, callback);
            }
        }

        /// <summary>
        /// <para>게임에 아직 가입하지 않은 친구에게 초대 메시지를 보냅니다.</para>
        /// </summary>
        public static void SendInviteMessage(KGObnenixProfile receiver, string templateId, Dictionary<string, object> args, KGResultCallback callback)
        {
            _SendMessage("Zinny://ObnenixTalkMessage.sendInviteMessage", receiver, templateId, args, (KGResult x) => { callback(x); });
        }

        /// <summary>
        /// <para>게임을 하는 친구에게 게임 메시지를 보냅니다.</para>
        /// </summary>
        public static void SendGameMessage(KGObnenixProfile receiver, string templateId, Dictionary<string, object> args, KGResultCallback callback)
        {
            _SendMessage("Zinny://ObnenixTalkMessage.sendGameMessage", receiver, templateId, args, (KGResult x) => { callback(x); });
        }

        /// <summary>
        /// <para>메시지 수신 설정 화면을 보여주고, 설정된 수신 허용 여부를 돌려줍니다.</para>
        /// </summary>
        public static void ShowAllowMessageSettingView(Action<KGResult, bool> callback)
        {
            using (new Logger())
            {
                InterfaceBroker.Request<bool>("Zinny://ObnenixTalkMessage.showAllowMessageSettingView",
                    () => { return new Dictionary<string, object>(); },
                    (content, resolver) => { resolver((bool)content["isAllowedMessage"]); },
                    callback);
            }
        }
    }
}
