/*
 * Converts goods records from server responses and master tables into one shape of type, price and
 * volume. It also derives display names and name keys from those three values.
 */
using UnityEngine;
using EveryPang.OutGame;
using EveryPang.OutGame.UI;
using EveryPang.OutGame.Constant;
using MyData.Data;

namespace EveryPang.OutGame
{
    public class GoodsData {
        public eGoodsType goods_type;
        public int goods_price;
        public int goods_vol;

        public GoodsData(eGoodsType goods_type, int goods_price, int goods_vol) {
            this.goods_type = goods_type;
            this.goods_price = goods_price;
            this.goods_vol = goods_vol;
        }

        /// <summary>
        /// Server records carry the type as an int, which is cast here to eGoodsType, while the
        /// master rows below already hold the enum.
        /// </summary>
        public GoodsData(final_goods_info data) {
            goods_type = (eGoodsType)data.goods_type;
            goods_price = data.goods_price;
            goods_vol = data.goods_vol;
        }

        public GoodsData(get_goods_info data) {
            goods_type = (eGoodsType)data.goods_type;
            goods_price = data.goods_price;
            goods_vol = data.goods_vol;
        }

        public GoodsData(mst_product_all data) {
            goods_type = data.item_type;
            goods_price = data.item_price;
            goods_vol = data.item_vol;
        }
        public GoodsData(mst_character_skill data) {
            goods_type = data.goods_type;
            goods_price = data.goods_price;
            goods_vol = data.goods_vol;
        }
        public string GoodsName() {
            string goodsName = Define.GetGoodsName(goods_type, goods_price, goods_vol);
            return goodsName;
        }

        /// <summary>
        /// For Item goods, goods_price is the item id, so the key is item_name_id of the first
        /// master item row with that id. A price of zero or below, or a PackageItem, yields an
        /// empty string, and every other type yields its enum name.
        /// </summary>
        public string GoodsNameKey() {
            string goodsNameKey = string.Empty;
            switch (goods_type) {
                case eGoodsType.Item: {
                        if (goods_price > 0) {
                            goodsNameKey = DataManager.GetMST_ITEM_id(goods_price)[0].item_name_id;
                        }
                    }
                    break;
                case eGoodsType.PackageItem:
                    break;
                default:
                    goodsNameKey = goods_type.ToString();
                    break;
            }
            return goodsNameKey;
        }
    }
}
