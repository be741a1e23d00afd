/*
 * Two-button quit prompt. SetData keeps the confirm and cancel callbacks and sets localized button
 * labels, and escape is treated as cancel. Confirm hides the popup and runs its callback, and when
 * Repeat is set it shows the popup again with the same data.
 */
using System;
using UnityEngine;

namespace EveryPang.OutGame
{
    public class muTitleQuitPopup : muTitlePopupAnimationBase
    {   
        public UILabel _titleLB;
        public UILabel _messageLB;
        public UILabel _okBtnLB;
        public UILabel _cancelBtnLB;
        public Action _onConfrim;
        public Action _onCancel;

        public override void SetData(PopupData data)
        {
            base.SetData(data);

            _titleLB.text = data.Title;
            _messageLB.text = data.Message;
            _onConfrim = data.OnConfirm;
            _onCancel = data.OnCancel;

            _okBtnLB.text = StringLocalUtil.GetStrTable("btn_ok");
            _cancelBtnLB.text = StringLocalUtil.GetStrTable("btn_cancel");
        }

        public override void OnEscape()
        {
            base.OnEscape();
            OnCancel();
        }

        public override void OnConfirm()
        {
            base.OnConfirm();
            if (_onConfrim != null)
                _onConfrim();

            // Showing again straight after the hide keeps the object active, because SetData sets
            // IsShow back to true and OnCloseAnimEnd applies IsShow.
            if(CachedPopupData.Repeat)
            {
                SetData(CachedPopupData);
            }
        }

        public void OnCancel()
        {
            // Cancel runs its callback before hiding, the opposite order to OnConfirm.
            if (_onCancel != null)
                _onCancel();

            ChangeShowState(false);
        }
    }

}
