using System;

namespace MyData.Data
{
    public class mst_product_all : ADoubleKeyData
    {
        public mst_product_all ()
        {}
        public mst_product_all (int id, int ver, int product_id, eGoodsType item_type, int item_price, int item_vol, int bonus_percent, int bonus_vol)
        {
            this.id = id;
            this.ver = ver;
            this.product_id = product_id;
            this.item_type = item_type;
            this.item_price = item_price;
            this.item_vol = item_vol;
            this.bonus_percent = bonus_percent;
            this.bonus_vol = bonus_vol;
        }
        public int id { get; private set; }
        public int ver { get; private set; }
        public int product_id { get; private set; }
        public eGoodsType item_type { get; private set; }
        public int item_price { get; private set; }
        public int item_vol { get; private set; }
        public int bonus_percent { get; private set; }
        public int bonus_vol { get; private set; }
       
        /// <summary>
        /// bonus_percent and bonus_vol are read as separate columns. Neither is calculated from the
        /// other or from item_vol here.
        /// </summary>
        protected override void OnSetData(SQLiteQuery _query)
        {
            id = _query.GetInteger("id");
            ver = _query.GetInteger("ver");
            product_id = _query.GetInteger("product_id");
            item_type = (eGoodsType) _query.GetInteger("item_type");
            item_price = _query.GetInteger("item_price");
            item_vol = _query.GetInteger("item_vol");
            bonus_percent = _query.GetInteger("bonus_percent");
            bonus_vol = _query.GetInteger("bonus_vol");
	    }
	    public static AData GetInstance()
	    {
		    return new mst_product_all();
	    }
	    public override Type GetKey1Type()
	    {
		    return id.GetType();
        }
        /// <summary>
        /// The second key is product_id, so GetKey2Type reports its declared type, int.
        /// </summary>
        public override Type GetKey2Type()
        {
            return product_id.GetType();
        }
    }
}
