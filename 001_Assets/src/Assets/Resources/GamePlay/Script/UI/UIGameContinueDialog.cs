/*
 * Offers to continue a lost stage for rubies. Enable(bool, int) looks up the cost row for the
 * current continue count and lays out up to two bonus item icons. The buy button checks the ruby
 * balance and asks for confirmation, and the server reply drives ContinueGame. ContinueGame
 * records a tracking event, stores the new continue count, spawns the continue effect with the
 * bonus items and closes the dialog. _mstItemAddTurn and _addItemArray are filled by Enable and
 * read later by the buy and continue paths, so Enable must run before either.
 */
using UnityEngine;
using MyData;
using Data = MyData.Data;
using EveryPang.OutGame;
using Evdanix;

namespace EveryPang.Game
{
    public class UIGameContinueDialog : UIDialogBase
    {
        public GameObject buyButton;
        public GameObject plusIcon;
        public GameObject itemRoot;
        public MultipleNGUISprite[] itemIcon;

        public UILabel titleLabel;
        public UILabel descriptionLabel;
        public UILabel rubyLabel;
        public UILabel priceLabel;


        private Data.MST_ITEM_ADD_TURN _mstItemAddTurn;
        private int[] _addItemArray;

        //
        // MonoBehaviour Functions
        //
        void Start()
        {
        }
        protected override void Update()
        {
            base.Update();

            // Refreshing every frame keeps the shown ruby balance current, for example after a
            // purchase in the ruby shop popup.
            UpdateRuby();
        }


        //
        // Functions
        //
        public void OnBuyButtonDown()
        {
            int rubyCount = UserInfoManager.Instance.UserInfo.goodsInfo.GetGoodsCount(Data.eGoodsType.Ruby);
            // goods_vol is the ruby price of this row; a balance exactly equal to it is enough.
            if (rubyCount >= _mstItemAddTurn.goods_vol)
            {
                OutGameUIManager.Instance.OpenPopUpUI(eOutGamePopUpUIType.POP_TwoBtn, new popTwoBtnData(StringLocalUtil.GetStrTable("popup_title01"), StringLocalUtil.GetStrTable("item_add_question"), () =>
                {
                    // On success, the server reply's add_turn becomes the new continue count; the
                    // request carries the stage, its start key and the current count.
                    var ndelegate = DelegateSet<cs_game_consecutively_c>.ErrorNDataDel(UserInfoManager.Instance.UpdateGameConsecutively);
                    ndelegate.AddCompleteDataDel((data) =>
                    {
                        ContinueGame(data.add_turn);
                    });
                  
                    WWWRequest.Requestgame_consecutively(ndelegate, GameManager.I.stageId, UserInfoManager.Instance.StageStartKey, (int)GameManager.I.gameContinueCount, -1, null);
                }, null));
            }
            else
            {
                // With too few rubies, the player is sent to the purchase suggestion instead of
                // the confirmation.
                OutGameUIManager.Instance.OpenGoodsBuyRecommendPopup(Data.eGoodsType.Ruby);
            }
        }

        // 게임을 계속한다.
        void ContinueGame(int game_continue_count)
        {
            ////////////////////////////////
            // Adjust Event
            string adjust_event_token = string.Empty;

            // Counts 1 to 4 each get their own token. Any other nonzero value, whether 5 and above
            // or negative, shares the last one, and 0 tracks nothing.
            switch(game_continue_count) {
                case 0: break;
                case 1: adjust_event_token = @"ADJUST_EVENT_TOKEN_1"; break;
                case 2: adjust_event_token = @"ADJUST_EVENT_TOKEN_2"; break;
                case 3: adjust_event_token = @"ADJUST_EVENT_TOKEN_3"; break;
                case 4: adjust_event_token = @"ADJUST_EVENT_TOKEN_4"; break;
                default: adjust_event_token = @"ADJUST_EVENT_TOKEN_5"; break;
            }
            if(string.IsNullOrEmpty(adjust_event_token) == false) {
                com.adjust.sdk.Adjust.trackEvent(new com.adjust.sdk.AdjustEvent(adjust_event_token));
                
                Debug.Log(string.Format("Adjust Tracked <<< {0} >>>", adjust_event_token));
            }
            ////////////////////////////////

            GameManager.I.SetGameContinueCount(game_continue_count);

            // The effect is placed at the camera's x and y with z 0 and receives _addItemArray,
            // which is null when the row grants no items.
            GameObject go = Evdanix.GameObjectManager.I.CreateGameObject("Effect", "ItemEffect_GameContinue");
            go.transform.SetParent(GameManager.I.root);
            go.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, 0);
            go.GetComponent<ItemEffect_GameContinue>().Init(_addItemArray);

