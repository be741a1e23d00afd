using UnityEngine;
using DG.Tweening;
using EveryPang.ObnenixPlatform;

namespace EveryPang.OutGame
{
    #region suHeartCharge
    public class suHeartCharge : uOutGamePopUpUIBase
    {
        [SerializeField]
        private uTweenStarter tweenStarter_;

        public GameObject requestBtnObject;
        public GameObject inviteBtnObject;

        public BoxCollider buyOneCollider;
        public BoxCollider buyFiveCollider;
        public BoxCollider buyTenCollider;

        public UISprite buyOneSprite;
        public UISprite buyFiveSprite;
        public UISprite buyTenSprite;

        public UILabel buyOnePriceLabel;
        public UILabel buyFivePriceLabel;
        public UILabel buyTenPriceLabel;

        public override eOutGamePopUpUIType GetUIType()
        {
            return eOutGamePopUpUIType.POP_HeartCharge;
        }

        public override void OnOpened(OutGameUIOptionBase _optionBase = null)
        {
            buyOnePriceLabel.text = MyData.Data.DataManager.GetMST_CONFIG(1).heart_buy_one.ToString("N0");
            buyFivePriceLabel.text = MyData.Data.DataManager.GetMST_CONFIG(1).heart_buy_price.ToString("N0");
            buyTenPriceLabel.text = MyData.Data.DataManager.GetMST_CONFIG(1).heart_buy_ten.ToString("N0");

            UpdateChargeBtn();

            if (Singleton<EveryPang.ObnenixPlatform.PlatformManager>.Instance.LoginType == EveryPang.ObnenixPlatform.PlatformManager.eLoginType.Obnenix)
            {		
                requestBtnObject.SetActive(true);
                requestBtnObject.transform.localPosition = new Vector3(-120f,requestBtnObject.transform.localPosition.y,requestBtnObject.transform.localPosition.z);
                   
                inviteBtnObject.SetActive(true);
                inviteBtnObject.transform.localPosition = new Vector3(120f,requestBtnObject.transform.localPosition.y,requestBtnObject.transform.localPosition.z);
            }
            else
            {
                requestBtnObject.SetActive(true);
                requestBtnObject.transform.localPosition = new Vector3(0f,requestBtnObject.transform.localPosition.y,requestBtnObject.transform.localPosition.z);

                inviteBtnObject.SetActive(false);
            }

            base.OnOpened(_optionBase);
        }

        private void UpdateChargeBtn()
        {
            if (UserInfoManager.Instance.UserInfo.goodsInfo.GetGoodsCount(MyData.Data.eGoodsType.Heart) >= 15.0f)
            {
                buyOneSprite.color = Color.gray;
                buyOneCollider.enabled = false;
            }
            else
            {
                buyOneSprite.color = Color.white;
                buyOneCollider.enabled = true;
            }

            buyOnePriceLabel.color = buyOneSprite.color;

            if (UserInfoManager.Instance.UserInfo.goodsInfo.GetGoodsCount(MyData.Data.eGoodsType.Heart) >= 11.0f)
            {
                buyFiveSprite.color = Color.gray;
                buyFiveCollider.enabled = false;
            }
            else
            {
                buyFiveSprite.color = Color.white;
                buyFiveCollider.enabled = true;
            }

            buyFivePriceLabel.color = buyFiveSprite.color;

            if (UserInfoManager.Instance.UserInfo.goodsInfo.GetGoodsCount(MyData.Data.eGoodsType.Heart) >= 6.0f)
            {
                buyTenSprite.color = Color.gray;
                buyTenCollider.enabled = false;
            }
            else
            {
                buyTenSprite.color = Color.white;
                buyTenCollider.enabled = true;
            }

            buyTenPriceLabel.color = buyTenSprite.color;
        }

        #region UI Event
        public override void OnClickClose()
        {
            base.OnClickClose();

            tweenStarter_.PlayForward("close",delegate(){
                OutGameUIManager.Instance.ClosePopUpUI(null, null, null);
            });
        }

        public void OnClickChargeOne()
        {
            //full 의 경우는 버튼 disable
            if (UserInfoManager.Instance.UserInfo.goodsInfo.GetGoodsCount(MyData.Data.eGoodsType.Heart) >= 15.0f)
            {
                string title = StringLocalUtil.GetStrTable("popup_title01");
                string message = StringLocalUtil.GetStrTable("Heart_popup01");
                OutGameUIManager.Instance.SimpleOneBtnPopUp(title, message);
                return;
            }

            int needRuby = MyData.Data.DataManager.GetMST_CONFIG(1).heart_buy_one;

            if (OutGameUIManager.Instance.CheckEnoughAndOpenGoodsBuyRecommendPopup(MyData.Data.eGoodsType.Ruby, needRuby) == false)
            {
                return;
            }

            DelegateSet <cs_heart_buy_c> delSet = DelegateSet<cs_heart_buy_c>.ErrorNDataDel(delegate (cs_heart_buy_c __data) {                
                UserInfoManager.Instance.UpdateGoods(__data.final_goods_info);												
            });

            delSet.SetCompleteDel(
                delegate()
                {
                    string title = StringLocalUtil.GetStrTable("restore_15");
                    string message = StringLocalUtil.GetStrTable("heart_recharge_complete");
                    OutGameUIManager.Instance.SimpleOneBtnPopUp(title, message);
                    UserInfoManager.Instance.UserInfo.goodsInfo.AddGoodsCount(MyData.Data.eGoodsType.Heart, 1);
                    UpdateChargeBtn();

                    #if ( UNITY_ANDROID ) || ( UNITY_IOS )
                    com.adjust.sdk.Adjust.trackEvent(new com.adjust.sdk.AdjustEvent("e64vk2"));
                    Debug.Log("Adjust Tracked <<< e64vk2 >>>");
                    #endif
                }
            );

            WWWRequest.Requestheart_buy(delSet, 1);		
        }

