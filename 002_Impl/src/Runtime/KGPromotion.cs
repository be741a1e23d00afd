using Midavex.Base;
using Midavex.Base.Unity;
using Midavex.Internal;
using Midavex.SDK.Internal;
using System;
using System.Collections.Generic;

namespace Midavex.SDK
{
    /// <summary>
    /// [Unity UI OBJECT]<br/>
    /// 게임에서 진행 중인 프로모션 정보입니다.
    /// <para>프로모션 정보는 게임 내 아이템과 보상 등을 지급하는 데 사용됩니다.
    /// 관리자 페이지에서 설정한 프로모션 정보들은 SDK를 통해 조회 할 수 있습니다.</para>
    /// <para>속성들을 GameObject.SetActive() 메소드로 설정(그림을 보여주거나 2D Text의 Text속성을 변경)하여 사용하시면 됩니다.</para>
    /// </summary>
    [Serializable]
    public sealed class KGPromotion : KGObject<string, object>
    {
        /// <summary>
        /// Portrait and landscape map to the wire keys verticalImageUrl and horizontalImageUrl.
        /// Changing the key strings breaks reading the payload.
        /// </summary>
        private static readonly string keySequence = "seq";
        private static readonly string keyName = "name";
        private static readonly string keyBeginTime = "beginTime";
        private static readonly string keyEndTime = "endTime";
        private static readonly string keyLinkUrl = "linkUrl";
        private static readonly string keyPortraitImageUrl = "verticalImageUrl";
        private static readonly string keyLandscapeImageUrl = "horizontalImageUrl";
        private static readonly string keyApplyType = "applyType";

        /// <summary>
        /// When a key is missing, sequence, beginTime and endTime read as -1, strings as null, and
        /// applyType as None. So -1 marks an absent value, not a real time.
        /// </summary>
        internal KGPromotion(Dictionary<string, object> dic) : base(dic)
        {

        }

        /// <summary>
        /// <para>프로모션의 실행 순서입니다.</para>
        /// </summary>
        public int sequence { get { return this.GetValueOrDefault<string, int>(keySequence, -1); } }
        /// <summary>
        /// <para>프로모션 명입니다.</para>
        /// </summary>
        public string name { get { return this.GetValueOrDefault<string, string>(keyName, (string)null); } }
        /// <summary>
        /// <para>프로모션의 시작 일시입니다.(UTC 기준)</para>
        /// </summary>
        public long beginTime { get { return this.GetValueOrDefault<string, long>(keyBeginTime, -1); } }
        /// <summary>
        /// <para>프로모션의 종료 일시입니다.(UTC 기준)</para>
        /// </summary>
        public long endTime { get { return this.GetValueOrDefault<string, long>(keyEndTime, -1); } }
        /// <summary>
        /// <para>프로모션의 바로가기 URL 입니다.(예: 프로모션 상품 구매 화면, 프로모션 공지 화면 등)</para>
        /// </summary>
        public string linkUrl { get { return this.GetValueOrDefault<string, string>(keyLinkUrl, (string)null); } }
        /// <summary>
        /// <para>프로모션의 세로 프로모션 이미지 주소(3:4 비율)를 반환합니다. 이미지 파일은 Texture 클래스를 통해 바이트 배열로 변경할 수 있습니다.</para>
        /// </summary>
        public string portraitImageUrl { get { return this.GetValueOrDefault<string, string>(keyPortraitImageUrl, (string)null); } }
        /// <summary>
        /// <para>프로모션의 가로 프로모션 이미지 주소(4:3 비율)를 반환합니다. 이미지 파일은 Texture 클래스를 통해 바이트 배열로 변경할 수 있습니다.</para>
        /// </summary>
        public string landscapeImageUrl { get { return this.GetValueOrDefault<string, string>(keyLandscapeImageUrl, (string)null); } }
        /// <summary>
        /// <para>프로모션 적용 방식을 반환합니다. 프로모션 적용 방식은 KGPromotionApplyType에 정의되어 있습니다.</para>
        /// </summary>
        public KGPromotionApplyType applyType { get { return this.GetValueOrDefault<string, KGPromotionApplyType>(keyApplyType, KGPromotionApplyType.None); } }

        private static void _ShowStartingPromotionPopups(Action<KGResult, string> callback)
        {
            using (Logger logger = new Logger())
            {
                // deepLinkUrl is shared by the two lambdas below. The content handler stores it
                // and the result handler reports it. It stays null if no content was handled.
                string deepLinkUrl = null;
                InterfaceBroker.RequestAsync("Zinny://Promotion.showStartingPromotionPopups",
                    () =>
                    {
                        return new Dictionary<string, object>();
                    },   
                    content =>
                    {
                        // The value must be a string or null, or the cast throws. A missing
                        // deepLinkUrl key throws KeyNotFoundException.
                        deepLinkUrl = (string)content["deepLinkUrl"];
                    },
                    result =>
                    {
                        // A null callback is skipped here. The public wrapper always passes a
                        // non-null lambda, though, so a null user callback fails inside that
                        // lambda instead.
                        if (callback != null) callback(result, deepLinkUrl);
                    }
                );
            }
        }

