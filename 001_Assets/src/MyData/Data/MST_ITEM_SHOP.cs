/*
 * Holds one row of an item shop table under two keys, shop_id and item_price. Each row has one
 * item type, price and volume, two string ids, a separate goods type, price and volume, and a
 * sale_vol. GetInstance supplies the empty record, and OnSetData fills it from the current query
 * row.
 */
using System;

namespace MyData.Data
{
	/// <summary>
	/// 아이템 상점
	/// </summary>
	public class MST_ITEM_SHOP : ADoubleKeyData
	{
		public MST_ITEM_SHOP ()
		{}
		public MST_ITEM_SHOP (int shop_id, int ver, eGoodsType item_type, int item_price, int item_vol, string item_shop_id, string item_shop_desc_id, eGoodsType goods_type, int goods_price, int goods_vol, int sale_vol )
		{
			this.shop_id = shop_id;
			this.ver = ver;
			this.item_type = item_type;
			this.item_price = item_price;
			this.item_vol = item_vol;
			this.item_shop_id = item_shop_id;
			this.item_shop_desc_id = item_shop_desc_id;
			this.goods_type = goods_type;
			this.goods_price = goods_price;
			this.goods_vol = goods_vol;
			this.sale_vol = sale_vol;
		}
		public int shop_id { get; private set; }
		public int ver { get; private set; }
		public eGoodsType item_type { get; private set; }
		public int item_price { get; private set; }
		public int item_vol { get; private set; }
		/// <summary>
		/// The two string ids are stored as the column text with no lookup or translation here.
		/// They stay null on a record built with the empty constructor.
		/// </summary>
		public string item_shop_id { get; private set; }
		public string item_shop_desc_id { get; private set; }
		public eGoodsType goods_type { get; private set; }
		public int goods_price { get; private set; }
		public int goods_vol { get; private set; }
		public int sale_vol { get; private set; }

		/// <summary>
		/// The two type columns are cast to eGoodsType unchecked, and the two string columns are
		/// read with GetString.
		/// </summary>
		protected override void OnSetData(SQLiteQuery _query)
		{
			shop_id = _query.GetInteger("shop_id");
			ver = _query.GetInteger("ver");
			item_type = (eGoodsType) _query.GetInteger("item_type");
			item_price = _query.GetInteger("item_price");
			item_vol = _query.GetInteger("item_vol");
			item_shop_id = _query.GetString("item_shop_id");
			item_shop_desc_id = _query.GetString("item_shop_desc_id");
			goods_type = (eGoodsType) _query.GetInteger("goods_type");
			goods_price = _query.GetInteger("goods_price");
			goods_vol = _query.GetInteger("goods_vol");
			sale_vol = _query.GetInteger("sale_vol");
		}
		public static AData GetInstance()
		{
			return new MST_ITEM_SHOP();
		}
		public override Type GetKey1Type()
		{
			return shop_id.GetType();
		}
		/// <summary>
		/// The second key is item_price, so GetKey2Type reports its declared type, int.
		/// </summary>
		public override Type GetKey2Type()
		{
			return item_price.GetType();
		}
	}
}