            Enable(false);
        }

        public void OnRubyBuyButtonDown()
        {
            OutGameUIManager.Instance.OpenPopUpUI(eOutGamePopUpUIType.POP_RubyShop, null);
        }

        public void OnCloseButtonDown()
        {
            if (isEnable == false) return;
            if (isEnableSelectable == false) return;

            Enable(false);
        }


        public void Enable(bool enable_, int continue_count)
        {
            base.Enable(enable_);

            if (isEnable)
            {
                Data.MST_ITEM_ADD_TURN[] mst_itemAddTurns = Data.DataManager.GetMST_ITEM_ADD_TURNs();
                int index = (int)GameManager.I.gameContinueCount;
                // Counts past the table reuse its last row: with three rows and a count of 5,
                // index becomes 2. The table needs at least one row, or the index would be -1.
                index = (index < mst_itemAddTurns.Length ? index : mst_itemAddTurns.Length - 1);
                _mstItemAddTurn = mst_itemAddTurns[index];

                int item_count = 0;

                // item2 feeds icon slot 0 and item3 feeds slot 1, and a type of None hides that
                // slot. The sprite id is taken from the item2_price or item3_price field.
                if((Data.eGoodsType)_mstItemAddTurn.item2_type == Data.eGoodsType.None)
                {
                    itemIcon[0].gameObject.SetActive(false);
                }
                else
                {
                    itemIcon[0].gameObject.SetActive(true);
                    itemIcon[0].SetSprite(_mstItemAddTurn.item2_price);
                    item_count++;
                }

                if((Data.eGoodsType)_mstItemAddTurn.item3_type == Data.eGoodsType.None)
                {
                    itemIcon[1].gameObject.SetActive(false);
                }
                else
                {
                    itemIcon[1].gameObject.SetActive(true);
                    itemIcon[1].SetSprite(_mstItemAddTurn.item3_price);
                    item_count++;
                }


                // The layout depends only on how many slots are used. With two items, the buy
                // button moves left to x -115, the plus sign sits at 7, the icons sit at -47 and
                // 47, and both ids go into _addItemArray in slot order.
                if(item_count == 2)
                {
                    _addItemArray = new int[2];
                    _addItemArray[0] = _mstItemAddTurn.item2_price;
                    _addItemArray[1] = _mstItemAddTurn.item3_price;                    
                    buyButton.transform.localPosition = new Vector3(-115.0f, -160.0f, 0.0f);
                    plusIcon.SetActive(true);
                    plusIcon.transform.localPosition = new Vector3(7.0f, -160.0f, 0.0f);

                    itemRoot.SetActive(true);
                    itemIcon[0].transform.localPosition = new Vector3(-47.0f, 0.0f, 0.0f);
                    itemIcon[1].transform.localPosition = new Vector3(47.0f, 0.0f, 0.0f);
                }
                else if(item_count == 1)
                {
                    _addItemArray = new int[1];
                    // With one item, whichever slot is set supplies the single id, and both icons
                    // sit at the centre since only one is active.
                    _addItemArray[0] = ((Data.eGoodsType)_mstItemAddTurn.item2_type == Data.eGoodsType.None) ? _mstItemAddTurn.item3_price : _mstItemAddTurn.item2_price;
                    buyButton.transform.localPosition = new Vector3(-80.0f, -160.0f, 0.0f);
                    plusIcon.SetActive(true);
                    plusIcon.transform.localPosition = new Vector3(48.0f, -160.0f, 0.0f);

                    itemRoot.SetActive(true);
                    itemIcon[0].transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                    itemIcon[1].transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                }
                else
                {
                    // With no items, the buy button is centred and the plus sign and item row are
                    // hidden.
                    _addItemArray = null;
                    buyButton.transform.localPosition = new Vector3(0.0f, -160.0f, 0.0f);
                    plusIcon.SetActive(false);
                    itemRoot.SetActive(false);
                }

                titleLabel.text = StringLocalUtil.GetStrTable("item_add");
                descriptionLabel.text = StringLocalUtil.GetStrTable("desc_item_add");
                // Formatted with digit grouping, so 1500 shows as 1,500.
                priceLabel.text = _mstItemAddTurn.goods_vol.ToString("#,##0");

                UpdateRuby();
            }
        }

        void UpdateRuby()
        {
            rubyLabel.text = UserInfoManager.Instance.UserInfo.goodsInfo.GetGoodsCount(Data.eGoodsType.Ruby).ToString("#,##0");
        }
    }
}
