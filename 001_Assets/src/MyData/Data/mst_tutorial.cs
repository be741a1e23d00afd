/*
 * Holds one row keyed by tuto_id, with one enum column of type eTutoOpenID and one of type
 * eTutoCompleteID. It is filled by the full constructor, or by GetInstance followed by SetData
 * through OnSetData.
 */
namespace MyData.Data
{
    public class mst_tutorial : ASingleKeyData
    {
        #region Const Data.
        #endregion // Const Data.

#region Life & Setting Related.
        public mst_tutorial ()
        {
        }

        public mst_tutorial (
                    int _tuto_id, 
                    int _ver, 
                    eTutoOpenID _open_tuto, 
                    eTutoCompleteID _tuto_complete, 
                    int _pre_tuto_complete  )
        {
            tuto_id = _tuto_id;
            ver = _ver;
            open_tuto = _open_tuto;
            tuto_complete = _tuto_complete;
            pre_tuto_complete = _pre_tuto_complete;
        }
#endregion // Life & Setting Related.

#region Member Variables.
        public int tuto_id { get; private set; }
        public int ver { get; private set; }
        public eTutoOpenID open_tuto { get; private set; }
        public eTutoCompleteID tuto_complete { get; private set; }
        public int pre_tuto_complete { get; private set; }
#endregion // Member Variables.

#region Main.
        protected override void OnSetData(SQLiteQuery _query)
        {
            tuto_id = _query.GetInteger ("tuto_id");
            ver = _query.GetInteger ("ver");
            // Both enum columns are read as integers and cast without validation.
            open_tuto = (eTutoOpenID)_query.GetInteger ("open_tuto");
            tuto_complete = (eTutoCompleteID)_query.GetInteger ("tuto_complete");
            // pre_tuto_complete is kept as an int rather than an enum.
            pre_tuto_complete = _query.GetInteger ("pre_tuto_complete");
        }
#endregion // Main.

#region Utility.
        /// <summary>
        /// Returns an empty row for the SetData path.
        /// </summary>
        public static AData GetInstance ()
        {
            return new mst_tutorial ();
        }

        /// <summary>
        /// The key is tuto_id rather than a column named id, and it reports System.Int32.
        /// </summary>
        public override System.Type GetKey1Type ()
        {
            return tuto_id.GetType ();
        }
#endregion // Utility.
    }
}
