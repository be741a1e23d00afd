using System;

namespace Midavex.SDK.IDP
{
    /// <summary>
    /// Every operation reports its outcome only through the bool callback, so callers must wait for
    /// it rather than read state right after the call.
    /// </summary>
    internal interface IDProvider
    {
		// @brief 인증 토큰 문자열
        string accessToken { get; }

        // @brief 카카오 유저 ID 문자열(숫자)
        string userId { get; }

        // @brief 로그인 여부
        bool isAuthorized { get; }

		// @brief 초기화
		// @param callback 초기화 완료 콜백
        void Initialize(Action<bool> callback);

		// @brief 로그인
		// @param callback 로그인 완료 콜백
        void Login(Action<bool> callback);

		// @brief 로그아웃
		// @param callback 로그아웃 완료 콜백
        void Logout(Action<bool> callback);

		// @brief 로그아웃 및 연결 끊기
		// @param callback 로그아웃 및 연결 끊기 완료 콜백
        void Unregister(Action<bool> callback);

		// @brief 토큰 리플레시
		// @param callback 
        void Refresh(Action<bool> callback);
    }
}
