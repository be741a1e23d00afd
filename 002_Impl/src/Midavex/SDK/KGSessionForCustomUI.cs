/*
 * Performs login, account linking, logout and unregistration for games with their own login UI.
 * Each public method lowercases or passes its arguments to a private helper, and the helper
 * returns a KGFuture that the public method discards. Login and connect always send a
 * SessionForCustomUI request through InterfaceBroker. Logout and unregister use the KGSession
 * unity account path when KGSession.unityAccount is set, and send a broker request otherwise.
 */
namespace Midavex.SDK
{
    using Midavex.Base;
    using Midavex.Internal;
    using Midavex.Internal.Services;
    using Midavex.SDK.Internal;
    using System.Collections.Generic;
    using Midavex.Base.Unity;

    /// <summary>
    /// KGSessionForCustomUI is class used to login and logout.
    /// </summary>
    public sealed class KGSessionForCustomUI
    {
        private static KGFuture<KGResult> _Login(string idpCode, System.Action<KGResult> callback)
        {
            using (new Logger())
            {
                return InterfaceBroker.RequestAsync("Zinny://SessionForCustomUI.login", () =>
                {
                    Dictionary<string, object> parameters = new Dictionary<string, object>();
                    parameters.Add("idpCode", idpCode);
                    return parameters;
                },
                    (result) =>
                    {
                        // After a successful login, Crashlytics.playerId is set from the current
                        // player, if there is one, before the caller is notified.
                        if (result.isSuccess)
                        {
                            if (KGLocalPlayer.currentPlayer != null)
                                Crashlytics.playerId = KGLocalPlayer.currentPlayer.playerId;
                        }

                        // The public Login always passes a non-null lambda, so this check matters
                        // only for other callers of _Login.
                        if (callback != null)
                        {
                            KGDebug.Callback("KGSessionForCustomUI.Login(" + idpCode + ")", result.ToString());

                            callback(result);
                        }
                    });
            }
        }

        /// <summary>
        /// This interface is used to login with target idp.
        /// </summary>
        public static void Login(KGIdpCode idpCode, KGResultCallback callback)
        {
            KGDebug.Enter("KGSessionForCustomUI.Login(" + idpCode.ToString() + ")");

            // The enum name is lowercased for the request. For example, a member named Google is
            // sent as "google". The callback must not be null, since the lambda invokes it without
            // a check.
            _Login(idpCode.ToString().ToLower(), (result) =>
            {
                callback(result);
            });

            KGDebug.Leave("KGSessionForCustomUI.Login(" + idpCode.ToString() + ")");
        }

        private static KGFuture<KGResult> _Connect(string idpCode, System.Action<KGResult> callback)
        {
            using (new Logger())
            {
                return InterfaceBroker.RequestAsync("Zinny://SessionForCustomUI.connect", () =>
                {
                    Dictionary<string, object> parameters = new Dictionary<string, object>();
                    parameters.Add("idpCode", idpCode);
                    return parameters;
                },
                    (result) =>
                {
                    if (callback != null)
                        callback(result);
                });
            }
        }

        /// <summary>
        /// This interface is used to connect with target idp.
        /// </summary>
        public static void Connect(KGIdpCode idpCode, KGResultCallback callback)
        {
            // As with Login, the name is lowercased and the callback is invoked unchecked when the
            // result arrives.
            _Connect(idpCode.ToString().ToLower(), (result) =>
            {
                callback(result);
            });
        }

        private static KGFuture<KGResult> _Logout(System.Action<KGResult> callback)
        {
            using (new Logger())
            {
                // When a unity account is present, no logout request is sent. The account is reset
                // and then KGSession.Unauthorize runs.
                if (KGSession.unityAccount != null)
                {
                    KGFuture<KGResult> ft = new KGFuture<KGResult>();

                    KGSession.ResetUnityAccount();
                    KGSession.Unauthorize((result) =>
                    {
                        // The future is produced before the caller's callback runs. Both paths in
                        // this method invoke callback without a null check.
                        ft.Produce(result);
                        callback(result);
                    });

                    return ft;
                }

                return InterfaceBroker.RequestAsync("Zinny://SessionForCustomUI.logout", () =>
                {
                    Dictionary<string, object> parameters = new Dictionary<string, object>();
                    return parameters;
                },
                    (result) =>
                {
                    callback(result);
                });
            }
        }

        /// <summary>
        /// This interface is used to logout.
        /// </summary>
        public static void Logout(KGResultCallback callback)
        {
            _Logout((result) =>
            {
                callback(result);
            });
        }

        private static KGFuture<KGResult> _Unregister(System.Action<KGResult> callback)
        {
            using (new Logger())
            {
                if (KGSession.unityAccount != null)
                {
                    KGFuture<KGResult> ft = new KGFuture<KGResult>();

                    // Order on the unity-account path: unauthorize first, then unregister the
                    // account (its result is ignored) and clear the reference. The caller's
                    // callback runs next, and the future is produced last, the reverse of the
                    // logout order.
                    KGSession.Unauthorize((result) =>
                    {
                        KGSession.unityAccount.Unregister((_) => { });
                        KGSession.unityAccount = null;
                        callback(result);
                        ft.Produce(result);
                    });

                    return ft;
                }

                // Without a unity account, unregistration is a broker request with no parameters.
                return InterfaceBroker.RequestAsync("Zinny://SessionForCustomUI.unregister", () =>
                {
                    Dictionary<string, object> parameters = new Dictionary<string, object>();
                    return parameters;
                },
                    (result) =>
                    {
                        callback(result);
                    });
            }
        }

        /// <summary>
        /// This interface is used to unregister.
        /// </summary>
        public static void Unregister(KGResultCallback callback)
        {
            _Unregister((result) =>
            {
                callback(result);
            });
        }
    }
}
