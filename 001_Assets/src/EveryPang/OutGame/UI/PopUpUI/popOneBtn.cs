/*
 * Shows a one-button message popup. OnOpened closes it through the manager when no data is given.
 * Otherwise ShowNData fills the title, the message and the optional button text and stores the
 * confirm callback, which runs after the close animation ends.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
    public class popOneBtn : uOutGamePopUpUIAnimationBase
    {
        public UILabel msgLB;
        public UILabel titleLB;
        public UILabel buttonTextLB;

        System.Action confirmDel { get; set; }


        public override eOutGamePopUpUIType GetUIType()
        {
            return eOutGamePopUpUIType.POP_OneBtn;
        }

        public override void OnOpened(OutGameUIOptionBase _optionBase = null)
        {
            // Null data is checked before base.OnOpened, so a popup without data is closed without
            // running the base open logic.
            if (_optionBase == null)
            {
                Debug.Log("PopUp Data Is Null");
                OutGameUIManager.Instance.ClosePopUpUI();
                return;
            }
            base.OnOpened(_optionBase);
            ShowNData(_optionBase as popOneBtnData);
        }

        public void ShowNData(popOneBtnData data)
        {
            if (data == null)
            {
                Debug.Log("data is Null");
                return;
            }
            msgLB.text = data._message;
            titleLB.text = data._title;
            confirmDel = data._confirmDel;
            // An empty button text keeps the label's existing text instead of clearing it.
            if (!string.IsNullOrEmpty(data._buttonText))
            {
                buttonTextLB.text = data._buttonText;
            }
        }

        public void OnClickComfirm()
        {
            OnClickClose();
        }

        protected override void OnCloseAnimationEnd()
        {
            base.OnCloseAnimationEnd();
            if (confirmDel != null)
            {
                confirmDel();
            }
        }
    }

    public class popOneBtnData:OutGameUIOptionBase
    {
        public string _title;
        public string _message;
        public string _buttonText;
        public System.Action _confirmDel;

        /// <summary>
        /// buttonText defaults to empty, which makes ShowNData keep the button label's existing
        /// text.
        /// </summary>
        public popOneBtnData(string title, string message, System.Action del = null, string buttonText = "")
        {
            _title = title;
            _message = message;
            _confirmDel = del;
            _buttonText = buttonText;
        }
    }
}
