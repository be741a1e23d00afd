using UnityEngine;

namespace EveryPang.OutGame
{
    /// <summary>
    /// 기기(네이티브) 기능
    /// </summary>
    public class NativeWrapper : SingletonMono<NativeWrapper>
    {
        /// <summary>
        /// 푸시 토큰. 데스크톱 플레이어에는 푸시 서비스가 없어 비어 있다.
        /// </summary>
        public string GetNotificationToken()
        {
            return string.Empty;
        }
    }
}
