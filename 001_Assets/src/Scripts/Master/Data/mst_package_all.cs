/*
 * Holds one package item row from a SQLite master table as read-only properties, set by the full
 * constructor or OnSetData. It is an ADoubleKeyData whose first key is id and second is
 * package_id, both reported as int. GetInstance returns an empty instance for a query to fill.
 */
using System;
using UnityEngine;

namespace MyData.Data
{
    public class mst_package_all : ADoubleKeyData
    {

        // 코드 생성기 쪽에서 Data 파일을 그냥 생성하니까
        // 혹시라도 다른 이유로 생성자가 없는 경우 방지
        public mst_package_all() { }

        public mst_package_all(
              int _id
            , int _ver
            , int _package_id
            , eGoodsType _item_type
            , int _item_price
            , int _item_vol
            , int _bonus_percent
            , int _bonus_vol
        )
        {
              id = _id;
              ver = _ver;
              package_id = _package_id;
              item_type = _item_type;
              item_price = _item_price;
              item_vol = _item_vol;
              bonus_percent = _bonus_percent;
              bonus_vol = _bonus_vol;
        }

        public int          id                                     { get; private set; }
        public int          ver                                    { get; private set; }
        public int          package_id                             { get; private set; }
        /// <summary>
        /// item_type is an eGoodsType cast from an integer column, the same enum the other tables
        /// here store as goods_type. Unknown numbers are kept unchanged.
        /// </summary>
        public eGoodsType   item_type                              { get; private set; }
        public int          item_price                             { get; private set; }
        public int          item_vol                               { get; private set; }
        /// <summary>
        /// bonus_percent is an int here, unlike the float bonus_percent on mst_character, so it
        /// holds whole numbers only.
        /// </summary>
        public int          bonus_percent                          { get; private set; }
        public int          bonus_vol                              { get; private set; }

        /// <summary>
        /// Reads each column by name in constructor order; item_type is the only enum cast.
        /// </summary>
        protected override void OnSetData(SQLiteQuery _query)
        {
              id = _query.GetInteger("id");
              ver = _query.GetInteger("ver");
              package_id = _query.GetInteger("package_id");
              item_type = (eGoodsType)_query.GetInteger("item_type");
              item_price = _query.GetInteger("item_price");
              item_vol = _query.GetInteger("item_vol");
              bonus_percent = _query.GetInteger("bonus_percent");
              bonus_vol = _query.GetInteger("bonus_vol");
        }

    public static AData GetInstance()
		{
			return new mst_package_all();
		}				

    public override Type GetKey1Type()
		{
			return id.GetType();
		}

    public override Type GetKey2Type()
		{
			// Second key is package_id, an int, so this returns typeof(int) on any instance.
			return package_id.GetType();
		}
    
	}
}
