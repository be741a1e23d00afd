/*
 * Keeps one row of a draw table. Each row has an id key, a random_id, one item type, price and
 * volume, and an item_rate. The loader fills an empty object from GetInstance through OnSetData.
 * Rows that share a random_id are distinct records here; any grouping or use of item_rate happens
 * in the code that reads them.
 */
using System;

namespace MyData.Data
{
    /// <summary>
    /// 돌려뽑기 상점
    /// </summary>
    public class MST_ITEM_RANDOM : ASingleKeyData
    {
        public MST_ITEM_RANDOM ()
        {}
        public MST_ITEM_RANDOM (int id, int ver, int random_id, eGoodsType item_type, int item_price, int item_vol, int item_rate )
        {
            this.id = id;
            this.ver = ver;
            this.random_id = random_id;
            this.item_type = item_type;
            this.item_price = item_price;
            this.item_vol = item_vol;
            this.item_rate = item_rate;
        }
        public int id { get; private set; }
        public int ver { get; private set; }
        public int random_id { get; private set; }
        public eGoodsType item_type { get; private set; }
        public int item_price { get; private set; }
        public int item_vol { get; private set; }
        public int item_rate { get; private set; }

        /// <summary>
        /// item_rate is stored as the raw integer from its column, with no scaling or normalising
        /// across rows.
        /// </summary>
        protected override void OnSetData(SQLiteQuery _query)
        {
            id = _query.GetInteger("id");
            ver = _query.GetInteger("ver");
            random_id = _query.GetInteger("random_id");
            item_type = (eGoodsType) _query.GetInteger("item_type");
            item_price = _query.GetInteger("item_price");
            item_vol = _query.GetInteger("item_vol");
            item_rate = _query.GetInteger("item_rate");
		}
		public static AData GetInstance()
		{
			return new MST_ITEM_RANDOM();
		}
		/// <summary>
		/// Reports int, from the declared type of id; random_id is not part of the key.
		/// </summary>
		public override Type GetKey1Type()
		{
			return id.GetType();
		}
	}
}
