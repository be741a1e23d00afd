using Midavex.Base;
using Midavex.SDK.Internal;
using System;
using System.Collections.Generic;

namespace Midavex.SDK
{
    /// <summary>
    /// <para>[Unity UI OBJECT]<br/>
    /// 카카오 서비스 계정의 Idp 정보입니다.</para>
    /// <para>GameObject.SetActive() 메소드로 설정(그림을 보여주거나 2D Text의 Text속성을 변경)하여 사용하시면 됩니다.</para>
    /// </summary>
    public sealed class KGObnenixProfile : KGIdpProfile
    {
        /// <summary>
        /// keyIsMessageAllowed maps to the wire key "isAllowedMessage", with the words in a
        /// different order. The string value is what the payload must use.
        /// </summary>
        private static readonly string keyNickname = "nickname";
        private static readonly string keyThumbnailImageUrl = "thumbnailImageUrl";
        private static readonly string keyCountryISO = "countryISO";
        private static readonly string keyObnenixTalkOS = "obnenixTalkOS";
        private static readonly string keyRemainingInviteCount = "remainingInviteCount";
        private static readonly string keyRemainingGroupMessageCount = "remainingGroupMessageCount";
        private static readonly string keyIsMessageAllowed = "isAllowedMessage";
        private static readonly string keyIsAppRegistered = "isAppRegistered";
        private static readonly string keyServiceUserId = "serviceUserId";
        private static readonly string keyUuid = "uuid";

        /// <summary>
        /// <para>카카오톡 사용자 닉네임.</para>
        /// </summary>
        public string nickname { get { return this.GetValueOrDefault<string, string>(keyNickname, null); } }
        /// <summary>
        /// <para>카카오톡 사용자 프로필 이미지 주소.</para>
        /// </summary>
        public string thumbnailImageUrl { get { return this.GetValueOrDefault<string, string>(keyThumbnailImageUrl, null); } }
        /// <summary>
        /// Getters below fall back to 0, false or KGOSType.Unknown. A missing key therefore reads
        /// the same as a real zero or false.
        /// </summary>
        private string countryISO { get { return this.GetValueOrDefault<string, string>(keyCountryISO, null); } }
        /// <summary>
        /// <para>카카오톡 OS 정보.</para>
        /// </summary>
        public KGOSType obnenixTalkOS { get { return this.GetValueOrDefault<string, KGOSType>(keyObnenixTalkOS, KGOSType.Unknown); } }
        /// <summary>
        /// <para>남은 초대 횟수.</para>
        /// </summary>
        public int remainingInviteCount { get { return this.GetValueOrDefault<string, int>(keyRemainingInviteCount, 0); } }
        /// <summary>
        /// <para>남은 메시지 송신 횟수.</para>
        /// </summary>
        public int remainingGroupMessageCount { get { return this.GetValueOrDefault<string, int>(keyRemainingGroupMessageCount, 0); } }
        /// <summary>
        /// <para>메시지 송신 허용 여부.</para>
        /// </summary>
        public bool isAllowedMessage { get { return this.GetValueOrDefault<string, bool>(keyIsMessageAllowed, false); } }
        /// <summary>
        /// <para>카카오 서비스 앱 등록 여부.</para>
        /// </summary>
        public bool isAppRegistered { get { return this.GetValueOrDefault<string, bool>(keyIsAppRegistered, false); } }
        /// <summary>
        /// <para>카카오 사용자 번호.</para>
        /// </summary>
        public long serviceUserId { get { return this.GetValueOrDefault<string, long>(keyServiceUserId, 0); } }
        /// <summary>
        /// <para>사용자 UUID.</para>
        /// </summary>
        public string uuid { get { return this.GetValueOrDefault<string, string>(keyUuid, null); } }


        /// <summary>
        /// The same constructor builds both the signed-in profile and each friend entry returned by
        /// the two loaders below.
        /// </summary>
        internal KGObnenixProfile(Dictionary<string, object> dic) : base(dic) { }

        /// <summary>
        /// <para>개발자 확인용 KGObnenixProfile 디버그 메시지를 반환합니다.</para>
        /// </summary>
        public override string ToString()
        {
            return $"<{GetType().Name}(" +
                        $"idpCode:{idpCode}" +
                        $", idpUserId:{idpUserId}" +
                        $", idpAccessToken:{idpAccessToken}" +
                        $", nickname:{nickname}" +
                        $", serviceUserId:{serviceUserId.ToString()}" +
                        $", uuid:{uuid}" +
                        $", thumbnailImageUrl:{thumbnailImageUrl}" +
                        $", isAppRegistered:{isAppRegistered.ToString()}" +
                        $", isAllowedMessage:{isAllowedMessage.ToString()}" +
                        $", obnenixTalkOS:{obnenixTalkOS.ToString()}" +
                        $", remainingInviteCount:{remainingInviteCount}" +
                        $", remainingGroupMessageCount:{remainingGroupMessageCount}" +
                    ")";
        }

