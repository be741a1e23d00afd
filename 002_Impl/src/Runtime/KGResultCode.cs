namespace Midavex.SDK
{
    /// <summary>
    /// <para>호출의 성공 실패 여부를 반환합니다.</para>
    /// </summary>
    public class KGResultCode : Base.KGResultCode
    {
        /// <summary>
        /// <para>Http 200 OK with code = Success.</para>
        /// </summary>
        public static readonly int Success = 200;

        /// <summary>
        /// <para>Http 400 Bad Request.</para>
        /// </summary>
        public static readonly int BadRequest = 400;

        /// <summary>
        /// <para>Http 401 Unauthorized.</para>
        /// </summary>
        public static readonly int AuthFailure = 401;

        /// <summary>
        /// <para>Http 403 Forbidden.</para>
        /// </summary>
        public static readonly int Forbidden = 403;

        /// <summary>
        /// <para>Http 404 Not Found.</para>
        /// </summary>
        public static readonly int NotFound = 404;

        /// <summary>
        /// <para>Http 406 Not Acceptable with code = NotExistData.</para>
        /// </summary>
        public static readonly int NotExistData = 406;

        /// <summary>
        /// <para>Http 406 Not Acceptable with code = AlreadyUsedIDPAccount.</para>
        /// </summary>
        public static readonly int AlreadyUsedIDPAccount = 406;

        /// <summary>
        /// <para>Http 409 Conflict.</para>
        /// </summary>
        public static readonly int ConflictData = 409;

        /// <summary>
        /// <para>Http 500 InternalServerError.</para>
        /// </summary>
        public static readonly int InternalError = 500;

        /// <summary>
        /// <para>Http 503 Service Unavailable.</para>
        /// </summary>
        public static readonly int ServiceUnavailable = 503;

        /// <summary>
        /// <para>SDK 네트워크 관련 에러.</para>
        /// </summary>
        public static readonly int NetworkFailure = 1001;

        /// <summary>
        /// <para>Http 타임아웃.</para>
        /// </summary>
        public static readonly int ServerTimeout = 2001;

        /// <summary>
        /// <para>Http 서버 Exception.</para>
        /// </summary>
        public static readonly int ServerException = 2002;

        /// <summary>
        /// <para>Http Invalide response.</para>
        /// </summary>
        public static readonly int ServerInvalidResponse = 2003;

        /// <summary>
        /// <para>Http Connection failed.</para>
        /// </summary>
        public static readonly int ServerConnectionFailed = 2004;

        /// <summary>
        /// <para>초기화 실패.</para>
        /// </summary>
        public static readonly int InitializationFailed = 3000;

        /// <summary>
        /// <para>초기화 이전.</para>
        /// </summary>
        public static readonly int NotInitialized = 3001;

        /// <summary>
        /// <para>미인증된 호출.</para>
        /// </summary>
        public static readonly int NotAuthorized = 3002;

        /// <summary>
        /// <para>잘못된 인자.</para>
        /// </summary>
        public static readonly int InvalidParameter = 4000;

        /// <summary>
        /// <para>SDK 실행 예외.</para>
        /// </summary>
        public static readonly int ClientException = 4001;

        /// <summary>
        /// <para>잘못된 상태.</para>
        /// </summary>
        public static readonly int InvalidState = 4002;

        /// <summary>
        /// <para>함수 실행중 재호출 등의 에러.</para>
        /// </summary>
        public static readonly int InProgress = 4003;

        /// <summary>
        /// <para>IdP 인증 실패.</para>
        /// </summary>
        public static readonly int IdpAuthFailure = 4010;

        /// <summary>
        /// <para>미지원 함수.</para>
        /// </summary>
        public static readonly int NotSupported = 5001;

        /// <summary>
        /// <para>API를 찾을 수 없음.</para>
        /// </summary>
        internal static readonly int APINotExists = 6001;

        /// <summary>
        /// <para>월간 사용량 초과.</para>
        /// </summary>
        public static readonly int ExceedMonthlyUsage = 7001;

        /// <summary>
        /// <para>일간 사용량 초과.</para>
        /// </summary>
        public static readonly int ExceedDailyUsage = 7002;

        /// <summary>
        /// <para>Object Storage 용 최대 파일 용량 제한 초과.</para>
        /// </summary>
        public static readonly int ExceedMaxUploadSize = 7003;

        /// <summary>
        /// <para>Object Storage 용 최대 파일 수 제한 초과.</para>
        /// </summary>
        public static readonly int ExceedMaxUploadNumber = 7004;

        /// <summary>
        /// <para>메시지 수신 거부됨.</para>
        /// </summary>
        public static readonly int MessageSettingDisabled = 7101;

        /// <summary>
        /// <para>카카오 톡 미설치 (Android 에서 코드가 KGResultCode.ObnenixTalkNotInstalled 이면 카카오 스토어로 이동할 수 있는 UI 표현 권장)</para>
        /// </summary>
        public static readonly int ObnenixTalkNotInstalled = 7201;

        /// <summary>
        /// <para>사용자 취소.</para>
        /// </summary>
        public static readonly int UserCanceled = 9001;

        /// <summary>
        /// <para>SDK 초기화 실패, SDK 버전이 낮음.</para>
        /// </summary>
        public static readonly int AppTerminate = 9900;
        
        /// <summary>
        /// <para>기타 미분류 오류.</para>
        /// </summary>
        public static readonly int Failure = 9999;
    }
}
