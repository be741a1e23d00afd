/*
 * Stores one row of a reward table that carries a mail_id and three goods slots. Each slot is a
 * type, price and volume triple numbered 1 to 3. GetInstance supplies an empty record, which
 * OnSetData fills by column name from the current SQLiteQuery row. The full constructor fills the
 * same twelve properties from arguments instead. The record is keyed by id alone.
 */
using System;

namespace MyData.Data
{
	/// <summary>
	/// 사전 예약 보상
	/// </summary>
	public class MST_BOOKING_REWARD : ASingleKeyData
	{
		/// <summary>
		/// Leaves every int at 0 and each goods_type_N at the eGoodsType value 0 until OnSetData or
		/// the other constructor sets them.
		/// </summary>
		public MST_BOOKING_REWARD ()
		{}
		public MST_BOOKING_REWARD (int id, int ver, int mail_id, eGoodsType goods_type_1, int goods_price_1, int goods_vol_1, eGoodsType goods_type_2, int goods_price_2, int goods_vol_2, eGoodsType goods_type_3, int goods_price_3, int goods_vol_3 )
		{
			this.id = id;
			this.ver = ver;
			this.mail_id = mail_id;
			this.goods_type_1 = goods_type_1;
			this.goods_price_1 = goods_price_1;
			this.goods_vol_1 = goods_vol_1;
			this.goods_type_2 = goods_type_2;
			this.goods_price_2 = goods_price_2;
			this.goods_vol_2 = goods_vol_2;
			this.goods_type_3 = goods_type_3;
			this.goods_price_3 = goods_price_3;
			this.goods_vol_3 = goods_vol_3;
		}
		public int id { get; private set; }
		public int ver { get; private set; }
		public int mail_id { get; private set; }
		public eGoodsType goods_type_1 { get; private set; }
		public int goods_price_1 { get; private set; }
		public int goods_vol_1 { get; private set; }
		public eGoodsType goods_type_2 { get; private set; }
		public int goods_price_2 { get; private set; }
		public int goods_vol_2 { get; private set; }
		public eGoodsType goods_type_3 { get; private set; }
		public int goods_price_3 { get; private set; }
		public int goods_vol_3 { get; private set; }

		/// <summary>
		/// Column names here must match the table's columns exactly. Each goods_type_N integer is
		/// cast to eGoodsType without a range check, so a number with no named member is kept as
		/// that raw number.
		/// </summary>
		protected override void OnSetData(SQLiteQuery _query)
		{
			id = _query.GetInteger("id");
			ver = _query.GetInteger("ver");
			mail_id = _query.GetInteger("mail_id");
			goods_type_1 = (eGoodsType) _query.GetInteger("goods_type_1");
			goods_price_1 = _query.GetInteger("goods_price_1");
			goods_vol_1 = _query.GetInteger("goods_vol_1");
			goods_type_2 = (eGoodsType) _query.GetInteger("goods_type_2");
			goods_price_2 = _query.GetInteger("goods_price_2");
			goods_vol_2 = _query.GetInteger("goods_vol_2");
			goods_type_3 = (eGoodsType) _query.GetInteger("goods_type_3");
			goods_price_3 = _query.GetInteger("goods_price_3");
			goods_vol_3 = _query.GetInteger("goods_vol_3");
		}
		public static AData GetInstance()
		{
			return new MST_BOOKING_REWARD();
		}
		/// <summary>
		/// Always reports int, because id is declared int, whatever value it holds.
		/// </summary>
		public override Type GetKey1Type()
		{
			return id.GetType();
		}
	}
}
