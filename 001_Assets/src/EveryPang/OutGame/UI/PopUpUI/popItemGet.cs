/*
 * Shows an item-reward popup. OnOpened passes the option data to ShowNData, which fills the title,
 * description, volume label and icon and then plays a sound. The confirm button broadcasts a
 * tutorial step before closing. When the close animation ends, the callback stored by ShowNData
 * runs.
 */
using UnityEngine;
using EveryPang.Common;

namespace EveryPang.OutGame
{
    public class popItemGet : uOutGamePopUpUIAnimationBase
    {
        public UISprite itemIconSP;
        public UILabel itemDescLB;
        public UILabel itemDescLBSmall;

        /// <summary>
        /// Overwritten on every ShowNData call, so a call without a callback clears any earlier
        /// one; OnOpened never passes one.
        /// </summary>
        System.Action ClickCloseDel;

        public UILabel title;

        public override eOutGamePopUpUIType GetUIType()
        {
            return eOutGamePopUpUIType.POP_ItemGet;
        }

        public void OnEnable() { }

        public override void OnOpened(OutGameUIOptionBase _optionBase = null)
        {
            base.OnOpened(_optionBase);
            popItemGetData pdata = _optionBase as popItemGetData;
            ShowNData(pdata);
        }

        public void ShowNData(popItemGetData data, System.Action close = null)
        {
            ClickCloseDel = close;
            if (data == null)
            {
                Debug.Log("popItemGet : PopUP Data is Null");
                return;
            }
            // An empty title or message keeps what the label already shows; with no message, the
            // description is built from the goods data and the mail info.
            if (!string.IsNullOrEmpty(data.title_))
                title.text = data.title_;      
            if (!string.IsNullOrEmpty(data.message_))
                itemDescLB.text = data.message_;
            else
                itemDescLB.text = StringLocalUtil.GoodsGetDescString(data.goodsData, data.mailInfo_);
            // N0 adds group separators, so a volume of 1500 shows as +1,500 in most cultures.
            itemDescLBSmall.text = string.Format("+{0}", data.goodsData.goods_vol.ToString("N0"));
            itemIconSP.spriteName = Define.GetGoodsSpriteName(data.goodsData);
            SoundManager.Instance.PlayFx("congratulation", false);
        }

        public void OnClickConfirm()
        {
            OutGameTutorialManager.Instance.BroadCastEvent_TutorialStepStart(MyData.Data.eTutoStepStartEvent.Before_Map_BuildEffect);
            OnClickClose();
        }

        protected override void OnOpenAnimationEnd()
        {
            base.OnOpenAnimationEnd();

            OutGameTutorialManager.Instance.BroadCastEvent_TutorialStepStart(MyData.Data.eTutoStepStartEvent.After_ItemGetPopup_OpenAnimEnd);
        }

        protected override void OnCloseAnimationEnd()
        {
            base.OnCloseAnimationEnd();
            if (ClickCloseDel != null)
            {
                ClickCloseDel();
            }
        }
    }
}