        /// <summary>
        /// offset and limit go to the native side as given. No range check happens here.
        /// </summary>
        private static void _LoadInvitableFriendProfiles(int offset, int limit, Action<KGResult, int, List<KGObnenixProfile>> callback)
        {
            InterfaceBroker.Request<int, List<KGObnenixProfile>>("Zinny://ObnenixProfile.loadInvitableFriendProfiles",
                () =>
                {
                    Dictionary<string, object> contents = new Dictionary<string, object>();
                    contents.Add("offset", offset);
                    contents.Add("limit", limit);
                    return contents;
                },
                (contents, resolver) =>
                {
                    List<KGObnenixProfile> items = new List<KGObnenixProfile>();
                    
                    // contents must hold the obnenixProfiles key, or the indexer throws. A present
                    // null value yields an empty list. A value that is not object[] fails the
                    // cast.
                    object[] obnenixProfiles = (object[])contents["obnenixProfiles"];

                    if (obnenixProfiles != null && obnenixProfiles.Length != 0)
                    {
                        // Every element must be a Dictionary<string, object>. The typed foreach
                        // casts each one and throws InvalidCastException otherwise.
                        foreach (Dictionary<string, object> p in obnenixProfiles)
                            items.Add(new KGObnenixProfile(p));
                    }
                    // totalCount is the count reported by the server, not items.Count.
                    // Convert.ToInt32 accepts long or double payload values (a long 35 gives 35)
                    // and turns null into 0. It throws OverflowException outside the int range.
                    resolver(Convert.ToInt32(contents["totalCount"]), items);
                },
                callback
            );
        }

        /// <summary>
        /// <para>게임을 플레이하는 사용자가 나와 카카오톡 게임 초대 메시지 API 를 사용해 초대할 수 있는 친구 목록을 카카오톡 API 서버로부터 가져옵니다.</para>
        /// <para>Android에서만 지원됩니다. iPhone에서 사용시 KGResultCode.NotSupported = 5001 을 리턴합니다.</para>
        /// <para>해당 목록에는 초대 메시지를 받은 후 아직 게임에 접속하지 않은 친구들도 포함됩니다.</para>
        /// </summary>
        /// <param name="offset">목록을 가져올 시작 위치.</param>
        /// <param name="limit">목록을 가져올 개수. 최대 20명</param>
        /// <param name="callback">이벤트 리스너. KGResultCallbackWithObnenixProfiles 타입의 파라미터를 갖는 블럭입니다.</param>
        public static void LoadInvitableFriendProfiles(int offset, int limit, KGResultCallbackWithObnenixProfiles callback)
        {
            // The user callback is wrapped in an Action. A null callback throws only when the
            // result arrives.
            _LoadInvitableFriendProfiles(offset, limit,
                (KGResult x, int y, List<KGObnenixProfile> z) => { callback(x, y, z); }
            );
        }

        /// <summary>
        /// Same request and parsing as _LoadInvitableFriendProfiles. Only the endpoint differs.
        /// </summary>
        private static void _LoadRecommendedInvitableFriendProfiles(int offset, int limit, Action<KGResult, int, List<KGObnenixProfile>> callback)
        {
            InterfaceBroker.Request<int, List<KGObnenixProfile>>("Zinny://ObnenixProfile.loadRecommendedInvitableFriendProfiles",
                () =>
                {
                    Dictionary<string, object> contents = new Dictionary<string, object>();
                    contents.Add("offset", offset);
                    contents.Add("limit", limit);
                    return contents;
                },
                (contents, resolver) =>
                {
                    List<KGObnenixProfile> items = new List<KGObnenixProfile>();

                    // As above, a missing key throws, and a null array gives an empty list.
                    object[] obnenixProfiles = (object[])contents["obnenixProfiles"];

                    if (obnenixProfiles != null && obnenixProfiles.Length != 0)
                    {
                        foreach (Dictionary<string, object> p in obnenixProfiles)
                            items.Add(new KGObnenixProfile(p));
                    }
                    // totalCount is converted with the same rules as in
                    // _LoadInvitableFriendProfiles.
                    resolver(Convert.ToInt32(contents["totalCount"]), items);
                },
                callback
            );
        }

        /// <summary>
        /// <para>게임을 플레이하는 사용자가 나와 카카오톡 게임 초대 메시지 API 를 사용해 초대할 수 있는 친구 목록을 카카오톡 API 서버로부터 가져옵니다.</para>
        /// <para> (iOS 만 해당) 게임을 초대하도록 장려하는 메시지를 표시할 때 사용할 수 있습니다.</para>
        /// <para> 목록에는 초대 메시지를 받은 후 아직 게임에 접속하지 않은 친구들도 포함됩니다.</para>
        /// <para> Android에서 사용시 KGResultCode.NotSupported = 5001 을 리턴합니다.</para>
        /// </summary>
        /// <param name="offset">목록을 가져올 시작 위치.</param>
        /// <param name="limit">목록을 가져올 개수. 최대 20명</param>
        /// <param name="callback">이벤트 리스너. KGResultCallbackWithObnenixProfiles 타입의 파라미터를 갖는 블럭입니다.</param>
        public static void LoadRecommendedInvitableFriendProfiles(int offset, int limit, KGResultCallbackWithObnenixProfiles callback)
        {
            _LoadRecommendedInvitableFriendProfiles(offset, limit, 
                (KGResult x, int y, List<KGObnenixProfile> z) => { callback(x, y, z); }
            );
        }
    }
}