        public void OnClickChargeFive()
        {
            if (UserInfoManager.Instance.UserInfo.goodsInfo.GetGoodsCount(MyData.Data.eGoodsType.Heart) >= 11.0f)
            {
                string title = StringLocalUtil.GetStrTable("popup_title01");
                string message = StringLocalUtil.GetStrTable("Heart_popup01");
                OutGameUIManager.Instance.SimpleOneBtnPopUp(title, message);
                return;
            }

            int needRuby = MyData.Data.DataManager.GetMST_CONFIG(1).heart_buy_price;

            if (OutGameUIManager.Instance.CheckEnoughAndOpenGoodsBuyRecommendPopup(MyData.Data.eGoodsType.Ruby, needRuby) == false)
            {
                return;
            }

            DelegateSet <cs_heart_buy_c> delSet = DelegateSet<cs_heart_buy_c>.ErrorNDataDel(delegate (cs_heart_buy_c __data) {                
                UserInfoManager.Instance.UpdateGoods(__data.final_goods_info);											
            });

            delSet.SetCompleteDel(
                delegate()
                {
                    string title = StringLocalUtil.GetStrTable("restore_15");
                    string message = StringLocalUtil.GetStrTable("heart_recharge_complete");
                    OutGameUIManager.Instance.SimpleOneBtnPopUp(title, message);
                    UserInfoManager.Instance.UserInfo.goodsInfo.AddGoodsCount(MyData.Data.eGoodsType.Heart, 5);
                    UpdateChargeBtn();

                    #if ( UNITY_ANDROID ) || ( UNITY_IOS )
                    com.adjust.sdk.Adjust.trackEvent(new com.adjust.sdk.AdjustEvent("admwj8"));
                    Debug.Log("Adjust Tracked <<< admwj8 >>>");
                    #endif
                }
            );

            WWWRequest.Requestheart_buy(delSet, 5);
        }

        public void OnClickChargeTen()
        {
            if (UserInfoManager.Instance.UserInfo.goodsInfo.GetGoodsCount(MyData.Data.eGoodsType.Heart) >= 6.0f)
            {
                string title = StringLocalUtil.GetStrTable("popup_title01");
                string message = StringLocalUtil.GetStrTable("Heart_popup01");
                OutGameUIManager.Instance.SimpleOneBtnPopUp(title, message);
                return;
            }

            int needRuby = MyData.Data.DataManager.GetMST_CONFIG(1).heart_buy_ten;

            if (OutGameUIManager.Instance.CheckEnoughAndOpenGoodsBuyRecommendPopup(MyData.Data.eGoodsType.Ruby, needRuby) == false)
            {
                return;
            }		

            DelegateSet <cs_heart_buy_c> delSet = DelegateSet<cs_heart_buy_c>.ErrorNDataDel(delegate (cs_heart_buy_c __data) {                
                UserInfoManager.Instance.UpdateGoods(__data.final_goods_info);														
            });

            delSet.SetCompleteDel(
                delegate()
                {
                    string title = StringLocalUtil.GetStrTable("restore_15");
                    string message = StringLocalUtil.GetStrTable("heart_recharge_complete");
                    OutGameUIManager.Instance.SimpleOneBtnPopUp(title, message);
                    UserInfoManager.Instance.UserInfo.goodsInfo.AddGoodsCount(MyData.Data.eGoodsType.Heart, 10);
                    UpdateChargeBtn();

                    #if ( UNITY_ANDROID ) || ( UNITY_IOS )
                    com.adjust.sdk.Adjust.trackEvent(new com.adjust.sdk.AdjustEvent("gzhbvv"));
                    Debug.Log("Adjust Tracked <<< gzhbvv >>>");
                    #endif
                }
            );

            WWWRequest.Requestheart_buy(delSet, 10);
        }

        public void OnClickRequest()
        {
            OutGameUIManager.Instance.OpenPopUpUI(eOutGamePopUpUIType.POP_Friend,
                                                  new FriendUIOpenOption
                                                  {
                                                      startTabType_ = suFriend.TabIndex.HeartRequest,
                                                      secondTabType_ = suFriend.TabIndex.HeartRequest
                                                  });
        }

        public void OnClickInvite()
        {
            OutGameUIManager.Instance.OpenPopUpUI(eOutGamePopUpUIType.POP_Friend,
                                                  new FriendUIOpenOption
                                                  {
                                                       startTabType_ = suFriend.TabIndex.FriendInvite,                                                                                                        
                                                       secondTabType_ = suFriend.TabIndex.HeartRequest
                                                  });
        }
        #endregion
    }
    #endregion

}
