/*
 * Option data for the item-reward popup. Each constructor fills goodsData from a different source;
 * title_, message_ and mailInfo_ are left for the caller to set.
 */
using UnityEngine;
using EveryPang.Common;

namespace EveryPang.OutGame
{
    public class popItemGetData : OutGameUIOptionBase
    {
        public GoodsData goodsData;
        public mail_box_info mailInfo_;
        public string title_ = string.Empty;
        public string message_ = string.Empty;

        public popItemGetData(final_goods_info data)
        {
            goodsData = new GoodsData(data);
        }

        public popItemGetData(MyData.Data.mst_character_skill data)
        {
            goodsData = new GoodsData(data);
        }

        public popItemGetData(GoodsData data)
        {
            goodsData = data;
        }
    }
}
