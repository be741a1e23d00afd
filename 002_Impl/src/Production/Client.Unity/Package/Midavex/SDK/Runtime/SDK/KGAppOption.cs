using System.Collections.Generic;
using Midavex.Base.Unity;
using Midavex.SDK.Internal;
using UnityEngine;

namespace Midavex.SDK
{
    public sealed class KGAppOption
    {
        public static bool isInReview
        {
            get
            {
                if (Application.isEditor)
                {
                    return Midavex.Impl.KGAppOption.isInReview;
                }

                return InterfaceBroker.RequestGet<bool>("Zinny://AppOption.isInReview");
            }
        }

        public static string gameServerAddress
        {
            get
            {
                if (Application.isEditor)
                {
                    return Midavex.Impl.KGAppOption.gameServerAddress;
                }

                var addr = InterfaceBroker.RequestGet<string>("Zinny://AppOption.getGameServerAddress");
                if(string.IsNullOrEmpty(addr)) return null;
                return addr;
            }
        }

        public static string cdnAddress
        {
            get
            {
                if (Application.isEditor)
                {
                    return Midavex.Impl.KGAppOption.cdnAddress;
                }

                var addr = InterfaceBroker.RequestGet<string>("Zinny://AppOption.getCDNAddress");
                if(string.IsNullOrEmpty(addr)) return null;
                return addr;
            }
        }

        /// <summary>
        /// 운영 정책 정보 조회
        /// </summary>
        ///
        /// <param name="key">조회 키 값</param>
        ///
        /// <returns>운영 정책 정보</returns>
        public static string GetValue(string key)
        {
            if (Application.isEditor)
            {
                return Midavex.Impl.KGAppOption.GetValue(key);
            }

            var uri = "Zinny://AppOption.getValue";
            var parameters = new Dictionary<string, object>
            {
                {"key", key}
            };
            var addr = InterfaceBroker.RequestGet<string>(uri, parameters);
            if(string.IsNullOrEmpty(addr)) return null;
            return addr;
        }
    }
}
