/*
 * A friend-list tab: turning it on opens the sub UI named by uiTypeNameToOpen_ with a
 * FriendUIOpenOption whose startTabType_ is FriendInvite and whose secondTabType_ is HeartSend;
 * turning it off closes that sub UI again. Swapping the on/off objects and handling the onClosed_
 * subscription work the same way as in the parent class.
 */
using System;
using UnityEngine;

namespace EveryPang.OutGame
{
    public class uOpenFriendUITab_Swap : uOpenSubUITab_Swap
    {
        public override void SetTabOn(bool _on)
        {
            base.SetTabOn(_on);

            // An unknown type name is logged and ends the call here, after base.SetTabOn has
            // already run and without swapping the tab objects.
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

                var friendUIOption = new FriendUIOpenOption
                {
                    startTabType_ = suFriend.TabIndex.FriendInvite,
                    secondTabType_ = suFriend.TabIndex.HeartSend
                };

                subUI_ = OutGameUIManager.Instance.OpenSubUI(uiType, friendUIOption);
                // Subscribing lets OnClosedSubUI reset the tab graphics when the friend UI closes
                // by itself.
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
    }
}
