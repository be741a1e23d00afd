using Midavex.Base.Unity;
using Midavex.Internal;
using Midavex.SDK.Internal;
using System;
using System.Collections.Generic;

namespace Midavex.SDK
{
    /// <summary>
    /// [Unity UI OBJECT]<br/>
    /// 게임 계정 서비스의 푸시 서비스를 연동하기 위한 클래스입니다.
    /// </summary>
    public sealed class KGPush
    {
        /// <summary>
        /// <para>게임에서 지원하는 광고 및 마케팅에 대한 푸시 수신 여부를 반환합니다. 광고성 푸쉬 수신 여부를 체크 한 뒤 게임 내 UI의 상태 체크에 사용하십시오.</para>
        /// </summary>
        /// <param name="pushOption">푸시 옵션항목입니다. 광고성 푸시 수신 여부만 설정 할 수 있습니다.</param>
        public static bool IsEnablePush(KGPushOption pushOption)
        {
            string method = "Zinny://Push.isEnablePush";
            Dictionary<string, object> contents = new Dictionary<string, object>();
            // The option's enum name is lowercased before sending. For example, a member named
            // AbCd goes out as "abcd".
            contents.Add("pushOption", pushOption.ToString().ToLower());

            // Returns the bool directly from RequestGet, unlike EnablePush, which reports through
            // a callback.
            return InterfaceBroker.RequestGet<bool>(method, contents);
        }

        private static KGFuture<KGResult> _EnablePush(KGPushOption pushOption, bool enable, Action<KGResult> callback)
        {
            using (Logger logger = new Logger())
            {
                return InterfaceBroker.RequestAsync("Zinny://Push.enablePush",
                     () =>
                     {
                         Dictionary<string, object> contents = new Dictionary<string, object>();
                         // Uses the same lowercased option form as IsEnablePush, so both calls
                         // name the option identically.
                         contents.Add("pushOption", pushOption.ToString().ToLower());
                         contents.Add("enable", enable);
                         return contents;
                     },
                     callback
                 );
            }
        }

        /// <summary>
        /// <para>게임에서 지원하는 광고 및 마케팅에 대한 푸시 수신 여부를 변경합니다.</para>
        /// </summary>
        /// <param name="pushOption">푸시 옵션항목입니다. 광고성 푸시 수신 여부만 설정 할 수 있습니다.</param>
        /// <param name="enable">푸시 수신 사용 여부입니다.</param>
        /// <param name="callback">이벤트 리스너. KGResultCallback 타입의 파라미터를 갖는 블럭입니다.</param>
        public static void EnablePush(KGPushOption pushOption, bool enable, KGResultCallback callback)
        {
            // A null callback throws NullReferenceException only when the result is delivered.
            _EnablePush(pushOption, enable, (KGResult x) => { callback(x); });
        }
    }
}
