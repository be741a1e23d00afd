using System;

namespace Midavex.SDK.Internal
{
    /// <summary>
    /// request 인터페이스
    /// </summary>
    internal interface IRequestable
    {
        /// <summary>
        /// Returns the raw result directly, unlike AsynchronousRequest, which delivers it through
        /// its callback.
        /// </summary>
        KGRawResult SynchronousRequest<T>(KGRequestContext<T> ctx, KGRawRequest req);
        
        void AsynchronousRequest<T>(KGRequestContext<T> ctx, KGRawRequest req, Action<KGRawResult> callback);
        
        /// <summary>
        /// Handlers are keyed by uri; UnregisterNotiHandler takes the same uri string to remove
        /// one.
        /// </summary>
        void RegisterNotiHandler(String uri, Action<KGRawResult> callback);

        void UnregisterNotiHandler(String uri);


        /// <summary>
        /// <p> 비동기 HTTP 요청을 지원하는지 여부를 확인한다. </p>
        /// </summary>
        /// <returns><c>true</c> if is async supported; otherwise, <c>false</c>.</returns>
        Boolean isAsyncSupported { get; }

        /// <summary>
        /// <p> 프로토콜 버젼을 읽어온다. </p>
        /// </summary>
        String protocolVersion { get; }
    }
}
