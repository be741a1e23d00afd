/*
 * Holds one row of a shop table keyed by shop_id. Each row has a buy_count, three numbered item
 * slots of type, price and volume, a separate goods type, price and volume, and a sale_vol.
 * GetInstance supplies the empty record, OnSetData fills all sixteen properties from the current
 * query row, and the long constructor does the same from arguments.
 */
using System;

namespace MyData.Data
{
	/// <summary>
	/// 턴추가 상점
	/// </summary>
	public class MST_ITEM_ADD_TURN : ASingleKeyData
	{
		public MST_ITEM_ADD_TURN ()
		{}
		/// <summary>
		/// The sixteen arguments are positional and mostly int, so they must follow the property
		/// order exactly; swapped ints still compile.
		/// </summary>
		public MST_ITEM_ADD_TURN (int shop_id, int ver, int buy_count, eGoodsType item1_type, int item1_price, int item1_vol, eGoodsType item2_type, int item2_price, int item2_vol, eGoodsType item3_type, int item3_price, int item3_vol, eGoodsType goods_type, int goods_price, int goods_vol, int sale_vol )
		{
			this.shop_id = shop_id;
			this.ver = ver;
			this.buy_count = buy_count;
			this.item1_type = item1_type;
			this.item1_price = item1_price;
			this.item1_vol = item1_vol;
			this.item2_type = item2_type;
			this.item2_price = item2_price;
			this.item2_vol = item2_vol;
			this.item3_type = item3_type;
			this.item3_price = item3_price;
			this.item3_vol = item3_vol;
			this.goods_type = goods_type;
			this.goods_price = goods_price;
			this.goods_vol = goods_vol;
			this.sale_vol = sale_vol;
		}
		/// <summary>
		/// The key of this table is shop_id, not an id column.
		/// </summary>
		public int shop_id { get; private set; }
		public int ver { get; private set; }
		public int buy_count { get; private set; }
		public eGoodsType item1_type { get; private set; }
		public int item1_price { get; private set; }
		public int item1_vol { get; private set; }
		public eGoodsType item2_type { get; private set; }
		public int item2_price { get; private set; }
		public int item2_vol { get; private set; }
		public eGoodsType item3_type { get; private set; }
		public int item3_price { get; private set; }
		public int item3_vol { get; private set; }
		/// <summary>
		/// This goods triple is stored apart from the three item slots and is not derived from
		/// them.
		/// </summary>
		public eGoodsType goods_type { get; private set; }
		public int goods_price { get; private set; }
		public int goods_vol { get; private set; }
		public int sale_vol { get; private set; }

		/// <summary>
		/// Each of the four type columns is cast to eGoodsType without validation, so an unlisted
		/// number is kept as that raw number.
		/// </summary>
		protected override void OnSetData(SQLiteQuery _query)
		{
			shop_id = _query.GetInteger("shop_id");
			ver = _query.GetInteger("ver");
			buy_count = _query.GetInteger("buy_count");
			item1_type = (eGoodsType) _query.GetInteger("item1_type");
			item1_price = _query.GetInteger("item1_price");
			item1_vol = _query.GetInteger("item1_vol");
			item2_type = (eGoodsType) _query.GetInteger("item2_type");
			item2_price = _query.GetInteger("item2_price");
			item2_vol = _query.GetInteger("item2_vol");
			item3_type = (eGoodsType) _query.GetInteger("item3_type");
			item3_price = _query.GetInteger("item3_price");
			item3_vol = _query.GetInteger("item3_vol");
			goods_type = (eGoodsType) _query.GetInteger("goods_type");
			goods_price = _query.GetInteger("goods_price");
			goods_vol = _query.GetInteger("goods_vol");
			sale_vol = _query.GetInteger("sale_vol");
		}
		public static AData GetInstance()
		{
			return new MST_ITEM_ADD_TURN();
		}
		/// <summary>
		/// Reports int, the declared type of shop_id.
		/// </summary>
		public override Type GetKey1Type()
		{
			return shop_id.GetType();
		}
	}
}
