using Midavex.Base;
using Midavex.Base.Unity;
using Midavex.Internal;
using Midavex.SDK.Internal;
using System;
using System.Collections.Generic;

namespace Midavex.SDK
{
    /// <summary>
    /// <para>[Unity UI OBJECT]<br/>
    /// 접속 중인 IDP 계정의 기본 정보입니다.</para>
    /// <para>GameObject.SetActive() 메소드로 설정(그림을 보여주거나 각종 UI 컴포넌트)하여 사용하시면 됩니다.</para>
    /// </summary>
    [Serializable]
    public class KGIdpProfile : KGObject<string, object>
    {
        private static readonly string keyAccessToken = "idpAccessToken";
        private static readonly string keyUserId = "idpUserId";
        private static readonly string keyIdpCode = "idpCode";
        private static readonly string keyClientId = "clientId";
        private static readonly string keySdkVer = "sdkVer";
        private static readonly string keyOculusAppId = "oculusAppId";
        private static readonly string keyOculusAppSecret = "oculusAppSecret";
        private static readonly string keyNonce = "nonce";

        /// <summary>
        /// <para>IDP 제공 서비스에서 발급한 AccessToken입니다. IDP 토큰 관리가 필요 할 경우 사용 할 수 있습니다.</para>
        /// </summary>
        public string idpAccessToken { get { return this.GetValueOrDefault<string, string>(keyAccessToken, null); } }
        /// <summary>
        /// <para>IDP 제공 서비스에서 제공하는 유저 ID 입니다. IDP 유저 ID가 필요할 경우 사용할 수 있습니다.</para>
        /// </summary>
        public string idpUserId { get { return this.GetValueOrDefault<string, string>(keyUserId, null); } }
        /// <summary>
        /// Reads the same idpCode entry as the idpCode property, but converted to KGIdpCode. It
        /// falls back to Guest when the key is missing.
        /// </summary>
        private KGIdpCode idpCodeEnum { get { return this.GetValueOrDefault<string, KGIdpCode>(keyIdpCode, KGIdpCode.Guest); } }
        /// <summary>
        /// <para>로그인에 사용된 IDP 코드입니다.</para>
        /// </summary>
        public string idpCode { get { return this.GetValueOrDefault<string, string>(keyIdpCode, null); } }

        /// <summary>
        /// create a IdpProfile object. and return the IdpProfile object.
        /// </summary>
        /// <param name="dic">Dictionary for generating idpProfile.</param>
        public static KGIdpProfile CreateProfile(Dictionary<string, object> dic)
        {
            // dic must contain idpCode. The indexer throws KeyNotFoundException when the key is
            // absent, and a non-string value fails the cast with InvalidCastException.
            string idpCode = (string)dic[keyIdpCode];

            // Codes compare ordinally ignoring case, so "guest", "Guest" and "GUEST" all map to
            // KGGuestProfile.
            if (string.Equals(idpCode, KGIdpCodeString.Guest, StringComparison.OrdinalIgnoreCase))
                return new KGGuestProfile(dic);
            if (string.Equals(idpCode, KGIdpCodeString.Facebook, StringComparison.OrdinalIgnoreCase))
                return new KGFacebookProfile(dic);
            if (string.Equals(idpCode, KGIdpCodeString.Google, StringComparison.OrdinalIgnoreCase))
                return new KGGoogleProfile(dic);
            if (string.Equals(idpCode, KGIdpCodeString.Obnenix, StringComparison.OrdinalIgnoreCase))
                return new KGObnenixProfile(dic);
            if (string.Equals(idpCode, KGIdpCodeString.AppleGameCenter, StringComparison.OrdinalIgnoreCase))
                return new KGAppleGameCenterProfile(dic);
            // Oculus has no subclass of its own and yields a plain KGIdpProfile.
            if (string.Equals(idpCode, KGIdpCodeString.Oculus, StringComparison.OrdinalIgnoreCase))
                return new KGIdpProfile(dic);

            // Any other code, including a null value under idpCode, ends here instead of producing
            // a base profile.
            throw new InvalidOperationException("unknown idp code : " + idpCode);
        }

        internal KGIdpProfile()
        {
        }

        /// <summary>
        /// The short keys userId and accessToken are written after the base constructor runs. When
        /// both spellings are present, the short key's value is what idpUserId and idpAccessToken
        /// return.
        /// </summary>
        internal KGIdpProfile(Dictionary<string, object> dic) : base(dic)
        {
            if (dic.ContainsKey("userId")) this[keyUserId] = dic["userId"];
            if (dic.ContainsKey("accessToken")) this[keyAccessToken] = dic["accessToken"];
        }

        /// <summary>
        /// <para>개발자 확인용 KGIdpProfile 디버그 메시지를 반환합니다.</para>
        /// </summary>
        public override string ToString()
        {
            return $"<KGIdpProfile(" +
                        $"idpCode:{idpCode}" +
                        $", idpUserId:{idpUserId}" +
                        $", idpAccessToken:{idpAccessToken}" +
                    ")>";
        }

        private static KGResult _RefreshLocalIdpProfile()
        {
            // Sends an empty request and passes no response parser, so only the KGResult comes
            // back.
            return InterfaceBroker.Request("Zinny://IdpProfile.refreshLocalIdpProfile",
                () =>
                {
                    return new Dictionary<string, object>();
                },
                null
            ).Acquire();
        }

        /// <summary>
        /// <para>로컬에 저장된 IDP 인증 토큰을 서버 정보로 갱신합니다.</para>
        /// <para>결과값이 KGResultCode.NotSupported = 5001 인 경우 지원하지 않습니다.</para>
        /// </summary>
        /// <param name="callback">이벤트 리스너. KGResultCallback 타입의 파라미터를 갖는 블럭입니다.</param>
        public static void RefreshLocalIdpProfile(KGResultCallback callback)
        {
            // The callback receives the KGResult from _RefreshLocalIdpProfile. A null callback
            // throws NullReferenceException when the result is delivered, not at this call.
            Async.RunAsync(() =>
            {
                return _RefreshLocalIdpProfile();
            },
            (KGResult x) => { callback(x); });
        }
    }
}
