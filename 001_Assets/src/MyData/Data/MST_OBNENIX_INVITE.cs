/*
 * Stores one row of an invite reward table with the same columns as MST_INVITE_REWARD: id, ver,
 * invite_success and one goods type, price and volume. The loader takes an empty instance from
 * GetInstance and fills it through OnSetData from the current query row.
 */
using System;

namespace MyData.Data
{
    public class MST_OBNENIX_INVITE : ASingleKeyData
    {
        public MST_OBNENIX_INVITE ()
        {}
        public MST_OBNENIX_INVITE (int id, int ver, int invite_success, eGoodsType goods_type, int goods_price, int goods_vol )
        {
            this.id = id;
            this.ver = ver;
            this.invite_success = invite_success;
            this.goods_type = goods_type;
            this.goods_price = goods_price;
            this.goods_vol = goods_vol;
        }
        public int id { get; private set; }
        public int ver { get; private set; }
        public int invite_success { get; private set; }
        public eGoodsType goods_type { get; private set; }
        public int goods_price { get; private set; }
        public int goods_vol { get; private set; }

        /// <summary>
        /// Reads columns by exact name. The goods_type integer is cast without a range check, so an
        /// unknown value is kept as is.
        /// </summary>
        protected override void OnSetData(SQLiteQuery _query)
        {
            id = _query.GetInteger("id");
            ver = _query.GetInteger("ver");
            invite_success = _query.GetInteger("invite_success");
            goods_type = (eGoodsType) _query.GetInteger("goods_type");
            goods_price = _query.GetInteger("goods_price");
            goods_vol = _query.GetInteger("goods_vol");
        }
        public static AData GetInstance()
        {
            return new MST_OBNENIX_INVITE();
        }
        /// <summary>
        /// Keyed by id alone; invite_success is ordinary data and not a key.
        /// </summary>
        public override Type GetKey1Type()
        {
            return id.GetType();
        }
    }
}
