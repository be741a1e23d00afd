/*
 * Holds one chapter clear reward row from a SQLite master table as read-only properties. It is
 * keyed by reward_id rather than by chapter_index, which is an ordinary column. Values come from
 * the full constructor or OnSetData, and GetInstance returns an empty instance for a query to
 * fill.
 */
using System;
using UnityEngine;

namespace MyData.Data
{
    public class mst_chapter_clear_reward : ASingleKeyData
    {

        // 코드 생성기 쪽에서 Data 파일을 그냥 생성하니까
        // 혹시라도 다른 이유로 생성자가 없는 경우 방지
        public mst_chapter_clear_reward() { }

        public mst_chapter_clear_reward(
              int _reward_id
            , int _ver
            , int _chapter_index
            , eGoodsType _goods_type
            , int _goods_price
            , int _goods_vol
        )
        {
              reward_id = _reward_id;
              ver = _ver;
              chapter_index = _chapter_index;
              goods_type = _goods_type;
              goods_price = _goods_price;
              goods_vol = _goods_vol;
        }

        public int          reward_id                            { get; private set; }
        public int          ver                                   { get; private set; }
        /// <summary>
        /// chapter_index is not a key, so nothing in this class requires it to be unique across
        /// rows.
        /// </summary>
        public int          chapter_index                   { get; private set; }
        public eGoodsType   goods_type                      { get; private set; }
        public int          goods_price                     { get; private set; }
        public int          goods_vol                           { get; private set; }

        protected override void OnSetData(SQLiteQuery _query)
        {
              reward_id = _query.GetInteger("reward_id");
              ver = _query.GetInteger("ver");
              chapter_index = _query.GetInteger("chapter_index");
              // The cast to eGoodsType accepts any integer without validation.
              goods_type = (eGoodsType)_query.GetInteger("goods_type");
              goods_price = _query.GetInteger("goods_price");
              goods_vol = _query.GetInteger("goods_vol");
        }

    public static AData GetInstance()
		{
			return new mst_chapter_clear_reward();
		}				

    public override Type GetKey1Type()
		{
			// The key is reward_id, an int, so this returns typeof(int) on any instance.
			return reward_id.GetType();
		}
    
	}
}
