/*
 * Permission notice. ShowPermission resets the confirm button to unchecked and shows the panel.
 * OnClickConfirm checks the button and hides the panel, and DisableEnd deactivates the object
 * before it runs the stored callback.
 */
using System;
using UnityEngine;

namespace EveryPang.OutGame
{
    public class muTitlePermission : muTitleSubAnimationBase
    {
        private Action endCallback = null;

        public muTitlePolicyUI.PolicyBtn confirmBtn;

        public void ShowPermission(Action end)
        {
            endCallback = end;
            confirmBtn.SetBtnState(false);
            ChangeShowState(true);
        }
        protected override void DisableEnd()
        {
            base.DisableEnd();
            _cachedObj.SetActive(false);

            if (endCallback != null)
                endCallback();
        }

        public void OnClickConfirm()
        {
            confirmBtn.SetBtnState(true);
            ChangeShowState(false);
        }       
    }
}
