using System.Collections.Generic;

namespace Midavex.SDK
{
    /// <summary>
    /// <para>[Unity UI OBJECT]<br/>
    /// 구글 계정의 Idp 정보입니다.</para>
    /// <para>GameObject.SetActive() 메소드로 설정(그림을 보여주거나 2D Text의 Text속성을 변경)하여 사용하시면 됩니다.</para>
    /// </summary>
    public sealed class KGGoogleProfile : KGIdpProfile
    {
        /// <summary>
        /// KGIdpProfile.CreateProfile builds this when idpCode matches Google, ignoring case. It
        /// adds no keys beyond the base profile's.
        /// </summary>
        internal KGGoogleProfile(Dictionary<string, object> dic) : base(dic) { }

        /// <summary>
        /// <para>개발자 확인용 KGGoogleProfile 디버그 메시지를 반환합니다.</para>
        /// </summary>
        public override string ToString()
        {
            return $"<{GetType().Name}(" +
                        $"idpCode:{idpCode}" +
                        $", idpUserId:{idpUserId}" +
                        $", idpAccessToken:{idpAccessToken}" +
                    ")>";
        }
    }
}