        /// <summary>
        /// <para>게임의 인트로 시점에 광고 및 프로모션 정보를 팝업으로 보여줍니다. 게임 시작 시점에 호출하십시오.</para>
        /// <para>홈페이지의 프로모션 서비스에서 설정한 광고 및 프로모션이 노출됩니다.</para>
        /// <para> * 게임 시작시점 (광고 + 프로모션) : 게임 인트로 시점에 광고와 프로모션을 팝업으로 표시합니다.</para>
        /// <para> * 게임 종료 시점 (프로모션) : 접속 종료 시점의 5분 전에 프로모션을 팝업으로 표시합니다. ※ 5분 미만인 경우 호출 불가능</para>
        /// <para>광고/프로모션 팝업이 존재하지 않는 경우 결과값은 KGResultCode.NotExistData = 406</para>
        /// </summary>
        /// <param name="callback">이벤트 리스너. KGResultWithDeepLinkUrlCallback 타입의 파라미터를 갖는 블럭입니다.</param>
        public static void ShowStartingPromotionPopups(KGResultWithDeepLinkUrlCallback callback)
        {
            // The callback receives the result together with the deep link URL, which may be null.
            _ShowStartingPromotionPopups((KGResult x, string y) => { callback(x, y); });
        }

        /// <summary>
        /// Same flow as _ShowStartingPromotionPopups, against the ending-popup endpoint.
        /// </summary>
        private static void _ShowEndingPromotionPopup(Action<KGResult, string> callback)
        {
            using (Logger logger = new Logger())
            {
                string deepLinkUrl = null;
                InterfaceBroker.RequestAsync("Zinny://Promotion.showEndingPromotionPopup",
                    () =>
                    {
                        return new Dictionary<string, object>();
                    },
                    content =>
                    {
                        // Same rules as the starting popup: the key must exist and hold a string
                        // or null.
                        deepLinkUrl = (string)content["deepLinkUrl"];
                    },
                    result =>
                    {
                        // Reports whatever deep link the content handler stored, or null.
                        if (callback != null) callback(result, deepLinkUrl);
                    }
                );
            }
        }

        /// <summary>
        /// <para>게임의 Exit 시점에 광고 및 프로모션 정보를 팝업으로 보여줍니다. 게임 종료 시점에 호출하십시오.</para>
        /// <para>홈페이지의 프로모션 서비스에서 설정한 광고 및 프로모션이 노출됩니다.</para>
        /// <para> * 게임 시작시점 (광고 + 프로모션) : 게임 인트로 시점에 광고와 프로모션을 팝업으로 표시합니다.</para>
        /// <para> * 게임 종료 시점 (프로모션) : 접속 종료 시점의 5분 전에 프로모션을 팝업으로 표시합니다. ※ 5분 미만인 경우 호출 불가능</para>
        /// <para>광고/프로모션 팝업이 존재하지 않는 경우 결과값은 KGResultCode.NotExistData = 406</para>
        /// </summary>
        /// <param name="callback">이벤트 리스너. KGResultWithDeepLinkUrlCallback 타입의 파라미터를 갖는 블럭입니다.</param>
        public static void ShowEndingPromotionPopups(KGResultWithDeepLinkUrlCallback callback)
        {
            _ShowEndingPromotionPopup((KGResult x, string y) => { callback(x, y); });
        }

        private static void _LoadPromotions(KGPromotionType type, Action<KGResult, List<KGPromotion>> callback)
        {
            InterfaceBroker.Request<List<KGPromotion>>("Zinny://Promotion.loadPromotions",
                () =>
                {
                    Dictionary<string, object> contents = new Dictionary<string, object>();
                    // The enum name is sent as is. KGPush, by contrast, lowercases its option.
                    contents.Add("promotionType", type.ToString());
                    return contents;
                },
                (contents, resolver) =>
                {
                    List<KGPromotion> promotions = new List<KGPromotion>();
                    // contents must hold a non-null promotions array. A missing key throws
                    // KeyNotFoundException, and a null value throws NullReferenceException on
                    // Length.
                    if (((object[])contents["promotions"]).Length != 0)
                    {
                        // Each element must be a Dictionary<string, object>, or the typed foreach
                        // throws InvalidCastException.
                        foreach (Dictionary<string, object> p in (object[])contents["promotions"])
                            promotions.Add(new KGPromotion(p));
                        
                    }
                    resolver(promotions);
                },
                callback
            );
        }

        private static void LoadPromotions(KGPromotionType type, Action<KGResult, List<KGPromotion>> callback)
        {
            _LoadPromotions(type, callback);
        }

        private static void _LoadEndingPromotion(Action<KGResult, KGPromotion> callback)
        {
            InterfaceBroker.Request<KGPromotion>("Zinny://Promotion.loadEndingPromotion",
                () =>
                {
                    return new Dictionary<string, object>();
                },
                (contents, resolver) =>
                {
                    // A missing or null promotion resolves to null instead of failing, so the
                    // callback can receive a null KGPromotion.
                    if (contents.ContainsKey("promotion") && contents["promotion"] != null)
                    {
                        resolver(new KGPromotion((Dictionary<string, object>)contents["promotion"]));
                    }
                    else resolver(null);
                },
                callback
            );
        }

        private static void LoadEndingPromotion(Action<KGResult, KGPromotion> callback)
        {
            _LoadEndingPromotion(callback);
        }

        /// <summary>
        /// Sends this promotion, in its dictionary form, under the key promotion.
        /// </summary>
        private KGFuture<KGResult> _Apply(Action<KGResult> callback)
        {
            using (Logger logger = new Logger())
            {
                return InterfaceBroker.RequestAsync("Zinny://Promotion.apply",
                     () =>
                     {
                         Dictionary<string, object> contents = new Dictionary<string, object>();
                         contents.Add("promotion", this.AsDictionary());
                         return contents;
                     },
                     callback
                 );
            }
        }

        private void Apply(Action<KGResult> callback)
        {
            // The future returned by _Apply is dropped. Completion is reported only through
            // callback.
            Async.RunAsync(() => { _Apply(callback); });
        }
    }
}
