/*
 * Lets the player buy a ready item in one of two bundles. ShowNData looks up the shop rows for the
 * item's midx, fills the left side from the first row and the right side from the second, and
 * Update keeps the ruby balance label current. Each buy button checks the player's goods through
 * the manager and then sends a purchase request. Its callbacks show the item-reward popup, pass
 * the response to the caller, fire an Adjust event and run ItemBuyCompleat. The ruby button either
 * hands off to a caller-supplied action or opens the ruby shop.
 */
using System;
using UnityEngine;
using EveryPang.Common;
using UnityEngine.SceneManagement;

namespace EveryPang.OutGame
{
    public class popReadyItemBuy : uOutGamePopUpUIAnimationBase
    {
        /// <summary>
        /// Separate from the callbacks carried in PopItemBuyData; the complete callback of both buy
        /// buttons runs it after the Adjust event.
        /// </summary>
        public System.Action ItemBuyCompleat { get; set; }

        public GameObject rootTarget;

        public UILabel itemNameLB;
        public UILabel itemDescLB;

        public UILabel rubyCountLB;

        public UILabel leftItemPriceLB;
        public UILabel leftItemCountLB;

        public UILabel rightItemPriceLB;
        public UILabel rightItemCountLB;

        public UISprite itemIconSP;

        /// <summary>
        /// Shop rows kept from ShowNData so the buy buttons and their callbacks can read the shop
        /// id, price and reward; index 0 is the left bundle and index 1 the right.
        /// </summary>
        MyData.Data.MST_ITEM_SHOP cachedLeft;
        MyData.Data.MST_ITEM_SHOP cachedRight;

        /// <summary>
        /// Kept for the ruby button, for the purchase callback, and for the item midx that
        /// _applyAdjust switches on.
        /// </summary>
        PopItemBuyData cachedItemBuyData;

        public override eOutGamePopUpUIType GetUIType()
        {
            return eOutGamePopUpUIType.POP_BuyItem;
        }

        public override void OnOpened(OutGameUIOptionBase _optionBase = null)
        {
            base.OnOpened(_optionBase);
            if (_optionBase == null)
                ShowNData(null);
            else
                ShowNData(_optionBase as PopItemBuyData);
        }

        public void ShowNData(
            PopItemBuyData data
            , System.Action<cs_item_buy_c> buydatacompleatdel = null
            , System.Action clickrubyshop = null
            , System.Action clickclose = null
            )
        {
            // Stored before the null check, so null data also clears the cached request.
            cachedItemBuyData = data;
            if (data == null)
            {
                Debug.Log("Readt Buy Item Data Id null");
                OnClickClose();
                return;
            }

            PopItemBuyData midData = data as PopItemBuyData;
            // Fewer than two rows means one side could not be filled, so the popup closes through
            // the manager instead.
            var shopDataArray = MyData.Data.DataManager.GetMST_ITEM_SHOP_item_price(midData.itemMidx);
            if (shopDataArray == null || shopDataArray.Length < 2)
            {
                OutGameUIManager.Instance.ClosePopUpUI();
                return;
            }
            cachedLeft = shopDataArray[0];
            cachedRight = shopDataArray[1];


            // left
            itemNameLB.text = StringLocalUtil.GetStrTable(shopDataArray[0].item_shop_id);
            itemDescLB.text = StringLocalUtil.GetStrTable(shopDataArray[0].item_shop_desc_id);
            // The name, description and icon come from the left row only; the right row supplies
            // just its count and price.
            itemIconSP.spriteName = StringLocalUtil.ConvertItemIDToSPName(shopDataArray[0].item_price);
            itemIconSP.MakePixelPerfect();
            leftItemCountLB.text = "x" + shopDataArray[0].item_vol.ToString();
            leftItemPriceLB.text = shopDataArray[0].goods_vol.ToString();

            // right
            rightItemCountLB.text = "x" + shopDataArray[1].item_vol.ToString();
            rightItemPriceLB.text = shopDataArray[1].goods_vol.ToString();
        }

