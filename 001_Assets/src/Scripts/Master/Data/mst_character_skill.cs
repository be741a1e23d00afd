/*
 * Represents one character skill row from a SQLite master table as read-only properties, set by
 * the full constructor or OnSetData. goods_type and block_kind are cast from integers, and percent
 * is narrowed from a double column to float. id is the single key reported by GetKey1Type.
 * GetInstance returns an empty instance for a query to fill.
 */
using System;
using System.Text;
using UnityEngine;

namespace MyData.Data
{
    public class mst_character_skill : ASingleKeyData
    {

        // 코드 생성기 쪽에서 Data 파일을 그냥 생성하니까
        // 혹시라도 다른 이유로 생성자가 없는 경우 방지
        public mst_character_skill() { }

        public mst_character_skill(
              int _id
            , int _ver
            , int _skill_type
            , string _skill_name_id
            , eGoodsType _goods_type
            , int _goods_price
            , int _goods_vol
            , int _item_time
            , int _cool_time
            , float _percent
            , eBlockKind _block_kind
            , int _value
        )
        {
              id = _id;
              ver = _ver;
              skill_type = _skill_type;
              skill_name_id = _skill_name_id;
              goods_type = _goods_type;
              goods_price = _goods_price;
              goods_vol = _goods_vol;
              item_time = _item_time;
              cool_time = _cool_time;
              percent = _percent;
              block_kind = _block_kind;
              value = _value;
        }

        public int          id                                     { get; private set; }
        public int          ver                                    { get; private set; }
        public int          skill_type                             { get; private set; }
        public string       skill_name_id                          { get; private set; }
        public eGoodsType   goods_type                             { get; private set; }
        public int          goods_price                            { get; private set; }
        public int          goods_vol                              { get; private set; }
        /// <summary>
        /// item_time and cool_time are raw integers, with no unit conversion in this class.
        /// </summary>
        public int          item_time                              { get; private set; }
        public int          cool_time                              { get; private set; }
        /// <summary>
        /// percent is kept as read, with no division by 100 here.
        /// </summary>
        public float        percent                                { get; private set; }
        public eBlockKind   block_kind                             { get; private set; }
        public int          value                                  { get; private set; }

        /// <summary>
        /// Reads every column by name in constructor order. skill_name_id is the only string read.
        /// </summary>
        protected override void OnSetData(SQLiteQuery _query)
        {
              id = _query.GetInteger("id");
              ver = _query.GetInteger("ver");
              skill_type = _query.GetInteger("skill_type");
              skill_name_id = _query.GetString("skill_name_id");
              goods_type = (eGoodsType)_query.GetInteger("goods_type");
              goods_price = _query.GetInteger("goods_price");
              goods_vol = _query.GetInteger("goods_vol");
              item_time = _query.GetInteger("item_time");
              cool_time = _query.GetInteger("cool_time");
              // Narrowing to float stores the nearest float: a column value of 0.1 becomes about
              // 0.100000001, so an exact comparison with a double 0.1 is false.
              percent = (float)_query.GetDouble("percent");
              // goods_type and block_kind use unchecked enum casts, so numbers without a named
              // member are kept.
              block_kind = (eBlockKind)_query.GetInteger("block_kind");
              value = _query.GetInteger("value");
        }

    public static AData GetInstance()
		{
			return new mst_character_skill();
		}				

    public override Type GetKey1Type()
		{
			// Reports typeof(int) on any instance, filled or not.
			return id.GetType();
		}
    
	}
}
