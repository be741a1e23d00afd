/*
 * Parses a response body into TResponse and routes it to one of three abstract hooks. OnSuccess
 * first records the raw text through Packet. A parse failure then goes to OnError with the shared
 * parse-error object, and the raw text is also passed to WWWRequest.Requestcheck_d. Otherwise
 * CheckError decides between OnError and OnCompleted.
 */
using System;
using UnityEngine;

namespace EveryPang.OutGame
{
    public abstract class AbPacket<TResponse> : Packet where TResponse : BaseProtocolClient
    {
        public System.Type CastingType { get; set; }

        public override void OnSuccess(string text)
        {
            base.OnSuccess(text);

            TResponse response = default(TResponse);

            Debug.Log("<color=green>OnSucess : " + text + "</color>");

            try
            {
                response = LitJson.JsonMapper.ToObject<TResponse>(text);
            }
            catch (Exception e)
            {
                Debug.Log("<color=red>Json Parsing Error : " + text + "</color>");
                Debug.Log("<color=red>Json Parsing Error Exception : " + e.Message + "</color>");
                //Error
                OnError(BaseProtocolClient.ERRORJSONPARSIONG);
                //아이디가 이상하거나 초기화 하지 않은 유저정보
                WWWRequest.Requestcheck_d(text);

                return;
            }

            // The as cast only upcasts, since TResponse is constrained to BaseProtocolClient.
            if (CheckError(response as BaseProtocolClient))
            {
                //에러 있을때
                OnError(response as BaseProtocolClient);
            }
            else
            {
                //정상적으로 받았을때
                OnCompleted(response);
            }
        }

        public abstract bool CheckError(BaseProtocolClient data);
        public abstract void OnError(BaseProtocolClient data);
        public abstract void OnCompleted(TResponse data);
    }
}
