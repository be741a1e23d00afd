/*
 * Holds one row of twenty-six columns: seven numbered stage/image pairs plus build and reward
 * values. Instances come from the full constructor or from GetInstance followed by SetData, whose
 * OnSetData reads every column by name. All setters are private, so a row changes only when it is
 * constructed or when SetData runs again.
 */
namespace MyData.Data
{
    public class mst_village_restore : ATripleKeyData
    {
        #region Const Data.
        #endregion // Const Data.

#region Life & Setting Related.
        public mst_village_restore ()
        {
        }

        /// <summary>
        /// After need_stage_num, the arguments alternate an int stage and its string image for
        /// stages 1 to 7. Neighbouring int arguments such as build_num and build_size can be
        /// swapped without a compile error, so keep the order aligned with OnSetData.
        /// </summary>
        public mst_village_restore (
                    int _id, 
                    int _ver, 
                    int _chapter, 
                    int _build_num, 
                    int _build_size, 
                    int _need_stage_num, 
                    int _stage1, 
                    string _stage1_img, 
                    int _stage2, 
                    string _stage2_img, 
                    int _stage3, 
                    string _stage3_img, 
                    int _stage4, 
                    string _stage4_img, 
                    int _stage5, 
                    string _stage5_img, 
                    int _stage6, 
                    string _stage6_img, 
                    int _stage7, 
                    string _stage7_img, 
                    string _build_complete, 
                    int _need_stage_score, 
                    eGoodsType _goods_type, 
                    int _goods_price, 
                    int _goods_vol, 
                    int _orders  )
        {
            id = _id;
            ver = _ver;
            chapter = _chapter;
            build_num = _build_num;
            build_size = _build_size;
            need_stage_num = _need_stage_num;
            stage1 = _stage1;
            stage1_img = _stage1_img;
            stage2 = _stage2;
            stage2_img = _stage2_img;
            stage3 = _stage3;
            stage3_img = _stage3_img;
            stage4 = _stage4;
            stage4_img = _stage4_img;
            stage5 = _stage5;
            stage5_img = _stage5_img;
            stage6 = _stage6;
            stage6_img = _stage6_img;
            stage7 = _stage7;
            stage7_img = _stage7_img;
            build_complete = _build_complete;
            need_stage_score = _need_stage_score;
            goods_type = _goods_type;
            goods_price = _goods_price;
            goods_vol = _goods_vol;
            orders = _orders;
        }
#endregion // Life & Setting Related.

#region Member Variables.
        public int id { get; private set; }
        public int ver { get; private set; }
        public int chapter { get; private set; }
        public int build_num { get; private set; }
        public int build_size { get; private set; }
        public int need_stage_num { get; private set; }
        public int stage1 { get; private set; }
        public string stage1_img { get; private set; }
        public int stage2 { get; private set; }
        public string stage2_img { get; private set; }
        public int stage3 { get; private set; }
        public string stage3_img { get; private set; }
        public int stage4 { get; private set; }
        public string stage4_img { get; private set; }
        public int stage5 { get; private set; }
        public string stage5_img { get; private set; }
        public int stage6 { get; private set; }
        public string stage6_img { get; private set; }
        public int stage7 { get; private set; }
        public string stage7_img { get; private set; }
        public string build_complete { get; private set; }
        public int need_stage_score { get; private set; }
        public eGoodsType goods_type { get; private set; }
        public int goods_price { get; private set; }
        public int goods_vol { get; private set; }
        public int orders { get; private set; }
#endregion // Member Variables.

#region Main.
        /// <summary>
        /// Column names here must match the table exactly, including the _img suffixes.
        /// </summary>
        protected override void OnSetData(SQLiteQuery _query)
        {
            id = _query.GetInteger ("id");
            ver = _query.GetInteger ("ver");
            chapter = _query.GetInteger ("chapter");
            build_num = _query.GetInteger ("build_num");
            build_size = _query.GetInteger ("build_size");
            need_stage_num = _query.GetInteger ("need_stage_num");
            // The stage columns are read as pairs, stageN with GetInteger and stageN_img with
            // GetString, for N from 1 to 7.
            stage1 = _query.GetInteger ("stage1");
            stage1_img = _query.GetString ("stage1_img");
            stage2 = _query.GetInteger ("stage2");
            stage2_img = _query.GetString ("stage2_img");
            stage3 = _query.GetInteger ("stage3");
            stage3_img = _query.GetString ("stage3_img");
            stage4 = _query.GetInteger ("stage4");
            stage4_img = _query.GetString ("stage4_img");
            stage5 = _query.GetInteger ("stage5");
            stage5_img = _query.GetString ("stage5_img");
            stage6 = _query.GetInteger ("stage6");
            stage6_img = _query.GetString ("stage6_img");
            stage7 = _query.GetInteger ("stage7");
            stage7_img = _query.GetString ("stage7_img");
            build_complete = _query.GetString ("build_complete");
            need_stage_score = _query.GetInteger ("need_stage_score");
            // goods_type is an integer column cast to eGoodsType without a range check.
            goods_type = (eGoodsType)_query.GetInteger ("goods_type");
            goods_price = _query.GetInteger ("goods_price");
            goods_vol = _query.GetInteger ("goods_vol");
            orders = _query.GetInteger ("orders");
        }
#endregion // Main.

#region Utility.
        /// <summary>
        /// Returns an empty row, typed as AData, for the SetData path.
        /// </summary>
        public static AData GetInstance ()
        {
            return new mst_village_restore ();
        }

        /// <summary>
        /// Keys one to three are id, chapter and build_num. All three are ints, so each key getter
        /// returns System.Int32 for any value.
        /// </summary>
        public override System.Type GetKey1Type ()
        {
            return id.GetType ();
        }

        public override System.Type GetKey2Type ()
        {
            return chapter.GetType ();
        }

        public override System.Type GetKey3Type ()
        {
            return build_num.GetType ();
        }
#endregion // Utility.
    }
}
