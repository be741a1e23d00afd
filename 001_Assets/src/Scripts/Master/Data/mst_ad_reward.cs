/*
 * Represents one ad reward row from a SQLite master table as read-only properties, filled by the
 * full constructor or OnSetData. id is the single key whose type GetKey1Type reports, and
 * GetInstance returns an empty instance to be filled from a query row.
 */
using System;
using UnityEngine;

namespace MyData.Data
{
    public class mst_ad_reward : ASingleKeyData
    {

        // 코드 생성기 쪽에서 Data 파일을 그냥 생성하니까
        // 혹시라도 다른 이유로 생성자가 없는 경우 방지
        public mst_ad_reward() { }

        public mst_ad_reward(
              int _id
            , int _ver
            , eGoodsType _goods_type
            , int _goods_price
            , int _goods_vol
            , int _item_rate
        )
        {
              id = _id;
              ver = _ver;
              goods_type = _goods_type;
              goods_price = _goods_price;
              goods_vol = _goods_vol;
              item_rate = _item_rate;
        }

        public int          id                                     { get; private set; }
        public int          ver                                    { get; private set; }
        public eGoodsType   goods_type                             { get; private set; }
        public int          goods_price                            { get; private set; }
        public int          goods_vol                              { get; private set; }
        /// <summary>
        /// item_rate is kept as the raw integer. No conversion to a fraction or percentage happens
        /// in this class.
        /// </summary>
        public int          item_rate                              { get; private set; }

        protected override void OnSetData(SQLiteQuery _query)
        {
              id = _query.GetInteger("id");
              ver = _query.GetInteger("ver");
              // The cast to eGoodsType is unchecked, so an unknown number is stored as an unnamed
              // enum value.
              goods_type = (eGoodsType)_query.GetInteger("goods_type");
              goods_price = _query.GetInteger("goods_price");
              goods_vol = _query.GetInteger("goods_vol");
              item_rate = _query.GetInteger("item_rate");
        }

    public static AData GetInstance()
		{
			return new mst_ad_reward();
		}				

    public override Type GetKey1Type()
		{
			// Reports typeof(int) on any instance.
			return id.GetType();
		}
    
	}
}
