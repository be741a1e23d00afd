/*
 * Holds one row keyed by id with a failure_count, four numbered goods slots of type, price and
 * volume, and an item_rate. Rows come from the full constructor or from GetInstance plus SetData,
 * where OnSetData reads each of the sixteen columns by name. The setters are private, so values
 * change only in the constructor or in a repeated SetData call.
 */
namespace MyData.Data
{
    public class mst_smart_balance : ASingleKeyData
    {
        #region Const Data.
        #endregion // Const Data.

#region Life & Setting Related.
        public mst_smart_balance ()
        {
        }

        /// <summary>
        /// The goods slot arguments run from 1 to 4, each as type, price and volume, matching the
        /// column order in OnSetData. Swapping two int arguments still compiles but stores the
        /// values in the wrong slot.
        /// </summary>
        public mst_smart_balance (
                    int _id, 
                    int _ver, 
                    int _failure_count, 
                    eGoodsType _goods_type1, 
                    int _goods_price1, 
                    int _goods_vol1, 
                    eGoodsType _goods_type2, 
                    int _goods_price2, 
                    int _goods_vol2, 
                    eGoodsType _goods_type3, 
                    int _goods_price3, 
                    int _goods_vol3, 
                    eGoodsType _goods_type4, 
                    int _goods_price4, 
                    int _goods_vol4, 
                    int _item_rate  )
        {
            id = _id;
            ver = _ver;
            failure_count = _failure_count;
            goods_type1 = _goods_type1;
            goods_price1 = _goods_price1;
            goods_vol1 = _goods_vol1;
            goods_type2 = _goods_type2;
            goods_price2 = _goods_price2;
            goods_vol2 = _goods_vol2;
            goods_type3 = _goods_type3;
            goods_price3 = _goods_price3;
            goods_vol3 = _goods_vol3;
            goods_type4 = _goods_type4;
            goods_price4 = _goods_price4;
            goods_vol4 = _goods_vol4;
            item_rate = _item_rate;
        }
#endregion // Life & Setting Related.

#region Member Variables.
        public int id { get; private set; }
        public int ver { get; private set; }
        public int failure_count { get; private set; }
        public eGoodsType goods_type1 { get; private set; }
        public int goods_price1 { get; private set; }
        public int goods_vol1 { get; private set; }
        public eGoodsType goods_type2 { get; private set; }
        public int goods_price2 { get; private set; }
        public int goods_vol2 { get; private set; }
        public eGoodsType goods_type3 { get; private set; }
        public int goods_price3 { get; private set; }
        public int goods_vol3 { get; private set; }
        public eGoodsType goods_type4 { get; private set; }
        public int goods_price4 { get; private set; }
        public int goods_vol4 { get; private set; }
        public int item_rate { get; private set; }
#endregion // Member Variables.

#region Main.
        protected override void OnSetData(SQLiteQuery _query)
        {
            id = _query.GetInteger ("id");
            ver = _query.GetInteger ("ver");
            failure_count = _query.GetInteger ("failure_count");
            // Each goods_typeN column is an integer cast to eGoodsType, and the cast accepts any
            // integer whether or not it names a member.
            goods_type1 = (eGoodsType)_query.GetInteger ("goods_type1");
            goods_price1 = _query.GetInteger ("goods_price1");
            goods_vol1 = _query.GetInteger ("goods_vol1");
            goods_type2 = (eGoodsType)_query.GetInteger ("goods_type2");
            goods_price2 = _query.GetInteger ("goods_price2");
            goods_vol2 = _query.GetInteger ("goods_vol2");
            goods_type3 = (eGoodsType)_query.GetInteger ("goods_type3");
            goods_price3 = _query.GetInteger ("goods_price3");
            goods_vol3 = _query.GetInteger ("goods_vol3");
            goods_type4 = (eGoodsType)_query.GetInteger ("goods_type4");
            goods_price4 = _query.GetInteger ("goods_price4");
            goods_vol4 = _query.GetInteger ("goods_vol4");
            item_rate = _query.GetInteger ("item_rate");
        }
#endregion // Main.

#region Utility.
        /// <summary>
        /// Returns an empty instance, typed as AData, for the SetData path.
        /// </summary>
        public static AData GetInstance ()
        {
            return new mst_smart_balance ();
        }

        /// <summary>
        /// id is the key, so the result is System.Int32 regardless of value.
        /// </summary>
        public override System.Type GetKey1Type ()
        {
            return id.GetType ();
        }
#endregion // Utility.
    }
}
