/*
 * Holds one row of a reward table keyed by id, with a single goods type, price and volume.
 * GetInstance creates the empty record, and OnSetData fills it from the current query row.
 */
using System;

namespace MyData.Data
{
	/// <summary>
	/// 출석 보상
	/// </summary>
	public class MST_DAILY_REWARD : ASingleKeyData
	{
		public MST_DAILY_REWARD ()
		{}
		public MST_DAILY_REWARD (int id, int ver, eGoodsType goods_type, int goods_price, int goods_vol )
		{
			this.id = id;
			this.ver = ver;
			this.goods_type = goods_type;
			this.goods_price = goods_price;
			this.goods_vol = goods_vol;
		}
		public int id { get; private set; }
		public int ver { get; private set; }
		public eGoodsType goods_type { get; private set; }
		public int goods_price { get; private set; }
		public int goods_vol { get; private set; }

		protected override void OnSetData(SQLiteQuery _query)
		{
			id = _query.GetInteger("id");
			ver = _query.GetInteger("ver");
			// The stored integer is cast to eGoodsType as is, even when it names no member.
			goods_type = (eGoodsType) _query.GetInteger("goods_type");
			goods_price = _query.GetInteger("goods_price");
			goods_vol = _query.GetInteger("goods_vol");
		}
		public static AData GetInstance()
		{
			return new MST_DAILY_REWARD();
		}
		public override Type GetKey1Type()
		{
			return id.GetType();
		}
	}
}
