/*
 * Shows a two-button confirm/cancel popup. ShowNData caches the data, fills the labels and arms
 * only the cancel callback. The confirm button swaps that for the confirm callback, while the
 * cancel button keeps it. Whichever callback is still set runs once the close animation ends.
 */
using UnityEngine;
using EveryPang.Common;

namespace EveryPang.OutGame
{
    public class popTwoBtn : uOutGamePopUpUIAnimationBase
    {
        public UILabel msgLB;
        public UILabel titleLB;
        public UILabel confirmLB;
        public UILabel cancelLB;

        System.Action confirmDel { get; set; }
        System.Action cancelDel { get; set; }

        /// <summary>
        /// Kept so the confirm button can fetch the confirm callback only at the moment it is
        /// pressed.
        /// </summary>
        private popTwoBtnData cachedPopData { get; set; }


        public override eOutGamePopUpUIType GetUIType()
        {
            return eOutGamePopUpUIType.POP_TwoBtn;
        }

        public override void OnOpened(OutGameUIOptionBase _optionBase = null)
        {
            base.OnOpened(_optionBase);
            ShowNData(_optionBase as popTwoBtnData);
        }

        public void ShowNData(popTwoBtnData data)
        {
            if (data == null)
            {
                Debug.Log("data is Null");
                return;
            }

            cachedPopData = data;

            msgLB.text = cachedPopData._message;
            titleLB.text = cachedPopData._title;
            cancelDel = cachedPopData._cancelDel;
            // Only cancel is armed at open, so a close that reaches OnCloseAnimationEnd without
            // either button being pressed runs the cancel callback.
            confirmDel = null;
            confirmLB.text = cachedPopData._confirmBtnText;
            cancelLB.text = cachedPopData._cancelBtnText;

        }

        public void OnClickComfirm()
        {
            // Clearing cancel first makes OnCloseAnimationEnd run only the confirm callback.
            cancelDel = null;
            confirmDel = cachedPopData._confirmDel;
            OnClickClose();
        }

        public void OnClickCancel()
        {
            // Confirm is already null after ShowNData; clearing it again leaves cancel as the only
            // callback.
            confirmDel = null;
            OnClickClose();
        }

        /// <summary>
        /// Runs the cancel callback directly, without waiting for a close animation.
        /// </summary>
        void OnClosePopUp()
        {
            if (cancelDel != null)
                cancelDel();
        }
        protected override void OnCloseAnimationEnd()
        {
            base.OnCloseAnimationEnd();
            // At most one of the two is set here, because ShowNData clears confirm and each button
            // clears the other callback before closing.
            if (confirmDel != null)
            {
                confirmDel();
            }
            if (cancelDel != null)
            {
                cancelDel();
            }
        }
    }

    public class popTwoBtnData : OutGameUIOptionBase
    {
        public string _title { get; protected set; }
        public string _message { get; protected set; }
        public System.Action _confirmDel { get; protected set; }
        public System.Action _cancelDel { get; protected set; }
        public string _confirmBtnText { get; protected set; }
        public string _cancelBtnText { get; protected set; }

        /// <summary>
        /// The shorter constructors fill defaults from the string table: the popup_title01 title,
        /// the OK and cancel button texts, and no callbacks.
        /// </summary>
        public popTwoBtnData(
            string message)
                : this(StringLocalUtil.GetStrTable("popup_title01"), message, null, null, StringLocalUtil.GetStrTable("btn_ok"), StringLocalUtil.GetStrTable("btn_cancel"))
        {
        }

        public popTwoBtnData(
            string title,
            string message)
                : this(title, message, null, null, StringLocalUtil.GetStrTable("btn_ok"), StringLocalUtil.GetStrTable("btn_cancel"))
        {
        }

        public popTwoBtnData(
            string title,
            string message,
            System.Action confirm,
            System.Action cancel)
                : this(title, message, confirm, cancel, StringLocalUtil.GetStrTable("btn_ok"), StringLocalUtil.GetStrTable("btn_cancel"))
        {
        }

        /// <summary>
        /// The full constructor stores every value as given; a null callback means nothing runs for
        /// that button.
        /// </summary>
        public popTwoBtnData(
            string title,
            string message,
            System.Action confirm,
            System.Action cancel,
            string confirmtext,
            string canceltext)
        {
            _title = title;
            _message = message;
            _confirmDel = confirm;
            _cancelDel = cancel;
            _confirmBtnText = confirmtext;
            _cancelBtnText = canceltext;
        }
    }
}
