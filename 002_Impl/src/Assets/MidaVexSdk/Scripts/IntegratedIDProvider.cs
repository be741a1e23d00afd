using System;
using Midavex.SDK.IDP;
using UnityEngine;

namespace Midavex.SDK
{
    /// <summary>
    /// An IdP account signed in on the Unity side (KGSession.unityAccount) and handed to the platform by KGSession.
    /// </summary>
    internal sealed class IntegratedIDProvider : IDProvider
    {
        public string accessToken { get; private set; }
        public string userId { get; private set; }
        public bool isAuthorized { get { return !string.IsNullOrEmpty(accessToken); } }

        /// <summary>
        /// SDK start: an account is kept only while its IdP code is still saved on the device.
        /// </summary>
        public static void Initialize()
        {
            if (!PlayerPrefs.HasKey("NZ_LastIdpCode"))
                KGSession.unityAccount = null;
        }

        public void Initialize(Action<bool> callback)
        {
            callback(true);
        }

        public void Login(Action<bool> callback)
        {
            callback(isAuthorized);
        }

        public void Logout(Action<bool> callback)
        {
            accessToken = null;
            callback(true);
        }

        public void Unregister(Action<bool> callback)
        {
            accessToken = null;
            userId = null;
            callback(true);
        }

        public void Refresh(Action<bool> callback)
        {
            callback(isAuthorized);
        }
    }
}
