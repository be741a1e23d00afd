/*
 * Stores one row of a reward table that carries a mail_id, one item type, price and volume, and a
 * start_date and end_date. The loader creates the empty object through GetInstance and fills it
 * with OnSetData from the current query row. Unlike the goods_ tables, the reward columns here use
 * the item_ prefix. The record is keyed by id.
 */
using System;

namespace MyData.Data
{
    /// <summary>
    /// 출석 보상
    /// </summary>
    public class MST_DAILYRUBY_REWARD : ASingleKeyData
    {
        /// <summary>
        /// The two date strings stay null, and the ints stay 0, until the record is filled.
        /// </summary>
        public MST_DAILYRUBY_REWARD ()
        {}
        public MST_DAILYRUBY_REWARD (int id, int ver, int mail_id, eGoodsType item_type, int item_price, int item_vol, string start_date, string end_date )
        {
            this.id = id;
            this.ver = ver;
            this.mail_id = mail_id;
            this.item_type = item_type;
            this.item_price = item_price;
            this.item_vol = item_vol;
            this.start_date = start_date;
            this.end_date = end_date;
        }
        public int id { get; private set; }
        public int ver { get; private set; }
        public int mail_id { get; private set; }
        public eGoodsType item_type { get; private set; }
        public int item_price { get; private set; }
        public int item_vol { get; private set; }
        public string start_date { get; private set; }
        public string end_date { get; private set; }

        protected override void OnSetData(SQLiteQuery _query)
        {
            id = _query.GetInteger("id");
            ver = _query.GetInteger("ver");
            mail_id = _query.GetInteger("mail_id");
            item_type = (eGoodsType) _query.GetInteger("item_type");
            item_price = _query.GetInteger("item_price");
            item_vol = _query.GetInteger("item_vol");
            // Both dates are copied as text with no parsing or comparison, so nothing here checks
            // that end_date follows start_date.
            start_date = _query.GetString("start_date");
            end_date = _query.GetString("end_date");
		}
		public static AData GetInstance()
		{
			return new MST_DAILYRUBY_REWARD();
		}
		public override Type GetKey1Type()
		{
			return id.GetType();
		}
	}
}
