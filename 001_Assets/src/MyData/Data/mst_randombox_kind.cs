/*
 * Holds one eight-column row keyed by id, including one eGoodsType column. It is built by the full
 * constructor, or by GetInstance followed by SetData, which reads each column by name in
 * OnSetData.
 */
namespace MyData.Data
{
    public class mst_randombox_kind : ASingleKeyData
    {
        #region Const Data.
        #endregion // Const Data.

#region Life & Setting Related.
        public mst_randombox_kind ()
        {
        }

        public mst_randombox_kind (
                    int _id, 
                    int _ver, 
                    int _char_grade, 
                    eGoodsType _item_type, 
                    int _item_price, 
                    int _item_vol, 
                    int _item_rate, 
                    int _only_ruby  )
        {
            id = _id;
            ver = _ver;
            char_grade = _char_grade;
            item_type = _item_type;
            item_price = _item_price;
            item_vol = _item_vol;
            item_rate = _item_rate;
            only_ruby = _only_ruby;
        }
#endregion // Life & Setting Related.

#region Member Variables.
        public int id { get; private set; }
        public int ver { get; private set; }
        public int char_grade { get; private set; }
        public eGoodsType item_type { get; private set; }
        public int item_price { get; private set; }
        public int item_vol { get; private set; }
        public int item_rate { get; private set; }
        public int only_ruby { get; private set; }
#endregion // Member Variables.

#region Main.
        protected override void OnSetData(SQLiteQuery _query)
        {
            id = _query.GetInteger ("id");
            ver = _query.GetInteger ("ver");
            char_grade = _query.GetInteger ("char_grade");
            // item_type is read as an integer and cast to eGoodsType without a range check, so
            // undefined values pass through unchanged.
            item_type = (eGoodsType)_query.GetInteger ("item_type");
            item_price = _query.GetInteger ("item_price");
            item_vol = _query.GetInteger ("item_vol");
            item_rate = _query.GetInteger ("item_rate");
            // only_ruby stays a raw int rather than a bool, so callers see whatever number the
            // column holds.
            only_ruby = _query.GetInteger ("only_ruby");
        }
#endregion // Main.

#region Utility.
        /// <summary>
        /// Returns an empty instance for the SetData path.
        /// </summary>
        public static AData GetInstance ()
        {
            return new mst_randombox_kind ();
        }

        /// <summary>
        /// id is the key, so this is System.Int32 for any value.
        /// </summary>
        public override System.Type GetKey1Type ()
        {
            return id.GetType ();
        }
#endregion // Utility.
    }
}
