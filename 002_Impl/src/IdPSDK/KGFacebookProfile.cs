using Midavex.Base;
using System.Collections.Generic;

namespace Midavex.SDK
{
    /// <summary>
    /// <para>[Unity UI OBJECT]<br/>
    /// 페이스북 계정의 Idp 정보입니다.</para>
    /// <para>GameObject.SetActive() 메소드로 설정(그림을 보여주거나 2D Text의 Text속성을 변경)하여 사용하시면 됩니다.</para>
    /// </summary>
    public sealed class KGFacebookProfile : KGIdpProfile
    {
        /// <summary>
        /// A missing name or profileImageUrl reads as an empty string, not null. The base profile's
        /// idpUserId, idpAccessToken and idpCode fall back to null instead.
        /// </summary>
        private static readonly string keyName = "name";
        private static readonly string keyProfileImageUrl = "profileImageUrl";

        /// <summary>
        /// <para>Facebook 계정의 이름을 반환합니다.</para>
        /// </summary>
        public string name { get { return this.GetValueOrDefault<string, string>(keyName, ""); } }
        /// <summary>
        /// <para>Facebook 계정의 프로필 이미지 URL을 문자열로 반환합니다. 프로필 이미지는 Texture 클래스를 통해 바이트 배열로 변경할 수 있습니다.</para>
        /// </summary>
        public string profileImageUrl { get { return this.GetValueOrDefault<string, string>(keyProfileImageUrl, ""); } }

        /// <summary>
        /// KGIdpProfile.CreateProfile builds this when idpCode matches Facebook, compared ignoring
        /// case.
        /// </summary>
        internal KGFacebookProfile(Dictionary<string, object> dic) : base(dic) { }

        /// <summary>
        /// <para>개발자 확인용 KGFacebookProfile 디버그 메시지를 반환합니다.</para>
        /// </summary>
        public override string ToString()
        {
            // Unlike the base fields, name and profileImageUrl print as empty rather than
            // blank-by-null when absent.
            return $"<{GetType().Name}(" +
                        $"idpCode:{idpCode}" +
                        $", idpUserId:{idpUserId}" +
                        $", idpAccessToken:{idpAccessToken}" +
                        $", name:{name}" +
                        $", profileImageUrl:{profileImageUrl}" +
                    ")>";
        }
    }
}
