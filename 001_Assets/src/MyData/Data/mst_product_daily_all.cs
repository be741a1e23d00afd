/*
 * Holds one row of ten columns, keyed only by id. It is filled either by the full constructor or
 * by GetInstance followed by SetData, which calls OnSetData to read each column by name.
 */
namespace MyData.Data
{
    public class mst_product_daily_all : ASingleKeyData
    {
        #region Const Data.
        #endregion // Const Data.

#region Life & Setting Related.
        public mst_product_daily_all ()
        {
        }

        /// <summary>
        /// The arguments after day come in two groups of type, price and volume, prefixed im_ and
        /// da_, in the same order as the columns read in OnSetData.
        /// </summary>
        public mst_product_daily_all (
                    int _id, 
                    int _ver, 
                    int _product_id, 
                    int _day, 
                    eGoodsType _im_item_type, 
                    int _im_item_price, 
                    int _im_item_vol, 
                    eGoodsType _da_item_type, 
                    int _da_item_price, 
                    int _da_item_vol  )
        {
            id = _id;
            ver = _ver;
            product_id = _product_id;
            day = _day;
            im_item_type = _im_item_type;
            im_item_price = _im_item_price;
            im_item_vol = _im_item_vol;
            da_item_type = _da_item_type;
            da_item_price = _da_item_price;
            da_item_vol = _da_item_vol;
        }
#endregion // Life & Setting Related.

#region Member Variables.
        public int id { get; private set; }
        public int ver { get; private set; }
        public int product_id { get; private set; }
        public int day { get; private set; }
        public eGoodsType im_item_type { get; private set; }
        public int im_item_price { get; private set; }
        public int im_item_vol { get; private set; }
        public eGoodsType da_item_type { get; private set; }
        public int da_item_price { get; private set; }
        public int da_item_vol { get; private set; }
#endregion // Member Variables.

#region Main.
        protected override void OnSetData(SQLiteQuery _query)
        {
            id = _query.GetInteger ("id");
            ver = _query.GetInteger ("ver");
            product_id = _query.GetInteger ("product_id");
            day = _query.GetInteger ("day");
            // Enum columns are stored as integers and cast here. The cast does no checking, so an
            // integer with no named eGoodsType member is kept as it is.
            im_item_type = (eGoodsType)_query.GetInteger ("im_item_type");
            im_item_price = _query.GetInteger ("im_item_price");
            im_item_vol = _query.GetInteger ("im_item_vol");
            da_item_type = (eGoodsType)_query.GetInteger ("da_item_type");
            da_item_price = _query.GetInteger ("da_item_price");
            da_item_vol = _query.GetInteger ("da_item_vol");
        }
#endregion // Main.

#region Utility.
        /// <summary>
        /// Returns an empty instance, typed as AData, for the SetData path.
        /// </summary>
        public static AData GetInstance ()
        {
            return new mst_product_daily_all ();
        }

        /// <summary>
        /// id is the single key, and the result is System.Int32 for any value.
        /// </summary>
        public override System.Type GetKey1Type ()
        {
            return id.GetType ();
        }
#endregion // Utility.
    }
}
