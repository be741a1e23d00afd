/*
 * Fills one store entry for a monthly product. SetData picks the description strings and the
 * remaining-day count by product id. It then sets the background sprite and the localized price,
 * and shows the purchased banner with the remaining days when the user's monthly info reports a
 * purchase. A click is forwarded to the handler the owning list put in clickDel, passing the item
 * itself so the handler can read cachedPriceTable.
 */
using UnityEngine;
using EveryPang.OutGame;
using MyData;
using MyData.Data;

namespace EveryPang.OutGame
{
    public class MonthlyPackageItem : MonoBehaviour, IListItem
    {
        //NGUI
        public UIDragScrollView dragview;
        private GameObject mGameObject;
        public mst_product_set cachedPriceTable;
        public mst_product_all[] cachedProductTables;


        public GameObject completeMessageObject;
        public UILabel centerDescLB;
        public UILabel leftDescLB;
        public UILabel rightDescLB;
        public UILabel priceLabel;
        public UILabel remainLabel;
        public MultipleNGUISprite bgSprite;
        public const int monthlyProductId = 510000;

        #region IListItem
        public UIDragScrollView DragScrollView { get { return dragview; } }
        /// <summary>
        /// The GameObject is looked up once on first access and reused after that.
        /// </summary>
        public GameObject CachedGameObject{
            get {
                if (mGameObject == null) {
                    mGameObject = gameObject;
                }
                return mGameObject; 
            }
        }
        public System.Action<IListItem> clickDel { get; set; }
        #endregion
	
        public void SetData(mst_product_set data)  
        {
            cachedPriceTable = data;
            CachedGameObject.SetActive(true);

            // For an id other than 510101 or 510102, remaindays stays 0. The purchased banner
            // would then show 0 + 1 = 1 day.
            int remaindays = 0;

            if(data.product_id == 510101)
            {
                centerDescLB.text = StringLocalUtil.GetStrTable("store_daily_ruby_08");
                leftDescLB.text = StringLocalUtil.GetStrTable("store_daily_ruby_06");
                rightDescLB.text = StringLocalUtil.GetStrTable("store_daily_ruby_07");

                // Product 510101 reads end_time and 510102 reads end_time_2, both from the same
                // cached monthly data.
                remaindays = UserInfoManager.Instance.UserInfo.monthlyInfo.cachedMonthlyData.end_time;
            }
            else if(data.product_id == 510102)
            {
                centerDescLB.text = StringLocalUtil.GetStrTable("store_daily_ruby_12");
                leftDescLB.text = StringLocalUtil.GetStrTable("store_daily_ruby_10");
                rightDescLB.text = StringLocalUtil.GetStrTable("store_daily_ruby_11");

                remaindays = UserInfoManager.Instance.UserInfo.monthlyInfo.cachedMonthlyData.end_time_2;
            }
            else 
            {
                Debug.Log("Not Define Product_id" + data.product_id);
            }

            bgSprite.SetSprite(cachedPriceTable.product_id);
            priceLabel.text = Purchaser.Instance.InappPriceWithID(cachedPriceTable.product_name_id);

            // IsAlreadyBuy takes no product id, so it answers from the shared monthly info
            // whichever product this entry shows.
            if(UserInfoManager.Instance.UserInfo.monthlyInfo.IsAlreadyBuy() == true)
            {
                completeMessageObject.SetActive(true);
                // One is added before formatting, so a stored value of 5 is shown as 6.
                remainLabel.text = string.Format(StringLocalUtil.GetStrTable("store_daily_ruby_09"), remaindays+1);
            }
            else
            {
                completeMessageObject.SetActive(false);
            }
        }

        public void OnClickItem()
        {
            // A list that never assigned a handler gets no call, and no exception is thrown.
            if (clickDel != null)
            {
                clickDel(this);
            }
        }
    }
}