        void Update()
        {
            // Refreshed every frame so the label follows any change to the ruby balance while the
            // popup is open.
            rubyCountLB.text = UserInfoManager.Instance.UserInfo.goodsInfo.GetGoodsCount(MyData.Data.eGoodsType.Ruby).ToString("N0");
        }

        public void OnClickLeftBuy()
        {
            // Returns without buying when the manager's goods check for this row's price fails.
            if (!OutGameUIManager.Instance.CheckEnoughAndOpenGoodsBuyRecommendPopup(cachedLeft.goods_type, cachedLeft.goods_vol))
            {
                return;
            }

            // The set is built around UserInfoManager.UpdateItemBuy; the callbacks added below
            // react to the same response.
            DelegateSet<cs_item_buy_c> ItemBuyDelegate = DelegateSet<cs_item_buy_c>.ErrorNDataDel(UserInfoManager.Instance.UpdateItemBuy);
            ItemBuyDelegate.AddCompleteDataDel((data) =>
            {
                // Only the first entry whose goods_type is not 2 opens a reward popup and calls
                // the caller's callback, and the loop returns right after it. If every entry has
                // goods_type 2, neither happens. The popup is built from the cached left row, not
                // from the values in the response.
                for (int i = 0, max = data.final_goods_info.Length; i < max; i++)
                {
                    // 랜덤 아이템 구매한 경우 데이터없음
                    if(data.final_goods_info[i].goods_type == 2)
                    {
                        continue;
                    }

                    popItemGetData pdata = new popItemGetData(new GoodsData(cachedLeft.item_type, cachedLeft.item_price, cachedLeft.item_vol));
                    OutGameUIManager.Instance.OpenPopUpUI(eOutGamePopUpUIType.POP_ItemGet, pdata);

                    if (cachedItemBuyData.ItemBuyDataCompleat != null)
                        cachedItemBuyData.ItemBuyDataCompleat(data);
                    return;
                }
            });

            ItemBuyDelegate.SetCompleteDel(() =>
            {
                // The Adjust event depends on the bundle's item volume: a volume of 1 picks the
                // odd-numbered token name, and any other volume picks the even one.
                _applyAdjust(cachedLeft.item_vol);

                if (ItemBuyCompleat != null)
                    ItemBuyCompleat();
            });

            // In the scene named Game the request takes two extra arguments, -1 and null; in other
            // scenes the shorter overload is used.
            if (SceneManager.GetActiveScene().name == "Game")
            {
                WWWRequest.Requestitem_buy(ItemBuyDelegate, cachedLeft.shop_id, -1, null);
            }
            else
            {
                WWWRequest.Requestitem_buy(ItemBuyDelegate, cachedLeft.shop_id);
            }
        }

        public void OnClickRightBuy()
        {
            // Same flow as OnClickLeftBuy, using the right shop row.
            if(!OutGameUIManager.Instance.CheckEnoughAndOpenGoodsBuyRecommendPopup(cachedRight.goods_type, cachedRight.goods_vol))
            {
                return;

            }

            DelegateSet<cs_item_buy_c> ItemBuyDelegate = DelegateSet<cs_item_buy_c>.ErrorNDataDel(UserInfoManager.Instance.UpdateItemBuy);
            ItemBuyDelegate.AddCompleteDataDel((data) =>
            {
                for (int i = 0, max = data.final_goods_info.Length; i < max; i++)
                {
                    // 랜덤 아이템 구매한 경우 데이터없음
                    if (data.final_goods_info[i].goods_type == 2)
                    {
                        continue;
                    }
                    popItemGetData pdata = new popItemGetData(new GoodsData(cachedRight.item_type, cachedRight.item_price, cachedRight.item_vol));
                    OutGameUIManager.Instance.OpenPopUpUI(eOutGamePopUpUIType.POP_ItemGet, pdata);
                    if (cachedItemBuyData.ItemBuyDataCompleat != null)
                        cachedItemBuyData.ItemBuyDataCompleat(data);
                    return;
                }
            });

            ItemBuyDelegate.SetCompleteDel(() =>
            {
                _applyAdjust(cachedRight.item_vol);

                if (ItemBuyCompleat != null)
                    ItemBuyCompleat();
            });

            if (SceneManager.GetActiveScene().name == "Game")
            {
                WWWRequest.Requestitem_buy(ItemBuyDelegate, cachedRight.shop_id, -1, null);
            }
            else
            {
                WWWRequest.Requestitem_buy(ItemBuyDelegate, cachedRight.shop_id);
            }
        }

