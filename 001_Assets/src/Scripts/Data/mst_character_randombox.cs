/*
 * Holds one random box row from a SQLite master table as read-only properties. Values come only
 * through the full constructor or OnSetData, since every setter is private. id is the single key
 * whose type GetKey1Type reports. GetInstance returns an empty instance to be filled from a query
 * row; until then the ints are 0, randombox_name is null and goods_type is the enum's zero value.
 */
using System;
using System.Text;
using UnityEngine;

namespace MyData.Data
{
    public class mst_character_randombox : ASingleKeyData
    {

        // 코드 생성기 쪽에서 Data 파일을 그냥 생성하니까
        // 혹시라도 다른 이유로 생성자가 없는 경우 방지
        public mst_character_randombox() { }

        /// <summary>
        /// Copies each argument to the matching property without validation.
        /// </summary>
        public mst_character_randombox(
              int _id
            , int _ver
            , string _randombox_name
            , int _activate_time
            , int _randombox_id
            , int _event_randombox_id
            , int _bonus_active
            , int _bonus_randombox_id
            , int _bonus_event_randombox_id
            , eGoodsType _goods_type
            , int _goods_price
            , int _goods_vol
        )
        {
              id = _id;
              ver = _ver;
              randombox_name = _randombox_name;
              activate_time = _activate_time;
              randombox_id = _randombox_id;
              event_randombox_id = _event_randombox_id;
              bonus_active = _bonus_active;
              bonus_randombox_id = _bonus_randombox_id;
              bonus_event_randombox_id = _bonus_event_randombox_id;
              goods_type = _goods_type;
              goods_price = _goods_price;
              goods_vol = _goods_vol;
        }

        public int          id                                     { get; private set; }
        public int          ver                                    { get; private set; }
        public string       randombox_name                         { get; private set; }
        /// <summary>
        /// activate_time is stored as the raw integer from its column, with no unit conversion in
        /// this class.
        /// </summary>
        public int          activate_time                          { get; private set; }
        public int          randombox_id                           { get; private set; }
        public int          event_randombox_id                     { get; private set; }
        /// <summary>
        /// bonus_active is a plain int. Nothing in this class links it to the bonus box ids or
        /// tests its value.
        /// </summary>
        public int          bonus_active                           { get; private set; }
        public int          bonus_randombox_id                     { get; private set; }
        public int          bonus_event_randombox_id               { get; private set; }
        public eGoodsType   goods_type                             { get; private set; }
        public int          goods_price                            { get; private set; }
        public int          goods_vol                              { get; private set; }

        /// <summary>
        /// Reads columns by name. randombox_name is the only string read and goods_type is the only
        /// enum cast; every other column is read as an int.
        /// </summary>
        protected override void OnSetData(SQLiteQuery _query)
        {
              id = _query.GetInteger("id");
              ver = _query.GetInteger("ver");
              randombox_name = _query.GetString("randombox_name");
              activate_time = _query.GetInteger("activate_time");
              randombox_id = _query.GetInteger("randombox_id");
              event_randombox_id = _query.GetInteger("event_randombox_id");
              bonus_active = _query.GetInteger("bonus_active");
              bonus_randombox_id = _query.GetInteger("bonus_randombox_id");
              bonus_event_randombox_id = _query.GetInteger("bonus_event_randombox_id");
              // An integer with no named eGoodsType member is kept as is, because enum casts are
              // unchecked.
              goods_type = (eGoodsType)_query.GetInteger("goods_type");
              goods_price = _query.GetInteger("goods_price");
              goods_vol = _query.GetInteger("goods_vol");
        }

    public static AData GetInstance()
		{
			return new mst_character_randombox();
		}				

    public override Type GetKey1Type()
		{
			// Reports typeof(int) regardless of the row loaded, since id is an int.
			return id.GetType();
		}
    
	}
}
