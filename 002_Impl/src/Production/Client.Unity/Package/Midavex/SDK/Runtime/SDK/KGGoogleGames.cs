using System;
using System.Collections.Generic;
using Midavex.Internal;
using Midavex.SDK.Internal;

namespace Midavex.SDK
{
    public sealed class KGGoogleGames
    {
        /// <summary>
        /// 로그인 여부
        /// </summary>
        public static bool isLoggedIn
        {
            get
			{
				return InterfaceBroker.RequestGet<bool>("Zinny://GoogleGames.isLoggedIn");
            }
        }

        private static KGResult Login()
        {
            using (new Logger())
            {
                return InterfaceBroker.Request(
                    "Zinny://GoogleGames.login",
                    ()=>  { return new Dictionary<string, object> {}; }).Acquire();
            }
        }

        /// <summary>
        /// 로그인
        /// </summary>
        public static void Login(Action<KGResult> callback)
        {
            Async.RunAsync<KGResult>(()=> {return Login();}, callback);                    
        }

        private static KGResult Logout()
        {
            using (new Logger())
            {
                return InterfaceBroker.Request(
                    "Zinny://GoogleGames.logout",
                    ()=>  { return new Dictionary<string, object> {}; }).Acquire();
            }
        }

        /// <summary>
        /// 로그아웃
        /// </summary>
        public static void Logout(Action<KGResult> callback)
        {
            Async.RunAsync<KGResult>(()=> {return Logout();}, callback);                    
        }
    }
}
