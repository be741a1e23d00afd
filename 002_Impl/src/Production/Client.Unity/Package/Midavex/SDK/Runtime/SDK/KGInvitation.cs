using System;
using System.Collections.Generic;
using Midavex.Internal;
using Midavex.SDK.Internal;

namespace Midavex.SDK
{
    class KGInvitation
    {
        private static KGResult ShowShareCouponPopup()
        {
            using (new Logger())
            {
                return InterfaceBroker.Request(
                    "Zinny://Invitation.showShareCouponPopup",
                    ()=>  { return new Dictionary<string, object> {}; }).Acquire();
            }
        }

        /// <summary>
        /// 친구 초대 쿠폰 공유 팝업
        /// </summary>
        ///
        /// <param name="callback">실행 결과</param>
        public static void ShowShareCouponPopup(Action<KGResult> callback)
        {
            Async.RunAsync<KGResult>(()=> {return ShowShareCouponPopup();}, callback);
        }
        private static void _ShowInvitationWebView(Action<KGResult, string> callback)
        {
            using (new Logger())
            {
                InterfaceBroker.Request<string>(
                    "Zinny://Invitation.showInvitationWebView",
                    ()=>  { return new Dictionary<string, object> {}; },
                    (content, resolver)=>
                    {
                        resolver((string) content["deepLinkUrl"]);
                    },
                    callback);
            }
        }
        /// <summary>
        /// 게임 초대 웹뷰 표시
        /// </summary>
        ///
        /// <param name="callback">실행 결과</param>
        public static void ShowInvitationWebView(Action<KGResult, string> callback)
        {
            _ShowInvitationWebView(callback);
        }
    }
}
