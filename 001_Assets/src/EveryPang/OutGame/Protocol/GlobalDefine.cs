namespace EveryPang.OutGame
{
    /// <summary>
    /// 서버 에러 코드 중 WWWResponse 가 따로 처리하는 것들 (WWWDefine.ErrorType 값)
    /// </summary>
    public static class GlobalDefine
    {
        // 앱 종료
        public const int WWW_CHECK_SERVER_ID = (int)WWWDefine.ErrorType.ERROR_VERSION_NONEXIST;   // 910 서버(버전) 확인 실패
        public const int WWW_USER_INFO = (int)WWWDefine.ErrorType.ERROR_NOT_LOGIN;                 // 22 유저 정보 없음
        public const int WWW_OTHER_USIM_LOGIN = (int)WWWDefine.ErrorType.ERROR_UKEY;               // 6 다른 기기에서 로그인 (ukey 불일치)
        public const int WWW_TRANSACTION_UP = (int)WWWDefine.ErrorType.ERROR_DB;                   // 980 트랜잭션 실패

        // 골드샵
        public const int WWW_GOLD_ZERO_ERROR = (int)WWWDefine.ErrorType.ERROR_GOLD;                // 9
        // 루비샵
        public const int WWW_NOT_ENOUGH_RUBY = (int)WWWDefine.ErrorType.ERROR_RUBY;                // 23
        // 하트샵
        public const int WWW_MAX_HEART = (int)WWWDefine.ErrorType.ERROR_HEART;                     // 26
        public const int WWW_HEART_NOT_ENOUGH_ERROR = (int)WWWDefine.ErrorType.ERROR_GAME_HEART;   // 211
    }
}
