/*
 * Holds one five-column integer row keyed by id. It is set through the full constructor, or
 * through GetInstance and SetData, whose OnSetData copies the columns by name.
 */
namespace MyData.Data
{
    public class mst_randombox_grade : ASingleKeyData
    {
        #region Const Data.
        #endregion // Const Data.

#region Life & Setting Related.
        public mst_randombox_grade ()
        {
        }

        public mst_randombox_grade (
                    int _id, 
                    int _ver, 
                    int _randombox_id, 
                    int _random_grade, 
                    int _random_rate  )
        {
            id = _id;
            ver = _ver;
            randombox_id = _randombox_id;
            random_grade = _random_grade;
            random_rate = _random_rate;
        }
#endregion // Life & Setting Related.

#region Member Variables.
        public int id { get; private set; }
        public int ver { get; private set; }
        public int randombox_id { get; private set; }
        public int random_grade { get; private set; }
        public int random_rate { get; private set; }
#endregion // Member Variables.

#region Main.
        /// <summary>
        /// Every column is read with GetInteger, so this method does no casting or narrowing.
        /// </summary>
        protected override void OnSetData(SQLiteQuery _query)
        {
            id = _query.GetInteger ("id");
            ver = _query.GetInteger ("ver");
            randombox_id = _query.GetInteger ("randombox_id");
            random_grade = _query.GetInteger ("random_grade");
            random_rate = _query.GetInteger ("random_rate");
        }
#endregion // Main.

#region Utility.
        /// <summary>
        /// Returns an empty row, typed as AData, for the SetData path.
        /// </summary>
        public static AData GetInstance ()
        {
            return new mst_randombox_grade ();
        }

        /// <summary>
        /// Always System.Int32, since id is an int.
        /// </summary>
        public override System.Type GetKey1Type ()
        {
            return id.GetType ();
        }
#endregion // Utility.
    }
}
