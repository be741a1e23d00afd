/*
 * Holds one attendance event reward row from a SQLite master table as read-only properties, set by
 * the full constructor or OnSetData. As an ATripleKeyData it reports three int keys in the order
 * id, day_id, event_id. GetInstance returns an empty instance for a query to fill.
 */
using System;
using UnityEngine;

namespace MyData.Data
{
    public class mst_attendance_event : ATripleKeyData
    {

        // 코드 생성기 쪽에서 Data 파일을 그냥 생성하니까
        // 혹시라도 다른 이유로 생성자가 없는 경우 방지
        public mst_attendance_event() { }

        public mst_attendance_event(
              int _id
            , int _ver
            , int _day_id
            , int _event_id
            , eGoodsType _goods_type
            , int _goods_price
            , int _goods_vol
        )
        {
              id = _id;
              ver = _ver;
              day_id = _day_id;
              event_id = _event_id;
              goods_type = _goods_type;
              goods_price = _goods_price;
              goods_vol = _goods_vol;
        }

        public int          id                                     { get; private set; }
        public int          ver                                    { get; private set; }
        public int          day_id                                 { get; private set; }
        public int          event_id                               { get; private set; }
        public eGoodsType   goods_type                             { get; private set; }
        public int          goods_price                            { get; private set; }
        public int          goods_vol                              { get; private set; }

        /// <summary>
        /// Reads each column by name. goods_type is the only one cast to an enum.
        /// </summary>
        protected override void OnSetData(SQLiteQuery _query)
        {
              id = _query.GetInteger("id");
              ver = _query.GetInteger("ver");
              day_id = _query.GetInteger("day_id");
              event_id = _query.GetInteger("event_id");
              // Unchecked enum cast: a number with no named eGoodsType member is kept as is.
              goods_type = (eGoodsType)_query.GetInteger("goods_type");
              goods_price = _query.GetInteger("goods_price");
              goods_vol = _query.GetInteger("goods_vol");
        }

    public static AData GetInstance()
		{
			return new mst_attendance_event();
		}				

    public override Type GetKey1Type()
		{
			// All three keys are int, so this and the two overrides below return typeof(int)
			// regardless of row contents.
			return id.GetType();
		}

    public override Type GetKey2Type()
		{
			// Second key is day_id; the third, below, is event_id.
			return day_id.GetType();
		}

    public override Type GetKey3Type()
		{
			return event_id.GetType();
		}
    
	}
}
