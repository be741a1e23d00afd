/*
 * A tab that swaps between an off and an on GameObject and ties a sub UI to its state. Turning it
 * on opens the sub UI named by uiTypeNameToOpen_ and subscribes OnClosedSubUI to its onClosed_.
 * Turning it off, once a sub UI was opened, unsubscribes and closes it. If the sub UI closes by
 * itself, OnClosedSubUI puts the tab graphics back to off, and OnDestroy drops the subscription so
 * the closed event no longer reaches this tab.
 */
using System;
using UnityEngine;

namespace EveryPang.OutGame
{
    public class uOpenSubUITab_Swap : uTabBase
    {
        [SerializeField]
        protected GameObject tabOffObject_;
        [SerializeField]
        protected GameObject tabOnObject_;

        [SerializeField]
        protected string uiTypeNameToOpen_ = string.Empty;

        /// <summary>
        /// The last sub UI this tab opened. It is kept after closing, so OnDestroy still
        /// unsubscribes from it.
        /// </summary>
        protected uOutGameSubUIBase subUI_;

        #region Unity Method
        public override void SetTabOn(bool _on)
        {
            base.SetTabOn(_on);

            // An unknown name is logged and returns before the tab objects are swapped.
            if (Enum.IsDefined(typeof(eOutGameSubUIType), uiTypeNameToOpen_) == false)
            {
                Debug.Log(string.Format("uOpenSubUITab_Swap:SetTabOn() - can't find UI Type:\"{0}\"", uiTypeNameToOpen_));
                return;
            }

            var uiType = (eOutGameSubUIType)Enum.Parse(typeof(eOutGameSubUIType), uiTypeNameToOpen_);
            if (_on == true)
            {
                tabOnObject_.SetActive(true);
                tabOffObject_.SetActive(false);
                subUI_ = OutGameUIManager.Instance.OpenSubUI(uiType, null);
                subUI_.onClosed_ += OnClosedSubUI;
            }
            else
            {
                tabOnObject_.SetActive(false);
                tabOffObject_.SetActive(true);

                if (subUI_ != null)
                {
                    subUI_.onClosed_ -= OnClosedSubUI;
                    OutGameUIManager.Instance.CloseSubUI(uiType, null, null);
                }
            }
        }
        #endregion

        protected void OnClosedSubUI()
        {
            if(tabOnObject_ != null)
            {
                tabOnObject_.SetActive(false);
            }
            if (tabOffObject_ != null)
            {
                tabOffObject_.SetActive(true);
            }
        }

        protected new void OnDestroy()
        {
            base.OnDestroy();

            if(subUI_ != null)
            {
                subUI_.onClosed_ -= OnClosedSubUI;
            }
        }
    }
}
