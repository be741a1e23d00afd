/*
 * Displays one ruby product in the purchase list. SetData resolves the product row, fills the
 * count, price and icon, and shows the bonus and sale badges when the row has them. OnClickItem
 * passes the item to clickDel.
 */
using UnityEngine;
using Purchasing;
using System;
using MyData.Data;

namespace EveryPang.OutGame
{
    public class RubyItem : MonoBehaviour, IListItem
    {
        public UILabel countLB;
        public UILabel countDescLB;
        public UILabel priceLB;
        public UISprite bonusSP;
        public UISprite saleSP;
        public UISprite iconSP;

        /// <summary>
        /// Uses NGUI color tags to render "(base+bonus)" with the bonus in its own color.
        /// </summary>
        private const string countdetailformat = "[703924FF]({0}[F68121FF]+{1}[703924FF])";
        private GameObject mGameObject = null;
        public UIDragScrollView dragview = null;
        public UIDragScrollView DragScrollView { get { return dragview; } }
        public Action<IListItem> clickDel { get; set; }
        public GameObject CachedGameObject { get { if (mGameObject == null) { mGameObject = gameObject; } return mGameObject; } }
        public mst_product_price cachedPriceTable = null;
        public mst_product_all cachedProductTable = null;

        public void SetData(mst_product_price data, int id_in_excel)
        {
            // These four product ids override the id passed by the caller; any other id keeps it.
            switch (data.product_id)
            {
                case 500108:
                    id_in_excel = 38;
                    break;
                case 500103:
                    id_in_excel = 4;
                    break;
                case 500104:
                    id_in_excel = 5;
                    break;
                case 500105:
                    id_in_excel = 6;
                    break;
            }

            cachedPriceTable = data;
            cachedProductTable = DataManager.Getmst_product_all(id_in_excel, data.product_id);

            // Both badges are hidden first, so a reused item does not keep the previous product's
            // badges.
            bonusSP.gameObject.SetActive(false);
            saleSP.gameObject.SetActive(false);

            priceLB.text = Purchaser.Instance.InappPriceWithID(cachedPriceTable.product_name_id);
            iconSP.spriteName = StringLocalUtil.ConvertRubyIconSPName(id_in_excel);

            countLB.text = cachedProductTable.item_vol.ToString();
            string addrubydesc = string.Empty;
            if (cachedProductTable.bonus_vol > 0)
            {
                // item_vol already includes the bonus, so the base is the difference: an item_vol
                // of 120 with a bonus of 20 shows "(100+20)".
                addrubydesc = string.Format(countdetailformat,
                    cachedProductTable.item_vol - cachedProductTable.bonus_vol, cachedProductTable.bonus_vol);
                bonusSP.gameObject.SetActive(true);
            }

            if (cachedProductTable.bonus_percent > 0)
            {
                // The sprite name is built from the percentage, for example 10 gives
                // "img_60sale_10".
                saleSP.spriteName = "img_60sale_" + cachedProductTable.bonus_percent;
                saleSP.gameObject.SetActive(true);
            }

            countDescLB.text = addrubydesc;
        }

        public void OnClickItem()
        {
            if (clickDel != null)
                clickDel(this);
        }
    }
}
