/*
 * Holds one row of twelve columns with prices and store identifiers, keyed by id, google_id and
 * apple_id. The full constructor sets every property; otherwise GetInstance creates an empty row
 * and SetData routes to OnSetData, which reads each column by name. The setters are private, so
 * code outside the class can change values only by calling SetData again.
 */
namespace MyData.Data
{
    public class mst_product_set : ATripleKeyData
    {
        #region Const Data.
        #endregion // Const Data.

#region Life & Setting Related.
        public mst_product_set ()
        {
        }

        /// <summary>
        /// The argument order mirrors the column order used in OnSetData; adjacent float prices can
        /// be swapped without a compile error.
        /// </summary>
        public mst_product_set (
                    int _id, 
                    int _ver, 
                    int _product_code, 
                    int _product_id, 
                    string _product_name_id, 
                    float _ios_price_ko, 
                    float _ios_price_en, 
                    float _google_price_ko, 
                    float _google_price_en, 
                    string _google_id, 
                    string _apple_id, 
                    string _start_date  )
        {
            id = _id;
            ver = _ver;
            product_code = _product_code;
            product_id = _product_id;
            product_name_id = _product_name_id;
            ios_price_ko = _ios_price_ko;
            ios_price_en = _ios_price_en;
            google_price_ko = _google_price_ko;
            google_price_en = _google_price_en;
            google_id = _google_id;
            apple_id = _apple_id;
            start_date = _start_date;
        }
#endregion // Life & Setting Related.

#region Member Variables.
        public int id { get; private set; }
        public int ver { get; private set; }
        public int product_code { get; private set; }
        public int product_id { get; private set; }
        public string product_name_id { get; private set; }
        public float ios_price_ko { get; private set; }
        public float ios_price_en { get; private set; }
        public float google_price_ko { get; private set; }
        public float google_price_en { get; private set; }
        public string google_id { get; private set; }
        public string apple_id { get; private set; }
        public string start_date { get; private set; }
#endregion // Member Variables.

#region Main.
        protected override void OnSetData(SQLiteQuery _query)
        {
            id = _query.GetInteger ("id");
            ver = _query.GetInteger ("ver");
            product_code = _query.GetInteger ("product_code");
            product_id = _query.GetInteger ("product_id");
            product_name_id = _query.GetString ("product_name_id");
            // A stored REAL of 0.99 becomes the float 0.99000001 here, so compare prices with a
            // tolerance rather than with exact equality.
            ios_price_ko = (float)_query.GetDouble ("ios_price_ko");
            ios_price_en = (float)_query.GetDouble ("ios_price_en");
            google_price_ko = (float)_query.GetDouble ("google_price_ko");
            google_price_en = (float)_query.GetDouble ("google_price_en");
            google_id = _query.GetString ("google_id");
            apple_id = _query.GetString ("apple_id");
            start_date = _query.GetString ("start_date");
        }
#endregion // Main.

#region Utility.
        /// <summary>
        /// A factory for an empty row, which SetData then fills.
        /// </summary>
        public static AData GetInstance ()
        {
            return new mst_product_set ();
        }

        /// <summary>
        /// Because id is an int, this is System.Int32 whatever the value.
        /// </summary>
        public override System.Type GetKey1Type ()
        {
            return id.GetType ();
        }

        /// <summary>
        /// The type is read from the string currently held in google_id.
        /// </summary>
        public override System.Type GetKey2Type ()
        {
            return google_id.GetType ();
        }

        public override System.Type GetKey3Type ()
        {
            return apple_id.GetType ();
        }
#endregion // Utility.
    }
}
