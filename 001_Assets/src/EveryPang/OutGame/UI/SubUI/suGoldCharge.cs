/*
 * Gold charge sub UI that adds only close handling to its base. Clicking close plays the "close"
 * tween, and once it finishes the UI manager closes this sub UI.
 */
using UnityEngine;
using EveryPang.ObnenixPlatform;
using CommandDefine;
using GameData;

namespace EveryPang.OutGame
{
    public class suGoldCharge : uOutGameSubUIBase
    {
        [SerializeField] private uTweenStarter tweenStarter_;

        public override eOutGameSubUIType GetUIType() { return eOutGameSubUIType.SU_GoldCharge; }

        public override void OnClosed(OutGameUIOptionBase _optionBase = null)
        {
            base.OnClosed(_optionBase);
        }

        public override void OnOpened(OutGameUIOptionBase _optionBase = null)
        {
            base.OnOpened(_optionBase);
        }

        public override void OnClickClose()
        {
            base.OnClickClose();
            tweenStarter_.PlayForward("close", () =>
            {
                // Closing waits for the tween callback, so the panel animates out first.
                OutGameUIManager.Instance.CloseSubUI(this);
            });
        }
    }
}
