/*
 * Holds a three-column integer row keyed by id and stage. It is filled by the full constructor, or
 * by GetInstance followed by SetData, which reads id, ver and stage by name in OnSetData.
 */
namespace MyData.Data
{
    public class review_stage : ADoubleKeyData
    {
        #region Const Data.
        #endregion // Const Data.

#region Life & Setting Related.
        public review_stage ()
        {
        }

        public review_stage (
                    int _id, 
                    int _ver, 
                    int _stage  )
        {
            id = _id;
            ver = _ver;
            stage = _stage;
        }
#endregion // Life & Setting Related.

#region Member Variables.
        public int id { get; private set; }
        public int ver { get; private set; }
        public int stage { get; private set; }
#endregion // Member Variables.

#region Main.
        protected override void OnSetData(SQLiteQuery _query)
        {
            id = _query.GetInteger ("id");
            ver = _query.GetInteger ("ver");
            stage = _query.GetInteger ("stage");
        }
#endregion // Main.

#region Utility.
        /// <summary>
        /// Returns an empty row for the SetData path.
        /// </summary>
        public static AData GetInstance ()
        {
            return new review_stage ();
        }

        /// <summary>
        /// Both keys are ints, so both key getters return System.Int32; ver is not a key.
        /// </summary>
        public override System.Type GetKey1Type ()
        {
            return id.GetType ();
        }

        public override System.Type GetKey2Type ()
        {
            return stage.GetType ();
        }
#endregion // Utility.
    }
}
