using Midavex.Base;
using System.Collections.Generic;

namespace Midavex.SDK
{
    /// <summary>
    /// [Unity UI OBJECT]<br/>
    /// 게임 계정 서비스의 요청 결과를 전달하는 객체로, API Response 정보를 담고 있습니다.
    /// </summary>
    public class KGResult : KGApiResult
    {
        /// <summary>
        /// Leaves code, description and message at their base defaults.
        /// </summary>
        internal KGResult()
        {

        }

        /// <summary>
        /// Sets only code and description. message is not assigned here.
        /// </summary>
        internal KGResult(int code, string description)
        {
            this.code = code;
            this.description = description;
        }

        /// <summary>
        /// code, description and message come from the dictionary handed to the base constructor.
        /// </summary>
        internal KGResult(Dictionary<string, object> dic) : base(dic)
        {

        }

        /// <summary>
        /// <para>개발자 확인용 KGResult 디버그 메시지를 반환합니다.</para>
        /// </summary>
        public override string ToString()
        {
            // Prints code, description and message. A null description or message prints as an
            // empty string.
            return string.Format("<KGResult(code:{0}, description:{1}, message:{2})>",
                    code,
                    description,
                    message
            );
        }

        /// <summary>
        /// <para>호출의 성공 실패 여부를 반환합니다.</para>
        /// </summary>
        public override bool isSuccess { get { return base.isSuccess; } }
        /// <summary>
        /// <para>수행된 작업의 결과 코드를 반환합니다.</para>
        /// <para>Http 요청 시 Response Status Code 를 따릅니다.</para>
        /// </summary>
        public override int code { get { return base.code; } }
        /// <summary>
        /// <para>수행된 작업의 결과 코드에 대한 상세 내용을 반환합니다.</para>
        /// </summary>
        public override string description { get { return base.description; } }
        /// <summary>
        /// <para>수행된 작업의 결과 메시지를 반환합니다.</para>
        /// </summary>
        public override string message { get { return base.message; } }
    }
}
