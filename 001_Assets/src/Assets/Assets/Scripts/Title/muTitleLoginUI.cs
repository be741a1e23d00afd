/*
 * Login panel that keeps a completion callback from ShowLogin and shows itself with a
 * click-blocking collider until EnableEnd. Each button passes a login type to PlatformManager, and
 * the panel hides whatever the result. DisableEnd deactivates the object and only then runs the
 * callback.
 */
using System;
using UnityEngine;
using EveryPang.ObnenixPlatform;

namespace EveryPang.OutGame
{
    public class muTitleLoginUI : muTitleSubAnimationBase
    {
        public UISprite osBtnSP;
        public UILabel osBtnLB;
        public BoxCollider clickBlock;

        private Action EndCallback
        {
            get;
            set;
        }

        public void ShowLogin(Action end)
        {
            EndCallback = end;

            // Blocks clicks while the panel opens; EnableEnd turns the collider off again.
            clickBlock.enabled = true;
            ChangeShowState(true);
        }

        protected override void EnableEnd()
        {
            base.EnableEnd();
            clickBlock.enabled = false;
        }

        protected override void DisableEnd()
        {
            base.DisableEnd();
            _cachedObj.SetActive(false);

            if (EndCallback != null)
                EndCallback();
        }

        public void OnClickLoginObnenix()
        {
            Login(PlatformManager.eLoginType.Obnenix);
        }

        public void OnClickLoginFacebook()
        {
            Login(PlatformManager.eLoginType.Facebook);
        }

        public void OnClickLoginOS()
        {
            // The OS button always uses the Google login type.
            Login(PlatformManager.eLoginType.Google);
        }

        public void OnClickGuest()
        {
            Login(PlatformManager.eLoginType.Guest);
        }

        private void Login(PlatformManager.eLoginType type)
        {
            // The result is ignored, so success and failure both hide the panel.
            PlatformManager.Instance.Login(type, (result) =>
            {
                ChangeShowState(false);
            });
        }
    }
}