        public void OnClickBuyRuby()
        {
            // With a caller-supplied action, this popup closes first and then hands control to
            // that action. Otherwise the ruby shop opens on its Ruby tab without closing this
            // popup.
            if (cachedItemBuyData != null && cachedItemBuyData.onClickRubyShop != null)
            {
                OutGameUIManager.Instance.ClosePopUpUI();
                cachedItemBuyData.onClickRubyShop();
                return;
            }

            OutGameUIManager.Instance.OpenPopUpUI(eOutGamePopUpUIType.POP_RubyShop, new RubyShopData(suRubyShop.ShopTabs.Ruby));
        }

        public override void OnClickClose()
        {
            base.OnClickClose();
        }

        /// <summary>
        /// Maps the item midx and the bought volume to an Adjust event name. For example, 110020
        /// with cntBuy 1 gives ADJUST_EVENT_TOKEN_03, and with any other volume
        /// ADJUST_EVENT_TOKEN_04. A midx that is not listed leaves the name empty, and nothing is
        /// tracked.
        /// </summary>
        private void _applyAdjust(int cntBuy)
        {
            string eventName = string.Empty;

            switch (cachedItemBuyData.itemMidx)
            {
                case 110010:
                    eventName = cntBuy == 1 ? "ADJUST_EVENT_TOKEN_01" : "ADJUST_EVENT_TOKEN_02";
                    break;
                case 110020:
                    eventName = cntBuy == 1 ? "ADJUST_EVENT_TOKEN_03" : "ADJUST_EVENT_TOKEN_04";
                    break;
                case 110030:
                    eventName = cntBuy == 1 ? "ADJUST_EVENT_TOKEN_05" : "ADJUST_EVENT_TOKEN_06";
                    break;
                case 120010:
                    eventName = cntBuy == 1 ? "ADJUST_EVENT_TOKEN_07" : "ADJUST_EVENT_TOKEN_08";
                    break;
                case 120020:
                    eventName = cntBuy == 1 ? "ADJUST_EVENT_TOKEN_09" : "ADJUST_EVENT_TOKEN_10";
                    break;
                case 120030:
                    eventName = cntBuy == 1 ? "ADJUST_EVENT_TOKEN_11" : "ADJUST_EVENT_TOKEN_12";
                    break;
                case 120040:
                    eventName = cntBuy == 1 ? "ADJUST_EVENT_TOKEN_13" : "ADJUST_EVENT_TOKEN_14";
                    break;
            }

            if (string.IsNullOrEmpty(eventName) == false)
            {
                com.adjust.sdk.Adjust.trackEvent(new com.adjust.sdk.AdjustEvent(eventName));
                Debug.Log(string.Format("Adjust Tracked <<< {0} >>>", eventName));
            }
        }
    }

    public class PopItemBuyData : OutGameUIOptionBase
    {
        /// <summary>
        /// Set once in the constructor. ShowNData reads the midx for the shop lookup; the purchase
        /// callback and the ruby-shop action are read by the buy and ruby buttons.
        /// </summary>
        public int itemMidx { get; private set; }
        public System.Action<cs_item_buy_c> ItemBuyDataCompleat { get; private set; }
        public System.Action onClickRubyShop { get; private set; }
        public System.Action onClickClose { get; private set; }

        public PopItemBuyData(
            int midx
            , System.Action<cs_item_buy_c> buydatacompleatdel = null
            , System.Action clickrubyshop = null
            , System.Action clickclose = null
            )
        {
            itemMidx = midx;
            ItemBuyDataCompleat = buydatacompleatdel;
            onClickRubyShop = clickrubyshop;
            onClickClose = clickclose;
        }
    }
}
